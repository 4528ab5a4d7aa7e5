namespace ResultsManager
{
	partial class MainForm
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
			this.TopPanel = new System.Windows.Forms.Panel();
			this.projectNameLabel = new System.Windows.Forms.Label();
			this.mainDataGridView = new System.Windows.Forms.DataGridView();
			this.ColGuid = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColModel = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColAnalysis = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColType = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColCreated = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColStatus = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColProvider = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.ColLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
			this.previewModelPanel = new System.Windows.Forms.Panel();
			this.previewPictureBox = new System.Windows.Forms.PictureBox();
			this.packageDescription = new System.Windows.Forms.Label();
			this.packageDescriptionLabel = new System.Windows.Forms.Label();
			this.timer1 = new System.Windows.Forms.Timer(this.components);
			this.closeButton = new System.Windows.Forms.Button();
			this.removeSelectedButton = new System.Windows.Forms.Button();
			this.exploreButton = new System.Windows.Forms.Button();
			this.downloadButton = new System.Windows.Forms.Button();
			this.HelpButton = new System.Windows.Forms.Button();
			this.downloadPictureBox = new System.Windows.Forms.PictureBox();
			this.downloadLabel = new System.Windows.Forms.Label();
			this.markerPictureBox = new System.Windows.Forms.PictureBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.TopPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainDataGridView)).BeginInit();
			this.previewModelPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.downloadPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.markerPictureBox)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// TopPanel
			// 
			this.TopPanel.BackColor = System.Drawing.SystemColors.Control;
			this.TopPanel.Controls.Add(this.projectNameLabel);
			resources.ApplyResources(this.TopPanel, "TopPanel");
			this.TopPanel.Name = "TopPanel";
			// 
			// projectNameLabel
			// 
			resources.ApplyResources(this.projectNameLabel, "projectNameLabel");
			this.projectNameLabel.Name = "projectNameLabel";
			// 
			// mainDataGridView
			// 
			this.mainDataGridView.AllowUserToAddRows = false;
			this.mainDataGridView.AllowUserToDeleteRows = false;
			this.mainDataGridView.AllowUserToResizeRows = false;
			resources.ApplyResources(this.mainDataGridView, "mainDataGridView");
			this.mainDataGridView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.mainDataGridView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.DisableResizing;
			this.mainDataGridView.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
			this.ColGuid,
			this.ColModel,
			this.ColAnalysis,
			this.ColType,
			this.ColCreated,
			this.ColStatus,
			this.ColProvider,
			this.ColLocation});
			this.mainDataGridView.MultiSelect = false;
			this.mainDataGridView.Name = "mainDataGridView";
			this.mainDataGridView.RowHeadersVisible = false;
			this.mainDataGridView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.AutoSizeToAllHeaders;
			this.mainDataGridView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
			this.mainDataGridView.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.mainDataGridView_CellDoubleClick);
			this.mainDataGridView.CellPainting += new System.Windows.Forms.DataGridViewCellPaintingEventHandler(this.mainDataGridView_CellPainting);
			this.mainDataGridView.ColumnWidthChanged += new System.Windows.Forms.DataGridViewColumnEventHandler(this.mainDataGridView_ColumnWidthChanged);
			this.mainDataGridView.SelectionChanged += new System.EventHandler(this.mainDataGridView_SelectionChanged);
			this.mainDataGridView.SortCompare += new System.Windows.Forms.DataGridViewSortCompareEventHandler(this.mainDataGridView_SortCompare);
			this.mainDataGridView.ClientSizeChanged += new System.EventHandler(this.mainDataGridView_ClientSizeChanged);
			// 
			// ColGuid
			// 
			resources.ApplyResources(this.ColGuid, "ColGuid");
			this.ColGuid.Name = "ColGuid";
			this.ColGuid.ReadOnly = true;
			this.ColGuid.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// ColModel
			// 
			resources.ApplyResources(this.ColModel, "ColModel");
			this.ColModel.Name = "ColModel";
			this.ColModel.ReadOnly = true;
			this.ColModel.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColAnalysis
			// 
			resources.ApplyResources(this.ColAnalysis, "ColAnalysis");
			this.ColAnalysis.Name = "ColAnalysis";
			this.ColAnalysis.ReadOnly = true;
			this.ColAnalysis.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColType
			// 
			resources.ApplyResources(this.ColType, "ColType");
			this.ColType.Name = "ColType";
			this.ColType.ReadOnly = true;
			// 
			// ColCreated
			// 
			resources.ApplyResources(this.ColCreated, "ColCreated");
			this.ColCreated.Name = "ColCreated";
			this.ColCreated.ReadOnly = true;
			this.ColCreated.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColStatus
			// 
			resources.ApplyResources(this.ColStatus, "ColStatus");
			this.ColStatus.Name = "ColStatus";
			this.ColStatus.ReadOnly = true;
			this.ColStatus.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColProvider
			// 
			resources.ApplyResources(this.ColProvider, "ColProvider");
			this.ColProvider.Name = "ColProvider";
			this.ColProvider.ReadOnly = true;
			this.ColProvider.Resizable = System.Windows.Forms.DataGridViewTriState.True;
			// 
			// ColLocation
			// 
			resources.ApplyResources(this.ColLocation, "ColLocation");
			this.ColLocation.Name = "ColLocation";
			this.ColLocation.ReadOnly = true;
			this.ColLocation.Resizable = System.Windows.Forms.DataGridViewTriState.False;
			// 
			// previewModelPanel
			// 
			this.previewModelPanel.BackColor = System.Drawing.SystemColors.Control;
			this.previewModelPanel.Controls.Add(this.previewPictureBox);
			this.previewModelPanel.Controls.Add(this.packageDescription);
			this.previewModelPanel.Controls.Add(this.packageDescriptionLabel);
			resources.ApplyResources(this.previewModelPanel, "previewModelPanel");
			this.previewModelPanel.Name = "previewModelPanel";
			// 
			// previewPictureBox
			// 
			this.previewPictureBox.BackColor = System.Drawing.SystemColors.Window;
			this.previewPictureBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.previewPictureBox, "previewPictureBox");
			this.previewPictureBox.Name = "previewPictureBox";
			this.previewPictureBox.TabStop = false;
			// 
			// packageDescription
			// 
			resources.ApplyResources(this.packageDescription, "packageDescription");
			this.packageDescription.BackColor = System.Drawing.SystemColors.Window;
			this.packageDescription.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.packageDescription.Name = "packageDescription";
			// 
			// packageDescriptionLabel
			// 
			this.packageDescriptionLabel.BackColor = System.Drawing.SystemColors.Control;
			resources.ApplyResources(this.packageDescriptionLabel, "packageDescriptionLabel");
			this.packageDescriptionLabel.Name = "packageDescriptionLabel";
			// 
			// closeButton
			// 
			resources.ApplyResources(this.closeButton, "closeButton");
			this.closeButton.Name = "closeButton";
			this.closeButton.UseVisualStyleBackColor = true;
			this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
			// 
			// removeSelectedButton
			// 
			resources.ApplyResources(this.removeSelectedButton, "removeSelectedButton");
			this.removeSelectedButton.Name = "removeSelectedButton";
			this.removeSelectedButton.UseVisualStyleBackColor = true;
			this.removeSelectedButton.Click += new System.EventHandler(this.removeSelectedButton_Click);
			// 
			// exploreButton
			// 
			resources.ApplyResources(this.exploreButton, "exploreButton");
			this.exploreButton.Name = "exploreButton";
			this.exploreButton.UseVisualStyleBackColor = true;
			this.exploreButton.Click += new System.EventHandler(this.exploreButton_Click);
			// 
			// downloadButton
			// 
			resources.ApplyResources(this.downloadButton, "downloadButton");
			this.downloadButton.Name = "downloadButton";
			this.downloadButton.UseVisualStyleBackColor = true;
			this.downloadButton.Click += new System.EventHandler(this.downloadButton_Click);
			// 
			// HelpButton
			// 
			resources.ApplyResources(this.HelpButton, "HelpButton");
			this.HelpButton.Name = "HelpButton";
			this.HelpButton.UseVisualStyleBackColor = true;
			this.HelpButton.Click += new System.EventHandler(this.HelpButton_Click);
			// 
			// downloadPictureBox
			// 
			resources.ApplyResources(this.downloadPictureBox, "downloadPictureBox");
			this.downloadPictureBox.Name = "downloadPictureBox";
			this.downloadPictureBox.TabStop = false;
			// 
			// downloadLabel
			// 
			resources.ApplyResources(this.downloadLabel, "downloadLabel");
			this.downloadLabel.Name = "downloadLabel";
			// 
			// markerPictureBox
			// 
			resources.ApplyResources(this.markerPictureBox, "markerPictureBox");
			this.markerPictureBox.Image = global::ResultsManager.Properties.Resources.MarkerMaximizeDialog;
			this.markerPictureBox.Name = "markerPictureBox";
			this.markerPictureBox.TabStop = false;
			// 
			// panel1
			// 
			this.panel1.BackColor = System.Drawing.SystemColors.Control;
			this.panel1.Controls.Add(this.HelpButton);
			this.panel1.Controls.Add(this.markerPictureBox);
			this.panel1.Controls.Add(this.downloadLabel);
			this.panel1.Controls.Add(this.downloadPictureBox);
			this.panel1.Controls.Add(this.downloadButton);
			this.panel1.Controls.Add(this.exploreButton);
			this.panel1.Controls.Add(this.removeSelectedButton);
			this.panel1.Controls.Add(this.closeButton);
			resources.ApplyResources(this.panel1, "panel1");
			this.panel1.Name = "panel1";
			// 
			// MainForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.previewModelPanel);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.TopPanel);
			this.Controls.Add(this.mainDataGridView);
			this.MinimizeBox = false;
			this.Name = "MainForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.TopPanel.ResumeLayout(false);
			this.TopPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.mainDataGridView)).EndInit();
			this.previewModelPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.previewPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.downloadPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.markerPictureBox)).EndInit();
			this.panel1.ResumeLayout(false);
			this.panel1.PerformLayout();
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.Panel TopPanel;
		private System.Windows.Forms.Label projectNameLabel;
		private System.Windows.Forms.DataGridView mainDataGridView;
		private System.Windows.Forms.Panel previewModelPanel;
		private System.Windows.Forms.Timer timer1;
		private System.Windows.Forms.Label packageDescriptionLabel;
		private System.Windows.Forms.Label packageDescription;
		private System.Windows.Forms.Button closeButton;
		private System.Windows.Forms.Button removeSelectedButton;
		private System.Windows.Forms.Button exploreButton;
		private System.Windows.Forms.Button downloadButton;
		private new System.Windows.Forms.Button HelpButton;
		private System.Windows.Forms.PictureBox downloadPictureBox;
		private System.Windows.Forms.Label downloadLabel;
		private System.Windows.Forms.PictureBox markerPictureBox;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.PictureBox previewPictureBox;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColGuid;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColModel;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColAnalysis;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColType;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColCreated;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColStatus;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColProvider;
		private System.Windows.Forms.DataGridViewTextBoxColumn ColLocation;
	}
}
