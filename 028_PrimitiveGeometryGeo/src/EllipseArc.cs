/*
 * Part of an ellipse: the same plane and two radii as Ellipse, plus a start angle and a sweep
 * angle.
 */
using System.ComponentModel;
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class EllipseArc : Curve
    {
        public Plane Plane { get; set; }
        [DefaultValue(1.0)]
        public double XAxisRadius { get; set; }
        [DefaultValue(1.0)]
        public double YAxisRadius { get; set; }
        /// <summary>
        /// Both angles also default to 1.0, so an angle of exactly 1.0 is dropped from JSON and
        /// read back as 1.0, while an angle of 0 is written out.
        /// </summary>
        [DefaultValue(1.0)]
        public double StartAngle { get; set; }
        [DefaultValue(1.0)]
        public double SweepAngle { get; set; }

        public EllipseArc() { }

        [JsonConstructor]
        public EllipseArc(
            Plane Plane,
            double XAxisRadius,
            double YAxisRadius,
            double StartAngle,
            double SweepAngle)
        {
            this.Plane = Plane;
            this.XAxisRadius = XAxisRadius;
            this.YAxisRadius = YAxisRadius;
            this.StartAngle = StartAngle;
            this.SweepAngle = SweepAngle;
        }
    }
}
