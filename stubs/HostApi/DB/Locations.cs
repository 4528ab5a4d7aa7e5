// Stand-in for the host API: the location of a placed instance, its point ("X", "Y", "Z", feet) and its
// rotation about the vertical ("Rotation", radians), as Families.cs keeps them; and a placed instance's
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

    public partial class FamilyInstance
    {
        public Location Location
        {
            get
            {
                if (!Properties.ContainsKey("X")) return null;
                double Get(string name) => Properties.TryGetValue(name, out var v) && v != null ? Convert.ToDouble(v) : 0.0;
                return new LocationPoint(new XYZ(Get("X"), Get("Y"), Get("Z")), Get("Rotation"));
            }
        }

        public Structure.StructuralType StructuralType =>
            Properties.TryGetValue("StructuralType", out var t) && t != null ? (Structure.StructuralType)Enum.Parse(typeof(Structure.StructuralType), t.ToString()) : Structure.StructuralType.NonStructural;
    }
}
