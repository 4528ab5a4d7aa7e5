// Stand-in for the host API: an element of the stand-in's JSON model, a class name and its properties.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public Document Document { get; internal set; }

        public ElementId Id { get; internal set; }

        /// <summary>Its id as eight hexadecimal digits (ids last in the model file, so this does too); the host
        /// program's own view of a document, which has no id, has the invalid id's.</summary>
        public string UniqueId => (Id ?? ElementId.InvalidElementId).IntegerValue.ToString("x8");

        public virtual string Name { get; set; }

        /// <summary>The class name the model file gives (a host class of this name is created where one exists).</summary>
        public string ClassName { get; internal set; }

        /// <summary>The element's properties as the model file holds them.</summary>
        public Dictionary<string, object> Properties { get; } = new Dictionary<string, object>();

        /// <summary>The elements that depend on this one, itself included; the stand-in's elements depend on no other.</summary>
        public IList<ElementId> GetDependentElements(ElementFilter filter) { return new List<ElementId> { Id }; }
    }
}
