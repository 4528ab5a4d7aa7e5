/*
 * Builds a native visibility field over a SpaceLattice, either from a bare view point or from a
 * ViewCone. Both constructors convert the radius into a count of lattice steps and the view point
 * into lattice units. They then hand the lattice's native object and a native cone to the native
 * field. The cone variant also converts the angle to radians and the depth to lattice steps.
 * VisibilityGrid later reads the native field and the lattice's scale through the internal
 * properties.
 */
using System;

namespace Visibility
{
    public class ViewField
    {
        private Core.SpaceLattice spaceLattice_;
        private double scale_;
        private int radial_width_;
        private CliWrapper.ViewConeMM view_cone_;
        private CliWrapper.ViewFieldMM view_field_;

        /// <summary>
        /// Create a view field, projecting visibility from a given viewpoint over space. 
        /// </summary>
        public static ViewField BySpaceLatticeAndViewPoint(Core.SpaceLattice spaceLattice, Autodesk.DesignScript.Geometry.Point viewPoint, double radius = 1e15)
        {
            if (spaceLattice == null)
            {
                throw new ArgumentNullException("spaceLattice");
            }

            if (viewPoint == null)
            {
                throw new ArgumentNullException("viewPoint");
            }

            return new ViewField(spaceLattice, viewPoint, radius);
        }

        /// <summary>
        /// Create a view field, projecting visibility from a given view cone over space.
        /// </summary>
        public static ViewField BySpaceLatticeAndViewCone(Core.SpaceLattice spaceLattice, ViewCone viewCone, double radius = 1e15)
        {
            if (spaceLattice == null)
            {
                throw new ArgumentNullException("spaceLattice");
            }

            if (viewCone == null)
            {
                throw new ArgumentNullException("viewCone");
            }

            return new ViewField(spaceLattice, viewCone, radius);
        }

        internal ViewField(Core.SpaceLattice spaceLattice, Autodesk.DesignScript.Geometry.Point viewPoint, double radius)
        {
            spaceLattice_ = spaceLattice;
            scale_ = spaceLattice_.scale();
            // The radius is measured in resolution steps, rounded up: a radius of 5 at resolution
            // 0.2 gives 25. The default 1e15 gives 5e15, which is capped at int.MaxValue so that
            // Convert.ToInt32 does not throw.
            radial_width_ = Convert.ToInt32(Math.Min(Math.Ceiling(radius / spaceLattice_.resolution()), 2147483647)); // maxint

            CliWrapper.point1 view_point_mm = new CliWrapper.point1(Convert.ToInt32(viewPoint.X * scale_), Convert.ToInt32(viewPoint.Y * scale_));
            view_cone_ = new CliWrapper.ViewConeMM(view_point_mm);
            view_field_ = new CliWrapper.ViewFieldMM(spaceLattice.pathLatticeMM(), view_cone_, radial_width_);
        }

        internal ViewField(Core.SpaceLattice spaceLattice, ViewCone viewCone, double radius)
        {
            spaceLattice_ = spaceLattice;
            scale_ = spaceLattice_.scale();
            radial_width_ = Convert.ToInt32(Math.Min(Math.Ceiling(radius / spaceLattice_.resolution()), 2147483647)); // maxint

            CliWrapper.point1 view_point_mm = new CliWrapper.point1(Convert.ToInt32(viewCone.viewPoint.X * scale_), Convert.ToInt32(viewCone.viewPoint.Y * scale_));
            // The aim point is the view point plus the direction vector, in lattice units. For a
            // view point at (0, 0) and a direction of (1, 0), the aim point is (scale_, 0). A
            // direction much shorter than 1 / scale_ rounds onto the view point itself.
            CliWrapper.point1 view_pt_mm = new CliWrapper.point1(Convert.ToInt32((viewCone.viewPoint.X + viewCone.viewDirection.X) * scale_), Convert.ToInt32((viewCone.viewPoint.Y + viewCone.viewDirection.Y) * scale_));
            // Degrees are converted to radians: 90 becomes about 1.5708, and the default 360
            // becomes 2π.
            double angular_width = viewCone.angularWidth * (Math.PI / 180);
            // The depth becomes a number of lattice steps in the same way as the radius, so 3 at
            // resolution 0.2 gives 15. Unlike radial_width_, it stays a double and is not capped.
            double radial_depth = viewCone.radialDepth / spaceLattice.resolution();
            // Both smoothness values pass to the native cone unchanged.
            double angular_smoothness = viewCone.angularSmoothness;
            double radial_smoothness = viewCone.radialSmoothness;
            view_cone_ = new CliWrapper.ViewConeMM(view_point_mm, view_pt_mm, angular_width, radial_depth, angular_smoothness, radial_smoothness);
            view_field_ = new CliWrapper.ViewFieldMM(spaceLattice.pathLatticeMM(), view_cone_, radial_width_);
        }

        internal Core.SpaceLattice spaceLattice { get { return spaceLattice_; } }
        internal CliWrapper.ViewFieldMM viewFieldMM { get { return view_field_; } }
    }
}
