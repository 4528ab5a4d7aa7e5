// Stand-in for the host API: export of views by context. A document exports views to an export context and then
// names them in its application's ViewsExportedByContext event; a view shows every element but views, except those
// of a category it hides (an element's category is its "Category" property, an integer id).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.Events;

namespace Autodesk.Revit.DB
{
    /// <summary>The options of an export through the host's translation service: the view to export.</summary>
    public class ATFBaseExportOptions
    {
        public ElementId ViewId { get; set; }
    }

    public partial class Document
    {
        /// <summary>Exports the views by context; each must be a view of this document.</summary>
        public void ExportByContext(IList<ElementId> viewIds)
        {
            if (viewIds.Any(id => !(GetElement(id) is View)))
                throw new ArgumentException("Only views of the document can be exported.");
            Application.RaiseViewsExportedByContext(new ViewsExportedByContextEventArgs(this, viewIds));
        }
    }

    /// <summary>Passes the elements that a view shows.</summary>
    internal class VisibleInViewFilter : ElementFilter
    {
        private readonly View view;

        public VisibleInViewFilter(View view) { this.view = view ?? throw new ArgumentException("Not a view."); }

        public override bool PassesFilter(Element element)
        {
            if (element is View || element.IsHidden(view) || (element.OwnerViewId != ElementId.InvalidElementId && element.OwnerViewId != view.Id)) return false;
            return element.Category == null || !view.GetCategoryHidden(element.Category.Id);
        }
    }
}

namespace Autodesk.Revit.DB.Events
{
    public class ViewsExportedByContextEventArgs : EventArgs
    {
        private readonly IList<ElementId> viewIds;

        public ViewsExportedByContextEventArgs(Document document, IList<ElementId> viewIds) { Document = document; this.viewIds = viewIds; }

        public Document Document { get; }

        public IList<ElementId> GetExportedViewIds() { return viewIds; }
    }
}
