/*
 * Discretizes a planar rectangle with line barriers into a native lattice stored in integer units,
 * and converts the lattice's results back to world coordinates. Callers go through
 * ByBoundingBoxAndLines, which validates the input and passes the box corners to the internal
 * constructor. That constructor computes one scale factor, rounds the corners and every barrier
 * endpoint with it, and builds the native lattice. Every query multiplies world inputs by the same
 * stored scale, or divides native integers by it, so the scale fixed at construction governs all
 * conversions for the object's lifetime. Other classes reach the native lattice, the scale and the
 * resolution through the internal accessors.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Core
{
    public class SpaceLattice
    {
        /// <summary>
        /// Native lattice in integer units; every query here delegates to it.
        /// </summary>
        private CliWrapper.PathLatticeMM lattice_;
        /// <summary>
        /// Integer lattice units per world unit, set once in the constructor; each conversion in or
        /// out multiplies or divides by it.
        /// </summary>
        private double scale_;
        /// <summary>
        /// World distance between neighbouring lattice points, kept so view fields can express
        /// radii and depths as counts of lattice steps.
        /// </summary>
        private double resolution_;

        /// <summary>
        /// Create a discretized space from a bounding box and set of lines. 
        /// </summary>
        public static SpaceLattice ByBoundingBoxAndLines(Autodesk.DesignScript.Geometry.BoundingBox boundingBox, List<Autodesk.DesignScript.Geometry.Line> barriers, double resolution = 0.2)
        {
            // A zero step would divide by zero when the scale is computed in the constructor, and
            // a negative step has no meaning, so both are rejected first.
            if (resolution <= 0)
            {
                throw new ArgumentException("Resolution must be above 0");
            }

            if (boundingBox == null)
            {
                throw new ArgumentNullException("boundingBox");
            }

            if (barriers == null)
            {
                throw new ArgumentNullException("barriers");
            }

            // Only the X and Y of the box corners are used; the Z extent is dropped because the
            // lattice is planar.
            return new SpaceLattice(boundingBox.MinPoint, boundingBox.MaxPoint, barriers, resolution);
        }

        /// <summary>
        /// Get the eight etxension directions in Moore neighborhood.
        /// </summary>
        public static List<Autodesk.DesignScript.Geometry.Vector> NeighborDirections()
        {
            // Directions run clockwise from +Y: N, NE, E, SE, S, SW, W, NW. Every component is -1,
            // 0 or 1, so each vector passes the checks in HasPath. Each call builds a new list of
            // new vectors.
            return new List<Autodesk.DesignScript.Geometry.Vector>()
            {
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(0, 1, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(1, 1, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(1, 0, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(1, -1, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(0, -1, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(-1, -1, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(-1, 0, 0),
                Autodesk.DesignScript.Geometry.Vector.ByCoordinates(-1, 1, 0)
            };
        }

        internal SpaceLattice(Autodesk.DesignScript.Geometry.Point lower_pt, Autodesk.DesignScript.Geometry.Point upper_pt, List<Autodesk.DesignScript.Geometry.Line> barriers, double resolution)
        {
            // convert distances to lattice units: the ticks of a pointMM per resolution step.
            double scale = new CliWrapper.pointMM(0, 0).ticks() / resolution;

            // convert locations to lattice units. This can be negative and we need to use all 32 bits of range.
            CliWrapper.point1 lowerPoint = new CliWrapper.point1(Convert.ToInt32(lower_pt.X * scale), Convert.ToInt32(lower_pt.Y * scale));
            // Convert.ToInt32 rounds to the nearest integer, sending halves to even, and throws
            // OverflowException when a scaled coordinate falls outside the int range. Very large
            // coordinates or a very fine resolution therefore fail here.
            CliWrapper.point1 upperPoint = new CliWrapper.point1(Convert.ToInt32(upper_pt.X * scale), Convert.ToInt32(upper_pt.Y * scale));

            // make sure we're not creating too big of a lattice.
            if (Convert.ToInt64(Math.Round(
                ((upper_pt.X - lower_pt.X) / (resolution) + 1) * ((upper_pt.Y - lower_pt.Y) / resolution + 1))
                ) > 500000000)
            {
                // The point count is estimated as ((dx / resolution) + 1) * ((dy / resolution) +
                // 1). A 10 by 10 box at 0.2 gives 51 * 51 = 2601 points. A 10,000 by 10,000 box at
                // 0.2 gives about 2.5 billion points and is rejected.
                throw new ArgumentException("Attempting to create lattice with more than 500,000,000 points. Try a coarser resolution.");
            }

            // All barriers are converted before the native lattice is built, because its
            // constructor takes them in a single list.
            List<CliWrapper.line1> lineBarriers = new List<CliWrapper.line1>();
            // iterate through barriers and convert them to lattice units (integers).
            foreach (Autodesk.DesignScript.Geometry.Line curve in barriers)
            {
                // A null entry aborts the whole construction with an exception, so no lattice is
                // created from a partial barrier list.
                if (curve != null)
                {
                    // Barrier endpoints are rounded with the same scale as the corners, so
                    // barriers and bounds share one integer grid.
                    CliWrapper.point1 p0 = new CliWrapper.point1(Convert.ToInt32(curve.StartPoint.X * scale), Convert.ToInt32(curve.StartPoint.Y * scale));
                    CliWrapper.point1 p1 = new CliWrapper.point1(Convert.ToInt32(curve.EndPoint.X * scale), Convert.ToInt32(curve.EndPoint.Y * scale));

                    lineBarriers.Add(new CliWrapper.line1(p0, p1));
                }
                else
                {
                    throw new ArgumentException("barriers have be a list of lines");
                }
            }

            // finally construct the lattice object.
            lattice_ = new CliWrapper.PathLatticeMM(lowerPoint, upperPoint, lineBarriers);
            scale_ = scale;
            resolution_ = resolution;
        }

        internal CliWrapper.PathLatticeMM pathLatticeMM()
        {
            return lattice_;
        }

        internal double scale()
        {
            return scale_;
        }

        internal double resolution()
        {
            return resolution_;
        }

        /// <summary>
        /// Returns the edge set of spaceLattice in 8-connect fashion.
        /// </summary>
        public List<Autodesk.DesignScript.Geometry.Line> Edges()
        {
            // The native edges come in integer lattice units and are converted one by one below.
            List<CliWrapper.lineMM> edgeSet = lattice_.edges;

            List<Autodesk.DesignScript.Geometry.Line> edges = new List<Autodesk.DesignScript.Geometry.Line>();
            foreach (CliWrapper.lineMM edge in edgeSet)
            {
                // Dividing by scale_ maps the edge back to world units. Because the positions were
                // rounded on the way in, they can differ from the input geometry by up to half of
                // 1 / scale_.
                Autodesk.DesignScript.Geometry.Point p1 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(edge.start.x() / scale_, edge.start.y() / scale_);
                Autodesk.DesignScript.Geometry.Point p2 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(edge.end.x() / scale_, edge.end.y() / scale_);
                edges.Add(Autodesk.DesignScript.Geometry.Line.ByStartPointEndPoint(p1, p2));
                // The endpoints are disposed once the line exists; only the lines are returned to
                // the caller.
                p1.Dispose();
                p2.Dispose();
            }

            return edges;
        }

        /// <summary>
        /// Returns surface corresponding to the bounding box of space lattice.
        /// </summary>
        public Autodesk.DesignScript.Geometry.Surface Surface()
        {
            // The corners are read from the native lattice, so the surface shows the lattice's own
            // bounds in world units.
            CliWrapper.pointMM lower = lattice_.lower_point();
            CliWrapper.pointMM upper = lattice_.upper_point();
            Autodesk.DesignScript.Geometry.Point p1 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(lower.x() / scale_, lower.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p2 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(upper.x() / scale_, lower.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p3 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(upper.x() / scale_, upper.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p4 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(lower.x() / scale_, upper.y() / scale_);
            // The perimeter runs lower-left, lower-right, upper-right, upper-left, a closed
            // counter-clockwise loop. The four temporary points are disposed after the surface is
            // built.
            Autodesk.DesignScript.Geometry.Surface result = Autodesk.DesignScript.Geometry.Surface.ByPerimeterPoints(new List<Autodesk.DesignScript.Geometry.Point>() { p1, p2, p3, p4 });
            p1.Dispose();
            p2.Dispose();
            p3.Dispose();
            p4.Dispose();
            return result;
        }

        /// <summary>
        /// Returns a list of all X coordinates used in the space lattice.
        /// </summary>
        public List<double> XCoordinates()
        {
            List<double> points = new List<double>();
            // Each native integer coordinate is divided by scale_. With a scale_ of 5, for
            // example, a native x of 10 maps back to 2.0.
            foreach (int x in lattice_.x_coordinates)
            {
                points.Add(x / scale_);
            }

            return points;
        }

        /// <summary>
        /// Returns a list of all Y coordinates used in the space lattice.
        /// </summary>
        public List<double> YCoordinates()
        {
            List<double> points = new List<double>();
            foreach (int y in lattice_.y_coordinates)
            {
                points.Add(y / scale_);
            }

            return points;
        }

        /// <summary>
        /// Returns a nested list of points forming a grid in space.
        /// </summary>
        public List<List<Autodesk.DesignScript.Geometry.Point>> Points()
        {
            List<List<Autodesk.DesignScript.Geometry.Point>> points = new List<List<Autodesk.DesignScript.Geometry.Point>>();
            // The outer list mirrors the native grouping of points, and each inner native list
            // becomes one list of new world points owned by the caller.
            foreach (List<CliWrapper.pointMM> p in lattice_.points)
            {
                List<Autodesk.DesignScript.Geometry.Point> subpoints = new List<Autodesk.DesignScript.Geometry.Point>();
                foreach (CliWrapper.pointMM p2 in p)
                {
                    subpoints.Add(Autodesk.DesignScript.Geometry.Point.ByCoordinates(p2.x() / scale_, p2.y() / scale_));
                }

                points.Add(subpoints);
            }

            return points;
        }

        /// <summary>
        /// Check whether accessible path in four neighborhood direction exists with respect to point. 
        /// </summary>
        public bool HasPath(Autodesk.DesignScript.Geometry.Point point, Autodesk.DesignScript.Geometry.Vector direction)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            if (direction == null)
            {
                throw new ArgumentNullException("direction");
            }

            // Convert.ToInt32 rounds each component to the nearest integer, so 0.6 becomes 1 and
            // 0.4 becomes 0. Anything that rounds outside -1..1, such as 1.6, is rejected below.
            int x = Convert.ToInt32(direction.X);
            int y = Convert.ToInt32(direction.Y);
            if (x != 1 && x != -1 && x != 0)
            {
                throw new ArgumentException("X component of direction should be 0, 1 or -1.");
            }

            if (y != 1 && y != -1 && y != 0)
            {
                throw new ArgumentException("Y component of direction should be 0, 1 or -1.");
            }

            // The point is scaled and rounded into lattice units, and the native lattice answers
            // for the step (x, y) taken from that position.
            return lattice_.hasPath(Convert.ToInt32(point.X * scale_), Convert.ToInt32(point.Y * scale_), x, y);
        }

        /// <summary>
        /// Returns the closest point on spaceLattice corresponding to input point.
        /// </summary>
        public Autodesk.DesignScript.Geometry.Point ClosestPointTo(Autodesk.DesignScript.Geometry.Point point)
        {
            if (point == null)
            {
                throw new ArgumentNullException("point");
            }

            // The query point is rounded into lattice units only to test whether it lies inside
            // the lattice.
            CliWrapper.point1 p = new CliWrapper.point1(Convert.ToInt32(point.X * scale_), Convert.ToInt32(point.Y * scale_));
            if (!lattice_.contains(p))
            {
                // Outside the lattice, the point is first projected onto the boundary surface so
                // the search starts from a position the lattice contains. The using block disposes
                // the temporary surface.
                using (Autodesk.DesignScript.Geometry.Surface boundary = Surface())
                {
                    Autodesk.DesignScript.Geometry.Point bound_p = (Autodesk.DesignScript.Geometry.Point)boundary.ClosestPointTo(point);
                    CliWrapper.point1 bound_p_mm = new CliWrapper.point1(Convert.ToInt32(bound_p.X * scale_), Convert.ToInt32(bound_p.Y * scale_));
                    CliWrapper.pointMM result = lattice_.searchAccessiblePt(bound_p_mm);
                    return Autodesk.DesignScript.Geometry.Point.ByCoordinates(result.x() / scale_, result.y() / scale_);
                }
            }
            else
            {
                // Inside the lattice, the search starts from the rounded point itself. Both
                // branches convert the native result back to world units with scale_.
                CliWrapper.pointMM result = lattice_.searchAccessiblePt(p);
                return Autodesk.DesignScript.Geometry.Point.ByCoordinates(result.x() / scale_, result.y() / scale_);
            }
        }
    }
}
