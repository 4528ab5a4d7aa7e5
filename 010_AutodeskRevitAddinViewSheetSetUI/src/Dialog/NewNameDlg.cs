/*
 * Asks the user for a view sheet set name when creating, duplicating or renaming a set, and
 * returns it through NewName together with the ViewIds the set should start with. The constructor
 * stores the current and previous names, copies view ids from a source entity when duplicating,
 * then adjusts the layout. Pressing OK first checks the name with NamingUtils.IsValidName. Setting
 * DialogResult then starts closing, and FormClosing rejects blank names and names already in the
 * existing list, which keeps the dialog open.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.Addin.ViewSheetSetUI.Model;
using Autodesk.Revit.Addin.ViewSheetSetUI.Properties;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Dialog
{

  public partial class NewNameDlg : Form
  {
    #region Member Variables
    /// <summary>
    /// Names already in use; when the user confirms, they are compared after trimming and without
    /// regard to case.
    /// </summary>
    List<string> _existingStrings;
    string _currentName;
    string _previousName;
    #endregion Member Variables

    #region Constructors
    /// <summary>
    /// existingStrings must be non-null by the time OK is pressed, because FormClosing queries it.
    /// Only rename mode fills the previous name, and that name decides which layout adjustment
    /// runs.
    /// </summary>
    public NewNameDlg(string name, List<string> existingStrings, bool isRename = false, IViewSheetSetEntity copyFrom = null)
    {
      InitializeComponent();
      LocalizeDlg();
      _currentName = name;
      _existingStrings = existingStrings;
      if (isRename)
      {
        this.Text = Resources.STR_RenameSet;
        _previousName = _currentName;
      }
      else
      {
        _previousName = "";
      }

      if (copyFrom != null)
      {
        this.Text = Resources.STR_DuplicateSet;
        // Copied into a new list so later edits to ViewIds leave the source entity's list
        // unchanged.
        ViewIds = new List<int>(copyFrom.ViewIds);
      }
      else
      {
        ViewIds = new List<int>();
        this.Text = Resources.STR_NewSet;
      }

      // Must run after _previousName is set, because it chooses the layout from that value.
      InitializePreviousNameControls();
    }
    #endregion

    void LocalizeDlg()
    {
      this.Text = Resources.STR_NewName;
      this.mLabelPrevious.Text = Resources.STR_Label_Previous;
      this.mLabelName.Text = Resources.STR_Label_Name;
      this.mButtonOK.Text = Resources.STR_OK;
      this.mButtonCancel.Text = Resources.STR_Cancel;
    }

    #region Properties
    public string NewName { get; private set; }
    public IList<int> ViewIds { get; private set; }
    #endregion

    #region Event Handlers
    /// <summary>
    /// Filling the box fires TextChanged, which enables or disables OK for the initial name.
    /// </summary>
    private void NewNameDlg_Load(object sender, EventArgs e)
    {
      mTextBoxName.Text = _currentName;
    }

    private void NewNameDlg_FormClosing(object sender, FormClosingEventArgs e)
    {
      if (this.DialogResult == DialogResult.OK)
      {
        // Example: existing " Set A" and typed "set a " match after trimming and ignoring case, so
        // closing is cancelled and the dialog stays open.
        if (string.IsNullOrWhiteSpace(mTextBoxName.Text) 
          || _existingStrings.Select(s => s.Trim()).Any(s => string.Compare(s, mTextBoxName.Text.Trim(), true) == 0))
        {
          var taskDlg = new TaskDialog(Resources.STR_Warning);
          taskDlg.MainInstruction = Resources.STR_Warning_DuplicateName;
          taskDlg.TitleAutoPrefix = false;
          taskDlg.Show();
          e.Cancel = true;
        }
        NewName = mTextBoxName.Text;
      }
    }

    private void mTextBoxName_TextChanged(object sender, EventArgs e)
    {
      mButtonOK.Enabled = !string.IsNullOrWhiteSpace(mTextBoxName.Text);
    }
    #endregion

    #region Helpers
    private void OffsetControlY(Control control, int offsetY)
    {
      control.Location = new System.Drawing.Point(control.Location.X, control.Location.Y + offsetY);
    }

    private void InitializePreviousNameControls()
    {
      // Without a previous name, the previous-name row is removed. Otherwise the row stays and the
      // separator is hidden instead, so exactly one of the two layout shrinks applies.
      if (string.IsNullOrWhiteSpace(_previousName))
      {
        HidePreviousControls();
        return;
      }

      mTextBoxPrevious.Text = _previousName;
      HideSeparator();
    }

    /// <summary>
    /// Hide the horizontal line on right
    /// </summary>
    private void HideSeparator()
    {
      mToolStrip.Visible = false;
      // The buttons move up by the separator height, and the form shrinks by the same amount.
      var offsetY = -mToolStripSeparator.Size.Height;
      OffsetControlY(mButtonOK, offsetY);
      OffsetControlY(mButtonCancel, offsetY);
      this.Size = new System.Drawing.Size(this.Size.Width, this.Height + offsetY);
    }

    /// <summary>
    /// Do not display previous name
    /// </summary>
    private void HidePreviousControls()
    {
      mTextBoxPrevious.Visible = false;
      mLabelPrevious.Visible = false;
      // Example: a previous-name box at Y=12 with height 20 gives -32, which lifts the remaining
      // controls and shrinks the form by 32 pixels.
      var offsetY = -(mTextBoxPrevious.Size.Height + mTextBoxPrevious.Location.Y);
      OffsetControlY(mLabelName, offsetY);
      OffsetControlY(mTextBoxName, offsetY);
      OffsetControlY(mButtonOK, offsetY);
      OffsetControlY(mButtonCancel, offsetY);
      OffsetControlY(mToolStrip, offsetY);
      this.Size = new System.Drawing.Size(this.Size.Width, this.Height + offsetY);
    }
    #endregion

    #region Button Click Events
    private void mButtonOK_Click_1(object sender, EventArgs e)
    {
      // Check if string is valid
      if (NamingUtils.IsValidName(mTextBoxName.Text))
      {
        // Setting DialogResult closes the modal form and runs FormClosing's blank and duplicate
        // checks; an invalid name instead shows a warning and leaves the dialog open.
        this.DialogResult = DialogResult.OK;
        return;
      }
      else
      {
        var taskDlg = new TaskDialog(Resources.STR_Warning);
        taskDlg.MainInstruction = Resources.STR_Invalid_Name;
        taskDlg.TitleAutoPrefix = false;
        taskDlg.Show();
        return;
      }
    }

    private void mButtonCancel_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
    }
    #endregion
  }
}
