// Part 028: shapes written to JSON and read back.
using System;
using PrimitiveGeometry;
using PrimitiveGeometry.Geo;

namespace Examples
{
    static class GeometryJsonExample
    {
        public static void Run()
        {
            var curve = new PolyCurve(new Curve[]
            {
                new Line(new Point(0, 0, 0), new Point(4, 0, 0)),
                new Arc(new Point(4, 0, 0), new Point(5, 1, 0), new Point(4, 2, 0)),
            });
            // Round-trips the polycurve through JSON text. The cast on the way back assumes the
            // JSON keeps the PolyCurve type.
            string json = JsonCore.SerializeToJson(curve);
            Console.WriteLine(json);
            var back = (PolyCurve)JsonCore.DeserializeFromJson(json);
            // The arc was second in the array, hence index 1. The cast throws if the order is not
            // kept.
            var arc = (Arc)back.Curves[1];
            Console.WriteLine("read back {0} curves; the arc's middle point is ({1}, {2}, {3})", back.Curves.Length, arc.MiddlePoint.X, arc.MiddlePoint.Y, arc.MiddlePoint.Z);
        }
    }
}
