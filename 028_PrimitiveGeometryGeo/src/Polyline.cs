/*
 * A curve through an ordered array of points with a flag for closing it; Closed false equals
 * bool's default and is omitted from JSON.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Polyline : Curve
    {
        public Point[] Points { get; set; }
        public bool Closed { get; set; }

        public Polyline() { }

        [JsonConstructor]
        public Polyline(Point[] Points, bool Closed)
        {
            this.Closed = Closed;
            this.Points = Points;
        }
    }
}
