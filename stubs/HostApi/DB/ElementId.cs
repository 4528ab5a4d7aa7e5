// Stand-in for the host API: an element's id in a document.
namespace Autodesk.Revit.DB
{
    public class ElementId
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1);

        public ElementId(int id) { IntegerValue = id; }

        public ElementId(BuiltInParameter parameter) : this((int)parameter) { }

        public ElementId(BuiltInCategory category) : this((int)category) { }

        public int IntegerValue { get; }

        /// <summary>Orders ids by their integer values: below zero, zero or above zero.</summary>
        public int Compare(ElementId id) { return IntegerValue.CompareTo(id.IntegerValue); }

        public override bool Equals(object obj) { return obj is ElementId other && other.IntegerValue == IntegerValue; }

        public override int GetHashCode() { return IntegerValue; }

        public override string ToString() { return IntegerValue.ToString(); }

        public static bool operator ==(ElementId a, ElementId b) { return ReferenceEquals(a, b) || (!(a is null) && a.Equals(b)); }

        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }
}
