/*
 * Holds a native lattice of visibility values together with the scale needed to map it to world
 * coordinates. The lattice is either taken from one view field or produced by combining several
 * fields in a single native call, using Min for intersection and Max for union. The query methods
 * read values, coordinates, points and bounds from that lattice, dividing native integers by the
 * stored scale. Positions the lattice does not contain read as 0.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Visibility
{
    public class VisibilityGrid
    {
        /// <summary>
        /// Native lattice of values; it stays null when the grid is built from an empty list of
        /// fields.
        /// </summary>
        private CliWrapper.LatticeMM lattice_;
        /// <summary>
        /// Taken from the source field's SpaceLattice; it stays 0 when the grid is built from an
        /// empty list.
        /// </summary>
        private double scale_;
        /// <summary>
        /// The constructor passes Min to native code as 0 and Max as 1.
        /// </summary>
        internal enum Operation { Min, Max };

        /// <summary>
        /// Creates a visibility grid by taking a single visibility field over a given space. 
        /// </summary>
        public static VisibilityGrid ByViewField(ViewField viewField)
        {
            if (viewField == null)
            {
                throw new ArgumentNullException("viewField");
            }

            return new VisibilityGrid(viewField);
        }

        /// <summary>
        /// Create a visibility grid as the union of multiple visibility fields of same resolution.
        /// </summary>
        public static VisibilityGrid ByUnion(List<ViewField> ViewFields)
        {
            if (ViewFields == null)
            {
                throw new ArgumentNullException("ViewFields");
            }

            // Union maps to Operation.Max here, and intersection below maps to Operation.Min.
            return new VisibilityGrid(ViewFields, Operation.Max);
        }

        /// <summary>
        /// Create a visibility grid as the intersection of multiple visibility fields of same resolution. 
        /// </summary>
        public static VisibilityGrid ByIntersection(List<ViewField> ViewFields)
        {
            if (ViewFields == null)
            {
                throw new ArgumentNullException("ViewFields");
            }

            return new VisibilityGrid(ViewFields, Operation.Min);
        }

        internal VisibilityGrid(ViewField viewField)
        {
            // The grid reuses the field's native lattice directly, with no combining step, and
            // takes its scale from that field's SpaceLattice.
            lattice_ = viewField.viewFieldMM.lattice;
            scale_ = viewField.spaceLattice.scale();
        }

        internal VisibilityGrid(List<ViewField> ViewFields, Operation op)
        {
            // An empty list skips everything, leaving lattice_ null and scale_ at 0. ValueAtPoint
            // then returns 0 for any point.
            if (ViewFields.Count > 0)
            {
                // Only the native fields are gathered here; the combining happens in one native
                // call.
                List<CliWrapper.ViewFieldMM> fieldLattices = new List<CliWrapper.ViewFieldMM>();
                foreach (ViewField field in ViewFields)
                {
                    fieldLattices.Add(field.viewFieldMM);
                }

                if (op == Operation.Min)
                {
                    lattice_ = CliWrapper.ViewFieldMM.get_lattice_op(fieldLattices, 0);
                }
                else
                {
                    lattice_ = CliWrapper.ViewFieldMM.get_lattice_op(fieldLattices, 1);
                }

                // The scale comes from the first field only, so all fields must share one lattice
                // scale for world positions to map correctly on the result.
                scale_ = ViewFields[0].spaceLattice.scale();
            }
        }

        /// <summary>
        /// Returns the interpolated values of the visibility field
        /// </summary>
        public IEnumerable<IEnumerable<double>> Values()
        {

            List<int> xCoordinates = lattice_.x_coordinates;
            List<int> yCoordinates = lattice_.y_coordinates;

            // The result is a jagged array indexed [x][y], with one row per x coordinate holding a
            // value for every y coordinate. For example, 3 x and 4 y coordinates give 3 rows of 4.
            double[][] values = new double[xCoordinates.Count][];
            for (int i = 0; i < xCoordinates.Count; i++)
            {
                values[i] = new double[yCoordinates.Count];
                for (int j = 0; j < yCoordinates.Count; j++)
                {
                    // Each temporary native point is disposed at the end of its cell by the using
                    // block.
                    using (CliWrapper.point1 point = new CliWrapper.point1(xCoordinates[i], yCoordinates[j]))
                    {
                        if (lattice_ == null || !lattice_.contains(point))
                        {
                            // Grid positions the lattice does not contain read as 0, matching
                            // ValueAtPoint.
                            values[i][j] = 0;
                        }
                        else
                        {
                            values[i][j] = lattice_.at(point);
                        }
                    }
                }
            }

            return values;
        }

        /// <summary>
        /// Returns the interpolated value of the visibility field at a certain point.
        /// </summary>
        public double ValueAtPoint(Autodesk.DesignScript.Geometry.Point point)
        {
            if (point == null || lattice_ == null)
            {
                return 0;
            }

            // The point is scaled and rounded into lattice units with the stored scale. A position
            // outside the lattice returns 0 instead of being looked up.
            CliWrapper.point1 p = new CliWrapper.point1(Convert.ToInt32(point.X * scale_), Convert.ToInt32(point.Y * scale_));
            if (lattice_.contains(p))
            {
                return lattice_.at(p);
            }
            else
            {
                return 0;
            }
        }

        /// <summary>
        /// Returns a list of all X coordinates used in the visibility field.
        /// </summary>
        public List<double> XCoordinates()
        {
            List<double> points = new List<double>();
            // Native integers are divided by scale_, as in SpaceLattice.XCoordinates.
            foreach (int x in lattice_.x_coordinates)
            {
                points.Add(x / scale_);
            }

            return points;
        }

        /// <summary>
        /// Returns a list of all Y coordinates used in the visibility field.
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
            // The nested lists follow the native grouping, and each new world point belongs to the
            // caller.
            foreach (List<CliWrapper.pointMM> p in lattice_.points)
            {
                List<Autodesk.DesignScript.Geometry.Point> subPoints = new List<Autodesk.DesignScript.Geometry.Point>();
                foreach (CliWrapper.pointMM p2 in p)
                {
                    subPoints.Add(Autodesk.DesignScript.Geometry.Point.ByCoordinates(p2.x() / scale_, p2.y() / scale_));
                }

                points.Add(subPoints);
            }

            return points;
        }

        /// <summary>
        /// Returns surface corresponding to the bounding box of the rectangular visibility grid.
        /// </summary>
        public Autodesk.DesignScript.Geometry.Surface Surface()
        {
            CliWrapper.pointMM lower = lattice_.lower_point();
            CliWrapper.pointMM upper = lattice_.upper_point();
            Autodesk.DesignScript.Geometry.Point p1 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(lower.x() / scale_, lower.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p2 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(upper.x() / scale_, lower.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p3 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(upper.x() / scale_, upper.y() / scale_);
            Autodesk.DesignScript.Geometry.Point p4 = Autodesk.DesignScript.Geometry.Point.ByCoordinates(lower.x() / scale_, upper.y() / scale_);
            // The perimeter runs lower-left, lower-right, upper-right, upper-left, and the
            // temporary corners are disposed once the surface exists.
            Autodesk.DesignScript.Geometry.Surface result = Autodesk.DesignScript.Geometry.Surface.ByPerimeterPoints(new List<Autodesk.DesignScript.Geometry.Point>() { p1, p2, p3, p4 });
            p1.Dispose();
            p2.Dispose();
            p3.Dispose();
            p4.Dispose();

            return result;
        }
    }
}
