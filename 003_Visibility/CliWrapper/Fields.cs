// CliWrapper: fields computed over a path lattice: what a viewer sees, path lengths to a point, and the sound
// level from sources.
using System;
using System.Collections.Generic;

namespace CliWrapper
{
    /// <summary>
    /// A viewer's cone: the view point, the heading (towards a second point), the angular width in radians and the
    /// depth in steps. A smoothness (0 to 1) is the share of the half-width, or of the depth, over which sight fades
    /// out towards the cone's edge; 0 gives a sharp edge.
    /// </summary>
    public class ViewConeMM
    {
        private readonly point1 view_point_;
        private readonly double heading_x_;
        private readonly double heading_y_;
        private readonly double angular_width_;
        private readonly double radial_depth_;
        private readonly double angular_smoothness_;
        private readonly double radial_smoothness_;

        /// <summary>
        /// Sight all round, to any depth.
        /// </summary>
        public ViewConeMM(point1 viewPoint)
            : this(viewPoint, viewPoint, 2 * Math.PI, double.PositiveInfinity, 0, 0)
        {
        }

        public ViewConeMM(point1 viewPoint, point1 aheadPoint, double angularWidth, double radialDepth, double angularSmoothness, double radialSmoothness)
        {
            view_point_ = viewPoint;
            heading_x_ = (double)aheadPoint.x() - viewPoint.x();
            heading_y_ = (double)aheadPoint.y() - viewPoint.y();
            angular_width_ = angularWidth;
            radial_depth_ = radialDepth;
            angular_smoothness_ = angularSmoothness;
            radial_smoothness_ = radialSmoothness;
        }

        internal point1 viewPoint
        {
            get { return view_point_; }
        }

        /// <summary>
        /// How fully the cone takes in a position (0 to 1), by its angle off the heading and its distance in steps.
        /// </summary>
        internal double Weight(double x, double y)
        {
            double dx = x - view_point_.x(), dy = y - view_point_.y();
            double steps = Math.Sqrt(dx * dx + dy * dy) / pointMM.Ticks;
            double weight = Fade(steps, radial_depth_, radial_smoothness_);
            // A full circle, a position at the viewer or a cone without heading sees every way.
            if (angular_width_ < 2 * Math.PI && steps > 0 && (heading_x_ != 0 || heading_y_ != 0))
            {
                double angle = Math.Abs(Math.Atan2(heading_x_ * dy - heading_y_ * dx, heading_x_ * dx + heading_y_ * dy));
                weight *= Fade(angle, angular_width_ / 2, angular_smoothness_);
            }

            return weight;
        }

        // 1 up to (1 - smoothness) of the limit, then falling in a straight line to 0 at the limit.
        private static double Fade(double value, double limit, double smoothness)
        {
            if (value > limit)
            {
                return 0;
            }

            double start = limit * (1 - Math.Max(0, Math.Min(1, smoothness)));
            return value <= start ? 1 : (limit - value) / (limit - start);
        }
    }

    /// <summary>
    /// What a viewer sees: at each lattice point the cone's weight where the sight line from the view point crosses
    /// no barrier and the point lies within the radius (in steps), else 0.
    /// </summary>
    public class ViewFieldMM
    {
        private readonly LatticeMM lattice_;

        public ViewFieldMM(PathLatticeMM pathLattice, ViewConeMM viewCone, int radialWidth)
        {
            pointMM lower = pathLattice.lower_point();
            lattice_ = new LatticeMM(lower.x(), lower.y(), pathLattice.x_coordinates.Count, pathLattice.y_coordinates.Count);
            point1 eye = viewCone.viewPoint;
            List<int> xs = pathLattice.x_coordinates;
            List<int> ys = pathLattice.y_coordinates;
            for (int i = 0; i < xs.Count; i++)
            {
                for (int j = 0; j < ys.Count; j++)
                {
                    double dx = (double)xs[i] - eye.x(), dy = (double)ys[j] - eye.y();
                    if (Math.Sqrt(dx * dx + dy * dy) > (double)radialWidth * pointMM.Ticks || !InSight(pathLattice, eye, xs[i], ys[j]))
                    {
                        continue;
                    }

                    lattice_.SetValue(i, j, viewCone.Weight(xs[i], ys[j]));
                }
            }
        }

        public LatticeMM lattice
        {
            get { return lattice_; }
        }

        /// <summary>
        /// Combines the fields point by point: operation 0 takes the minimum (seen by all), 1 the maximum (seen by any).
        /// </summary>
        public static LatticeMM get_lattice_op(List<ViewFieldMM> viewFields, int operation)
        {
            return LatticeMM.Combine(viewFields.ConvertAll(field => field.lattice_), operation);
        }

        private static bool InSight(PathLatticeMM pathLattice, point1 eye, int x, int y)
        {
            foreach (line1 barrier in pathLattice.barriers)
            {
                if (Plane.SegmentsMeet(eye.x(), eye.y(), x, y, barrier.start.x(), barrier.start.y(), barrier.end.x(), barrier.end.y()))
                {
                    return false;
                }
            }

            return true;
        }
    }

    /// <summary>
    /// Shortest path lengths over a path lattice to one point (the accessible lattice point nearest to it).
    /// </summary>
    public class PathFieldMM
    {
        private readonly PathLatticeMM lattice_;
        private readonly int[] previous_;
        private readonly double[] distance_;

        public PathFieldMM(PathLatticeMM pathLattice, point1 endPoint)
        {
            lattice_ = pathLattice;
            distance_ = pathLattice.Distances(pathLattice.Index(endPoint), -1, double.PositiveInfinity, out previous_);
        }

        /// <summary>
        /// The shortest route between the field's point and the accessible lattice point nearest to the given one:
        /// from the given point to the field's point, or the other way when reverse is set; empty when barriers part
        /// them.
        /// </summary>
        public route find_route(point1 point, bool reverse)
        {
            var path = new List<pointMM>();
            int k = lattice_.Index(point);
            if (!double.IsPositiveInfinity(distance_[k]))
            {
                for (; k >= 0; k = previous_[k])
                {
                    path.Add(lattice_.PointAt(k));
                }
            }

            if (reverse)
            {
                path.Reverse();
            }

            return new route(path);
        }
    }
}
