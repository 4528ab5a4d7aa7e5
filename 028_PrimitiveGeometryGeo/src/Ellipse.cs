/*
 * An ellipse placed on a Plane with two radii named for the X and Y axes, each defaulting to 1.0,
 * so a radius of exactly 1.0 is left out of JSON and restored on reading.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Ellipse : Curve
    {
        public Plane Plane { get; set; }
        [DefaultValue(1.0)]
        public double XAxisRadius { get; set; }
        [DefaultValue(1.0)]
        public double YAxisRadius { get; set; }

        public Ellipse() { }

        [JsonConstructor]
        public Ellipse(
            Plane Plane,
            double XAxisRadius,
            double YAxisRadius)
        {
            this.Plane = Plane;
            this.XAxisRadius = XAxisRadius;
            this.YAxisRadius = YAxisRadius;
        }
    }
}
