/*
 * A NURBS curve held as raw arrays of control points, weights and knots, plus a degree defaulting
 * to 3; no array length is checked against another or against the degree.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class NurbsCurve : Curve
    {
        public Point[] ControlPoints { get; set; }
        public double[] Knots { get; set; }
        public double[] Weights { get; set; }
        [DefaultValue(3)]
        public int Degree { get; set; }

        public NurbsCurve() { }

        /// <summary>
        /// Takes weights before knots, the reverse of the property order.
        /// </summary>
        [JsonConstructor]
        public NurbsCurve(
            Point[] ControlPoints,
            double[] Weights,
            double[] Knots,
            int Degree)
        {
            this.ControlPoints = ControlPoints;
            this.Weights = Weights;
            this.Knots = Knots;
            this.Degree = Degree;
        }
    }
}
