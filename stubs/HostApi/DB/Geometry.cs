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

        /// <summary>
        /// A null argument here, as in DotProduct, Subtract and the operators, fails with a
        /// NullReferenceException. Revit's XYZ methods check their arguments and throw an
        /// ArgumentNullException instead.
        /// </summary>
        public XYZ CrossProduct(XYZ o) { return new XYZ(Y * o.Z - Z * o.Y, Z * o.X - X * o.Z, X * o.Y - Y * o.X); }

        public XYZ Multiply(double f) { return new XYZ(X * f, Y * f, Z * f); }

        public XYZ Negate() { return Multiply(-1); }

        public XYZ Subtract(XYZ o) { return this - o; }

        public double DotProduct(XYZ o) { return X * o.X + Y * o.Y + Z * o.Z; }

        public XYZ Normalize() { return Multiply(1 / GetLength()); }

        public bool IsAlmostEqualTo(XYZ o) { return (this - o).GetLength() < 1e-9; }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.X, -a.Y, -a.Z); }
        public static XYZ operator *(XYZ a, double f) { return a.Multiply(f); }
        public static XYZ operator *(double f, XYZ a) { return a.Multiply(f); }
        public static XYZ operator /(XYZ a, double f) { return a.Multiply(1 / f); }

        public double DistanceTo(XYZ o) { return (this - o).GetLength(); }
    }

    /// <summary>A box along the model's axes.</summary>
    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
    }

    public class UV
    {
        public UV(double u, double v) { U = u; V = v; }

        public double U { get; }
        public double V { get; }

        public double DistanceTo(UV o) { return Math.Sqrt((U - o.U) * (U - o.U) + (V - o.V) * (V - o.V)); }

        public static UV operator +(UV a, UV b) { return new UV(a.U + b.U, a.V + b.V); }
        public static UV operator *(double f, UV a) { return new UV(a.U * f, a.V * f); }
    }

    /// <summary>A coordinate system: origin and three basis vectors.</summary>
    public class Transform
    {
        public Transform(Transform source)
        {
            Origin = source.Origin; BasisX = source.BasisX; BasisY = source.BasisY; BasisZ = source.BasisZ;
        }

        public Transform() { }

        public static Transform CreateTranslation(XYZ vector) { Transform t = Identity; t.Origin = vector; return t; }

        public static Transform Identity => new Transform { Origin = XYZ.Zero, BasisX = XYZ.BasisX, BasisY = XYZ.BasisY, BasisZ = XYZ.BasisZ };

        public XYZ Origin { get; set; }
        public XYZ BasisX { get; set; }
        public XYZ BasisY { get; set; }
        public XYZ BasisZ { get; set; }

        public bool AlmostEqual(Transform o)
        {
            return Origin.IsAlmostEqualTo(o.Origin) && BasisX.IsAlmostEqualTo(o.BasisX) && BasisY.IsAlmostEqualTo(o.BasisY) && BasisZ.IsAlmostEqualTo(o.BasisZ);
        }

        public bool IsIdentity => AlmostEqual(Identity);

        public XYZ OfVector(XYZ v) { return BasisX * v.X + BasisY * v.Y + BasisZ * v.Z; }

        public XYZ OfPoint(XYZ p) { return Origin + OfVector(p); }

        /// <summary>This transform after another: OfPoint of the result is this.OfPoint(other.OfPoint(p)).</summary>
        public Transform Multiply(Transform other)
        {
            return new Transform { Origin = OfPoint(other.Origin), BasisX = OfVector(other.BasisX), BasisY = OfVector(other.BasisY), BasisZ = OfVector(other.BasisZ) };
        }

        /// <summary>The inverse: the transposed basis (by the cofactors, for any invertible basis) and the origin taken back.</summary>
        public Transform Inverse
        {
            get
            {
                XYZ c0 = BasisY.CrossProduct(BasisZ), c1 = BasisZ.CrossProduct(BasisX), c2 = BasisX.CrossProduct(BasisY);
                double det = BasisX.X * c0.X + BasisX.Y * c0.Y + BasisX.Z * c0.Z;
                var inverse = new Transform
                {
                    Origin = XYZ.Zero,
                    BasisX = new XYZ(c0.X, c1.X, c2.X) * (1 / det),
                    BasisY = new XYZ(c0.Y, c1.Y, c2.Y) * (1 / det),
                    BasisZ = new XYZ(c0.Z, c1.Z, c2.Z) * (1 / det),
                };
                inverse.Origin = -inverse.OfVector(Origin);
                return inverse;
            }
        }
    }
}
