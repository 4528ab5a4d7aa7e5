/*
 * A sphere as a centre point and a radius defaulting to 1.0, which JsonCore omits when exactly 1.0
 * and supplies when missing.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Sphere : Geometry
    {
        public Point CenterPoint { get; set; }
        [DefaultValue(1.0)]
        public double Radius { get; set; }

        public Sphere() { }

        [JsonConstructor]
        public Sphere(Point CenterPoint, double Radius)
        {
            this.CenterPoint = CenterPoint;
            this.Radius = Radius;
        }
    }
}
