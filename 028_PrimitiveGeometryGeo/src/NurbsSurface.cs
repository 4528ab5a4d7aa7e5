/*
 * A NURBS surface stored as one flat control point array and one weight array, a knot vector for U
 * and one for V, and a degree per direction defaulting to 3. No row or column count is kept, so
 * the grid must be derived from knot and degree sizes: for example, 6 U knots with degree 2 give 6
 * - 2 - 1 = 3 points along U.
 */
using Newtonsoft.Json;
using System.ComponentModel;

namespace PrimitiveGeometry.Geo
{
    public class NurbsSurface : Geometry
    {
        public Point[] ControlPoints { get; set; }
        public double[] KnotsU { get; set; }
        public double[] KnotsV { get; set; }
        public double[] Weights { get; set; }
        [DefaultValue(3)]
        public int DegreeU { get; set; }
        [DefaultValue(3)]
        public int DegreeV { get; set; }

        public NurbsSurface() { }

        [JsonConstructor]
        public NurbsSurface(
            Point[] ControlPoints,
            double[] Weights,
            double[] KnotsU,
            double[] KnotsV,
            int DegreeU,
            int DegreeV)
        {
            this.ControlPoints = ControlPoints;
            this.Weights = Weights;
            this.KnotsU = KnotsU;
            this.KnotsV = KnotsV;
            this.DegreeU = DegreeU;
            this.DegreeV = DegreeV;
        }

    }
}
