/*
 * Holds the parameters of a view cone in world units and degrees, without validating or converting
 * them. ViewField reads them through the internal properties and converts the angle to radians and
 * the depth to lattice steps.
 */
using System;

namespace Visibility
{
    public class ViewCone
    {
        private Autodesk.DesignScript.Geometry.Point view_point_;
        private Autodesk.DesignScript.Geometry.Vector view_direction_;
        private double angular_width_;
        private double radial_depth_;
        private double angular_smoothness_;
        private double radial_smoothness_;

        /// <summary>
        /// Create a view cone by point and direction, where the angular width is in degrees.
        /// </summary>
        public static ViewCone ByViewPointAndViewDirection(Autodesk.DesignScript.Geometry.Point viewPoint, Autodesk.DesignScript.Geometry.Vector viewDirection, double angularWidth = 360, double radialDepth = 1e15, double angularSmoothness = 0, double radialSmoothness = 0)
        {
            // Only the point and the direction are checked; the numeric parameters pass through as
            // given. The defaults, 360 degrees and a depth of 1e15, describe a full circle
            // reaching effectively without limit.
            if (viewPoint == null)
            {
                throw new ArgumentNullException("viewPoint");
            }

            if (viewDirection == null)
            {
                throw new ArgumentNullException("viewDirection");
            }

            return new ViewCone(
                viewPoint,
                viewDirection,
                angularWidth,
                radialDepth,
                angularSmoothness,
                radialSmoothness
            );
        }

        internal ViewCone(Autodesk.DesignScript.Geometry.Point viewPoint, Autodesk.DesignScript.Geometry.Vector viewDirection, double angularWidth, double radialDepth, double angularSmoothness, double radialSmoothness)
        {
            // The direction is not normalized here. ViewField adds it to the view point exactly as
            // given to form an aim point, so its length affects rounding there.
            view_point_ = viewPoint;
            view_direction_ = viewDirection;
            angular_width_ = angularWidth;
            radial_depth_ = radialDepth;
            angular_smoothness_ = angularSmoothness;
            radial_smoothness_ = radialSmoothness;
        }

        internal Autodesk.DesignScript.Geometry.Point viewPoint { get { return view_point_; } }
        internal Autodesk.DesignScript.Geometry.Vector viewDirection { get { return view_direction_; } }
        internal double angularWidth { get { return angular_width_; } }
        internal double radialDepth { get { return radial_depth_; } }
        internal double angularSmoothness { get { return angular_smoothness_; } }
        internal double radialSmoothness { get { return radial_smoothness_; } }
    }
}
