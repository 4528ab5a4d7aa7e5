// Stand-in for the host API: sheets, view types, and the named view/sheet sets that printing uses. A set is an element of
// class "ViewSheetSet" whose "Views" property lists its views' ids ("2,5"); a view's type is its "ViewType" property.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>The types of view that can be printed.</summary>
    public enum ViewType
    {
        FloorPlan, CeilingPlan, Elevation, ThreeD, DrawingSheet, DraftingView,
        EngineeringPlan, AreaPlan, Section, Detail, Rendering, ColumnSchedule
    }

    public class ViewSheet : View
    {
        public override ViewType ViewType => ViewType.DrawingSheet;
    }

    public class ViewSet
    {
        private readonly List<View> views;

        internal ViewSet(IEnumerable<View> views) { this.views = views.ToList(); }

        public ViewSetIterator ForwardIterator() { return new ViewSetIterator(views.GetEnumerator()); }
    }

    public class ViewSetIterator
    {
        private readonly IEnumerator<View> views;

        internal ViewSetIterator(IEnumerator<View> views) { this.views = views; }

        public bool MoveNext() { return views.MoveNext(); }

        public object Current => views.Current;
    }

    public interface IViewSheetSet
    {
        ViewSet Views { get; }
    }

    /// <summary>A named set of views and sheets kept in the document.</summary>
    public class ViewSheetSet : Element, IViewSheetSet
    {
        /// <summary>The views that the "Views" property lists and the document still holds, in that order.</summary>
        public ViewSet Views => new ViewSet(ViewIds().Select(id => Document.GetElement(id)).OfType<View>());

        internal IEnumerable<ElementId> ViewIds()
        {
            return Properties.TryGetValue("Views", out var value) && value != null
                ? value.ToString().Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries).Select(id => new ElementId(int.Parse(id)))
                : Enumerable.Empty<ElementId>();
        }
    }

    public static class NamingUtils
    {
        /// <summary>A name is not blank and holds none of \ : { } [ ] | ; &lt; &gt;.</summary>
        public static bool IsValidName(string name)
        {
            return !string.IsNullOrWhiteSpace(name) && name.IndexOfAny(@"\:{}[]|;<>".ToCharArray()) < 0;
        }
    }

    public partial class Document
    {
        /// <summary>The print settings of the session: the set that printing uses, and the views chosen for this session only.</summary>
        internal ElementId DefaultViewSheetSetId = ElementId.InvalidElementId;
        internal List<ElementId> InSessionViewIds = new List<ElementId>();
    }
}
