/*
 * A solid running from a start point to an end point with its own radius at each end, both radii
 * defaulting to 1.0.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class Cone : Geometry
    {
        public Point StartPoint { get; set; }
        [DefaultValue(1.0)]
        public double StartRadius { get; set; }
        public Point EndPoint { get; set; }
        [DefaultValue(1.0)]
        public double EndRadius { get; set; }

        public Cone() { }

        /// <summary>
        /// Takes the two points before the two radii, unlike the property order; JSON reading
        /// matches parameters by name, so only direct callers depend on this order.
        /// </summary>
        [JsonConstructor]
        public Cone(Point StartPoint, Point EndPoint, double StartRadius, double EndRadius)
        {
            this.StartPoint = StartPoint;
            this.EndPoint = EndPoint;
            this.StartRadius = StartRadius;
            this.EndRadius = EndRadius;
        }


    }
}
