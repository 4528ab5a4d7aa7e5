// Part 013: the native-backed geometry library on its kernel stand-in: a polyline transformed, two lines
// intersected, an arc's length.
using System;
using Autodesk.AdvanceSteel.Geometry;

namespace Examples
{
    static class GeometryKernelExample
    {
        public static void Run()
        {
            // A 10 x 10 square, turned a quarter about Z and moved by (5, 0, 0).
            var square = new Polyline3d();
            var corners = new[] { new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0) };
            for (int i = 0; i < 3; i++)
                square.CreateFrom(corners[i], corners[i + 1], VertexInfo.kNone);
            square.IsClosed = true;
            var move = new Matrix3d().SetToRotation(Math.PI / 2, new Vector3d(0, 0, 1));
            move.PreMultBy(new Matrix3d().SetToTranslation(new Vector3d(5, 0, 0)));
            square.TransformBy(move);
            Console.WriteLine("square: area {0}, length {1}, validity {2}", square.Area, square.Length, square.Validity);
            foreach (Point3d p in square.Vertices)
                Console.WriteLine("  vertex ({0:0.###}, {1:0.###}, {2:0.###})", p.x, p.DotProduct(new Vector3d(0, 1, 0)), p.DotProduct(new Vector3d(0, 0, 1)));

            // Two lines crossing at (1, 1).
            var a = new Line2d().Set(new Point2d().Set(0, 0), new Point2d().Set(2, 2));
            var b = new Line2d().Set(new Point2d().Set(0, 2), new Point2d().Set(2, 0));
            Point2d onB;
            Point2d crossing = a.GetClosestPointTo(b, out onB);
            Console.WriteLine("lines cross at (1, 1): {0}, distance between them {1}", crossing.IsEqualTo(new Point2d().Set(1, 1)), a.DistanceTo(b));

            // A quarter circle of radius 2 as a polyline edge, and the same arc from a bulge.
            var arc = new Polyline3d();
            arc.CreateFrom(new Point3d(2, 0, 0), new Point3d(0, 2, 0), new VertexInfo().Set(Point3d.kOrigin, new Vector3d(0, 0, 1), 2, 0));
            var arc2d = new CircArc2d().Set(new Point2d().Set(2, 0), new Point2d().Set(0, 2), Math.Tan(Math.PI / 8));
            Console.WriteLine("arc length {0:0.######} (pi = {1:0.######}), from a bulge {2:0.######}", arc.Length, Math.PI, arc2d.Radius * arc2d.IncludedAngle);
        }
    }
}
