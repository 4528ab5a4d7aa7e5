// Stand-in for the DWG host API's geometry values: points and vectors in three coordinates.
namespace Autodesk.AutoCAD.Geometry
{
    public partial struct Point3d
    {
        public Point3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }

    public struct Vector3d
    {
        public Vector3d(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }

        public double Y { get; }

        public double Z { get; }
    }
}

namespace Autodesk.AutoCAD.Geometry
{
    /// <summary>The origin, under the name part 018 uses.</summary>
    public partial struct Point3d
    {
        public static Point3d Origin
        {
            get { return new Point3d(0, 0, 0); }
        }
    }

    /// <summary>A transform of the space; part 018 takes only the identity.</summary>
    public struct Matrix3d
    {
        public static Matrix3d Identity
        {
            get { return new Matrix3d(); }
        }
    }
}
