/*
 * A curve stored as just a start and an end point; a null point is left out of JSON.
 */
using Newtonsoft.Json;

namespace PrimitiveGeometry.Geo
{
    public class Line : Curve
    {
        public Point StartPoint { get; set; }
        public Point EndPoint { get; set; }

        public Line() { }

        [JsonConstructor]
        public Line(Point StartPoint, Point EndPoint)
        {
            this.StartPoint = StartPoint;
            this.EndPoint = EndPoint;
        }
    }
}
