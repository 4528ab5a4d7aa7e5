// Stand-in for the host API: the iterator over the elements that a collector passes.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FilteredElementIterator
    {
        private readonly IEnumerator<Element> elements;

        internal FilteredElementIterator(IEnumerator<Element> elements) { this.elements = elements; }

        public bool MoveNext() { return elements.MoveNext(); }

        public Element Current => elements.Current;
    }
}
