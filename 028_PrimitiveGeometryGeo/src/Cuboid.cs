/*
 * A box placed on a Plane with width, length and height, each defaulting to 1.0, so JsonCore omits
 * any dimension equal to 1.0 and restores it when reading.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class Cuboid : Geometry
    {
        public Plane Plane { get; set; }
        [DefaultValue(1.0)]
        public double Width { get; set; }
        [DefaultValue(1.0)]
        public double Length { get; set; }
        [DefaultValue(1.0)]
        public double Height { get; set; }

        public Cuboid() { }

        [JsonConstructor]
        public Cuboid(Plane plane, double Width, double Length, double Height)
        {
            this.Plane = plane;
            this.Width = Width;
            this.Length = Length;
            this.Height = Height;
        }
    }
}
