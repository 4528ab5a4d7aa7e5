// Stand-in for the host API: the control that previews a view. The host's renderer is not rebuilt: it shows the
// view's title.
using System;
using System.Windows.Controls;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class PreviewControl : UserControl, IDisposable
    {
        public PreviewControl(Document document, ElementId viewId)
        {
            Content = new TextBlock { Text = ((View)document.GetElement(viewId)).Title };
        }

        public void Dispose()
        {
            Content = null;
        }
    }
}
