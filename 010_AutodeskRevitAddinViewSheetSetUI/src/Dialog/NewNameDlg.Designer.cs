namespace Autodesk.Revit.Addin.ViewSheetSetUI.Dialog
{
  partial class NewNameDlg
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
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
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NewNameDlg));
      this.mTextBoxPrevious = new System.Windows.Forms.TextBox();
      this.mLabelPrevious = new System.Windows.Forms.Label();
      this.mTextBoxName = new System.Windows.Forms.TextBox();
      this.mLabelName = new System.Windows.Forms.Label();
      this.mToolStrip = new System.Windows.Forms.ToolStrip();
      this.mToolStripSeparator = new System.Windows.Forms.ToolStripSeparator();
      this.mButtonCancel = new System.Windows.Forms.Button();
      this.mButtonOK = new System.Windows.Forms.Button();
      this.mToolStrip.SuspendLayout();
      this.SuspendLayout();
      // 
      // mTextBoxPrevious
      // 
      resources.ApplyResources(this.mTextBoxPrevious, "mTextBoxPrevious");
      this.mTextBoxPrevious.Name = "mTextBoxPrevious";
      this.mTextBoxPrevious.ReadOnly = true;
      // 
      // mLabelPrevious
      // 
      resources.ApplyResources(this.mLabelPrevious, "mLabelPrevious");
      this.mLabelPrevious.Name = "mLabelPrevious";
      // 
      // mTextBoxName
      // 
      resources.ApplyResources(this.mTextBoxName, "mTextBoxName");
      this.mTextBoxName.Name = "mTextBoxName";
      this.mTextBoxName.TextChanged += new System.EventHandler(this.mTextBoxName_TextChanged);
      // 
      // mLabelName
      // 
      resources.ApplyResources(this.mLabelName, "mLabelName");
      this.mLabelName.Name = "mLabelName";
      // 
      // mToolStrip
      // 
      resources.ApplyResources(this.mToolStrip, "mToolStrip");
      this.mToolStrip.GripMargin = new System.Windows.Forms.Padding(0);
      this.mToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.mToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mToolStripSeparator});
      this.mToolStrip.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.VerticalStackWithOverflow;
      this.mToolStrip.Name = "mToolStrip";
      this.mToolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
      // 
      // mToolStripSeparator
      // 
      this.mToolStripSeparator.Name = "mToolStripSeparator";
      resources.ApplyResources(this.mToolStripSeparator, "mToolStripSeparator");
      // 
      // mButtonCancel
      // 
      this.mButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.mButtonCancel, "mButtonCancel");
      this.mButtonCancel.Name = "mButtonCancel";
      this.mButtonCancel.UseVisualStyleBackColor = true;
      this.mButtonCancel.Click += new System.EventHandler(this.mButtonCancel_Click);
      // 
      // mButtonOK
      // 
      resources.ApplyResources(this.mButtonOK, "mButtonOK");
      this.mButtonOK.Name = "mButtonOK";
      this.mButtonOK.UseVisualStyleBackColor = true;
      this.mButtonOK.Click += new System.EventHandler(this.mButtonOK_Click_1);
      // 
      // NewNameDlg
      // 
      this.AcceptButton = this.mButtonOK;
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.mButtonCancel;
      this.Controls.Add(this.mButtonCancel);
      this.Controls.Add(this.mButtonOK);
      this.Controls.Add(this.mToolStrip);
      this.Controls.Add(this.mTextBoxPrevious);
      this.Controls.Add(this.mLabelPrevious);
      this.Controls.Add(this.mTextBoxName);
      this.Controls.Add(this.mLabelName);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "NewNameDlg";
      this.ShowIcon = false;
      this.ShowInTaskbar = false;
      this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.NewNameDlg_FormClosing);
      this.Load += new System.EventHandler(this.NewNameDlg_Load);
      this.mToolStrip.ResumeLayout(false);
      this.mToolStrip.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private System.Windows.Forms.TextBox mTextBoxPrevious;
    private System.Windows.Forms.Label mLabelPrevious;
    private System.Windows.Forms.TextBox mTextBoxName;
    private System.Windows.Forms.Label mLabelName;
    private System.Windows.Forms.ToolStrip mToolStrip;
    private System.Windows.Forms.ToolStripSeparator mToolStripSeparator;
    private System.Windows.Forms.Button mButtonCancel;
    private System.Windows.Forms.Button mButtonOK;
  }
}
