// Stand-in for the host API: the location of an element, its point ("X", "Y", "Z", feet) and its
// rotation about the vertical ("Rotation", radians), as Families.cs keeps them, or, for an element that lies along a
// line, that line from its point to its end point ("EndX", "EndY", "EndZ"); and a placed instance's
// structural type ("StructuralType", default NonStructural).
using System;

namespace Autodesk.Revit.DB
{
    public class Location
    {
    }

    public class LocationPoint : Location
    {
        internal LocationPoint(XYZ point, double rotation) { Point = point; Rotation = rotation; }

        public XYZ Point { get; }

        public double Rotation { get; }
    }

    public class LocationCurve : Location
    {
        internal LocationCurve(Curve curve) { Curve = curve; }

        public Curve Curve { get; }
    }

    public partial class Element
    {
        public Location Location
        {
            get
            {
                if (!Properties.ContainsKey("X")) return null;
                double Get(string name) => Properties.TryGetValue(name, out var v) && v != null ? Convert.ToDouble(v) : 0.0;
                var point = new XYZ(Get("X"), Get("Y"), Get("Z"));
                if (Properties.ContainsKey("EndX")) return new LocationCurve(Line.CreateBound(point, new XYZ(Get("EndX"), Get("EndY"), Get("EndZ"))));
                return new LocationPoint(point, Get("Rotation"));
            }
        }
    }

    public partial class FamilyInstance
    {
        public FamilySymbol Symbol => Document.GetElement(IdProperty("Symbol")) as FamilySymbol;

        public ElementId StructuralMaterialId => get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM).AsElementId();

        public Structure.StructuralType StructuralType =>
            Properties.TryGetValue("StructuralType", out var t) && t != null ? (Structure.StructuralType)Enum.Parse(typeof(Structure.StructuralType), t.ToString()) : Structure.StructuralType.NonStructural;
    }
}
