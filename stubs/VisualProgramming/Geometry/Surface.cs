// Stand-in for the visual-programming host's geometry library: a planar surface bounded by a polygon, and a
// polycurve through points, computing plainly in double precision.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.DesignScript.Geometry
{
    /// <summary>A flat surface bounded by a closed polygon of points.</summary>
    public class Surface : Geometry
    {
        private readonly List<Point> perimeter_;
        private readonly double[] normal_;

        private Surface(List<Point> perimeter, double[] normal)
        {
            perimeter_ = perimeter;
            normal_ = normal;
        }

        /// <summary>The surface inside a closed polygon; the points must lie in one plane.</summary>
        public static Surface ByPerimeterPoints(IEnumerable<Point> points)
        {
            if (points == null) throw new ArgumentNullException("points");
            var perimeter = points.ToList();
            // Newell's normal of the polygon: zero when the points span no area.
            double nx = 0, ny = 0, nz = 0;
            for (int i = 0; i < perimeter.Count; i++)
            {
                Point a = perimeter[i], b = perimeter[(i + 1) % perimeter.Count];
                nx += (a.Y - b.Y) * (a.Z + b.Z);
                ny += (a.Z - b.Z) * (a.X + b.X);
                nz += (a.X - b.X) * (a.Y + b.Y);
            }
            double length = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            if (perimeter.Count < 3 || length < 1e-12)
            {
                throw new ArgumentException("The perimeter points do not bound an area.");
            }
            return new Surface(perimeter, new[] { nx / length, ny / length, nz / length });
        }

        /// <summary>The point of the surface nearest to the given point.</summary>
        public Point ClosestPointTo(Point point)
        {
            Point origin = perimeter_[0];
            double d = (point.X - origin.X) * normal_[0] + (point.Y - origin.Y) * normal_[1] + (point.Z - origin.Z) * normal_[2];
            Point projected = Point.ByCoordinates(point.X - d * normal_[0], point.Y - d * normal_[1], point.Z - d * normal_[2]);
            if (Contains(projected))
            {
                return projected;
            }

            Point best = null;
            double bestDistance = double.MaxValue;
            for (int i = 0; i < perimeter_.Count; i++)
            {
                Point onEdge = ClosestOnSegment(perimeter_[i], perimeter_[(i + 1) % perimeter_.Count], point);
                double distance = Square(onEdge.X - point.X) + Square(onEdge.Y - point.Y) + Square(onEdge.Z - point.Z);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = onEdge;
                }
            }
            return best;
        }

        // Even-odd test in the coordinate plane that the polygon's normal is most nearly perpendicular to.
        private bool Contains(Point p)
        {
            int drop = Math.Abs(normal_[0]) >= Math.Abs(normal_[1]) && Math.Abs(normal_[0]) >= Math.Abs(normal_[2]) ? 0
                : Math.Abs(normal_[1]) >= Math.Abs(normal_[2]) ? 1 : 2;
            Func<Point, double> u = q => drop == 0 ? q.Y : q.X;
            Func<Point, double> v = q => drop == 2 ? q.Y : q.Z;
            bool inside = false;
            for (int i = 0, j = perimeter_.Count - 1; i < perimeter_.Count; j = i++)
            {
                Point a = perimeter_[i], b = perimeter_[j];
                if ((v(a) > v(p)) != (v(b) > v(p)) && u(p) < (u(b) - u(a)) * (v(p) - v(a)) / (v(b) - v(a)) + u(a))
                {
                    inside = !inside;
                }
            }
            return inside;
        }

        private static Point ClosestOnSegment(Point a, Point b, Point p)
        {
            double dx = b.X - a.X, dy = b.Y - a.Y, dz = b.Z - a.Z;
            double lengthSquared = dx * dx + dy * dy + dz * dz;
            double t = lengthSquared > 0 ? ((p.X - a.X) * dx + (p.Y - a.Y) * dy + (p.Z - a.Z) * dz) / lengthSquared : 0;
            t = Math.Max(0, Math.Min(1, t));
            return Point.ByCoordinates(a.X + t * dx, a.Y + t * dy, a.Z + t * dz);
        }

        private static double Square(double x)
        {
            return x * x;
        }
    }

    /// <summary>A chain of straight segments through points.</summary>
    public class PolyCurve : Geometry
    {
        private readonly List<Point> points_;

        private PolyCurve(List<Point> points)
        {
            points_ = points;
        }

        /// <summary>
        /// This stub always leaves the chain open because it takes no option to close it, unlike
        /// the library's ByPoints, which has an optional flag that joins the last point back to the
        /// first.
        /// </summary>
        public static PolyCurve ByPoints(IEnumerable<Point> points)
        {
            if (points == null) throw new ArgumentNullException("points");
            var list = points.Select(p => Point.ByCoordinates(p.X, p.Y, p.Z)).ToList();
            if (list.Count < 2)
            {
                throw new ArgumentException("A polycurve needs at least two points.");
            }
            return new PolyCurve(list);
        }
    }
}
