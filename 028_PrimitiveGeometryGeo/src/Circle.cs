/*
 * A circle given by a centre point, a radius and a normal vector; the radius carries a default of
 * 1.0, so JsonCore leaves a radius of exactly 1.0 out of JSON and fills it back in on reading.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Circle : Curve
    {
        public Point CenterPoint { get; set; }

        [DefaultValue(1.0)]
        public double Radius { get; set; }
        public Vector Normal { get; set; }

        public Circle() { }

        [JsonConstructor] public Circle(Point CenterPoint, double Radius, Vector Normal)
        {
            this.CenterPoint = CenterPoint;
            this.Radius = Radius;
            this.Normal = Normal;
        }
    }
}
