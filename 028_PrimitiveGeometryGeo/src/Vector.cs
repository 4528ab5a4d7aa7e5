/*
 * A direction of three doubles mirroring Point field for field but as its own type, so $type tells
 * the two apart; each component defaults to 0.0 and is written only when non-zero.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Vector : Geometry
    {
        [DefaultValue(0.0)]
        public double X { get; set; }
        [DefaultValue(0.0)]
        public double Y { get; set; }
        [DefaultValue(0.0)]
        public double Z { get; set; }

        public Vector() { }

        [JsonConstructor]
        public Vector(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
    }
}
