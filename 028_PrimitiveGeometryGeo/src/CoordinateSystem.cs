/*
 * A frame of an origin point and three axis vectors, stored as given; nothing checks that the axes
 * are unit length or perpendicular, and unset members stay null.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class CoordinateSystem : Geometry
    {
        public Point Origin { get; set; }
        public Vector XAxis { get; set; }
        public Vector YAxis { get; set; }
        public Vector ZAxis { get; set; }

        public CoordinateSystem() { }

        [JsonConstructor]
        public CoordinateSystem(
            Point Origin,
            Vector XAxis,
            Vector YAxis,
            Vector ZAxis)
        {
            this.Origin = Origin;
            this.XAxis = XAxis;
            this.YAxis = YAxis;
            this.ZAxis = ZAxis;
        }
    }
}
