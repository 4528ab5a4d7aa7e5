/*
 * A position of three doubles defaulting to 0.0, so JsonCore writes only non-zero coordinates; the
 * origin serializes to just its $type and reads back as (0, 0, 0).
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class Point : Geometry
    {
        [DefaultValue(0.0)]
        public double X { get; set; }
        [DefaultValue(0.0)]
        public double Y { get; set; }
        [DefaultValue(0.0)]
        public double Z { get; set; }

        public Point() { }

        [JsonConstructor]
        public Point(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
    }
}
