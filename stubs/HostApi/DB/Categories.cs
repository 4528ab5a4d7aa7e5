// Stand-in for the host API: element categories. A model file gives an element its category as an integer id in
// the "Category" property; the host's own categories are the BuiltInCategory ids.
using System;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_StructuralFoundation = -2001300,
        OST_IsolatedFoundations = -2001301,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
    }

    public class Category
    {
        internal Category(ElementId id) { Id = id; }

        public ElementId Id { get; }
    }

    public partial class Element
    {
        public Category Category
        {
            get { return Properties.TryGetValue("Category", out var id) && (id is long || id is int || id is double) ? new Category(new ElementId(Convert.ToInt32(id))) : null; }
        }
    }
}
