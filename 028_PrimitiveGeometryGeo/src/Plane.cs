/*
 * A plane given by an origin and X and Y axis vectors, with no Z axis stored unlike
 * CoordinateSystem; Cuboid, Ellipse, EllipseArc and Rectangle use it for placement.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Plane : Geometry
    {
        public Point Origin { get; set; }
        public Vector XAxis { get; set; }
        public Vector YAxis { get; set; }

        public Plane() { }

        [JsonConstructor]
        public Plane(Point Origin, Vector XAxis, Vector YAxis)
        {
            this.Origin = Origin;
            this.XAxis = XAxis;
            this.YAxis = YAxis;
        }
    }
}
