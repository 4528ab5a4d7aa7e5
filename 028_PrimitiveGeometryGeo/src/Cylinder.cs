/*
 * A solid from a start point to an end point with one radius defaulting to 1.0; the constructor
 * takes the points before the radius, while JSON reading matches parameters by name.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class Cylinder : Geometry
    {
        public Point StartPoint { get; set; }
        [DefaultValue(1.0)]
        public double Radius { get; set; }
        public Point EndPoint { get; set; }

        public Cylinder() { }

        [JsonConstructor]
        public Cylinder(Point StartPoint, Point EndPoint, double Radius)
        {
            this.StartPoint = StartPoint;
            this.EndPoint = EndPoint;
            this.Radius = Radius;
        }
    }
}
