/*
 * Wraps a native path field built on a SpaceLattice and one target point. It keeps the lattice,
 * its scale and the point in lattice units for other code to read. The two factories differ only
 * in the reverse flag: both use the same constructor and the same native call, and the flag is
 * simply stored alongside.
 */
using System;

namespace Pathfinding
{
    public class PathField
    {
        private Core.SpaceLattice spaceLattice_;
        private double scale_;
        private CliWrapper.point1 end_point_;
        private CliWrapper.PathFieldMM path_field;
        private bool reverse_;

        /// <summary>
        /// Create a pathfield with respect to space lattice and start point.
        /// </summary>
        public static PathField BySpaceLatticeAndStartPoint(Core.SpaceLattice spaceLattice, Autodesk.DesignScript.Geometry.Point startPoint)
        {
            // The start-point variant sets reverse to true and passes its point through the same
            // parameter that the end-point variant uses.
            return new PathField(spaceLattice, startPoint, true);
        }

        /// <summary>
        /// Create a pathfield with respect to space lattice and end point.
        /// </summary>
        public static PathField BySpaceLatticeAndEndPoint(Core.SpaceLattice spaceLattice, Autodesk.DesignScript.Geometry.Point endPoint)
        {
            return new PathField(spaceLattice, endPoint, false);
        }

        internal PathField(Core.SpaceLattice spaceLattice, Autodesk.DesignScript.Geometry.Point endPoint, bool reverse)
        {
            spaceLattice_ = spaceLattice;
            scale_ = spaceLattice_.scale();
            // The point is scaled and rounded with the lattice's own scale, so it lands on the
            // same integer grid as the lattice and its barriers.
            end_point_ = new CliWrapper.point1(Convert.ToInt32(endPoint.X * scale_), Convert.ToInt32(endPoint.Y * scale_));
            path_field = new CliWrapper.PathFieldMM(spaceLattice.pathLatticeMM(), end_point_);
            reverse_ = reverse;
        }

        internal Core.SpaceLattice spaceLattice { get { return spaceLattice_; } }
        internal double scale { get { return scale_; } }
        internal CliWrapper.point1 endPoint { get { return end_point_; } }
        internal CliWrapper.PathFieldMM pathField { get { return path_field; } }
        internal bool reverse { get { return reverse_; } }
    }
}
