/*
 * A rectangle placed on a Plane with width and height defaulting to 1.0; a 1-by-1 rectangle's JSON
 * carries only its plane and $type.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Rectangle : Curve
    {
        public Plane Plane { get; set; }
        [DefaultValue(1.0)]
        public double Width { get; set; }
        [DefaultValue(1.0)]
        public double Height { get; set; }

        public Rectangle() { }

        [JsonConstructor]
        public Rectangle(
            Plane Plane,
            double Width,
            double Height)
        {
            this.Plane = Plane;
            this.Width = Width;
            this.Height = Height;
        }
    }
}
