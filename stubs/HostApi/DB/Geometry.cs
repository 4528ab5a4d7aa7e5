// Stand-in for the host API: points and vectors (XYZ, UV) and coordinate systems (Transform).
using System;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }

        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public static XYZ Zero => new XYZ(0, 0, 0);
        public static XYZ BasisX => new XYZ(1, 0, 0);
        public static XYZ BasisY => new XYZ(0, 1, 0);
        public static XYZ BasisZ => new XYZ(0, 0, 1);

        public double X { get; }
        public double Y { get; }
        public double Z { get; }

        public double GetLength() { return Math.Sqrt(X * X + Y * Y + Z * Z); }

        public bool IsZeroLength() { return GetLength() < 1e-9; }

        public XYZ CrossProduct(XYZ o) { return new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X); }

        public XYZ Multiply(double f) { return new XYZ(X * f, Y * f, Z * f); }

        public bool IsAlmostEqualTo(XYZ o) { return (this - o).GetLength() < 1e-9; }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.X, -a.Y, -a.Z); }
        public static XYZ operator *(XYZ a, double f) { return a.Multiply(f); }
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }

        public double U { get; }
        public double V { get; }
    }

    /// <summary>A coordinate system: origin and three basis vectors.</summary>
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ;
        }

        private Transform() { }

        public static Transform CreateTranslation(XYZ vector) { Transform t = Identity; t.Origin = vector; return t; }

        public static Transform Identity => new Transform { Origin = XYZ.Zero, BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ };

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public XYZ OfPoint(XYZ p) { return Origin + BasisX * p.X + BasisY * p.Y + BasisZ * p.Z; }

        public bool AlmostEqual(Transform o)
        {
            return Origin.IsAlmostEqualTo(o.Origin) && BasisX.IsAlmostEqualTo(o.BasisX) && BasisY.IsAlmostEqualTo(o.BasisY) && BasisZ.IsAlmostEqualTo(o.BasisZ);
        }
    }
}
