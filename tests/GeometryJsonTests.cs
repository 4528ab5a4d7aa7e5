// Part 028: shapes written to JSON and read back.
using PrimitiveGeometry;
using PrimitiveGeometry.Geo;
using Xunit;

namespace Tests
{
    public class GeometryJsonTests
    {
        [Fact]
        public void PolyCurveRoundTripsWithItsCurveTypes()
        {
            // A line followed by a three-point arc that starts where the line ends, at (4, 0, 0).
            var curve = new PolyCurve(new Curve[]
            {
                new Line(new Point(0, 0, 0), new Point(4, 0, 0)),
                new Arc(new Point(4, 0, 0), new Point(5, 1, 0), new Point(4, 2, 0)),
            });
            string json = JsonCore.SerializeToJson(curve);
            // Although the line starts at the origin, no "X": 0.0 entry appears in this spacing in
            // the JSON.
            Assert.DoesNotContain("\"X\": 0.0", json);

            // Reading back restores each curve's concrete type and coordinates, including the
            // line's Y of 0.0.
            var back = Assert.IsType<PolyCurve>(JsonCore.DeserializeFromJson(json));
            var line = Assert.IsType<Line>(back.Curves[0]);
            var arc = Assert.IsType<Arc>(back.Curves[1]);
            Assert.Equal(4.0, line.EndPoint.X);
            Assert.Equal(0.0, line.EndPoint.Y);
            Assert.Equal(5.0, arc.MiddlePoint.X);
        }

        [Theory]
        [InlineData("{\"$type\": \"System.String, mscorlib\"}")]
        [InlineData("{\"X\": 1.0}")]
        public void AnythingButAGeometryReadsAsNull(string json)
        {
            // A $type naming a non-geometry type, or an object with no type at all, reads as null
            // rather than throwing.
            Assert.Null(JsonCore.DeserializeFromJson(json));
        }
    }
}
