// Part 013: the native-backed geometry library on the kernel stand-in (stubs/NativeGeometry).
using System;
using Autodesk.AdvanceSteel.Geometry;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Checks points, vectors, matrices, lines, arcs, planes, polylines and bounding volumes
    /// against hand-worked values. Most checks use the shared default tolerance, Tol.globalTol,
    /// which one fact changes and then restores.
    /// </summary>
    public class GeometryKernelTests
    {
        /// <summary>
        /// These are unit axes shared by the facts. AssertAt also dots a point with Y and Z to
        /// print its y and z in a failure message.
        /// </summary>
        static readonly Vector3d X = new Vector3d(1, 0, 0), Y = new Vector3d(0, 1, 0), Z = new Vector3d(0, 0, 1);

        static Point2d P(double x, double y)
        {
            // Set returns the point it was called on, so the helper can hand it back directly.
            return new Point2d().Set(x, y);
        }

        static void AssertAt(Point3d p, double x, double y, double z)
        {
            // The explicit 1e-9 tolerance keeps this check independent of Tol.globalTol, which
            // GlobalToleranceIsSharedByEveryDefaultComparison changes for a while.
            Assert.True(p.IsEqualTo(new Point3d(x, y, z), new Tol(1e-9, 1e-9)),
                string.Format("({0}, {1}, {2})", p.x, p.DotProduct(Y), p.DotProduct(Z)));
        }

        static Polyline3d Closed(params Point3d[] pts)
        {
            var poly = new Polyline3d();
            // Adds one straight segment for each consecutive pair, so n points give n-1 segments.
            // Setting IsClosed afterwards adds the edge back to the first point: four square
            // corners give 4 vertices and a length of 40.
            for (int i = 0; i + 1 < pts.Length; i++)
                poly.CreateFrom(pts[i], pts[i + 1], VertexInfo.kNone);
            poly.IsClosed = true;
            return poly;
        }

        [Fact]
        public void PointsAndVectorsDoTheirArithmetic()
        {
            var p = new Point3d(1, 2, 3).Add(new Vector3d(1, 1, 1));
            AssertAt(p, 2, 3, 4);
            Assert.Equal(5.0, new Point3d(0, 0, 0).DistanceTo(new Point3d(3, 4, 0)), 12);
            // The point (2, 0, 0) sits 1 unit along X from the pivot (1, 0, 0). A quarter turn
            // about Z moves that offset to Y, which gives (1, 1, 0).
            AssertAt(new Point3d(2, 0, 0).RotateBy(Math.PI / 2, Z, new Point3d(1, 0, 0)), 1, 1, 0);
            // Scaling is about (1, 0, 0): the offset 2 doubles to 4, which gives x = 5.
            AssertAt(new Point3d(3, 0, 0).ScaleBy(2, new Point3d(1, 0, 0)), 5, 0, 0);
            Assert.Equal(5.0, new Vector3d(3, 4, 0).GetLength(), 12);
            Assert.Equal(Math.PI / 2, X.GetAngleTo(Y), 12);
            // Measured about -Z instead of the default, the quarter turn from X to Y reads the
            // other way round, 2π - π/2 = 3π/2.
            Assert.Equal(3 * Math.PI / 2, X.GetAngleTo(Y, new Vector3d(0, 0, -1)), 12);
            // The returned index is zero-based: the element 3 sits at index 2.
            Assert.Equal(2u, new Vector3d(1, -2, 3).GetLargestElement());
            Assert.True(new Vector3d(1, 0, 0).RotateBy(Math.PI / 2, Z).IsEqualTo(Y));
            Assert.Equal(Math.PI / 4, new Vector2d(1, 1).GetAngle(), 12);
            // The angle from (0, 1) to (1, 0) comes out as 3π/2, not π/2. So it is measured
            // counterclockwise from this vector to the argument.
            Assert.Equal(3 * Math.PI / 2, new Vector2d(0, 1).GetAngleTo(new Vector2d(1, 0)), 12);
            // Mirroring in the X direction keeps x and negates y.
            Assert.True(new Vector2d(1, 2).Mirror(new Vector2d(1, 0)).IsEqualTo(new Vector2d(1, -2)));
            Assert.True(P(1, 0).RotateBy(Math.PI / 2).IsEqualTo(P(0, 1)));
        }

        [Fact]
        public void ToleranceDecidesEqualityParallelismAndUnitLength()
        {
            var loose = new Tol(1e-3, 1e-3);
            // The default tolerance rejects a 1e-4 gap, and the loose 1e-3 one accepts it.
            Assert.False(new Point3d(0, 0, 0).IsEqualTo(new Point3d(0, 0, 1e-4)));
            Assert.True(new Point3d(0, 0, 0).IsEqualTo(new Point3d(0, 0, 1e-4), loose));
            Assert.True(new Vector3d(1, 1e-4, 0).IsParallelTo(X, loose));
            Assert.False(new Vector3d(1, 1e-4, 0).IsParallelTo(X));
            // Opposite directions count as parallel but not as codirectional.
            Assert.True(new Vector3d(-2, 0, 0).IsParallelTo(X));
            Assert.False(new Vector3d(-2, 0, 0).IsCodirectionalTo(X));
            Assert.True(new Vector3d(1e-4, 1, 0).IsPerpendicularTo(X, loose));
            // A zero vector is neither parallel nor perpendicular to anything. Both checks return
            // false rather than throwing.
            Assert.False(new Vector3d(0, 0, 0).IsParallelTo(X));
            Assert.False(new Vector3d(0, 0, 0).IsPerpendicularTo(X));
            // A length of 0.9995 is within 1e-3 of 1 but outside the default tolerance.
            Assert.True(new Vector2d(0.9995, 0).IsUnitLength(loose));
            Assert.False(new Vector2d(0.9995, 0).IsUnitLength());
            // A vector too short to normalise is left as it is.
            Assert.True(new Vector3d(1e-4, 0, 0).Normalize(loose).IsEqualTo(new Vector3d(1e-4, 0, 0)));
            // GetNormal scales (0, 3, 0) down to unit length.
            Assert.True(new Vector3d(0, 3, 0).GetNormal().IsEqualTo(Y));
        }

        [Fact]
        public void GlobalToleranceIsSharedByEveryDefaultComparison()
        {
            // The tolerance is static and the other facts expect its usual value, so it is saved
            // here and put back in finally even if an assert fails.
            double saved = Tol.globalTol.EqualPoint;
            try
            {
                Tol.globalTol.EqualPoint = 0.5;
                // With EqualPoint at 0.5, points 0.4 apart compare equal without any tolerance
                // argument.
                Assert.True(new Point3d(0, 0, 0).IsEqualTo(new Point3d(0.4, 0, 0)));
                // 2D points read the same global value.
                Assert.True(P(0, 0).IsEqualTo(P(0, 0.4)));
            }
            finally
            {
                Tol.globalTol.EqualPoint = saved;
            }
            // This confirms the restore: the same pair is unequal again.
            Assert.False(new Point3d(0, 0, 0).IsEqualTo(new Point3d(0.4, 0, 0)));
        }

        [Fact]
        public void OperatorsAndComparerHandleNulls()
        {
            Point3d none = null;
            Assert.True(none == null);
            // Comparing a live point with null gives false rather than throwing.
            Assert.False(new Point3d() == none);
            Assert.True(new Point3d() != none);
            Assert.True(new Point3d(1, 2, 3) == new Point3d(1, 2, 3));
            Assert.False((Vector3d)null == X);
            Assert.True((Matrix3d)null != new Matrix3d());
            Assert.True(P(1, 1) != P(1, 2));
            // The copy constructor dereferences its argument, so a null source throws.
            Assert.Throws<NullReferenceException>(() => new Point3d((Point3d)null));
            // A null sort direction falls back to the X axis.
            var byX = new IPoint3dComparer(null);
            // Only x is compared: 3 against 1 gives 1, and y is ignored.
            Assert.Equal(1, byX.Compare(new Point3d(3, 0, 0), new Point3d(1, 5, 0)));
            Assert.Equal(0, byX.Compare(new Point3d(1, 0, 0), new Point3d(1, 5, 0)));
            // Equals does not follow Compare here: same x gives Compare 0, yet Equals is false.
            Assert.False(byX.Equals(new Point3d(1, 0, 0), new Point3d(1, 5, 0)));
        }

        [Fact]
        public void MatricesTransformInvertAndAlignSystems()
        {
            // This is a quarter turn about Z through the pivot (1, 0, 0), the same motion as
            // Point3d.RotateBy in the first fact.
            var m = new Matrix3d().SetToRotation(Math.PI / 2, Z, new Point3d(1, 0, 0));
            AssertAt(new Point3d(2, 0, 0).TransformBy(m), 1, 1, 0);
            Assert.True(new Vector3d(1, 0, 0).TransformBy(m).IsEqualTo(Y));
            var inv = new Matrix3d(m).Invert();
            // Multiplying m by its inverse gives the identity. The copies keep m itself available
            // for the checks that follow.
            Assert.True(new Matrix3d(m).PostMultBy(inv).IsEqualTo(new Matrix3d()));
            // A pure rotation has determinant 1, is orthogonal with uniform scale, and does not
            // mirror.
            Assert.Equal(1.0, m.GetDet(), 12);
            Assert.True(m.IsUniScaledOrtho());
            Assert.False(m.IsMirroring());
            var mirror = new Matrix3d().SetToMirroring(new Plane().Set(new Point3d(0, 0, 2), Z));
            // The mirror plane is z = 2, so z = 0 reflects to z = 4.
            AssertAt(new Point3d(1, 1, 0).TransformBy(mirror), 1, 1, 4);
            Assert.True(mirror.IsMirroring());
            Assert.True(new Matrix3d().SetToScaling(0).IsSingular());
            // The matrix maps the origin and X, Y, Z onto (10, 0, 0) and Y, -X, Z. The point one
            // unit along X therefore lands one unit along Y from (10, 0, 0).
            var align = new Matrix3d().SetToAlignCoordSys(Point3d.kOrigin, X, Y, Z, new Point3d(10, 0, 0), Y, new Vector3d(-1, 0, 0), Z);
            AssertAt(new Point3d(1, 0, 0).TransformBy(align), 10, 1, 0);
            // The axes have lengths 2, 4 and 1, and GetScale returns 4, the largest.
            Assert.Equal(4.0, new Matrix3d().SetCoordSystem(Point3d.kOrigin, new Vector3d(2, 0, 0), new Vector3d(0, 4, 0), Z).GetScale(), 12);
            // Axes X and (1, 1, 0) are not perpendicular, so the matrix is not scaled-orthogonal.
            Assert.False(new Matrix3d().SetCoordSystem(Point3d.kOrigin, X, new Vector3d(1, 1, 0), Z).IsScaledOrtho());
            // Values is indexed [row][column], and the translation's x sits in row 0, column 3.
            Assert.Equal(7.0, new Matrix3d().SetTranslation(new Vector3d(7, 0, 0)).Values[0][3]);

            var m2 = new Matrix2d().SetToMirroring(new Line2d().Set(P(0, 1), P(1, 2)));
            // The mirror line is y = x + 1. Reflecting (1, 0) in it swaps to (y - 1, x + 1) = (-1,
            // 2).
            Assert.True(P(1, 0).TransformBy(m2).IsEqualTo(P(-1, 2)));
            var r2 = new Matrix2d().SetToRotation(Math.PI / 2, P(1, 1));
            // A quarter turn about (1, 1) takes the offset (1, 0) to (0, 1), which gives (1, 2).
            Assert.True(P(2, 1).TransformBy(r2).IsEqualTo(P(1, 2)));
            Assert.True(new Matrix2d(r2).Invert().PreMultBy(r2).IsEqualTo(new Matrix2d()));
        }

        [Fact]
        public void LinesCrossAndMeasure()
        {
            var a = new Line2d().Set(P(0, 0), P(2, 2));
            var b = new Line2d().Set(P(0, 2), P(2, 0));
            Point2d onB;
            // The lines y = x and y = 2 - x cross at (1, 1). The out parameter gives the matching
            // point on b.
            Assert.True(a.GetClosestPointTo(b, out onB).IsEqualTo(P(1, 1)));
            Assert.True(onB.IsEqualTo(P(1, 1)));
            Assert.Equal(0.0, a.DistanceTo(b), 12);
            // Parallel lines: the gap between them.
            Assert.Equal(Math.Sqrt(2), a.DistanceTo(new Line2d().Set(P(0, 2), P(1, 3))), 9);
            Assert.True(a.IsColinearTo(new Line2d().Set(P(5, 5), P(6, 6)), Tol.globalTol));
            // Segments stop at their ends: the nearest points are an end and its foot.
            var s1 = new LineSeg2d().Set(P(0, 0), P(1, 0));
            var s2 = new LineSeg2d().Set(P(3, -1), P(3, 1));
            // The end (1, 0) of s1 and its foot (3, 0) on s2 are 2 apart.
            Assert.Equal(2.0, s1.DistanceTo(s2), 9);
            // From the end (1, 0) to (4, 4) is √(9 + 16) = 5.
            Assert.Equal(5.0, s1.DistanceTo(P(4, 4)), 12);
            // (0.5, 3) projects onto x = 0.5, and on this unit-length segment the parameter is
            // 0.5.
            Assert.Equal(0.5, s1.GetParamOf(P(0.5, 3)), 12);
            Assert.True(s1.EndPoint.IsEqualTo(P(1, 0)));
            var seg = new LineSeg3d().Set(new Point3d(1, 2, 3), new Point3d(4, 6, 3));
            AssertAt(seg.EndPoint, 4, 6, 3);
            // This overload takes a point and a direction, not two points.
            var line = new Line3d().Set(new Point3d(0, 0, 1), X);
            Assert.True(line.Direction.IsEqualTo(X));
        }

        [Fact]
        public void ArcsFromBulgeThreePointsAndCenter()
        {
            // A bulge of 1 between (0, 0) and (2, 0) makes a counterclockwise half circle of
            // radius 1 about (1, 0).
            var half = new CircArc2d().Set(P(0, 0), P(2, 0), 1.0);
            Assert.Equal(1.0, half.Radius, 12);
            Assert.Equal(Math.PI, half.IncludedAngle, 12);
            Assert.True(half.Center.IsEqualTo(P(1, 0)));
            Assert.False(half.IsClockWise);
            // A negative bulge makes the same half circle clockwise.
            var cw = new CircArc2d().Set(P(0, 0), P(2, 0), -1.0);
            Assert.True(cw.IsClockWise);
            // The three points lie on the unit circle, passing over the top from (1, 0) to (-1,
            // 0).
            var three = new CircArc2d().Set(P(1, 0), P(0, 1), P(-1, 0));
            Assert.True(three.Center.IsEqualTo(P(0, 0)));
            Assert.Equal(Math.PI, three.IncludedAngle, 12);
            Assert.Equal(CircArc2d.ArcType.SimpleArc, three.Type);
            // The arc's nearest point to an outside point: along the radius, or an end when outside the sweep.
            Assert.Equal(1.0, three.DistanceTo(P(0, 2)), 9);
            // (0, -1) lies outside the sweep, so the nearest point is an end, √2 away. The
            // assertion subtracts √2 - 1 to compare against 1.
            Assert.Equal(1.0, three.DistanceTo(P(0, -1)) - (Math.Sqrt(2) - 1), 9);
            // A sweep from 0 to 2π is reported as a full circle.
            Assert.Equal(CircArc2d.ArcType.FullCircle, new CircArc2d().Set(P(0, 0), 1, 0, 2 * Math.PI).Type);
            var circle = new CircArc3d().Set(new Point3d(0, 0, 5), new Vector3d(0, 0, 3), 2);
            // The normal (0, 0, 3) is stored at unit length.
            Assert.True(circle.Normal.IsEqualTo(Z));
            Assert.True(circle.StartVector.IsPerpendicularTo(Z));
            Assert.Equal(CircArc3d.ArcType.FullCircle, circle.Type);
        }

        [Fact]
        public void PlanesMeasureAndTransform()
        {
            var plane = new Plane().Set(new Point3d(0, 0, 2), new Vector3d(0, 0, 5));
            // The normal (0, 0, 5) is unit-scaled. The point at z = -1 lies 3 below the plane z =
            // 2, so the signed distance is -3 and DistanceTo gives 3.
            Assert.Equal(-3.0, plane.GetSignedDistanceTo(new Point3d(7, 7, -1)), 12);
            Assert.Equal(3.0, plane.DistanceTo(new Point3d(7, 7, -1)), 12);
            Assert.True(plane.IsOn(new Point3d(4, 4, 2), Tol.globalTol));
            Assert.True(plane.IsOn(new Line3d().Set(new Point3d(0, 0, 2), X), Tol.globalTol));
            // The equation written directly: the origin follows onto the new plane.
            var byEquation = new Plane().Set(0, 0, 2, -4);
            AssertAt(byEquation.Origin, 0, 0, 2);
            Assert.True(byEquation.IsCoplanarTo(plane, Tol.globalTol));
            Assert.True(byEquation.IsEqualTo(plane, Tol.globalTol));
            // The same plane with its normal reversed is not equal.
            Assert.False(new Plane().Set(new Point3d(0, 0, 2), new Vector3d(0, 0, -1)).IsEqualTo(plane, Tol.globalTol));
            // A quarter turn about X takes (0, 0, 2) to (0, -2, 0) and the normal Z to -Y,
            // parallel to a plane with normal Y.
            plane.TransformBy(new Matrix3d().SetToRotation(Math.PI / 2, X));
            AssertAt(plane.Origin, 0, -2, 0);
            Assert.True(plane.IsParallel(new Plane().Set(Point3d.kOrigin, Y), Tol.globalTol));
            Assert.Equal(Math.PI / 4, new Vector3d(-1, 1, 0).GetAngleOnPlane(new Plane().Set(Point3d.kOrigin, Y, new Vector3d(-1, 0, 0))), 12);
            Assert.Equal(Math.PI / 4, new Vector3d(1, 0, 1).GetAngleTo(new Plane()), 12);
        }

        [Fact]
        public void PolylinesKnowVerticesValidityAreaAndLength()
        {
            var square = Closed(new Point3d(0, 0, 0), new Point3d(10, 0, 0), new Point3d(10, 10, 0), new Point3d(0, 10, 0));
            Assert.Equal(4, square.VertexCount);
            // The area is 10 × 10. The length includes the closing edge: 4 × 10 = 40.
            Assert.Equal(100.0, square.Area, 9);
            Assert.Equal(40.0, square.Length, 9);
            Assert.Equal(Polyline3d.eValidity.Ok, square.Validity);
            Assert.True(square.IsValid);
            // A square gives true for IsConvave.
            Assert.True(square.IsConvave);
            Assert.True(square.Normal.IsEqualTo(Z));
            // The distance is measured to the edges, not to the filled area: the centre is 5 from
            // each side.
            Assert.Equal(5.0, square.DistanceTo(new Point3d(5, 5, 0)), 12);
            Point3d[] vertices = square.Vertices;
            AssertAt(vertices[2], 10, 10, 0);
            // Curve 3 is the closing edge, which ends at the first vertex. Index 4 is past the
            // last curve and gives null.
            Assert.IsType<LineSeg3d>(square.GetCurveAt(3));
            AssertAt(((LineSeg3d)square.GetCurveAt(3)).EndPoint, 0, 0, 0);
            Assert.Null(square.GetCurveAt(4));

            // Reversing the vertex order flips the normal to -Z.
            square.Reverse();
            Assert.True(square.Normal.IsEqualTo(new Vector3d(0, 0, -1)));
            // On the reversed square, MakeCCW about Z returns 1.
            Assert.Equal(1, square.MakeCCW(Z));
            // Expand returns 0 and moves each side out by 1: a 12 × 12 square, area 144.
            Assert.Equal(0, square.Expand(1));
            Assert.Equal(144.0, square.Area, 9);
            // Index 7 is beyond the four vertices, and the call returns 0.
            Assert.Equal(0, square.SetVertexAt(7, Point3d.kOrigin));

            var bowTie = Closed(new Point3d(0, 0, 0), new Point3d(4, 4, 0), new Point3d(4, 0, 0), new Point3d(0, 2, 0));
            // The edges (0,0)-(4,4) and (4,0)-(0,2) cross. Validity is a flag set, here with the
            // normal still reported as OK.
            Assert.Equal(Polyline3d.eValidity.SelfIntersecting | Polyline3d.eValidity.NormalOk, bowTie.Validity);
            Assert.False(bowTie.IsValid);
            var single = new Polyline3d();
            single.CreateFrom(Point3d.kOrigin, new Point3d(1, 0, 0), VertexInfo.kNone);
            single.IsClosed = true;
            // The check is masked because other flags may be set alongside LessVertices.
            Assert.Equal(Polyline3d.eValidity.LessVertices, single.Validity & Polyline3d.eValidity.LessVertices);
            // An empty polyline gives 1 from Expand.
            Assert.Equal(1, new Polyline3d().Expand(1));
        }

        [Fact]
        public unsafe void PolylineArcsCountInLengthAreaAndCurves()
        {
            // A half disc of radius 1: the diameter, then a half turn back about (0, 0, 0).
            var disc = new Polyline3d();
            disc.CreateFrom(new Point3d(-1, 0, 0), new Point3d(1, 0, 0), VertexInfo.kNone);
            // The second segment carries vertex info describing an arc about the origin with
            // normal Z.
            disc.CreateFrom(new Point3d(1, 0, 0), new Point3d(-1, 0, 0), new VertexInfo().Set(Point3d.kOrigin, Z, 1, 0));
            disc.IsClosed = true;
            disc.Reinitialize();
            Assert.Equal(2, disc.VertexCount);
            // The length is the diameter 2 plus the half circle π × 1. The area is half of π × 1².
            Assert.Equal(2 + Math.PI, disc.Length, 9);
            Assert.Equal(Math.PI / 2, disc.Area, 9);
            var arc = Assert.IsType<CircArc3d>(disc.GetCurveAt(1));
            Assert.Equal(Math.PI, arc.IncludedAngle, 12);
            // The arc info is kept on vertex 1, the start of the arc segment. Vertex 0 has none.
            Assert.Equal(VertexInfo.VertexInfoType.Arc, disc.VertexInformation[1].Type);
            Assert.Equal(VertexInfo.VertexInfoType.kNoProcessings, disc.VertexInformation[0].Type);

            var ext = new Extents();
            // A new Extents is invalid until it is first extended.
            Assert.False(ext.IsValid);
            // Extending with the arc's info reaches the arc's top at y = 1, not just the two end
            // points.
            ext.Extend(disc.VertexInformation[1], new Point3d(1, 0, 0), new Point3d(-1, 0, 0));
            AssertAt(ext.MaxPoint, 1, 1, 0);
            AssertAt(ext.MinPoint, -1, 0, 0);

            disc.TransformBy(new Matrix3d().SetToScaling(2));
            // Scaling by 2 multiplies the area by 4: 4 × π/2 = 2π.
            Assert.Equal(2 * Math.PI, disc.Area, 9);
            var copy = new Polyline3d(disc.Native);
            Assert.True(copy.IsEqualTo(disc, Tol.globalTol));
            // After its arc info is dropped the copy no longer equals disc. So the comparison
            // includes vertex info, and the change does not reach disc.
            copy.SetVertexInfoAt(1, VertexInfo.kNone);
            Assert.False(copy.IsEqualTo(disc, Tol.globalTol));
        }

        [Fact]
        public unsafe void ExtentsAndBoundBlocksContainAndSeparate()
        {
            var ext = new Extents().Set(new Point3d(0, 0, 0), new Point3d(2, 2, 2));
            // Contains returns an int: 1 inside, 0 outside.
            Assert.Equal(1, ext.Contains(new Point3d(1, 1, 1)));
            Assert.Equal(0, ext.Contains(new Point3d(3, 1, 1)));
            // This only lowers the minimum y to -1. x = 5 already lies within x 0..2? No: x = 5
            // raises the maximum x to 5.
            ext.Extend(5, -1, 0);
            AssertAt(ext.MinPoint, 0, -1, 0);
            var far = new Extents().Set(10, 10, 10, 11, 11, 11);
            // IsDisjoint and IsInsideOrIntersecting also return 1 or 0.
            Assert.Equal(1, ext.IsDisjoint(far));
            Assert.Equal(0, ext.IsInsideOrIntersecting(far));
            // Disposed, it has released its native object.
            far.Dispose();
            // After Dispose, Native is null.
            Assert.True(far.Native == null);
            // A half turn about Z maps the x range 0..5 to -5..0 and the y range -1..2 to -2..1.
            // The maximum becomes (0, 1, 2).
            ext.TransformBy(new Matrix3d().SetToRotation(Math.PI, Z));
            AssertAt(ext.MaxPoint, 0, 1, 2);
            // Inflate(2) grows the maximum by 1 on each axis, from (0, 1, 2) to (1, 2, 3).
            ext.Inflate(2);
            AssertAt(ext.MaxPoint, 1, 2, 3);

            // A diamond: its corners' box would hold (0.1, 0.1), the block does not.
            var diamond = new BoundBlock2d().Set(P(1, 0), new Vector2d(1, 1), new Vector2d(-1, 1));
            Assert.False(diamond.Contains(P(0.1, 0.1)));
            Assert.True(diamond.Contains(P(1, 1)));
            var box = new BoundBlock2d().Set(P(0, 0), P(0.3, 0.3));
            // The box (0, 0)-(0.3, 0.3) stays outside the diamond until it is extended to (1, 1).
            Assert.True(diamond.IsDisjoint(box));
            box.Extend(P(1, 1));
            Assert.False(diamond.IsDisjoint(box));
            // Swell(1) takes the box (0, 0)-(1, 1) to (-1, -1)-(2, 2), which holds (-0.9, 1.9).
            box.Swell(1);
            Assert.True(box.Contains(P(-0.9, 1.9)));

            var block = new BoundBlock3d().Set(new Point3d(0, 0, 0), new Point3d(1, 1, 1));
            Assert.False(block.Contains(new Point3d(2, 0.5, 0.5)));
            // Extending the block to x = 2 lets it hold the nearby point.
            block.Extend(new Point3d(2, 0.5, 0.5));
            Assert.True(block.Contains(new Point3d(1.5, 0.9, 0.1)));
            Assert.True(block.IsDisjoint(new BoundBlock3d().Set(new Point3d(3, 3, 3), new Point3d(4, 4, 4))));
        }
    }
}
