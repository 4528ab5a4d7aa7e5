// Stand-in for the host API: element filters and the collector that runs them over a document.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public abstract class ElementFilter
    {
        public abstract bool PassesFilter(Element element);
    }

    /// <summary>Passes the elements of a class (or a class derived from it).</summary>
    public class ElementClassFilter : ElementFilter
    {
        private readonly Type type;

        public ElementClassFilter(Type type) { this.type = type; }

        public override bool PassesFilter(Element element) { return type.IsInstanceOfType(element); }
    }

    /// <summary>Passes the element types (inverted: the elements that are not types).</summary>
    public class ElementIsElementTypeFilter : ElementFilter
    {
        private readonly bool inverted;

        public ElementIsElementTypeFilter(bool inverted) { this.inverted = inverted; }

        public override bool PassesFilter(Element element) { return element is ElementType != inverted; }
    }

    public class LogicalOrFilter : ElementFilter
    {
        private readonly List<ElementFilter> filters;

        public LogicalOrFilter(IList<ElementFilter> filters) { this.filters = new List<ElementFilter>(filters); }

        public override bool PassesFilter(Element element) { return filters.Any(f => f.PassesFilter(element)); }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        private readonly Document document;
        private readonly List<ElementFilter> filters = new List<ElementFilter>();

        public FilteredElementCollector(Document document) { this.document = document; }

        /// <summary>Collects the elements that the view shows.</summary>
        public FilteredElementCollector(Document document, ElementId viewId) : this(document) { WherePasses(new VisibleInViewFilter((View)document.GetElement(viewId))); }

        public FilteredElementCollector WherePasses(ElementFilter filter) { filters.Add(filter); return this; }

        public FilteredElementCollector OfClass(Type type) { return WherePasses(new ElementClassFilter(type)); }

        public FilteredElementCollector WhereElementIsNotElementType() { return WherePasses(new ElementIsElementTypeFilter(true)); }

        public IList<Element> ToElements() { return this.ToList(); }

        public ICollection<ElementId> ToElementIds() { return this.Select(e => e.Id).ToList(); }

        public int GetElementCount() { return this.Count(); }
        public FilteredElementIterator GetElementIterator() { return new FilteredElementIterator(GetEnumerator()); }

        public IEnumerator<Element> GetEnumerator()
        {
            return document.Elements.Where(e => filters.All(f => f.PassesFilter(e))).ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }
}
