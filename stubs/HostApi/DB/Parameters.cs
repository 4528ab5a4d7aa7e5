// Stand-in for the host API: element categories and parameters. An element's category is the integer id in
// its "Category" property; a built-in parameter is the property named by the parameter's id, as the
// updaters' parameter triggers read it. Type, owner view and pinning are properties too ("TypeId",
// "OwnerViewId").
using System;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum BuiltInCategory
    {
        INVALID = -1,
        OST_Walls = -2000011,
        OST_Floors = -2000032,
        OST_Lines = -2000051,
        OST_StructuralFoundation = -2001300,
        OST_IsolatedFoundations = -2001301,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_StructConnections = -2001380,
        OST_Mass = -2003400,
        OST_ColumnAnalytical = -2005201, OST_BeamAnalytical = -2005202,
        OST_BraceAnalytical = -2005203, OST_WallAnalytical = -2005204, OST_FloorAnalytical = -2005205,
        OST_FoundationSlabAnalytical = -2005206, OST_IsolatedFoundationAnalytical = -2005207,
        OST_WallFoundationAnalytical = -2005208, OST_AnalyticalSurface = -2005209, OST_AnalyticalPanel = -2005210,
        OST_BoundaryConditions = -2005211, OST_StructuralFramingOther = -2001327, OST_StructuralBeamSystem = -2001312,
        OST_AnalyticalCurvesLocalCoordinateSystems = -2005212, OST_AnalyticalCurvesGlobalCoordinateSystems = -2005213,
        OST_AnalyticalCurvesProjectedToLocalCoordinateSystems = -2005214, OST_StructuralFramingLocalCoordinateSystems = -2005215,
        OST_StructuralFramingGlobalCoordinateSystems = -2005216, OST_StructuralFramingProjectedToAlignedLocalCoordinateSystems = -2005217,
        OST_GenericModel = -2000151, OST_FoundationSlabs = -2001302, OST_StructuralFloor = -2001303,
        OST_FloorsAnalyticalGeometry = -2005218, OST_WallsAnalyticalGeometry = -2005219,
        // the span direction symbols of panels, and their local coordinate systems
        OBJECTS_SPAN_DIR_PLANAR = -2005220, OBJECTS_SPAN_DIR_PRIMARY = -2005221, OBJECTS_SPAN_DIR_SECONDARY = -2005222,
        OBJECTS_SPAN_DIR_PLANAR_LOCAL = -2005223, OBJECTS_SPAN_DIR_PRIMARY_LOCAL = -2005224, OBJECTS_SPAN_DIR_SECONDARY_LOCAL = -2005225,
    }

    public class Category
    {
        private readonly Document document;

        internal Category(ElementId id, Document document = null) { Id = id; this.document = document; }

        public ElementId Id { get; }

        /// <summary>The category's material: the document's material whose "CategoryMaterial" property names the category.</summary>
        public Material Material => document?.Elements.OfType<Material>().FirstOrDefault(m => m.IdProperty("CategoryMaterial") == Id);

        public bool HasMaterialQuantities => Material != null;

        public static Category GetCategory(Document document, BuiltInCategory categoryId) { return new Category(new ElementId(categoryId)); }
    }

    /// <summary>A parameter of an element: a property of it, read and set in internal units.</summary>
    public class Parameter
    {
        private readonly Element element;
        private readonly string name;

        internal Parameter(Element element, string name) { this.element = element; this.name = name; }

        public double AsDouble() { return element.Properties.TryGetValue(name, out var v) && v != null ? Convert.ToDouble(v) : 0.0; }

        public string AsString() { return element.Properties.TryGetValue(name, out var v) ? v as string : null; }

        public ElementId AsElementId() { return element.IdProperty(name); }

        public bool HasValue => element.Properties.TryGetValue(name, out var v) && v != null;

        /// <summary>Double for a number, String for a text, None otherwise.</summary>
        public StorageType StorageType => !element.Properties.TryGetValue(name, out var v) ? StorageType.None : v is string ? StorageType.String : v is double || v is long || v is int ? StorageType.Double : StorageType.None;

        public bool Set(double value) { element.Properties[name] = value; return true; }

        public bool Set(string value) { element.Properties[name] = value; return true; }
    }

    public partial class Element
    {
        public Category Category => Properties.TryGetValue("Category", out var id) && id != null ? new Category(new ElementId(Convert.ToInt32(id)), Document) : null;

        public Parameter get_Parameter(BuiltInParameter parameterId) { return new Parameter(this, ((int)parameterId).ToString()); }

        /// <summary>The parameter of that name: the property named so.</summary>
        public Parameter LookupParameter(string name) { return new Parameter(this, name); }

        public ElementId GetTypeId() { return IdProperty("TypeId"); }

        public ElementId OwnerViewId => IdProperty("OwnerViewId");

        public bool Pinned { get; set; }

        internal ElementId IdProperty(string name)
        {
            return Properties.TryGetValue(name, out var id) && id != null ? new ElementId(Convert.ToInt32(id)) : ElementId.InvalidElementId;
        }
    }

    /// <summary>Passes the elements of a category.</summary>
    public class ElementCategoryFilter : ElementFilter
    {
        private readonly ElementId categoryId;

        public ElementCategoryFilter(ElementId categoryId) { this.categoryId = categoryId; }

        public ElementCategoryFilter(BuiltInCategory category) : this(new ElementId(category)) { }

        public override bool PassesFilter(Element element) { return element.Category != null && element.Category.Id == categoryId; }
    }
}
