using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.Addin.ViewSheetSetUI.UI
{
    /// <summary>
    /// The start of the view/sheet set dialog: the host's print flow hands it the document and the data of its view
    /// sheet sets.
    /// </summary>
    public static class ViewSheetSetDialog
    {
        /// <summary>
        /// Shows the dialog modally; true when it was closed with OK (the sets are saved then).
        /// </summary>
        public static bool Show(Document doc, ViewSheetSetUIData data)
        {
            return new SelectViewsSheetsDlg(doc, data).ShowDialog() == true;
        }
    }
}
