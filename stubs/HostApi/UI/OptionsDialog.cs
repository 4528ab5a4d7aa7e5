// Stand-in for the host API: the options dialog's event. The host program raises it when its options dialog is
// shown (`options`), where the user picks the disciplines that the session works in.
using System;
using Autodesk.Revit.UI.Events;

namespace Autodesk.Revit.UI
{
    public partial class UIApplication
    {
        public event EventHandler<DisplayingOptionsDialogEventArgs> DisplayingOptionsDialog;

        /// <summary>Raised by the host program as its options dialog is shown.</summary>
        public void RaiseDisplayingOptionsDialog()
        {
            DisplayingOptionsDialog?.Invoke(this, new DisplayingOptionsDialogEventArgs());
        }
    }
}

namespace Autodesk.Revit.UI.Events
{
    public class DisplayingOptionsDialogEventArgs : EventArgs
    {
    }
}
