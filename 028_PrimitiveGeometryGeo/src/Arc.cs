/*
 * A curve held only as three points, start, middle and end, with no radius or centre stored; each
 * point is written to JSON whenever it is set.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Arc : Curve
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }
        public Point MiddlePoint { get; set; }

        public Arc() { }

        [JsonConstructor]
        public Arc(Point StartPoint, Point MiddlePoint, Point EndPoint)
        {
            this.StartPoint = StartPoint;
            this.MiddlePoint = MiddlePoint;
            this.EndPoint = EndPoint;
        }
    }
}
