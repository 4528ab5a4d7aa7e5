// Stand-in for the host API: the active view of a document's window and the views open in it. The stand-in draws
// nothing: refreshing or zooming a view changes nothing that a reader sees.
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public class UIView
    {
        internal UIView(ElementId viewId) { ViewId = viewId; }

        public ElementId ViewId { get; }

        public void ZoomToFit() { }
    }

    public partial class UIDocument
    {
        /// <summary>The document's active view; the host program sets it.</summary>
        public View ActiveView { get => Document.ActiveView; set => Document.activeView = value; }

        public View ActiveGraphicalView => ActiveView;

        /// <summary>The active view is the one open view.</summary>
        public IList<UIView> GetOpenUIViews() { return new List<UIView> { new UIView(ActiveView.Id) }; }

        public void RefreshActiveView() { }
    }
}
