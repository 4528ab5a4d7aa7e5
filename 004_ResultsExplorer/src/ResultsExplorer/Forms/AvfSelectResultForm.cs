/*
 * Lets a user pick a results model, an analysis and a load case from three separator combo boxes,
 * then lists the matching results in a tree grid where style, unit and scale can be edited for
 * physical results. All data is read through the DataSetProvider delegate, which yields a
 * project-level DialogDataProject and a view-level DialogDataView, and most data-driven methods
 * first check IsDialogDataValid. Selection changes go out through public delegate fields such as
 * ChangeAnalysis and ChangeLoadCase, and the owner pushes state back through the Show*, status and
 * progress methods. The constructor lays out controls in a fixed order because each step reads
 * positions set by earlier ones. Narrow mode shrinks the form to the first grid column, and the
 * window location, size, mode and column widths are kept in a static snapshot on close and
 * restored by the next instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using ResultsExploration.Common;
using ResultsExplorer.Dialog;
using ResultsExplorer.Controls;
using ResultsExplorer.Explorer;
using ResultsExplorer.GridTree;
using ResultsExplorer.Properties;
using Autodesk.Revit.DB;
using System.Drawing.Drawing2D;
using Dialog = ResultsExplorer.Dialog;
using Controls = ResultsExplorer.Controls;
using Forms = ResultsExplorer.Forms;
using Point = System.Drawing.Point;
using Color = System.Drawing.Color;
using Panel = System.Windows.Forms.Panel;

namespace ResultsExplorer.Forms
{
	/// <summary>
	/// Implements IMessageFilter so that, while registered through SetMouseMessages,
	/// PreFilterMessage can drop mouse click messages for the whole application message loop, not
	/// only for this form.
	/// </summary>
	public class AvfSelectResultForm : System.Windows.Forms.Form, System.Windows.Forms.IMessageFilter
	{
		/// <summary>
		/// IsEventHandlerEnabled stays false during setup so that SelectedIndexChanged raised while
		/// combos are filled or resized never reaches OnComboSelectedIndexChanged; it is switched
		/// on only as the last step.
		/// </summary>
		public AvfSelectResultForm()
		{
			this.InitializeComponent();

			// default initial state
			this.IsEventHandlerEnabled = false;
			// Narrow mode is the default; SetNarrowMode returns early when asked for the current
			// mode, so a restored snapshot that is also narrow changes nothing here.
			this.narrowMode = true;

			// Must run before SetDefaultDimensions because it equalizes the button sizes and
			// derives clientWidthNarrow, clientFrameThickness and the maximum sizes that the
			// default size and the later combo layout read.
			this.SetExtremes();
			this.SetDefaultDimensions();
			// Overrides the defaults with the snapshot stored by the previously closed instance;
			// on the first open the snapshot is null and SetDimensions does nothing.
			SetDimensions(this.ReadLastDimensions());

			this.InitializeMainPanels();
			// Combo widths are derived from clientWidthNarrow, so the combos keep their
			// narrow-mode width in both modes and the info panel takes the extra width in wide
			// mode.
			this.InitializeComboBoxes();
			this.InitializeButtons();
			// Needs the model and analysis combos already placed, because the square manager
			// button sits to the right of the analysis combo and spans both rows.
			this.InitializeButtonRight();
			// The checkbox stack is measured upward from btnOk, so InitializeButtons must have
			// placed the buttons first.
			this.InitializeCheckBox();
			// The grid fills the space between the load case row and the top of the checkbox
			// stack, so both must already be positioned.
			this.InitializeGrid();
			this.InitializeInfoPanel();
			this.SetToolTip();
			this.SetStatus();
			// The narrow-mode button is set again on its own after the shared button setup so that
			// it is visible and enabled when the form opens.
			this.SetButtonState(this.btnNarrowMode, true, true);

			// enabling event handler for GUI controls
			this.IsEventHandlerEnabled = true;
		}
		/// <summary>
		/// Refills the model combo and then re-evaluates model coherence followed by analysis
		/// coherence; the analysis result runs last, so its text and colour are what the status
		/// label ends with.
		/// </summary>
		public void ShowProject()
		{
			if (IsDialogDataValid())
			{
				ChangeDialogData();
				SetStatus();
				SetStatusAnalysis();
			}
		}

		/// <summary>
		/// Refills only the model combo; the status label and info panel keep their current state.
		/// </summary>
		public void ShowView()
		{
			if (IsDialogDataValid())
			{
				ChangeDialogData();
			}
		}
		/// <summary>
		/// Passing true makes PreFilterMessage see every message of the application loop, so clicks
		/// anywhere are discarded until the same form is removed again with false.
		/// </summary>
		public void SetMouseMessages(bool state)
		{
			if (state)
			{
				Application.AddMessageFilter(this);
			}
			else
			{
				Application.RemoveMessageFilter(this);
			}
		}

		/// <summary>
		/// Rebuilds the load case combo for the selected analysis. A stored load case id that is
		/// null or absent from this analysis is replaced by the first key, and the combo selection
		/// is its position in the key list; for keys A, B, C with B stored, index 1 is selected.
		/// </summary>
		public void ShowAnalysis()
		{
			if (!IsDialogDataValid())
			{
				return;
			}

			Int32 selectedIndex = 0;
			Int32 separatorIndex = -1;

			// When the analysis has no load cases the combo and its enabled state are left exactly
			// as they were.
			if (0 < this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Count)
			{
				// first time only
				if (null == this.DataView.SelectedLoadCaseId || !this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].ContainsKey(this.DataView.SelectedLoadCaseId))
				{
					// Writes the fallback back into the view data, so later
					// ChangeLoadCaseSelection and SetSelectedLoadCase work from this id.
					this.DataView.SelectedLoadCaseId = this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Keys.ElementAt(0);
				}

				// Keys and Values of the same dictionary enumerate in matching order, so combo
				// item i corresponds to key i; ChangeLoadCaseSelection and SetSelectedLoadCase
				// rely on this pairing.
				List<ElementId> loadCases = this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Keys.ToList();
				selectedIndex = loadCases.IndexOf(this.DataView.SelectedLoadCaseId);

				SetSeparatorComboItems(this.cboLoadCase, this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Values.ToArray(), selectedIndex, separatorIndex);

				// force enabling load casec combo box when "none" is selected (Physical)
				Boolean state = !(1 == this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Count &&
								  -1 == this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Keys.ElementAt(0).IntegerValue);
				this.lblLoadCase.Enabled = state;
				this.cboLoadCase.Enabled = state;
			}
		}

		/// <summary>
		/// Rebuilds all grid rows from the current view data; nothing happens when the dialog data
		/// is not valid.
		/// </summary>
		public void ShowLoadCase()
		{
			if (!IsDialogDataValid())
			{
				return;
			}

			GridShow();
		}

		/// <summary>
		/// Initializes verification panel
		/// </summary>
		/// <param name="labels"></param>
		/// <param name="initialState"></param>
		public void SetVerificationPanel(List<String> labels, VerificationTablePanel.VerificationState initialState)
		{
			// The default state is assigned before Initialize so that it is already set when the
			// panel builds its rows from the labels.
			this.panelDovecote.DefaultState = initialState;
			this.panelDovecote.Initialize(labels);
		}

		public void SetVerificationBreak(Int32 index, String info)
		{
			this.panelDovecote.SetBreakInfoAndHide(index, info, true);
		}

		public void SetVerificationState(Int32 index, VerificationTablePanel.VerificationState state)
		{
			this.panelDovecote.SetState(index, state);
		}

		public void SetVerificationPanelData(VerificationTablePanel.VerificationData verificationData)
		{
			this.panelDovecote.SetData(verificationData);
		}

		public VerificationTablePanel.VerificationData GetVerificationPanelData()
		{
			return this.panelDovecote.GetData();
		}

		/// <summary>
		/// Overload that applies one state to every row of the verification panel instead of a
		/// single index.
		/// </summary>
		public void SetVerificationState(VerificationTablePanel.VerificationState state)
		{
			this.panelDovecote.SetStateAll(state);
		}

		public void SetVerificationText(List<String> labels)
		{
			this.panelDovecote.SetText(labels);
		}

		/// <summary>
		/// The verification panel and the grid panel share location and size (see
		/// SetMainPanelsDimensions), so the owner switches between them with these two setters.
		/// </summary>
		public void SetVerificationPanelVisible(Boolean isVisible)
		{
			this.panelDovecote.Visible = isVisible;
		}

		public void SetGridPanelVisible(Boolean isVisible)
		{
			this.panelGrid.Visible = isVisible;
		}

		/// <summary>
		/// Only forwards the click, with the button as sender, to ResultsManagerClicked when a
		/// subscriber exists.
		/// </summary>
		private void btnPackagesManager_Click(object sender, EventArgs e)
		{
			if (this.ResultsManagerClicked != null)
			{
				this.ResultsManagerClicked(sender, e);
			}
		}

		/// <summary>
		/// Calls DataSetProvider directly instead of going through DataView, so an unset provider
		/// or one that throws raises here rather than yielding null.
		/// </summary>
		public Guid GetActiveResultsGuid()
		{
			Dialog.DialogDataView dialogView = DataSetProvider().View;
			return dialogView.SelectedAnalysisId;
		}

		/// <summary>
		/// The model id is stored before UpdateComboModel so that ChangeDialogData selects it, and
		/// the analysis id before UpdateComboAnalysis so that ChangeModelSelection keeps it. An id
		/// not found in its list gives index -1, which SetSeparatorComboItems turns into the first
		/// item.
		/// </summary>
		public void SelectResults(String model, Guid analysisId)
		{
			if (this.DataView != null)
			{
				this.DataView.SelectedModelId = model;
				this.UpdateComboModel();
				this.DataView.SelectedAnalysisId = analysisId;
				this.UpdateComboAnalysis();
				this.SetStatusAnalysis();
			}
		}

		#region event & handler

		#region event & handler (BUTTON)

		/// <summary>
		/// Only raises ApplyClicked; the form stays open and the subscriber does the work.
		/// </summary>
		private void BtnApply_Click(System.Object sender, System.EventArgs e)
		{
			// call main dll
			if (this.ApplyClicked != null)
			{
				this.ApplyClicked(sender, e);
			}
		}

		/// <summary>
		/// btnHelp carries DialogResult.Cancel from the designer, so when the form is shown with
		/// ShowDialog a click also closes it after this handler returns.
		/// </summary>
		private void BtnHelp_Click(System.Object sender, System.EventArgs e)
		{
			// call main dll
			if (this.HelpClicked != null)
			{
				this.HelpClicked(sender, e);
			}
		}

		/// <summary>
		/// Closing triggers OnClosed, which stores the current dimensions for the next instance.
		/// </summary>
		private void BtnClose_Click(System.Object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// The toggle is passed as a lambda to the external event's Execute, so narrowMode is read
		/// when the lambda runs, not at the time of the click.
		/// </summary>
		private void BtnNarrowMode_Click(System.Object sender, System.EventArgs e)
		{
			ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() => SetNarrowMode(!narrowMode));
		}

		#endregion

		#region event & handler (CHECKBOX)

		/// <summary>
		/// Stores the check state in the view data only; the grid is not rebuilt. DataView is null
		/// when the provider is unset or throws, in which case the click is ignored.
		/// </summary>
		private void ChkSpanDirection_CheckedChanged(System.Object sender, System.EventArgs e)
		{
			if (this.DataView != null && sender is CheckBox)
			{
				this.DataView.SpanDirection.IsChecked = (sender as CheckBox).Checked;
			}
		}

		/// <summary>
		/// Writes the same SpanDirection flag as chkSpanDirection; GridShow loads this checkbox
		/// from SpanDirection, so the two checkboxes share one value.
		/// </summary>
		private void chLocalSystemSurfaces_CheckedChanged(object sender, EventArgs e)
		{
			if (this.DataView != null && sender is CheckBox)
			{
				this.DataView.SpanDirection.IsChecked = (sender as CheckBox).Checked;
			}
		}

		/// <summary>
		/// Stores the global system check state in the view data; GridShow reads it back into this
		/// checkbox.
		/// </summary>
		private void chkGlobalSystem_CheckedChanged(object sender, EventArgs e)
		{
			if (this.DataView != null && sender is CheckBox)
			{
				this.DataView.GlobalSystem.IsChecked = (sender as CheckBox).Checked;
			}
		}

		private void chkLocalSystem_CheckedChanged(object sender, EventArgs e)
		{
			if (this.DataView != null && sender is CheckBox)
			{
				this.DataView.LocalSystem.IsChecked = (sender as CheckBox).Checked;
			}
		}

		/// <summary>
		/// Writes the same LocalSystem flag as chkLocalSystem; GridShow restores only this checkbox
		/// from LocalSystem.
		/// </summary>
		private void chLocalSystemMembers_CheckedChanged(object sender, EventArgs e)
		{
			if (this.DataView != null && sender is CheckBox)
			{
				this.DataView.LocalSystem.IsChecked = (sender as CheckBox).Checked;
			}
		}

		#endregion

		#region event & handler (IMessageFilter)

		/// <summary>
		/// Returning true removes the message before it is dispatched to any control; false lets it
		/// through. It only runs while the form is registered through SetMouseMessages(true).
		/// </summary>
		public Boolean PreFilterMessage(ref Message m)
		{
			if (m.Msg == 513 || m.Msg == 514 || m.Msg == 515)
				// Ignore the left mouse click
				return true;

			if (m.Msg == 516 || m.Msg == 517 || m.Msg == 518)
				// Ignore the right mouse click
				return true;

			return false;
		}

		#endregion

		#endregion

		#region Windows Form Designer generated code

		/// <summary>
		/// components owns the ToolTip created with it in InitializeComponent; child controls are
		/// released by base.Dispose.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (this.components != null))
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Most positions, sizes and texts come from the localized resource file through
		/// ApplyResources; the Initialize* methods called from the constructor then overwrite the
		/// positions and sizes at runtime.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AvfSelectResultForm));
			this.statusMain = new System.Windows.Forms.StatusStrip();
			this.lblStatus = new System.Windows.Forms.ToolStripStatusLabel();
			this.progressStatus = new System.Windows.Forms.ToolStripProgressBar();
			this.panelToolTipLabels = new System.Windows.Forms.Panel();
			this.lblHooverSelfWeight = new System.Windows.Forms.Label();
			this.lblHooverAnalysisProfile = new System.Windows.Forms.Label();
			this.lblReady = new System.Windows.Forms.Label();
			this.lblDataIncoherentFull_02 = new System.Windows.Forms.Label();
			this.lblDataIncoherentFull_01 = new System.Windows.Forms.Label();
			this.lblDataIncoherent = new System.Windows.Forms.Label();
			this.lblProjectName = new System.Windows.Forms.Label();
			this.lblProject = new System.Windows.Forms.Label();
			this.lblGridLabelUnits = new System.Windows.Forms.Label();
			this.lblGridLabelStyle = new System.Windows.Forms.Label();
			this.lblGridLabelScale = new System.Windows.Forms.Label();
			this.lblGridLabelResult = new System.Windows.Forms.Label();
			this.lblGridLabelMin = new System.Windows.Forms.Label();
			this.lblGridLabelMax = new System.Windows.Forms.Label();
			this.lblTipLblStatusReady = new System.Windows.Forms.Label();
			this.lblTipLblStatusCoherenceError = new System.Windows.Forms.Label();
			this.lblTipChkSpanDirection = new System.Windows.Forms.Label();
			this.lblTipCboModel = new System.Windows.Forms.Label();
			this.lblTipCboLoadCase = new System.Windows.Forms.Label();
			this.lblTipCboAnalysis = new System.Windows.Forms.Label();
			this.lblTipBtnOk = new System.Windows.Forms.Label();
			this.lblTipBtnNarrowMode = new System.Windows.Forms.Label();
			this.lblTipBtnHelp = new System.Windows.Forms.Label();
			this.lblTipBtnCancel = new System.Windows.Forms.Label();
			this.panelGrid = new System.Windows.Forms.Panel();
			this.btnPackagesManager = new System.Windows.Forms.Button();
			this.chkGlobalSystem = new System.Windows.Forms.CheckBox();
			this.chkLocalSystem = new System.Windows.Forms.CheckBox();
			this.cboModel = new ResultsExplorer.Controls.SeparatorComboBox();
			this.chkSpanDirection = new System.Windows.Forms.CheckBox();
			this.cboAnalysis = new ResultsExplorer.Controls.SeparatorComboBox();
			this.btnNarrowMode = new System.Windows.Forms.Button();
			this.lblLoadCase = new ResultsExplorer.Controls.ResizableLabel();
			this.gridTreeView = new ResultsExplorer.GridTree.GridTreeView();
			this.btnOk = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panelInfo = new System.Windows.Forms.Panel();
			this.txtExclamation = new System.Windows.Forms.TextBox();
			this.picExclamation = new System.Windows.Forms.PictureBox();
			this.btnHelp = new System.Windows.Forms.Button();
			this.lblAnalysis = new System.Windows.Forms.Label();
			this.lblModel = new System.Windows.Forms.Label();
			this.cboLoadCase = new ResultsExplorer.Controls.SeparatorComboBox();
			this.chLocalSystemSurfaces = new System.Windows.Forms.CheckBox();
			this.chLocalSystemMembers = new System.Windows.Forms.CheckBox();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.panelDovecote = new ResultsExplorer.Controls.VerificationTablePanel();
			this.panelCover = new ResultsExplorer.Controls.TransparentPanel();
			this.statusMain.SuspendLayout();
			this.panelToolTipLabels.SuspendLayout();
			this.panelGrid.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridTreeView)).BeginInit();
			this.panelInfo.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.picExclamation)).BeginInit();
			this.SuspendLayout();
			// 
			// statusMain
			// 
			this.statusMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.lblStatus,
				this.progressStatus});
			resources.ApplyResources(this.statusMain, "statusMain");
			this.statusMain.Name = "statusMain";
			// 
			// lblStatus
			// 
			this.lblStatus.Margin = new System.Windows.Forms.Padding(2, 3, 0, 2);
			this.lblStatus.Name = "lblStatus";
			resources.ApplyResources(this.lblStatus, "lblStatus");
			// 
			// progressStatus
			// 
			this.progressStatus.Name = "progressStatus";
			resources.ApplyResources(this.progressStatus, "progressStatus");
			// 
			// panelToolTipLabels
			// 
			this.panelToolTipLabels.Controls.Add(this.lblHooverSelfWeight);
			this.panelToolTipLabels.Controls.Add(this.lblHooverAnalysisProfile);
			this.panelToolTipLabels.Controls.Add(this.lblReady);
			this.panelToolTipLabels.Controls.Add(this.lblDataIncoherentFull_02);
			this.panelToolTipLabels.Controls.Add(this.lblDataIncoherentFull_01);
			this.panelToolTipLabels.Controls.Add(this.lblDataIncoherent);
			this.panelToolTipLabels.Controls.Add(this.lblProjectName);
			this.panelToolTipLabels.Controls.Add(this.lblProject);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelUnits);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelStyle);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelScale);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelResult);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelMin);
			this.panelToolTipLabels.Controls.Add(this.lblGridLabelMax);
			this.panelToolTipLabels.Controls.Add(this.lblTipLblStatusReady);
			this.panelToolTipLabels.Controls.Add(this.lblTipLblStatusCoherenceError);
			this.panelToolTipLabels.Controls.Add(this.lblTipChkSpanDirection);
			this.panelToolTipLabels.Controls.Add(this.lblTipCboModel);
			this.panelToolTipLabels.Controls.Add(this.lblTipCboLoadCase);
			this.panelToolTipLabels.Controls.Add(this.lblTipCboAnalysis);
			this.panelToolTipLabels.Controls.Add(this.lblTipBtnOk);
			this.panelToolTipLabels.Controls.Add(this.lblTipBtnNarrowMode);
			this.panelToolTipLabels.Controls.Add(this.lblTipBtnHelp);
			this.panelToolTipLabels.Controls.Add(this.lblTipBtnCancel);
			resources.ApplyResources(this.panelToolTipLabels, "panelToolTipLabels");
			this.panelToolTipLabels.Name = "panelToolTipLabels";
			// 
			// lblHooverSelfWeight
			// 
			resources.ApplyResources(this.lblHooverSelfWeight, "lblHooverSelfWeight");
			this.lblHooverSelfWeight.Name = "lblHooverSelfWeight";
			// 
			// lblHooverAnalysisProfile
			// 
			resources.ApplyResources(this.lblHooverAnalysisProfile, "lblHooverAnalysisProfile");
			this.lblHooverAnalysisProfile.Name = "lblHooverAnalysisProfile";
			// 
			// lblReady
			// 
			resources.ApplyResources(this.lblReady, "lblReady");
			this.lblReady.Name = "lblReady";
			// 
			// lblDataIncoherentFull_02
			// 
			resources.ApplyResources(this.lblDataIncoherentFull_02, "lblDataIncoherentFull_02");
			this.lblDataIncoherentFull_02.Name = "lblDataIncoherentFull_02";
			// 
			// lblDataIncoherentFull_01
			// 
			resources.ApplyResources(this.lblDataIncoherentFull_01, "lblDataIncoherentFull_01");
			this.lblDataIncoherentFull_01.Name = "lblDataIncoherentFull_01";
			// 
			// lblDataIncoherent
			// 
			resources.ApplyResources(this.lblDataIncoherent, "lblDataIncoherent");
			this.lblDataIncoherent.Name = "lblDataIncoherent";
			// 
			// lblProjectName
			// 
			resources.ApplyResources(this.lblProjectName, "lblProjectName");
			this.lblProjectName.Name = "lblProjectName";
			// 
			// lblProject
			// 
			resources.ApplyResources(this.lblProject, "lblProject");
			this.lblProject.Name = "lblProject";
			// 
			// lblGridLabelUnits
			// 
			resources.ApplyResources(this.lblGridLabelUnits, "lblGridLabelUnits");
			this.lblGridLabelUnits.Name = "lblGridLabelUnits";
			// 
			// lblGridLabelStyle
			// 
			resources.ApplyResources(this.lblGridLabelStyle, "lblGridLabelStyle");
			this.lblGridLabelStyle.Name = "lblGridLabelStyle";
			// 
			// lblGridLabelScale
			// 
			resources.ApplyResources(this.lblGridLabelScale, "lblGridLabelScale");
			this.lblGridLabelScale.Name = "lblGridLabelScale";
			// 
			// lblGridLabelResult
			// 
			resources.ApplyResources(this.lblGridLabelResult, "lblGridLabelResult");
			this.lblGridLabelResult.Name = "lblGridLabelResult";
			// 
			// lblGridLabelMin
			// 
			resources.ApplyResources(this.lblGridLabelMin, "lblGridLabelMin");
			this.lblGridLabelMin.Name = "lblGridLabelMin";
			// 
			// lblGridLabelMax
			// 
			resources.ApplyResources(this.lblGridLabelMax, "lblGridLabelMax");
			this.lblGridLabelMax.Name = "lblGridLabelMax";
			// 
			// lblTipLblStatusReady
			// 
			resources.ApplyResources(this.lblTipLblStatusReady, "lblTipLblStatusReady");
			this.lblTipLblStatusReady.Name = "lblTipLblStatusReady";
			// 
			// lblTipLblStatusCoherenceError
			// 
			resources.ApplyResources(this.lblTipLblStatusCoherenceError, "lblTipLblStatusCoherenceError");
			this.lblTipLblStatusCoherenceError.Name = "lblTipLblStatusCoherenceError";
			// 
			// lblTipChkSpanDirection
			// 
			resources.ApplyResources(this.lblTipChkSpanDirection, "lblTipChkSpanDirection");
			this.lblTipChkSpanDirection.Name = "lblTipChkSpanDirection";
			// 
			// lblTipCboModel
			// 
			resources.ApplyResources(this.lblTipCboModel, "lblTipCboModel");
			this.lblTipCboModel.Name = "lblTipCboModel";
			// 
			// lblTipCboLoadCase
			// 
			resources.ApplyResources(this.lblTipCboLoadCase, "lblTipCboLoadCase");
			this.lblTipCboLoadCase.Name = "lblTipCboLoadCase";
			// 
			// lblTipCboAnalysis
			// 
			resources.ApplyResources(this.lblTipCboAnalysis, "lblTipCboAnalysis");
			this.lblTipCboAnalysis.Name = "lblTipCboAnalysis";
			// 
			// lblTipBtnOk
			// 
			resources.ApplyResources(this.lblTipBtnOk, "lblTipBtnOk");
			this.lblTipBtnOk.Name = "lblTipBtnOk";
			// 
			// lblTipBtnNarrowMode
			// 
			resources.ApplyResources(this.lblTipBtnNarrowMode, "lblTipBtnNarrowMode");
			this.lblTipBtnNarrowMode.Name = "lblTipBtnNarrowMode";
			// 
			// lblTipBtnHelp
			// 
			resources.ApplyResources(this.lblTipBtnHelp, "lblTipBtnHelp");
			this.lblTipBtnHelp.Name = "lblTipBtnHelp";
			// 
			// lblTipBtnCancel
			// 
			resources.ApplyResources(this.lblTipBtnCancel, "lblTipBtnCancel");
			this.lblTipBtnCancel.Name = "lblTipBtnCancel";
			// 
			// panelGrid
			// 
			this.panelGrid.BackColor = System.Drawing.Color.FromArgb(224, 224, 224);
			this.panelGrid.Controls.Add(this.btnPackagesManager);
			this.panelGrid.Controls.Add(this.chkGlobalSystem);
			this.panelGrid.Controls.Add(this.cboModel);
			this.panelGrid.Controls.Add(this.cboAnalysis);
			this.panelGrid.Controls.Add(this.btnNarrowMode);
			this.panelGrid.Controls.Add(this.lblLoadCase);
			this.panelGrid.Controls.Add(this.gridTreeView);
			this.panelGrid.Controls.Add(this.btnOk);
			this.panelGrid.Controls.Add(this.btnCancel);
			this.panelGrid.Controls.Add(this.panelInfo);
			this.panelGrid.Controls.Add(this.btnHelp);
			this.panelGrid.Controls.Add(this.lblAnalysis);
			this.panelGrid.Controls.Add(this.lblModel);
			this.panelGrid.Controls.Add(this.cboLoadCase);
			this.panelGrid.Controls.Add(this.chLocalSystemSurfaces);
			this.panelGrid.Controls.Add(this.chLocalSystemMembers);
			this.panelGrid.Controls.Add(this.chkLocalSystem);
			this.panelGrid.Controls.Add(this.chkSpanDirection);
			resources.ApplyResources(this.panelGrid, "panelGrid");
			this.panelGrid.Name = "panelGrid";
			// 
			// btnPackagesManager
			// 
			resources.ApplyResources(this.btnPackagesManager, "btnPackagesManager");
			this.btnPackagesManager.Name = "btnPackagesManager";
			this.btnPackagesManager.UseVisualStyleBackColor = true;
			this.btnPackagesManager.Click += new System.EventHandler(this.btnPackagesManager_Click);
			// 
			// chkGlobalSystem
			// 
			resources.ApplyResources(this.chkGlobalSystem, "chkGlobalSystem");
			this.chkGlobalSystem.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkGlobalSystem.Name = "chkGlobalSystem";
			this.chkGlobalSystem.UseVisualStyleBackColor = true;
			this.chkGlobalSystem.CheckedChanged += new System.EventHandler(this.chkGlobalSystem_CheckedChanged);
			// 
			// chkLocalSystem
			// 
			resources.ApplyResources(this.chkLocalSystem, "chkLocalSystem");
			this.chkLocalSystem.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkLocalSystem.Name = "chkLocalSystem";
			this.chkLocalSystem.UseVisualStyleBackColor = true;
			this.chkLocalSystem.CheckedChanged += new System.EventHandler(this.chkLocalSystem_CheckedChanged);
			// 
			// cboModel
			// 
			this.cboModel.AutoAdjustItemHeight = false;
			this.cboModel.BackColor = System.Drawing.SystemColors.Window;
			this.cboModel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cboModel, "cboModel");
			this.cboModel.Name = "cboModel";
			this.cboModel.SeparatorColor = System.Drawing.Color.Empty;
			this.cboModel.SeparatorMargin = 0;
			this.cboModel.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cboModel.SeparatorWidth = 0;
			this.cboModel.ToolTipInfo = null;
			this.cboModel.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
			// 
			// chkSpanDirection
			// 
			resources.ApplyResources(this.chkSpanDirection, "chkSpanDirection");
			this.chkSpanDirection.Cursor = System.Windows.Forms.Cursors.Default;
			this.chkSpanDirection.Name = "chkSpanDirection";
			this.chkSpanDirection.UseVisualStyleBackColor = true;
			this.chkSpanDirection.CheckedChanged += new System.EventHandler(this.ChkSpanDirection_CheckedChanged);
			// 
			// cboAnalysis
			// 
			this.cboAnalysis.AutoAdjustItemHeight = false;
			this.cboAnalysis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cboAnalysis, "cboAnalysis");
			this.cboAnalysis.Name = "cboAnalysis";
			this.cboAnalysis.SeparatorColor = System.Drawing.Color.Empty;
			this.cboAnalysis.SeparatorMargin = 0;
			this.cboAnalysis.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cboAnalysis.SeparatorWidth = 0;
			this.cboAnalysis.ToolTipInfo = null;
			this.cboAnalysis.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
			// 
			// btnNarrowMode
			// 
			resources.ApplyResources(this.btnNarrowMode, "btnNarrowMode");
			this.btnNarrowMode.Name = "btnNarrowMode";
			this.btnNarrowMode.UseVisualStyleBackColor = true;
			this.btnNarrowMode.Click += new System.EventHandler(this.BtnNarrowMode_Click);
			// 
			// lblLoadCase
			// 
			resources.ApplyResources(this.lblLoadCase, "lblLoadCase");
			this.lblLoadCase.Name = "lblLoadCase";
			// 
			// gridTreeView
			// 
			this.gridTreeView.AllowUserToAddRows = false;
			this.gridTreeView.AllowUserToDeleteRows = false;
			this.gridTreeView.AllowUserToResizeRows = false;
			this.gridTreeView.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
			this.gridTreeView.BackgroundColor = System.Drawing.SystemColors.Window;
			this.gridTreeView.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
			this.gridTreeView.EditMode = System.Windows.Forms.DataGridViewEditMode.EditOnEnter;
			this.gridTreeView.KeepSelection = false;
			resources.ApplyResources(this.gridTreeView, "gridTreeView");
			this.gridTreeView.Name = "gridTreeView";
			this.gridTreeView.RowHeadersVisible = false;
			this.gridTreeView.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
			this.gridTreeView.RowTemplate.Height = 24;
			this.gridTreeView.RowTemplate.ReadOnly = true;
			this.gridTreeView.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.ColumnHeaderSelect;
			this.gridTreeView.ShowEditingIcon = false;
			// 
			// btnOk
			// 
			resources.ApplyResources(this.btnOk, "btnOk");
			this.btnOk.Name = "btnOk";
			this.btnOk.UseVisualStyleBackColor = true;
			this.btnOk.Click += new System.EventHandler(this.BtnApply_Click);
			// 
			// btnCancel
			// 
			resources.ApplyResources(this.btnCancel, "btnCancel");
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.BtnClose_Click);
			// 
			// panelInfo
			// 
			this.panelInfo.BackColor = System.Drawing.SystemColors.Control;
			this.panelInfo.Controls.Add(this.txtExclamation);
			this.panelInfo.Controls.Add(this.picExclamation);
			resources.ApplyResources(this.panelInfo, "panelInfo");
			this.panelInfo.Name = "panelInfo";
			// 
			// txtExclamation
			// 
			this.txtExclamation.BackColor = System.Drawing.SystemColors.Control;
			this.txtExclamation.BorderStyle = System.Windows.Forms.BorderStyle.None;
			resources.ApplyResources(this.txtExclamation, "txtExclamation");
			this.txtExclamation.Name = "txtExclamation";
			// 
			// picExclamation
			// 
			resources.ApplyResources(this.picExclamation, "picExclamation");
			this.picExclamation.Name = "picExclamation";
			this.picExclamation.TabStop = false;
			// 
			// btnHelp
			// 
			resources.ApplyResources(this.btnHelp, "btnHelp");
			this.btnHelp.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnHelp.Name = "btnHelp";
			this.btnHelp.UseVisualStyleBackColor = true;
			this.btnHelp.Click += new System.EventHandler(this.BtnHelp_Click);
			// 
			// lblAnalysis
			// 
			resources.ApplyResources(this.lblAnalysis, "lblAnalysis");
			this.lblAnalysis.Name = "lblAnalysis";
			// 
			// lblModel
			// 
			resources.ApplyResources(this.lblModel, "lblModel");
			this.lblModel.Name = "lblModel";
			// 
			// cboLoadCase
			// 
			this.cboLoadCase.AutoAdjustItemHeight = false;
			this.cboLoadCase.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			resources.ApplyResources(this.cboLoadCase, "cboLoadCase");
			this.cboLoadCase.Name = "cboLoadCase";
			this.cboLoadCase.SeparatorColor = System.Drawing.Color.Empty;
			this.cboLoadCase.SeparatorMargin = 0;
			this.cboLoadCase.SeparatorStyle = System.Drawing.Drawing2D.DashStyle.Solid;
			this.cboLoadCase.SeparatorWidth = 0;
			this.cboLoadCase.ToolTipInfo = null;
			this.cboLoadCase.SelectedIndexChanged += new System.EventHandler(this.OnComboSelectedIndexChanged);
			// 
			// chLocalSystemSurfaces
			// 
			resources.ApplyResources(this.chLocalSystemSurfaces, "chLocalSystemSurfaces");
			this.chLocalSystemSurfaces.Cursor = System.Windows.Forms.Cursors.Default;
			this.chLocalSystemSurfaces.Name = "chLocalSystemSurfaces";
			this.chLocalSystemSurfaces.UseVisualStyleBackColor = true;
			this.chLocalSystemSurfaces.CheckedChanged += new System.EventHandler(this.chLocalSystemSurfaces_CheckedChanged);
			// 
			// chLocalSystemMembers
			// 
			resources.ApplyResources(this.chLocalSystemMembers, "chLocalSystemMembers");
			this.chLocalSystemMembers.Cursor = System.Windows.Forms.Cursors.Default;
			this.chLocalSystemMembers.Name = "chLocalSystemMembers";
			this.chLocalSystemMembers.UseVisualStyleBackColor = true;
			this.chLocalSystemMembers.CheckedChanged += new System.EventHandler(this.chLocalSystemMembers_CheckedChanged);
			// 
			// panelDovecote
			// 
			this.panelDovecote.AbsoluteWidth = false;
			this.panelDovecote.BackColor = System.Drawing.SystemColors.Window;
			this.panelDovecote.ColumnWidthLabel = 75F;
			this.panelDovecote.ColumnWidthPicture = 25F;
			this.panelDovecote.DefaultRowHeight = 50F;
			this.panelDovecote.DefaultState = ResultsExplorer.Controls.VerificationTablePanel.VerificationState.Unknown;
			resources.ApplyResources(this.panelDovecote, "panelDovecote");
			this.panelDovecote.Name = "panelDovecote";
			// 
			// panelCover
			// 
			resources.ApplyResources(this.panelCover, "panelCover");
			this.panelCover.Name = "panelCover";
			// 
			// AvfSelectResultForm
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.Controls.Add(this.panelCover);
			this.Controls.Add(this.panelDovecote);
			this.Controls.Add(this.statusMain);
			this.Controls.Add(this.panelToolTipLabels);
			this.Controls.Add(this.panelGrid);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "AvfSelectResultForm";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.statusMain.ResumeLayout(false);
			this.statusMain.PerformLayout();
			this.panelToolTipLabels.ResumeLayout(false);
			this.panelToolTipLabels.PerformLayout();
			this.panelGrid.ResumeLayout(false);
			this.panelGrid.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridTreeView)).EndInit();
			this.panelInfo.ResumeLayout(false);
			this.panelInfo.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.picExclamation)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		#region fields

		#region fields (components)

		/// <summary>
		/// Container that owns the ToolTip and is disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		private StatusStrip statusMain;
		private ToolStripStatusLabel lblStatus;
		private ToolStripProgressBar progressStatus;

		/// <summary>
		/// The labels in this panel serve as localized text sources: their Text is read for
		/// tooltips, column headers, status messages and the analysis hover text.
		/// </summary>
		private Panel panelToolTipLabels;
		private Label lblProjectName;
		private Label lblProject;
		private Label lblGridLabelUnits;
		private Label lblGridLabelStyle;
		private Label lblGridLabelScale;
		private Label lblGridLabelResult;
		private Label lblGridLabelMin;
		private Label lblGridLabelMax;
		private Label lblTipLblStatusReady;
		private Label lblTipLblStatusCoherenceError;
		private Label lblTipChkSpanDirection;
		private Label lblTipCboModel;
		private Label lblTipCboLoadCase;
		private Label lblTipCboAnalysis;
		private Label lblTipBtnOk;
		private Label lblTipBtnNarrowMode;
		private Label lblTipBtnHelp;
		private Label lblTipBtnCancel;

		/// <summary>
		/// Holds the selection controls and the grid; it is sized like panelDovecote and starts
		/// hidden until the owner shows it.
		/// </summary>
		private Panel panelGrid;
		private SeparatorComboBox cboModel;
		private CheckBox chkSpanDirection;
		private SeparatorComboBox cboAnalysis;
		private Button btnNarrowMode;
		private ResizableLabel lblLoadCase;
		private GridTreeView gridTreeView;
		private Button btnOk;
		private Button btnCancel;
		private Panel panelInfo;
		private TextBox txtExclamation;
		private PictureBox picExclamation;
		private Button btnHelp;
		private Label lblAnalysis;
		private Label lblModel;
		private SeparatorComboBox cboLoadCase;
		private ToolTip toolTip;
		/// <summary>
		/// Verification table shown in the same area as panelGrid; the Set*Verification* methods
		/// delegate to it.
		/// </summary>
		private VerificationTablePanel panelDovecote;
		private Label lblDataIncoherent;
		private Label lblDataIncoherentFull_02;
		private Label lblDataIncoherentFull_01;
		private Label lblReady;
		/// <summary>
		/// Brought to the front and sized to the whole client area; SetInteraction(false) shows it
		/// over all other controls.
		/// </summary>
		private TransparentPanel panelCover;

		private Label lblHooverAnalysisProfile;
		private Label lblHooverSelfWeight;
		private CheckBox chkGlobalSystem;
		private CheckBox chkLocalSystem;
		private Button btnPackagesManager;
		private CheckBox chLocalSystemMembers;
		private CheckBox chLocalSystemSurfaces;

		#endregion

		#region fields (condition/state data)

		/// <summary>
		/// Initializes results dialog data, 
		/// contains data at project level (DialogDataProject) and at view level (DialogDataView)
		/// </summary>
		public DataSetProvideHandler DataSetProvider = null;
		/// <summary>
		/// Calls the provider on every read without caching; any exception, including an unset
		/// provider, is turned into null, which IsDialogDataValid treats as invalid data.
		/// </summary>
		private DialogDataProject DataProject
		{
			get
			{
				try
				{
					return DataSetProvider().Project;
				}
				catch
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Same pattern as DataProject: a fresh provider call per access, with null on any failure,
		/// so null checks on DataView also cover a missing provider.
		/// </summary>
		private DialogDataView DataView
		{
			get
			{
				try
				{
					return DataSetProvider().View;
				}
				catch
				{
					return null;
				}
			}
		}

		public Document RevitDocument { get; set; }

		/// <summary>
		/// Form narrow mode state</summary>
		private Boolean narrowMode;

		/// <summary>
		/// Enables handling of GUI controls events</summary>
		private Boolean IsEventHandlerEnabled { get; set; }

		#endregion

		#region fields (size)

		/// <summary>
		/// Base size 930 by 650 scaled per axis; a factor of 1.5 on both axes gives 1395 by 975,
		/// with fractions truncated by the cast.
		/// </summary>
		readonly Size DefaultClientSize = new Size((Int32)(930 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X)), (Int32)(650 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y)));
		/// <summary>
		/// Fixed top-left position used in narrow mode, 10 by 30 before scaling.
		/// </summary>
		readonly Point DefaultClientLocation = new Point((Int32)(10 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X)), (Int32)(30 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y)));

		/// <summary>
		/// Both margin and spacing use the horizontal DPI factor, even where they are applied
		/// vertically.
		/// </summary>
		private Int32 ControlMargin = (Int32)(10 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
		private Int32 ControlSpacing = (Int32)(3 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));

		/// <summary>
		/// Starting width of the result column; CalculateButtonsSize can raise it so that the
		/// button row fits inside the narrow form.
		/// </summary>
		private int minimumGridNodeColumnWidth = (Int32)(258 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));

		/// <summary>
		/// Derived in SetExtremes; clientWidthNotNarrow is also updated by OnSizeChanged while in
		/// wide mode, so toggling back restores the last wide width.
		/// </summary>
		private Int32 clientWidthNarrow;
		private Int32 clientWidthNotNarrow;
		private Int32 clientMaxWidthNotNarrow;
		private Int32 clientMaxHeight;
		/// <summary>
		/// Half of the difference between outer and client width; added twice to turn client widths
		/// into the outer MinimumSize and MaximumSize values.
		/// </summary>
		private Int32 clientFrameThickness;

		#endregion

		#region fields (last dimensions data)

		/// <summary>
		/// Snapshot of the window state taken on close and applied by the next instance through
		/// SetDimensions.
		/// </summary>
		private class DimensionsData
		{
			/// <summary>
			/// Form narrow mode state</summary>
			public Boolean NarrowMode { get; set; }

			/// <summary>
			/// Form location (left-top corner) on the screen</summary>
			public Point Location { get; set; }

			/// <summary>
			/// Form size (width-height)</summary>
			public Size Size { get; set; }

			/// <summary>
			/// List of grid columns widths</summary>
			public List<Int32> ColumnWidth { get; set; }
		}

		/// <summary>
		/// Static, so one snapshot is shared by every instance in the process; it stays null until
		/// the first form closes.
		/// </summary>
		private static DimensionsData lastDimensions = null;

		/// <summary>
		/// Guards only the swap and read of the lastDimensions reference.
		/// </summary>
		private static Object syncLastDimensions = new Object();

		#endregion

		#region fields (event handle)

		public delegate void AnalysisChangeHandler(String idModel, Guid idAnalysis);
		public delegate void LoadCaseChangeHandler(String idModel, Guid idAnalysis, ElementId idLoadCase);
		public delegate Boolean ModelCoherencyCheckHandler(String idModel);
		public delegate Boolean AnalysisCoherencyCheckHandler(Guid idAnalysis);
		/// <summary>
		/// Returns the DialogDataSet whose Project and View the DataProject and DataView properties
		/// expose.
		/// </summary>
		public delegate DialogDataSet DataSetProvideHandler();

		/// <summary>
		/// Raised by ChangeAnalysisSelection with the current model id and the analysis id picked
		/// in the combo.
		/// </summary>
		public AnalysisChangeHandler ChangeAnalysis = null;
		/// <summary>
		/// Raised by ChangeLoadCaseSelection; receives an id of -1 when the analysis has no load
		/// cases.
		/// </summary>
		public LoadCaseChangeHandler ChangeLoadCase = null;
		public System.EventHandler<EventArgs> ApplyClicked = null;
		public System.EventHandler<EventArgs> HelpClicked = null;
		public System.EventHandler<EventArgs> ResultsManagerClicked = null;
		/// <summary>
		/// Both coherency checks are optional; when null, or when they throw, the results count as
		/// coherent.
		/// </summary>
		public ModelCoherencyCheckHandler CheckModelCoherency = null;
		public AnalysisCoherencyCheckHandler CheckAnalysisCoherency = null;

		#endregion

		#region fields (constants)

		/// <summary>
		/// Up to two decimals with trailing zeros dropped, using the current culture: 3.14159 gives
		/// "3.14", 2.5 gives "2.5" and 4 gives "4".
		/// </summary>
		const String FormatMaxMin = "{0:0.##}";

		#endregion

		#endregion

		#region method (NARROW MODE)

		/// <summary>
		/// Returns early when the mode is unchanged. The size change runs first and triggers the
		/// OnSizeChanged relayout; columns are then shown or hidden, and the status is re-evaluated
		/// because the info panel is only shown in wide mode.
		/// </summary>
		private void SetNarrowMode(Boolean isNarrow)
		{
			if (this.narrowMode == isNarrow)
				return;

			this.narrowMode = isNarrow;
			this.SetButtonNarrowText();
			SetSizeOnNarrowModeChange();
			this.SetGridColumnsVisibility();
			this.SetStatus();
			this.SetStatusAnalysis();
		}
		#endregion

		#region method (SIZE)

		/// <summary>
		/// Writes last dimensions to static variables</summary>
		private void WriteLastDimensions()
		{
			// The snapshot is built completely before the lock is taken, so the lock covers only
			// the reference swap. Column widths are stored in column index order, which
			// SetGridColumnsWidths reads back by index.
			DimensionsData localDimensions = new DimensionsData();
			localDimensions.NarrowMode = this.narrowMode;
			localDimensions.Location = this.Location;
			localDimensions.Size = this.Size;
			localDimensions.ColumnWidth = new List<Int32>(this.gridTreeView.Columns.Count);
			foreach (DataGridViewColumn column in this.gridTreeView.Columns)
			{
				localDimensions.ColumnWidth.Add(column.Width);
			}

			lock (syncLastDimensions)
			{
				AvfSelectResultForm.lastDimensions = localDimensions;
			}
		}

		/// <summary>
		/// Loads last dimensions from static variables
		/// </summary>
		private DimensionsData ReadLastDimensions()
		{
			// Returns the shared snapshot object itself, or null if no form has closed yet.
			lock (syncLastDimensions)
			{
				return AvfSelectResultForm.lastDimensions;
			}
		}

		/// <summary>
		/// Narrow mode is applied before Size so that MaximumSize already matches the stored mode;
		/// otherwise a stored wide size would be clamped to the narrow maximum.
		/// </summary>
		private void SetDimensions(DimensionsData dimensions)
		{
			if (dimensions == null)
				return;

			this.SetNarrowMode(dimensions.NarrowMode);
			this.Location = dimensions.Location;
			this.Size = dimensions.Size;
			this.SetGridColumnsWidths(dimensions.ColumnWidth);
		}

		/// <summary>
		/// Sets personal window size extremes 
		/// (goes after calculating of buttons size because 
		/// minimum form width (narrow mode) depends on buttons size)
		/// </summary>
		private void SetExtremes()
		{
			// The out parameter writes into the same field it reads, so the result column width
			// becomes the larger of its current value and what the button row needs.
			this.CalculateButtonsSize(out this.minimumGridNodeColumnWidth);

			// For example, an outer width of 946 with a client width of 930 gives a frame
			// thickness of 8.
			this.clientFrameThickness = (this.Size.Width - ClientSize.Width) / 2;
			this.clientWidthNotNarrow = this.DefaultClientSize.Width;
			// The narrow client width holds the result column, a vertical scrollbar and a margin
			// on each side; at a factor of 1 with a 17 pixel scrollbar that is 258 + 17 + 20 =
			// 295.
			this.clientWidthNarrow = this.minimumGridNodeColumnWidth + SystemInformation.VerticalScrollBarWidth + (2 * this.ControlMargin);

			// A bordered grid needs a few extra pixels so the result column still fits;
			// BorderStyle.None adds nothing.
			switch (this.gridTreeView.BorderStyle)
			{
				case BorderStyle.FixedSingle:
					this.clientWidthNarrow += (Int32)(3 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
					break;
				case BorderStyle.Fixed3D:
					this.clientWidthNarrow += (Int32)(5 * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
					break;
			}

			// The minimum width is the narrow outer width, so the form can never be dragged
			// narrower than narrow mode; the minimum height is the default client height plus the
			// two side frames.
			this.MinimumSize = new Size(this.clientWidthNarrow + 2 * this.clientFrameThickness, this.DefaultClientSize.Height + 2 * this.clientFrameThickness);

			// Maximums come from the working area of the screen holding the form at construction
			// and are not refreshed if the form moves to another screen.
			this.clientMaxWidthNotNarrow = Screen.FromControl(this).WorkingArea.Size.Width;
			this.clientMaxHeight = Screen.FromControl(this).WorkingArea.Size.Height;
		}

		/// <summary>
		/// Sets size to grid for narrow or full mode
		/// depends on narrow mode state</summary>
		private void SetDefaultSize()
		{
			// Narrow mode pins MaximumSize width to the narrow outer width, so the user can only
			// resize vertically; wide mode allows the full working area.
			if (this.narrowMode)
			{
				this.MaximumSize = new Size(this.clientWidthNarrow + 2 * this.clientFrameThickness, this.clientMaxHeight);
				this.ClientSize = new Size(this.clientWidthNarrow, this.DefaultClientSize.Height);
			}
			else
			{
				this.MaximumSize = new Size(this.clientMaxWidthNotNarrow, this.clientMaxHeight);
				this.ClientSize = this.DefaultClientSize;
			}
		}

		/// <summary>
		/// Sets window default location relative to screen (fixed corner in narrow mode, centered otherwise)</summary>
		private void SetDefaultLocation()
		{
			// Narrow mode uses the fixed DPI-scaled corner position; wide mode centres the form on
			// its screen.
			if (this.narrowMode)
			{
				this.Location = this.DefaultClientLocation;
			}
			else
			{
				this.CenterToScreen();
			}
		}

		/// <summary>
		/// Sets position and size (full or narrow mode) on the user's display</summary>
		private void SetDefaultDimensions()
		{
			this.SetDefaultSize();
			this.SetDefaultLocation();
		}

		private void SetSizeOnNarrowModeChange()
		{
			// The outer maximum and the client width use different values: the outer narrow width
			// adds both frames, while wide mode allows the working-area width and restores
			// clientWidthNotNarrow. The current height is kept in both steps.
			Int32 clientWidth = this.narrowMode ? this.clientWidthNarrow + 2 * this.clientFrameThickness : this.clientMaxWidthNotNarrow;
			this.MaximumSize = new Size(clientWidth, this.MaximumSize.Height); //To change the size, you need to unlock the MaximumSize.Width.

			clientWidth = this.narrowMode ? this.clientWidthNarrow : this.clientWidthNotNarrow;
			this.ClientSize = new Size(clientWidth, this.ClientSize.Height);
		}
		#endregion

		#region method (BUTTON)

		/// <summary>
		/// Sets narrow mode button text</summary>
		private void SetButtonNarrowText()
		{
			// Shows ">" while narrow, offering to widen, and "<" while wide.
			this.btnNarrowMode.Text = this.narrowMode ? ">" : "<";
		}
		#endregion

		#region method (GRID)

		/// <summary>
		/// Initializes grid view component
		/// NOTE  must be existed before the call of this method
		///		      this.btnCancel.Height
		///		      this.btnOk.Width
		///		      this.btnOk.Height
		///		      this.btnHelp.Height
		///		      this.btnHelp.Width
		///		      this.btnNarrowMode.Width
		///		      this.btnNarrowMode.Height</summary>
		private void InitializeGrid()
		{
			this.gridTreeView.Font = new Font(FontFamily.GenericSansSerif, 8);

			// These are set through the type name, so they apply to every grid that uses this
			// progress painter, not only to this form.
			GridTreeProgressPainter.UseSingleColor = true;
			GridTreeProgressPainter.SingleColor = Color.SkyBlue;

			// The grid stays hidden while columns are added; SetGridVisible(true) applies the
			// narrow-mode column visibility before the grid is shown again.
			this.SetGridDimensions();
			this.SetGridVisible(false);
			this.InitializeGridColumns();
			this.SetGridVisible(true);
		}

		private void SetGridDimensions()
		{
			// The grid runs from one margin below the load case row down to one margin above the
			// checkbox stack; with gridY 90 and a stack top of 500 the height is 500 - 90 - 10 =
			// 400.
			Int32 gridY = this.GetGridPosY();
			this.gridTreeView.Location = new Point(this.ControlMargin, gridY);
			this.gridTreeView.Size = new Size(this.ClientSize.Width - 2 * this.ControlMargin, this.GetCheckBoxPosY() - gridY - this.ControlMargin);
		}

		/// <summary>
		/// NOTE : this.ControlMargin
		/// MUST BE EXIST BEFORE CALLING THIS METHOD
		/// </summary>
		private Int32 GetGridPosY()
		{
			// Uses whichever bottom edge is lower, the load case combo or its label, because the
			// label can be taller when it wraps.
			return Math.Max(this.cboLoadCase.Location.Y + this.cboLoadCase.Height, this.lblLoadCase.Location.Y + this.lblLoadCase.Height) + this.ControlMargin;
		}

		/// <summary>
		/// Column visibility is refreshed only when showing, so hiding leaves the columns as they
		/// are.
		/// </summary>
		private void SetGridVisible(Boolean isVisible)
		{
			if (isVisible)
			{
				this.SetGridColumnsVisibility();
			}
			this.gridTreeView.Visible = isVisible;
		}
		#endregion

		#region method (BUTTON RIGHT)

		/// <summary>
		/// Initializes button(static) to launch result manager
		/// NOTE : this.cboModel.Height + this.cboAnalysis.Height
		///			NEEDED BEFORE CALL
		/// </summary>
		private void InitializeButtonRight()
		{
			// The button is a square whose side covers the model and analysis combos plus the gap
			// between them; with two 21 pixel combos and a spacing of 3 the side is 45.
			var x = cboAnalysis.Location.X + cboAnalysis.Width + ControlSpacing;
			var size = cboModel.Height + cboAnalysis.Height + ControlSpacing;

			btnPackagesManager.Height = size;
			btnPackagesManager.Width = size;
			btnPackagesManager.Location = new Point(x, cboModel.Location.Y);
			// The ResultsManager_32 image is drawn at the top-left of a DPI-scaled canvas, and
			// that bitmap becomes the button image.
			int w = (int)(Resources.ResultsManager_32.Width * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_X));
			int h = (int)(Resources.ResultsManager_32.Width * ScreenResolution.GetDpiFactor(ScreenResolution.DIR.DIR_Y));
			Bitmap b = new Bitmap(w, h);
			Graphics g = Graphics.FromImage(b);
			g.DrawImage(Resources.ResultsManager_32, 0, 0);
			btnPackagesManager.Image = b;
		}

		#endregion

		#region method (BUTTON)

		/// <summary>
		/// Initializes button components</summary>
		private void InitializeButtons()
		{
			// buttons are required ("Ok" and "Cancel" have enabled state change)
			this.SetButtonNarrowText();
			// Positions depend on ClientSize and the status strip, so this runs again from
			// OnSizeChanged on every resize.
			this.SetButtonsDimensions();
			this.SetButtonState(true, true);
		}

		private void SetButtonsDimensions()
		{
			Int32 buttonsPosY = this.GetButtonsPosY();
			// The start X lies one spacing to the right of the right margin, so after the first
			// subtraction the rightmost button ends exactly at the margin; with client width 295,
			// margin 10, spacing 3 and a 30 pixel button, it is placed at 255 and ends at 285.
			Int32 buttonsPosX = this.ClientRectangle.Left + this.ClientSize.Width - this.ControlMargin + this.ControlSpacing;
			// The list order is the right-to-left placement order: the narrow-mode button is
			// rightmost, followed by Help, Cancel and OK.
			List<Button> buttonList = new List<Button>() { this.btnNarrowMode, this.btnHelp, this.btnCancel, this.btnOk };
			foreach (Button button in buttonList)
			{
				buttonsPosX -= button.Width + this.ControlSpacing;
				button.Location = new Point(buttonsPosX, buttonsPosY);
			}
		}

		/// <summary>
		/// NOTE : this.ControlMargin
		/// MUST BE EXIST BEFORE CALLING THIS METHOD
		/// </summary>
		private Int32 GetButtonsPosY()
		{
			// The buttons sit one spacing above the status strip; the checkbox stack and the grid
			// are measured from this row.
			return this.statusMain.Location.Y - this.ControlSpacing - this.btnOk.Height;
		}

		private void SetButtonState(Boolean isVisible, Boolean isEnabled)
		{
			this.SetButtonState(this.btnOk, isVisible, isEnabled);
			this.SetButtonState(this.btnCancel, isVisible, isEnabled);
			this.SetButtonState(this.btnHelp, isVisible, isEnabled);
			this.SetButtonState(this.btnNarrowMode, isVisible, isEnabled);
		}

		private void SetButtonState(Button button, Boolean isVisible, Boolean isEnabled)
		{
			if (button == null)
				return;

			button.Visible = isVisible;
			button.Enabled = isEnabled;
		}

		/// <summary>
		/// All four buttons get the tallest height, and OK, Cancel and Help share the widest width
		/// while the narrow-mode button keeps its own width. AutoSize is turned off so these sizes
		/// are not recomputed from the text.
		/// </summary>
		private void CalculateButtonsSize(out int minimumColumnWidth)
		{
			Int32 buttonHeight = Math.Max(Math.Max(this.btnOk.Height, this.btnCancel.Height),
										  Math.Max(this.btnHelp.Height, this.btnNarrowMode.Height));
			Int32 buttonWidth = Math.Max(Math.Max(this.btnOk.Width, this.btnCancel.Width),
										 this.btnHelp.Width);

			this.SetButtonSize(this.btnNarrowMode, false, new Size(this.btnNarrowMode.Width, buttonHeight));
			this.SetButtonSize(this.btnOk, false, new Size(buttonWidth, buttonHeight));
			this.SetButtonSize(this.btnCancel, false, new Size(buttonWidth, buttonHeight));
			this.SetButtonSize(this.btnHelp, false, new Size(buttonWidth, buttonHeight));

			// Total width of the three equal buttons with their gaps plus the narrow-mode button;
			// with width 75, spacing 3 and a 30 pixel narrow-mode button that is 264.
			int buttonAreaSequenceWidth = 3 * (buttonWidth + ControlSpacing) + btnNarrowMode.Width;
			// The scrollbar width is subtracted because clientWidthNarrow adds it back; in the
			// example 264 - 17 = 247 is below 258, so the column stays at 258.
			minimumColumnWidth = Math.Max(this.minimumGridNodeColumnWidth, buttonAreaSequenceWidth - SystemInformation.VerticalScrollBarWidth);
		}

		private void SetButtonSize(Button button, Boolean autosize, Size size)
		{
			if (button == null)
				return;

			button.AutoSize = autosize;
			button.Size = size;
		}

		#endregion

		#region method (COMBOBOXES)

		private void InitializeComboBoxes()
		{
			// The combos start to the right of the widest of the three labels plus one spacing and
			// one margin, so all three combos are left-aligned.
			Int32 labelMaxWidth = Math.Max(Math.Max(this.lblAnalysis.Size.Width, this.lblLoadCase.Size.Width), this.lblModel.Size.Width);
			labelMaxWidth += this.ControlSpacing + this.ControlMargin;
			Int32 posX = this.ClientRectangle.Left + this.ControlMargin;
			// The combo width is derived so that the combos end one margin before the narrow right
			// edge; with a narrow width of 295, a margin of 10 and a label offset of 80 it is 205.
			Int32 widthNormal = (this.clientWidthNarrow - this.ControlMargin - labelMaxWidth);
			Int32 widthDropDown = widthNormal;
			Int32 posY = this.ControlMargin;

			// The model and analysis combos are shortened by the manager button width plus one
			// spacing to leave room for the button; the drop-down list keeps the full width.
			this.SetComboBoxDimensions(this.cboModel, new Size(widthNormal - this.btnPackagesManager.Width - this.ControlSpacing, this.cboModel.Size.Height), new Point(labelMaxWidth, posY), widthDropDown);
			this.lblModel.Location = new Point(posX, posY + this.ControlSpacing);
			posY += this.cboModel.Size.Height + this.ControlSpacing;

			SetComboBoxDimensions(this.cboAnalysis, new Size(widthNormal - this.btnPackagesManager.Width - this.ControlSpacing, this.cboAnalysis.Size.Height), new Point(labelMaxWidth, posY), widthDropDown);
			this.lblAnalysis.Location = new Point(posX, posY + this.ControlSpacing);

			posY += this.cboAnalysis.Size.Height + this.ControlSpacing;
			SetComboBoxDimensions(this.cboLoadCase, new Size(widthNormal, this.cboLoadCase.Size.Height), new Point(labelMaxWidth, posY), widthDropDown);
			this.lblLoadCase.Location = new Point(posX, posY + this.ControlSpacing);

			// A load case label taller than the analysis label is centred vertically on its combo
			// instead of being aligned one spacing below the combo top.
			if (this.lblLoadCase.Height > this.lblAnalysis.Height)
			{
				this.lblLoadCase.Location = new Point(posX, this.cboLoadCase.Location.Y - (Int32)(0.5 * (this.lblLoadCase.Height - this.cboLoadCase.Height)));
			}

			// Only the load case combo gets separator mode initialized here.
			this.cboLoadCase.InitSeparatorMode();
		}

		/// <summary>
		/// A null combo is ignored; size, location and drop-down width are applied in that order.
		/// </summary>
		private void SetComboBoxDimensions(ComboBox combo, Size size, Point location, Int32 widthDropDown)
		{
			if (combo == null)
				return;

			combo.Size = size;
			combo.Location = location;
			combo.DropDownWidth = widthDropDown;
		}
		#endregion

		#region method (chkSpanDirection)

		private void InitializeCheckBox()
		{
			this.SetCheckBoxDimensions();
		}

		/// <summary>
		/// Stacks the members, surfaces and global checkboxes top to bottom, one spacing apart;
		/// chkLocalSystem and chkSpanDirection keep their positions from the resources.
		/// </summary>
		private void SetCheckBoxDimensions()
		{
			this.chLocalSystemMembers.Location = new Point(this.ControlMargin, this.GetCheckBoxPosY());
			this.chLocalSystemSurfaces.Location = new Point(
				this.ControlMargin,
				GetCheckBoxPosY() + chLocalSystemMembers.Height + ControlSpacing);
			this.chkGlobalSystem.Location = new Point(
				this.ControlMargin,
				chLocalSystemSurfaces.Location.Y + chLocalSystemSurfaces.Height + ControlSpacing);
		}

		/// <summary>
		/// NOTE : this.ControlSpacing
		/// MUST BE EXIST BEFORE CALLING THIS METHOD
		/// </summary>
		private Int32 GetCheckBoxPosY()
		{
			// The top of the stack is btnOk's top minus the three checkbox heights and three
			// spacings, so the global checkbox ends one spacing above the buttons.
			return this.btnOk.Location.Y - this.ControlSpacing - this.chLocalSystemMembers.Height - ControlSpacing - this.chLocalSystemSurfaces.Height - ControlSpacing - chkGlobalSystem.Height;
		}
		#endregion

		#region method (MAIN PANALS)

		/// <summary>
		/// Initializes main panel components (grid, verification)
		/// </summary>
		private void InitializeMainPanels()
		{
			// All three panels share the client origin; the cover panel is raised above the others
			// and every panel starts hidden until the owner shows one.
			this.panelGrid.Location = new Point(0, 0);
			this.panelDovecote.Location = new Point(0, 0);
			this.panelCover.Location = new Point(0, 0);
			this.panelCover.BringToFront();
			this.SetMainPanelsDimensions();

			this.panelGrid.Visible = false;
			this.panelDovecote.Visible = false;
			this.panelCover.Visible = false;
		}

		private void SetMainPanelsDimensions()
		{
			// grid and verification panels are SAME size and location :
			this.panelGrid.Size = new Size(this.ClientRectangle.Width, this.statusMain.Location.Y);
			// Both panels reach down to the top of the status strip, so the status strip stays
			// visible whichever panel is shown.
			this.panelDovecote.Size = this.panelGrid.Size;

			// dovecote absolute width
			this.panelDovecote.AbsoluteWidth = true;
			// The verification columns are absolute widths split 70/30 of the narrow width minus
			// padding; with a narrow width of 295 and no padding they are 206.5 and 88.5.
			Single totalWidth = this.clientWidthNarrow - this.panelDovecote.Padding.Left - this.panelDovecote.Padding.Right;
			this.panelDovecote.ColumnWidthLabel = totalWidth * 0.7F;
			this.panelDovecote.ColumnWidthPicture = totalWidth * 0.3F;

			// The cover spans the whole client area, including the status strip.
			this.panelCover.Size = new Size(this.ClientRectangle.Width, this.ClientRectangle.Height);
		}
		#endregion

		#region method (INFO PANEL)

		private void InitializeInfoPanel()
		{
			// Starts hidden and in the coherent state; SetStatus shows it later when results are
			// incoherent and the form is wide.
			this.SetInfoPanel(false, true);
			this.SetInfoPanelDimensions();
		}

		private void SetInfoPanelDimensions()
		{
			// model combobox's right
			Int32 posX = this.cboModel.Location.X + this.cboModel.Size.Width + this.ControlMargin;

			// ground with other controls
			Int32 posY = this.cboModel.Location.Y;

			// The panel begins to the right of the manager button, one margin past it, and extends
			// to one margin before the client right edge, covering the height of all three combo
			// rows.
			Int32 rightShift = posX + this.btnPackagesManager.Width + this.ControlMargin;
			this.panelInfo.Location = new Point(rightShift, posY);
			this.panelInfo.Size = new Size(this.ClientRectangle.Right - rightShift - ControlMargin, this.cboLoadCase.Location.Y + this.cboLoadCase.Size.Height - posY);

			this.txtExclamation.Location = new Point(this.picExclamation.Location.X + this.picExclamation.Size.Width + this.ControlMargin, this.picExclamation.Location.Y);
			this.txtExclamation.Size = new Size(this.panelInfo.Size.Width - this.picExclamation.Size.Width - this.ControlMargin - ControlSpacing, this.panelInfo.Size.Height - this.picExclamation.Location.Y);
		}
		#endregion

		#region method (ToolTip)

		/// <summary>
		/// Initializes mouse-hover tool-tips for controls in this form</summary>
		private void SetToolTip()
		{
			// OK and Cancel reuse their own captions as tooltips, while the other controls take
			// localized text from hidden labels.
			this.toolTip.SetToolTip(this.btnOk, this.btnOk.Text);
			this.toolTip.SetToolTip(this.btnCancel, this.btnCancel.Text);
			this.toolTip.SetToolTip(this.btnHelp, this.lblTipBtnHelp.Text);
			this.toolTip.SetToolTip(this.btnNarrowMode, this.lblTipBtnNarrowMode.Text);
			this.toolTip.SetToolTip(this.chkSpanDirection, this.lblTipChkSpanDirection.Text);

			// Combo tooltips are handed to the combos themselves; only the analysis combo also
			// gets a formatter that adds analysis parameters.
			this.cboModel.ToolTipInfo = this.toolTip;
			this.cboAnalysis.ToolTipInfo = this.toolTip;
			this.cboAnalysis.FormattedToolTipText = this.GetFormattedAnalysisToolTipText;
			this.cboLoadCase.ToolTipInfo = this.toolTip;
		}

		/// <summary>
		/// Maps the hovered item index to the analysis key at the same position for the selected
		/// model, then adds the profile name and dead load case name lines under the item text.
		/// </summary>
		private String GetFormattedAnalysisToolTipText(Int32 index, String text)
		{
			try
			{
				if (this.IsDialogDataValid())
				{
					// Relies on the analysis combo being filled from DataAnalysis Values in key
					// order, as ChangeModelSelection does.
					Guid analysisResultsGuid = this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Keys.ElementAt(index);
					Dialog.DialogDataProject.AnalysisParameters analysisParameters = null;
					if (this.DataProject.DataAnalysisParameters.TryGetValue(analysisResultsGuid, out analysisParameters))
					{
						// Each extra line is a localized label followed by a value; with the label
						// "Profile:" and the profile "P1" the line reads "Profile: P1".
						String hooverFormat = "{0} {1}";
						StringBuilder newText = new StringBuilder();

						// name
						newText.AppendLine(text);

						// profile name
						newText.AppendLine(String.Format(hooverFormat, this.lblHooverAnalysisProfile.Text, analysisParameters.ProfileName));

						// dead load name
						newText.AppendLine(String.Format(hooverFormat, this.lblHooverSelfWeight.Text, analysisParameters.DeadLoadCaseName));

						return newText.ToString();
					}
				}
			}
			catch { }
			// Any failure, invalid data or missing parameters for the analysis falls back to the
			// plain item text.
			return text;
		}
		#endregion

		#region method (Form events)

		/// <summary>
		/// Skipped until the form is created, so sizing done in the constructor does not trigger
		/// this relayout.
		/// </summary>
		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged(e);
			if (!this.Created)
				return;
			// In wide mode every resize updates the remembered wide width, which
			// SetSizeOnNarrowModeChange restores after a return from narrow mode.
			if (!this.narrowMode)
			{
				this.clientWidthNotNarrow = this.ClientSize.Width;
			}
			// Order follows the dependencies: buttons before checkboxes (stacked above btnOk), and
			// checkboxes before the grid (which ends above the stack).
			this.SetMainPanelsDimensions();
			this.SetButtonsDimensions();
			this.SetCheckBoxDimensions();
			this.SetGridDimensions();
			this.SetInfoPanelDimensions();
		}

		/// <summary>
		/// Dimensions are stored before base.OnClosed so that the snapshot reflects the window as
		/// it was just closed.
		/// </summary>
		protected override void OnClosed(EventArgs e)
		{
			this.WriteLastDimensions();
			base.OnClosed(e);
		}
		#endregion
		#region method (Combo ChangeSelection)

		private void OnComboSelectedIndexChanged(object sender, EventArgs e)
		{
			// Suppressed while IsEventHandlerEnabled is false, which covers construction and any
			// period set through SetHandleEvents(false).
			if (!this.IsEventHandlerEnabled)
				return;

			ComboBox combo = sender as ComboBox;
			if (combo == null)
			{
				return;
			}
			if (combo == this.cboAnalysis)
			{
				// When isStartDialog is true the change is handled immediately; otherwise it is
				// passed as a lambda to the external event's Execute, and the same pattern applies
				// to each of the three combos.
				if (ResultsExplorerClass.Instance.isStartDialog) this.ChangeAnalysisSelection();
				else ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() => this.ChangeAnalysisSelection());
			}
			else if (combo == this.cboModel)
			{
				if (ResultsExplorerClass.Instance.isStartDialog) this.ChangeModelSelection();
				else ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() => this.ChangeModelSelection());
			}
			else if (combo == this.cboLoadCase)
			{
				if (ResultsExplorerClass.Instance.isStartDialog) ChangeLoadCaseSelection();
				else ResultsExplorerClass.Instance.ResultsBuilderExternalEvent.Execute(() => this.ChangeLoadCaseSelection());
			}
		}
		#endregion

		#region Grid Methods (Init, Construction and Display)
		/// <summary>
		/// Grid column identifier (determines its order in the grid)</summary>
		private enum EGridColumnLabel
		{
			/// <summary>
			/// The enum values double as column and cell indexes: columns are added in this order,
			/// and the code indexes Columns and Cells with (Int32)label.
			/// </summary>
			Result = 0,
			Style = 1,
			Unit = 2,
			Scale = 3,
			Max = 4,
			Min = 5,
		}


		/// <summary>
		/// Grid column names (same as GridColumn.Name)</summary>
		private Dictionary<EGridColumnLabel, String> GridColumnNames { get; set; }

		/// <summary>
		/// Units with multipliers assigned to result id_measure's</summary>
		private Dictionary<Int32, Dictionary<String, Double>> GridUnits { get; set; }

		/// <summary>
		/// Remote callback object</summary>
		private DialogRemoteCallback RemoteCallback { get; set; }

		/// <summary>
		/// Initializes columns of the grid according to data structure
		/// NOTE : must be called before GridShow</summary>
		private void InitializeGridColumns()
		{
			// The dictionary enumerates in insertion order, which follows the enum, so the column
			// at index i has label i.
			this.GridColumnNames = this.GetGridColumnsNames();
			foreach (EGridColumnLabel label in this.GridColumnNames.Keys)
			{
				ResultsExplorer.GridTree.GridTreeColumn column = new ResultsExplorer.GridTree.GridTreeColumn();
				if (label == EGridColumnLabel.Result)
				{

					// Only the result column width is DPI-scaled; the fixed widths below are raw
					// pixels.
					column.MinimumWidth = column.Width = this.minimumGridNodeColumnWidth;
				}
				else if (label == EGridColumnLabel.Style)
				{
					column.MinimumWidth = column.Width = 200;
				}
				else if (label == EGridColumnLabel.Scale)
				{
					column.MinimumWidth = column.Width = 68;
				}
				else
				{
					column.MinimumWidth = column.Width = 100;
				}

				// Column names come from the localized labels, so they are also the header texts.
				column.Name = this.GridColumnNames[label];
				this.gridTreeView.Columns.Add(column);
			}
		}

		/// <summary>
		/// Re-creates grid rows and cell.
		/// NOTE : DIFFERENT of re-dimension grid columns</summary>
		private void GridShow()
		{
			if (!this.IsDialogDataValid())
			{
				return;
			}

			// Both the tree's root children and the underlying DataGridView rows are cleared, so
			// no row from the previous load case remains.
			this.gridTreeView.Root.Children.Clear();
			this.gridTreeView.Rows.Clear();
			// Units must be loaded before rows are created, because the unit combos and the min
			// and max cells read GridUnits.
			this.GridSetUnits();

			// add "Members" results to the grid
			foreach (DialogGridTreeResult dataObject in this.DataView.Result)
			{
				this.GridAddItem(dataObject, this.gridTreeView.Root);
			}

			// UpdateLayout receives true when the view holds no results.
			this.gridTreeView.UpdateLayout(this.DataView.Result.Count == 0);

			// Assigning Checked raises the CheckedChanged handlers, which write the same values
			// back into the view data.
			chkGlobalSystem.Checked = this.DataView.GlobalSystem.IsChecked;
			chLocalSystemMembers.Checked = this.DataView.LocalSystem.IsChecked;
			chLocalSystemSurfaces.Checked = this.DataView.SpanDirection.IsChecked;
		}

		private void GridAddItem(DialogGridTreeResult item, GridTreeRow parent)
		{
			// An unavailable item is skipped together with its whole subtree.
			if (!item.IsAvailable)
				return;

			// The row is attached to its parent before its cells are created, and cells are added
			// in column order so that cell index equals column index.
			GridTreeRow row = this.GridCreateGridTreeRow(item);
			parent.Children.Add(row);

			GridTreeNode nodeResult = this.GridCreateGridTreeNodeResult(row, item);
			row.Cells.Add(nodeResult);
			nodeResult.ReadOnly = true;

			// Physical results get editable style and unit combos and read-only scale, max and min
			// cells; all other rows get empty placeholders.
			if (item.IsPhysical)
			{
				GridTreeComboBox styleCombo = this.GridCreateGridTreeStyleCombo(row, item);
				row.Cells.Add(styleCombo);
				styleCombo.ReadOnly = false;

				GridTreeComboBox unitCombo = this.GridCreateGridTreeUnitCombo(row, item);
				row.Cells.Add(unitCombo);
				unitCombo.ReadOnly = false;

				GridTreeNumericUpDown scaleNumeric = this.GridCreateGridTreeScaleNumeric(row, item);
				row.Cells.Add(scaleNumeric);
				scaleNumeric.ReadOnly = true;

				GridTreeTextBoxCell maxTextbox = this.GridCreateGridTreeExtremeTextBox(row, item, EGridColumnLabel.Max);
				row.Cells.Add(maxTextbox);
				maxTextbox.ReadOnly = true;

				GridTreeTextBoxCell minTextbox = this.GridCreateGridTreeExtremeTextBox(row, item, EGridColumnLabel.Min);
				row.Cells.Add(minTextbox);
				minTextbox.ReadOnly = true;
			}
			else
			{
				// Starts at 1 because cell 0 already holds the result node; with six columns this
				// adds five placeholder cells.
				for (Int32 i = 1; i < this.GridColumnNames.Count; i++)
				{
					GridTreeTextBoxCell textblockCell = GridTreeTextBoxCell.Empty();
					row.Cells.Add(textblockCell);
					textblockCell.ReadOnly = true;

					textblockCell.NoSelectionHighlight = false;
				}
			}
			// A row is added to the grid before its children, so each parent appears above its
			// descendants.
			this.gridTreeView.Add(row);

			// adding children only to PARENT items :
			if (item.IsParent)
			{
				// Children are visited only for parent items; child items of a non-parent are not
				// shown.
				foreach (DialogGridTreeResult childItem in item.Children)
				{
					this.GridAddItem(childItem, row);
				}
			}
		}

		private GridTreeTextBoxCell GridCreateGridTreeExtremeTextBox(GridTreeRow row, DialogGridTreeResult result, EGridColumnLabel label)
		{
			// The displayed value is the raw extreme times the unit multiplier; a max of 0.0125
			// with a multiplier of 1000 shows "12.5".
			GridTreeTextBoxCell cell = GridTreeTextBoxCell.Empty();

			// 0 : both extremes, -1 : min only, 1 : max only
			Int32 extremeMode = 0;
			if (extremeMode == 0 || (extremeMode == -1 && label == EGridColumnLabel.Min) || (extremeMode == 1 && label == EGridColumnLabel.Max))
			{
				cell = new GridTreeTextBoxCell(row, this.gridTreeView.Columns[(Int32)label] as ResultsExplorer.GridTree.GridTreeColumn);
				cell.Style.ForeColor = SystemColors.GrayText;
				this.GridSetMinMaxValue(cell, result.UnitMultiplier * (label == EGridColumnLabel.Max ? result.MaxValue : result.MinValue));
			}
			cell.NoSelectionHighlight = false;
			return cell;
		}

		private GridTreeNumericUpDown GridCreateGridTreeScaleNumeric(GridTreeRow row, DialogGridTreeResult result)
		{
			GridTreeNumericUpDown numUpDown = new GridTreeNumericUpDown(row, this.gridTreeView.Columns[(Int32)EGridColumnLabel.Scale] as ResultsExplorer.GridTree.GridTreeColumn);
			// Only a positive scale factor gets an active editor, limited to 0.01 through 100000,
			// shown as a percentage and with four step changes registered.
			if (result.ScaleFactor > 0)
			{
				numUpDown.Minimum = 0.01;
				numUpDown.Maximum = 100000.0;
				numUpDown.Step = 0.01;
				numUpDown.AddStepUpChange(0.1, 0.1);
				numUpDown.AddStepUpChange(10.0, 1.0);
				numUpDown.AddStepUpChange(100.0, 10.0);
				numUpDown.AddStepUpChange(1000.0, 100.0);
				numUpDown.SetValue(result.ScaleFactor);
				numUpDown.ViewPercent = true;
			}
			else
			{
				// A zero or negative factor leaves the editor inactive and greyed out, and
				// GridTreeScaleNumeric_OnValueChanged then ignores it.
				numUpDown.Style.BackColor = SystemColors.Control;
				numUpDown.IsActive = false;
			}
			numUpDown.OnValueChanged += this.GridTreeScaleNumeric_OnValueChanged;
			return numUpDown;
		}

		private void GridTreeScaleNumeric_OnValueChanged(IGridTreeNodeObject node, GridTreeNumericUpDown numUpDown)
		{
			DialogGridTreeResult item = node as DialogGridTreeResult;

			// Only physical results carry a scale factor; any other node, or a null argument, is
			// ignored.
			if (!(item != null && numUpDown != null) || !item.IsPhysical)
				return;

			// If the value cannot be converted to Double, the exception is swallowed and the item
			// keeps its previous factor.
			if (numUpDown.IsActive)
			{
				try
				{
					Double scaleFactor = (Double)numUpDown.Value;

					item.ScaleFactor = scaleFactor;
				}
				catch (Exception) { }
			}
		}

		private GridTreeComboBox GridCreateGridTreeUnitCombo(GridTreeRow row, DialogGridTreeResult result)
		{
			GridTreeComboBox comboBox = new GridTreeComboBox(row, this.gridTreeView.Columns[(Int32)EGridColumnLabel.Unit] as ResultsExplorer.GridTree.GridTreeColumn);
			DataGridViewComboBoxCell.ObjectCollection items = comboBox.Items;
			// Offers every unit name known for the measure, or only the current unit when
			// GridUnits has no entry for it.
			items.AddRange(this.GridGetUnits(result.IdMeasure, result.Unit));
			comboBox.Value = result.Unit;
			comboBox.OnValueChanged += this.GridTreeUnitCombo_OnValueChanged;
			return comboBox;
		}

		private GridTreeComboBox GridCreateGridTreeStyleCombo(GridTreeRow row, DialogGridTreeResult result)
		{
			GridTreeComboBox comboBox = new GridTreeComboBox(row, this.gridTreeView.Columns[(Int32)EGridColumnLabel.Style] as ResultsExplorer.GridTree.GridTreeColumn);
			DataGridViewComboBoxCell.ObjectCollection items = comboBox.Items;
			// The style list comes from GridGetStyles, which guarantees the current style is among
			// the items.
			items.AddRange(this.GridGetStyles(result.IdVisualization, result.Style));
			comboBox.Value = result.Style;
			comboBox.OnValueChanged += this.GridTreeStyleCombo_OnValueChanged;
			return comboBox;
		}

		private void GridTreeStyleCombo_OnValueChanged(IGridTreeNodeObject node, GridTreeComboBox combo)
		{
			DialogGridTreeResult item = node as DialogGridTreeResult;

			if (item == null || combo == null)
				return;

			item.Style = combo.Value.ToString();
		}

		/// <summary>
		/// NOTE : UnitMultiplier needed for correct updating for the min/max columns</summary>
		private void GridTreeUnitCombo_OnValueChanged(IGridTreeNodeObject node, GridTreeComboBox combo)
		{
			DialogGridTreeResult item = node as DialogGridTreeResult;

			if (item == null || combo == null)
				return;

			item.Unit = combo.Value.ToString();
			// The multiplier is looked up from GridUnits, so the measure and unit must be keys
			// loaded by GridSetUnits.
			item.UnitMultiplier = this.GridUnits[item.IdMeasure][item.Unit];

			// With no owner row the item's unit and multiplier are updated but the cells are not
			// redrawn.
			GridTreeRow row = combo.GetOwner();
			if (row == null)
			{
				return;
			}

			// Rewrites the max and min cells of the combo's row with the new multiplier; switching
			// to a unit with multiplier 1000 turns a max of 0.0125 into "12.5".
			Dictionary<Int32, Double> cellTypeCollection = new Dictionary<Int32, Double>() { { (Int32)EGridColumnLabel.Max, item.MaxValue }, { (Int32)EGridColumnLabel.Min, item.MinValue } };
			foreach (Int32 cellType in cellTypeCollection.Keys)
			{
				DataGridViewTextBoxCell cell = this.gridTreeView.Rows[combo.RowIndex].Cells[cellType] as DataGridViewTextBoxCell;
				if (cell != null)
				{
					this.GridSetMinMaxValue(cell, item.UnitMultiplier * cellTypeCollection[cellType]);
				}
			}
		}

		private void GridSetMinMaxValue(DataGridViewTextBoxCell cell, Double value)
		{
			if (cell == null)
				return;

			// An infinite extreme, such as one left unset, is shown as "N/A" instead of a number.
			if (Double.IsInfinity(value))
			{
				value = 0;
				cell.Value = String.Format("{0}", "N/A");
			}
			else
				cell.Value = String.Format(AvfSelectResultForm.FormatMaxMin, value);
		}

		private String[] GridGetStyles(Int32 idVisualization, String styleName)
		{
			List<String> styles = null;
			// Styles come from the project's list for the visualization id, used only when the
			// list is non-empty.
			if (this.DataProject.DataStyle.TryGetValue(idVisualization, out styles) && 0 < styles.Count)
			{
				if (!styles.Contains(styleName))
				{
					// The missing name is appended to the list held in DataProject.DataStyle
					// itself, so later rows with the same visualization also see it.
					styles.Add(styleName);
				}
				return styles.ToArray();
			}
			return new[] { styleName };
		}

		private String[] GridGetUnits(Int32 idMeasure, String unit)
		{
			// The unit names enumerate in the order GridSetUnits inserted them.
			if (this.GridUnits.ContainsKey(idMeasure))
			{
				return this.GridUnits[idMeasure].Keys.ToArray();
			}
			return new[] { unit };
		}

		/// <summary>
		/// Creates gridTree row control
		/// NOTE : called recursively from this.GridShow</summary>
		/// <param name="result">result grid item structure from which row is constructed</param>
		/// <returns> returns constructed row</returns>
		private GridTreeRow GridCreateGridTreeRow(DialogGridTreeResult result)
		{
			GridTreeRow row = new GridTreeRow(result);
			// An excluding parent marks itself as the root of its group;
			// GridCreateGridTreeNodeResult compares ExcludingRoot with the row to tell the root
			// from its members.
			if (result.IsExcludingParent)
			{
				row.IsExcluding = true;
				row.ExcludingRoot = row;
			}

			return row;
		}

		public void SetMinMaxValueForCell(Int32 idPhysical)
		{
			// Walks every grid row; for a row with children only its grandchildren are examined,
			// and a row without children is examined itself. The first physical match with the
			// given id gets both extremes rewritten, and the method returns.
			for (Int32 rowIndex = 0; rowIndex < this.gridTreeView.Rows.Count; rowIndex++)
			{
				if (this.gridTreeView.Rows[rowIndex] is GridTreeRow)
				{
					GridTreeRow gridtree = this.gridTreeView.Rows[rowIndex] as GridTreeRow;
					// Rows in the DataGridView include child rows as well, so nested rows are also
					// reached as top-level entries of this loop.
					if (gridtree.Children.Count > 0)
					{
						for (Int32 childIndex = 0; childIndex < gridtree.Children.Count; childIndex++)
						{
							GridTreeRow grid = gridtree.Children[childIndex];
							for (Int32 itemIndex = 0; itemIndex < grid.Children.Count; itemIndex++)
							{
								DialogGridTreeResult result = grid.Children[itemIndex].MyNodeObject as DialogGridTreeResult;
								if (result.IsPhysical)
								{
									if (result.IdPhysical == idPhysical)
									{
										DataGridViewTextBoxCell cell = grid.Children[itemIndex].Cells[(Int32)EGridColumnLabel.Max] as DataGridViewTextBoxCell;
										this.GridSetMinMaxValue(cell, result.UnitMultiplier * result.MaxValue);

										cell = grid.Children[itemIndex].Cells[(Int32)EGridColumnLabel.Min] as DataGridViewTextBoxCell;
										this.GridSetMinMaxValue(cell, result.UnitMultiplier * result.MinValue);
										return;
									}
								}
							}
						}
					}
					else
					{
						// Leaf rows compare their own physical id.
						DialogGridTreeResult result1 = gridtree.MyNodeObject as DialogGridTreeResult;
						if (result1.IsPhysical)
						{
							if (result1.IdPhysical == idPhysical)
							{
								DataGridViewTextBoxCell cell = gridtree.Cells[(Int32)EGridColumnLabel.Max] as DataGridViewTextBoxCell;
								this.GridSetMinMaxValue(cell, result1.UnitMultiplier * result1.MaxValue);

								cell = gridtree.Cells[(Int32)EGridColumnLabel.Min] as DataGridViewTextBoxCell;
								this.GridSetMinMaxValue(cell, result1.UnitMultiplier * result1.MinValue);
								return;
							}
						}
					}
				}
			}
		}
		/// <summary>
		/// Creates result (first) cell for each grid row node (row)
		/// NOTE : when row supports checkbox control it setup to Uncheck state by default for "Deactived" grid rule
		///		      no rule assigned for default checkbox state
		///		      default row color is set up here (NO color rule)
		///		      called recursively from this.GridShow</summary>
		/// <param name="row">row in grid to initiate with data</param>
		/// <param name="result">result grid item structure from which row is constructed</param>
		/// <returns> return null if any of the arguments are null; otherwise returns constructed row</returns>
		private GridTreeNode GridCreateGridTreeNodeResult(GridTreeRow row, DialogGridTreeResult result)
		{
			if (row == null || result == null)
			{
				return null;
			}

			// The first cell holds the result name and a checkbox; IsChecked from the data sets
			// the initial state.
			GridTreeNode nodeResult = new GridTreeNode(row, this.gridTreeView.Columns[(Int32)EGridColumnLabel.Result] as ResultsExplorer.GridTree.GridTreeColumn);
			nodeResult.Value = result.Text;
			if (result.IsChecked)
			{
				nodeResult.Checked = GridTreeNode.ECheckState.Checked;
			}

			// Clearing IsExcluding before the group check below takes this row out of its group's
			// one-selection rule.
			if (result.IsIgnoringExcludingRules)
			{
				row.IsExcluding = false;
			}

			nodeResult.ControlMode = GridTreeNode.EControlMode.CheckBox;

			// check parent-row "oneness" rule status :
			if (row.IsExcluding && !(row.ExcludingRoot == row))
			{
				// Inside an excluding group, parent items get no control, while leaves get radio
				// buttons so that only one can be chosen.
				if (result.IsParent)
				{// "Perimeter" + "Green" (grid tree view picture)
					nodeResult.ControlMode = GridTreeNode.EControlMode.None;
				}
				else
				{
					nodeResult.ControlMode = GridTreeNode.EControlMode.RadioButton;
					if (nodeResult.Checked == GridTreeNode.ECheckState.Checked)
					{
						// The first checked leaf becomes the group's selection; with A and B both
						// checked, A is kept and B is cleared in the cell and in the data.
						if (row.ExcludingRoot.ExcludingSelected == null)
						{// first check mark in "Oneness" group
							row.ExcludingRoot.ExcludingSelected = row;
						}
						else
						{
							// The data object is cleared too, so IsChecked stays consistent with
							// the displayed state for GetGridSelectedResultCallback.
							nodeResult.Checked = GridTreeNode.ECheckState.Unchecked;
							result.IsChecked = false;
						}
					}
				}
			}

			// setup progress bar rule :
			if (result.IsPhysical) // physical row
			{
				// Physical rows show a progress bar in the result cell, full when the result is
				// local and empty otherwise.
				nodeResult.ProgressMode = true;
				nodeResult.SetProgress(result.IsLocal ? 100 : 0);
			}
			return nodeResult;
		}

		/// <summary>
		/// Sets unit dictionary from data provider for grid (needed for grid cells such as the max and min unit</summary>
		private void GridSetUnits()
		{
			// With no unit data for the selected analysis, GridUnits keeps its previous contents.
			if (!this.DataProject.DataUnits.ContainsKey(this.DataView.SelectedAnalysisId))
				return;

			// Each measure's list of name/multiplier pairs becomes a dictionary keyed by unit
			// name, so the combo and multiplier lookups work by name.
			this.GridUnits = new Dictionary<Int32, Dictionary<String, Double>>(this.DataProject.DataUnits[this.DataView.SelectedAnalysisId].Count);
			foreach (Int32 measure in this.DataProject.DataUnits[this.DataView.SelectedAnalysisId].Keys)
			{
				Int32 measureCount = this.DataProject.DataUnits[this.DataView.SelectedAnalysisId][measure].Count;
				Dictionary<String, Double> unitCount = new Dictionary<String, Double>(measureCount);
				for (Int32 i = 0; i < measureCount; i++)
				{
					KeyValuePair<String, Double> unit = this.DataProject.DataUnits[this.DataView.SelectedAnalysisId][measure][i];
					// A unit name repeated within one measure makes Dictionary.Add throw
					// ArgumentException.
					unitCount.Add(unit.Key, unit.Value);
				}
				this.GridUnits.Add(measure, unitCount);
			}
		}
		#endregion

		#region Grid Methods (SUPPORT FUNCTION's)

		private Dictionary<EGridColumnLabel, String> GetGridColumnsNames()
		{
			// Insertion order follows the enum values, which InitializeGridColumns relies on for
			// column indexes.
			return new Dictionary<EGridColumnLabel, String>() { { EGridColumnLabel.Result, this.lblGridLabelResult.Text },
																{ EGridColumnLabel.Style, this.lblGridLabelStyle.Text }, 
																{ EGridColumnLabel.Unit, this.lblGridLabelUnits.Text },
																{ EGridColumnLabel.Scale, this.lblGridLabelScale.Text },
																{ EGridColumnLabel.Max, this.lblGridLabelMax.Text}, 
																{ EGridColumnLabel.Min, this.lblGridLabelMin.Text} };
		}

		private void SetGridColumnsVisibility()
		{
			if (this.gridTreeView == null || this.gridTreeView.Columns == null)
				return;

			// In narrow mode only column 0, the result column, remains visible.
			Int32 narrowViewId = 0;
			for (Int32 i = 0, c = this.gridTreeView.Columns.Count; i < c; i++)
			{
				this.gridTreeView.Columns[i].Visible = !this.narrowMode || i == narrowViewId;
			}
		}

		/// <summary>
		/// Sets widths of the grid's columns from the given list
		/// NOTE :  this.InitializeGridColumns() must be executed before calling 
		///            of this method, this method doesn't affect narrow mode, 
		///            only resize grid's columns</summary>
		private void SetGridColumnsWidths(List<Int32> width)
		{
			if (!(this.gridTreeView != null && !this.gridTreeView.Columns.IsNullOrEmpty()) || width.IsNullOrEmpty())
				return;

			// Copies as many widths as both lists allow; extra stored widths or extra columns are
			// left alone, and a null or empty list does nothing.
			for (Int32 i = 0, count = Math.Min(width.Count, this.gridTreeView.Columns.Count); i < count; i++)
			{
				this.gridTreeView.Columns[i].Width = width[i];
			}
		}

		/// <summary>
		/// NOTE : used for applying/canceling state and error window displaying
		///        DialogDataView.SpanDirection.IsChecked - for springs works in 
		///        GridTreeView.Result state checking</summary>
		public Boolean IsGridResultSelected()
		{
			// Only top-level rows are checked; any state other than Unchecked, such as a partial
			// state from checked children, counts as a selection.
			if (this.gridTreeView != null)
			{
				foreach (GridTreeRow row in this.gridTreeView.Root.Children)
				{
					if (row.Checked() != GridTreeNode.ECheckState.Unchecked)
					{
						return true;
					}
				}
			}
			// With nothing checked in the grid, the span-direction flag alone decides.
			return DataView.SpanDirection.IsChecked;
		}

		public Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> GetGridSelectedResultCallback(DialogProgressCallbackManager callbackManager)
		{
			Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> result = new Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback>();
			// Builds one progress callback per checked physical result, searching the whole tree
			// from the root.
			this.GetGridSelectedResultCallbackList(this.gridTreeView.Root.Children, callbackManager, result);
			return result;
		}

		private void GetGridSelectedResultCallbackList(GridTreeRowList gridTreeRowList, DialogProgressCallbackManager callbackManager, Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> resultCollection)
		{
			// The remote callback is created lazily on first use and shared by all later
			// callbacks.
			if (this.RemoteCallback == null)
			{
				this.RemoteCallback = new DialogRemoteCallback(this);
			}

			foreach (GridTreeRow row in gridTreeRowList)
			{
				DialogGridTreeResult item = row.GetDataObject() as DialogGridTreeResult;
				if (item != null)
				{
					// The progress callback is bound to cell 0 of the row, the result node; an
					// item that appears twice would make Dictionary.Add throw.
					if (item.IsPhysical && item.IsChecked)
					{
						// progress bar placed on result cell (zero cell) :
						resultCollection.Add(item, callbackManager.CreateProgressCallback(RemoteCallback, row.Cells[0] as IGridTreeProgressCell));
					}
					if (item.IsParent)
					{
						this.GetGridSelectedResultCallbackList(row.Children, callbackManager, resultCollection);
					}
				}
			}
		}
		#endregion

		#region method (Form step)

		/// <summary>
		/// Method call from grid handler for setting progress step (only grid proces)</summary>
		public void SetStatusText(String text)
		{
			// Update forces an immediate repaint so the text is shown even while the UI thread is
			// busy with long synchronous work.
			this.lblStatus.Text = text;
			this.Update();
		}

		public void SetStatusTextDefault()
		{
			this.SetStatusTextDefault(false);
		}
		public void SetStatusTextDefault(Boolean forceCoherent)
		{
			// || binds tighter than ?:, so the ready text is chosen when forced or coherent, and
			// the coherence check is skipped when forced.
			this.SetStatusText(forceCoherent || this.IsResultsCoherentWithModel() ? this.lblReady.Text : this.lblDataIncoherent.Text);
		}

		public void SetStatusTextDefaultAnalysis(Boolean forceCoherent)
		{
			if (forceCoherent || this.IsResultsCoherentWithAnalysis())
			{
				this.SetStatusText(lblReady.Text);
			}
			else
			{
				this.SetStatusText(lblDataIncoherent.Text);
			}
		}

		public void SetCursor(Cursor cursor)
		{
			this.Cursor = cursor;
		}

		public void SetHandleEvents(Boolean enabled)
		{
			this.IsEventHandlerEnabled = enabled;
		}
		public void SetInteraction(Boolean enabled)
		{
			// false shows the cover panel over every control in the client area; true hides it
			// again.
			this.panelCover.Visible = !enabled;
		}

		public void SetStatusProgressData(Int32 minimum, Int32 maximum, Int32 value = 0, Int32 step = 1)
		{
			// Minimum and Maximum are set before Value; a value outside the new range makes the
			// ToolStripProgressBar throw ArgumentOutOfRangeException.
			this.progressStatus.Minimum = minimum;
			this.progressStatus.Maximum = maximum;
			this.progressStatus.Value = value;
			this.progressStatus.Step = step;
			this.Update();
		}

		public Boolean GetStatusProgressData(out Int32 minimum, out Int32 maximum, out Int32 value, out Int32 step)
		{
			minimum = this.progressStatus.Minimum;
			maximum = this.progressStatus.Maximum;
			value = this.progressStatus.Value;
			step = this.progressStatus.Step;
			// The return value is the bar's visibility, not a success flag.
			return this.progressStatus.Visible;
		}

		public void SetStatusProgressVisible(Boolean visible)
		{
			// The bar is never shown in narrow mode, whatever the caller asks.
			this.progressStatus.Visible = visible && !this.narrowMode;
		}

		public void PerformStatusProgressStep()
		{
			// Steps only while a full step still fits; with maximum 10 and step 3 the value goes
			// 0, 3, 6, 9 and then stays at 9.
			if (this.progressStatus.Value <= (this.progressStatus.Maximum - this.progressStatus.Step))
			{
				this.progressStatus.PerformStep();
			}
			this.Update();
		}

		public void SetSelectedLoadCase(ElementId idLoadCase)
		{
			// An id not in the analysis is ignored. Setting SelectedIndex can raise
			// SelectedIndexChanged, which leads to ChangeLoadCaseSelection when event handling is
			// enabled.
			if (this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].ContainsKey(idLoadCase))
			{
				this.cboLoadCase.SelectedIndex = this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Keys.ToList().IndexOf(idLoadCase);
			}
		}
		public void SetSelectedAnalysis(Guid idAnalysis)
		{
			// Same pattern as SetSelectedLoadCase, using the key position among the analyses of
			// the selected model.
			if (this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Keys.Contains(idAnalysis))
			{
				this.cboAnalysis.SelectedIndex = this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Keys.ToList().IndexOf(idAnalysis);
			}
		}

		/// <summary>
		/// Updates status label and info panel according to analysis coherency</summary>
		public void SetStatusAnalysis()
		{
			this.SetStatusAnalysis(false);
		}

		/// <summary>
		/// Updates status label and info panel according to model coherency</summary>
		public void SetStatus()
		{
			this.SetStatus(false);
		}
		#endregion

		#region method (STATUS LABEL TEXT CHANGE)

		public void SetStatus(Boolean forceCoherent)
		{
			// Coherent: normal text colour, no icon, the ready tooltip and the info panel hidden.
			if (forceCoherent || this.IsResultsCoherentWithModel())
			{
				this.lblStatus.ForeColor = SystemColors.ControlText;
				this.lblStatus.Image = null;
				this.toolTip.SetToolTip(this.statusMain, this.lblTipLblStatusReady.Text);
				this.SetInfoPanel(false, true);
			}
			else
			{
				// Red text, or white when the label background is already red so the text stays
				// readable, plus an exclamation icon and the error tooltip.
				this.lblStatus.ForeColor = (this.lblStatus.BackColor == Color.Red ? Color.White : Color.Red);
				Icon icon = new Icon(SystemIcons.Exclamation, 16, 16);
				this.lblStatus.Image = icon.ToBitmap();
				this.toolTip.SetToolTip(this.statusMain, this.lblTipLblStatusCoherenceError.Text);
				// The info panel with the long message is shown only in wide mode, where there is
				// room for it.
				this.SetInfoPanel(!this.narrowMode, false);
			}
			// The status text follows the same forced or checked coherence as the colours above.
			this.SetStatusTextDefault(forceCoherent);
		}

		public void SetStatusAnalysis(Boolean forceCoherent)
		{
			if (forceCoherent || this.IsResultsCoherentWithAnalysis())
			{
				this.lblStatus.ForeColor = SystemColors.ControlText;
				this.lblStatus.Image = null;
				this.toolTip.SetToolTip(this.statusMain, this.lblTipLblStatusReady.Text);
				this.SetInfoPanel(false, true);
			}
			else
			{
				this.lblStatus.ForeColor = (this.lblStatus.BackColor == Color.Red ? Color.White : Color.Red);
				Icon icon = new Icon(SystemIcons.Exclamation, 16, 16);
				this.lblStatus.Image = icon.ToBitmap();
				this.toolTip.SetToolTip(this.statusMain, this.lblTipLblStatusCoherenceError.Text);
				this.SetInfoPanel(!this.narrowMode, false);
			}
			this.SetStatusTextDefaultAnalysis(forceCoherent);
		}

		public void UpdateComboModel()
		{
			// Refills the model combo from the project data, selecting the view's stored model.
			this.ChangeDialogData();
		}

		public void UpdateComboAnalysis()
		{
			// Goes through ChangeModelSelection, which also re-reads the model from cboModel,
			// refills the analysis combo and updates both statuses.
			this.ChangeModelSelection();
		}
		#endregion

		#region method (INFO PANEL)

		private void SetInfoPanel(Boolean isVisible, Boolean isCoherent)
		{
			this.panelInfo.Visible = isVisible;
			// Message and icon are set only when showing an incoherent state; hiding leaves the
			// previous content in place.
			if (isVisible && !isCoherent)
			{
				Icon icon = new Icon(SystemIcons.Exclamation, 32, 32);
				this.picExclamation.Image = icon.ToBitmap();
				this.txtExclamation.Text = this.lblDataIncoherentFull_01.Text + Environment.NewLine + this.lblDataIncoherentFull_02.Text;
			}
		}
		#endregion

		#region support function

		private Boolean IsResultsCoherentWithModel()
		{
			// A missing checker means coherent, so the error state appears only when a checker
			// explicitly returns false.
			if (this.CheckModelCoherency == null)
			{
				return true;
			}

			try
			{
				// A checker that throws, including because DataView is null, also counts as
				// coherent.
				return this.CheckModelCoherency(this.DataView.SelectedModelId);
			}
			catch
			{
				return true;
			}
		}

		private Boolean IsResultsCoherentWithAnalysis()
		{
			// Mirrors IsResultsCoherentWithModel but checks the selected analysis id.
			if (this.CheckAnalysisCoherency == null)
			{
				return true;
			}

			try
			{
				return this.CheckAnalysisCoherency(this.DataView.SelectedAnalysisId);
			}
			catch
			{
				return true;
			}
		}

		private void SetSeparatorComboItems(SeparatorComboBox combo, String[] values, Int32 selectedIndex, Int32 separatorIndex = -1)
		{
			// Clearing and refilling can change the selection, so SelectedIndexChanged may fire
			// while the combo is rebuilt.
			combo.Clear();
			if (!values.IsNullOrEmpty())
			{
				combo.Enabled = true;
				for (Int32 i = 0, count = values.Count(); i < count; i++)
				{
					// The separator is inserted just before the item at separatorIndex; -1 inserts
					// none.
					if (i == separatorIndex)
					{
						combo.AddSeparator();
					}
					combo.AddItem(values[i]);
				}
				// A negative index, such as -1 from IndexOf on a missing id, becomes 0, and an
				// index past the end falls back to 0 as well.
				selectedIndex = Math.Max(selectedIndex, 0);
				combo.SelectedIndex = selectedIndex < combo.Items.Count ? selectedIndex : 0;
			}
			else
			{
				// With no values, the combo is disabled and holds two empty entries with the first
				// selected.
				combo.Enabled = false;
				combo.AddItem("");
				combo.AddItem("");
				combo.SelectedIndex = 0;
			}
		}

		/// <summary>
		/// Reinitializing results model and analysis combo boxes, 
		/// depends on dialog data received from data provider
		/// NOTE : must be executed before any of 
		/// this.ShowAnalysis() and this.ShowLoadCase()</summary>
		private void ChangeDialogData()
		{
			if (!this.IsDialogDataValid())
			{
				return;
			}

			Int32 selectedIndex = 0;
			// Without a stored model id, the first model is selected.
			if (this.DataView != null && !String.IsNullOrEmpty(this.DataView.SelectedModelId))
			{
				List<String> models = this.DataProject.DataModel.Keys.ToList();
				selectedIndex = models.IndexOf(this.DataView.SelectedModelId);
			}

			// Values enumerate in the same order as Keys, so the combo index matches the key
			// position that ChangeModelSelection reads back.
			SetSeparatorComboItems(this.cboModel, this.DataProject.DataModel.Values.ToArray(), selectedIndex, -1);
		}

		private void ChangeLoadCaseSelection()
		{
			if (!IsDialogDataValid())
			{
				return;
			}

			ElementId idLoadCase = new ElementId(-1);
			// With no load cases the id stays -1, the same value ShowAnalysis treats as a single
			// "none" entry; otherwise the combo index is mapped to the key at that position.
			if (0 < this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Count)
				idLoadCase = this.DataProject.DataLoadCase[this.DataView.SelectedAnalysisId].Keys.ElementAt(this.cboLoadCase.SelectedIndex);

			if (this.ChangeLoadCase != null)
			{
				// Reports the current model and analysis from the view data together with the
				// chosen load case.
				this.ChangeLoadCase(this.DataView.SelectedModelId, this.DataView.SelectedAnalysisId, idLoadCase);
			}
		}

		private void ChangeModelSelection()
		{
			if (!this.IsDialogDataValid())
			{
				return;
			}
			// The chosen model is written to the view data before the analysis list is rebuilt
			// from it.
			this.DataView.SelectedModelId = this.DataProject.DataModel.Keys.ElementAt(this.cboModel.SelectedIndex);

			Int32 selectedIndex = 0;
			// The previous analysis stays selected if the new model has it; otherwise IndexOf
			// gives -1 and the first analysis is selected.
			if (!this.DataView.SelectedAnalysisId.IsNullOrEmpty())
			{
				List<Guid> analysis = this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Keys.ToList();
				selectedIndex = analysis.IndexOf(this.DataView.SelectedAnalysisId);
			}

			// Refilling the analysis combo can raise SelectedIndexChanged and so reach
			// ChangeAnalysisSelection while event handling is enabled.
			SetSeparatorComboItems(this.cboAnalysis, this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Values.ToArray(), selectedIndex, -1);

			// Model coherence first, analysis coherence second; the last call sets the final
			// status text.
			this.SetStatus();
			this.SetStatusAnalysis();
		}

		private void ChangeAnalysisSelection()
		{
			if (!IsDialogDataValid())
			{
				return;
			}

			// The view's SelectedAnalysisId is not updated here; the id only goes to the
			// ChangeAnalysis subscriber.
			Guid idAnalysis = this.DataProject.DataAnalysis[this.DataView.SelectedModelId].Keys.ElementAt(this.cboAnalysis.SelectedIndex);

			// The analysis status is refreshed only when a subscriber exists to act on the change.
			if (this.ChangeAnalysis != null)
			{
				this.ChangeAnalysis(this.DataView.SelectedModelId, idAnalysis);
				this.SetStatusAnalysis();
			}
		}

		private Boolean IsDialogDataValid()
		{
			// Null or empty data on either level is invalid; each property access calls the
			// provider again.
			if (DialogDataProject.IsNullOrEmpty(this.DataProject) || DialogDataView.IsNullOrEmpty(this.DataView))
			{
				return false;
			}

			// Both levels must also pass their own IsValid check before any combo or grid method
			// uses them.
			if (!this.DataProject.IsValid() || !this.DataView.IsValid())
			{
				return false;
			}

			return true;
		}
		#endregion
	}
}
