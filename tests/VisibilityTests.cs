// Part 003: the space-analysis nodes (lattice, sight, routes, sound) in a 10 x 6 room, lattice steps of 0.5, with a
// wall at x = 5 from y = 0 to y = 4 that leaves a gap at the top.
using System;
using System.Collections.Generic;
using System.Linq;
using Acoustics;
using Autodesk.DesignScript.Geometry;
using Core;
using Pathfinding;
using Visibility;
using Xunit;

namespace Tests
{
    public class VisibilityTests
    {
        /// <summary>
        /// The wall runs from y = 0 to y = 4 in a room 6 high, so every path from the left half to
        /// the right half has to pass through the gap between y = 4 and y = 6. All tests share this
        /// one static instance.
        /// </summary>
        private static readonly Line Wall = Line.ByStartPointEndPoint(P(5, 0), P(5, 4));

        private static Point P(double x, double y)
        {
            return Point.ByCoordinates(x, y);
        }

        /// <summary>
        /// With a 10 x 6 box and a step of 0.5, the lattice has 21 x 13 points, and an empty wall
        /// list gives the open room.
        /// </summary>
        private static SpaceLattice Room(params Line[] walls)
        {
            return SpaceLattice.ByBoundingBoxAndLines(new BoundingBox(P(0, 0), P(10, 6)), walls.ToList(), 0.5);
        }

        /// <summary>
        /// Sums the XY straight-line distances between consecutive points and ignores Z. A single
        /// point gives 0. An empty route makes Enumerable.Range get a count of -1, which throws, so
        /// this is only called on routes known to have points.
        /// </summary>
        private static double Length(IEnumerable<Point> route)
        {
            Point[] p = route.ToArray();
            return Enumerable.Range(1, p.Length - 1).Sum(i => Math.Sqrt(Math.Pow(p[i].X - p[i - 1].X, 2) + Math.Pow(p[i].Y - p[i - 1].Y, 2)));
        }

        /// <summary>
        /// Segment intersection: the bounding boxes must overlap, and each segment's endpoints must
        /// lie on opposite sides of the other segment. Because the tests use &lt;= 0, a segment
        /// that only touches the wall counts as crossing it. For example, (4.5, 1) to (5.5, 1)
        /// gives turn products -3 and -4 against the wall, so it crosses.
        /// </summary>
        private static bool Crosses(Point a, Point b, Line wall)
        {
            Func<Point, Point, Point, double> turn = (p, q, r) => (q.X - p.X) * (r.Y - p.Y) - (q.Y - p.Y) * (r.X - p.X);
            Point c = wall.StartPoint, d = wall.EndPoint;
            bool overlap = Math.Max(Math.Min(a.X, b.X), Math.Min(c.X, d.X)) <= Math.Min(Math.Max(a.X, b.X), Math.Max(c.X, d.X))
                && Math.Max(Math.Min(a.Y, b.Y), Math.Min(c.Y, d.Y)) <= Math.Min(Math.Max(a.Y, b.Y), Math.Max(c.Y, d.Y));
            return overlap && turn(a, b, c) * turn(a, b, d) <= 0 && turn(c, d, a) * turn(c, d, b) <= 0;
        }

        [Fact]
        public void LatticeEdgesStopAtTheWall()
        {
            // 21 x 13 points: 20 * 13 + 21 * 12 straight and 2 * 20 * 12 diagonal edges without the wall.
            Assert.Equal(992, Room().Edges().Count);

            var lattice = Room(Wall);
            List<Line> edges = lattice.Edges();
            // Because Crosses counts touching, this also rules out edges that end on a wall point,
            // such as (4.5, 3.5) to (5, 4).
            Assert.True(edges.Count < 992);
            Assert.DoesNotContain(edges, e => Crosses(e.StartPoint, e.EndPoint, Wall));
            Assert.Equal(21, lattice.XCoordinates().Count);
            // The top edge at y = 6 is a lattice row, so the box's maximum is included.
            Assert.Equal(6.0, lattice.YCoordinates().Last());
            // HasPath asks whether the one-step edge from a point in a direction survives. East
            // from (4.5, 1) and north-east into the wall tip at (5, 4) are cut. North-east from
            // (4.5, 4) lands at (5, 4.5) in the gap. Steps off the box, as from (10, 1), are false
            // rather than errors.
            Assert.False(lattice.HasPath(P(4.5, 1), Vector.ByCoordinates(1, 0, 0)));
            Assert.False(lattice.HasPath(P(4.5, 3.5), Vector.ByCoordinates(1, 1, 0)));
            Assert.True(lattice.HasPath(P(4.5, 4), Vector.ByCoordinates(1, 1, 0)));
            Assert.True(lattice.HasPath(P(4.5, 1), Vector.ByCoordinates(-1, 0, 0)));
            Assert.True(lattice.HasPath(P(4.5, 5), Vector.ByCoordinates(1, -1, 0)));
            Assert.False(lattice.HasPath(P(10, 1), Vector.ByCoordinates(1, 0, 0)));
            // A direction component of 2 is rejected instead of being read as a longer step.
            Assert.Throws<ArgumentException>(() => lattice.HasPath(P(1, 1), Vector.ByCoordinates(2, 0, 0)));
        }

        [Fact]
        public void ClosestPointComesInsideAndOffTheWall()
        {
            var lattice = Room(Wall);
            // A point outside the box is pulled to the nearest lattice point on the boundary: x
            // clamps to 10 and y = 3.1 rounds to 3.0.
            Point outside = lattice.ClosestPointTo(P(12.2, 3.1));
            Assert.Equal(10.0, outside.X);
            Assert.Equal(3.0, outside.Y);

            // The points on the wall have no edges left; the nearest accessible one is half a step aside.
            Point offWall = lattice.ClosestPointTo(P(5, 2));
            // Either side of the wall is accepted, so only the distance from x = 5 is checked.
            Assert.Equal(0.5, Math.Abs(offWall.X - 5));
            Assert.Equal(2.0, offWall.Y);
        }

        [Fact]
        public void LatticeRejectsTooManyPointsAndBadInput()
        {
            // A 100000 x 100000 box at step 1 would need about 10^10 points. This must be refused,
            // as must a zero step and a null wall in the list.
            var huge = new BoundingBox(P(0, 0), P(100000, 100000));
            Assert.Throws<ArgumentException>(() => SpaceLattice.ByBoundingBoxAndLines(huge, new List<Line>(), 1));
            var room = new BoundingBox(P(0, 0), P(10, 6));
            Assert.Throws<ArgumentException>(() => SpaceLattice.ByBoundingBoxAndLines(room, new List<Line>(), 0));
            Assert.Throws<ArgumentException>(() => SpaceLattice.ByBoundingBoxAndLines(room, new List<Line> { Wall, null }, 0.5));
        }

        [Fact]
        public void WallBlocksSight()
        {
            // The view from (2, 3) reaches (8, 5.5) over the wall: that sight line is at y = 3 +
            // 2.5 * 3 / 6 = 4.25 when it passes x = 5, which is above the wall's end at 4. A point
            // outside the box gives 0 instead of throwing.
            var grid = VisibilityGrid.ByViewField(ViewField.BySpaceLatticeAndViewPoint(Room(Wall), P(2, 3)));
            Assert.Equal(1.0, grid.ValueAtPoint(P(1, 1)));
            Assert.Equal(0.0, grid.ValueAtPoint(P(8, 1)));
            Assert.Equal(1.0, grid.ValueAtPoint(P(8, 5.5)));
            Assert.Equal(0.0, grid.ValueAtPoint(P(20, 20)));
            // Values is indexed by column, then row, so [16][2] is (8, 1) and [16][11] is (8,
            // 5.5).
            double[][] values = grid.Values().Select(column => column.ToArray()).ToArray();
            Assert.Equal(21, values.Length);
            Assert.Equal(0.0, values[16][2]);
            Assert.Equal(1.0, values[16][11]);

            // The extra argument 2 limits sight by distance: (3.5, 3) is 1.5 away and stays
            // visible, while (4.5, 3) is 2.5 away and does not.
            var near = VisibilityGrid.ByViewField(ViewField.BySpaceLatticeAndViewPoint(Room(Wall), P(2, 3), 2));
            Assert.Equal(1.0, near.ValueAtPoint(P(3.5, 3)));
            Assert.Equal(0.0, near.ValueAtPoint(P(4.5, 3)));
        }

        [Fact]
        public void ViewConeLimitsSightToItsWidthAndDepth()
        {
            var lattice = Room(Wall);
            // The cone looks along -x with a width of 90 and a depth of 1.5. (1, 2.5) is about 27
            // degrees off the axis and about 1.12 away, so it is inside. (1.5, 2) is about 63
            // degrees off, so it is outside. (3, 3) lies behind the viewer, and (0, 3) is 2 away,
            // past the depth.
            var cone = ViewCone.ByViewPointAndViewDirection(P(2, 3), Vector.ByCoordinates(-1, 0, 0), 90, 1.5);
            var grid = VisibilityGrid.ByViewField(ViewField.BySpaceLatticeAndViewCone(lattice, cone));
            Assert.Equal(1.0, grid.ValueAtPoint(P(1, 3)));
            Assert.Equal(1.0, grid.ValueAtPoint(P(1, 2.5)));
            Assert.Equal(0.0, grid.ValueAtPoint(P(1.5, 2)));
            Assert.Equal(0.0, grid.ValueAtPoint(P(3, 3)));
            Assert.Equal(0.0, grid.ValueAtPoint(P(0, 3)));

            // Smoothness fades sight out over the outer half of the depth.
            var soft = ViewCone.ByViewPointAndViewDirection(P(2, 3), Vector.ByCoordinates(-1, 0, 0), 90, 2, 0, 0.5);
            var fading = VisibilityGrid.ByViewField(ViewField.BySpaceLatticeAndViewCone(lattice, soft));
            Assert.Equal(1.0, fading.ValueAtPoint(P(1, 3)));
            // (0.5, 3) is 1.5 from the viewer, halfway through the fade that runs from 1 to 2, so
            // it gets 0.5. (1, 3) sits at the start of the fade and keeps 1.
            Assert.Equal(0.5, fading.ValueAtPoint(P(0.5, 3)), 9);
        }

        [Fact]
        public void UnionAndIntersectionOfViewFields()
        {
            var lattice = Room(Wall);
            var fields = new List<ViewField>
            {
                ViewField.BySpaceLatticeAndViewPoint(lattice, P(2, 3)),
                ViewField.BySpaceLatticeAndViewPoint(lattice, P(8, 1)),
            };
            var union = VisibilityGrid.ByUnion(fields);
            var both = VisibilityGrid.ByIntersection(fields);
            // (9, 1) is seen only from (8, 1), so the union has it and the intersection does not.
            // (8, 5.5) is seen from both viewers through the gap. An empty list of fields gives 0
            // everywhere.
            Assert.Equal(1.0, union.ValueAtPoint(P(9, 1)));
            Assert.Equal(0.0, both.ValueAtPoint(P(9, 1)));
            Assert.Equal(1.0, both.ValueAtPoint(P(8, 5.5)));
            Assert.Equal(0.0, VisibilityGrid.ByUnion(new List<ViewField>()).ValueAtPoint(P(1, 1)));
        }

        [Fact]
        public void RouteGoesRoundTheWall()
        {
            var lattice = Room(Wall);
            // From (2, 1) to the gap at (5, 4.5) is 6 steps across and 7 up: 6 diagonal and 1 straight step.
            double shortest = 2 * (6 * Math.Sqrt(2) + 1) * 0.5;
            var route = Route.BySpaceLattice(lattice, P(2, 1), P(8, 1));
            Assert.Equal(shortest, Length(route.Points()), 9);
            Assert.NotNull(route.Curve());
            Point[] points = route.Points().ToArray();
            Assert.Equal(route.Count(), points.Length);
            Assert.Equal(2.0, points[0].X);
            Assert.Equal(8.0, points.Last().X);
            // Single also requires that the route crosses x = 5 at exactly one lattice point.
            Assert.Equal(4.5, points.Where(p => p.X == 5).Single().Y);

            // Tidying shortens the route without taking it through the wall.
            Point[] tidy = route.Points(5).ToArray();
            double tidied = Length(tidy);
            // The lower bound is the straight pair (2, 1) to (5, 4) to (8, 1), each sqrt(18) long.
            // Such a route touches the wall tip, so a route that stays clear must be longer than
            // 8.49 and shorter than the lattice route's 9.49.
            Assert.True(tidied < shortest && tidied > 2 * Math.Sqrt(3 * 3 + 3 * 3), tidied.ToString());
            for (int i = 1; i < tidy.Length; i++)
            {
                Assert.False(Crosses(tidy[i - 1], tidy[i], Wall));
            }
        }

        [Fact]
        public void PathFieldRoutesRunFromStartToEnd()
        {
            var lattice = Room(Wall);
            // A field grown from the start and a field grown from the end must both give a route
            // ordered from (2, 1) to (8, 1), with the same lattice length as Route.BySpaceLattice.
            Route fromStart = Route.ByPathField(PathField.BySpaceLatticeAndStartPoint(lattice, P(2, 1)), P(8, 1));
            Route toEnd = Route.ByPathField(PathField.BySpaceLatticeAndEndPoint(lattice, P(8, 1)), P(2, 1));
            foreach (Route route in new[] { fromStart, toEnd })
            {
                Point[] points = route.Points().ToArray();
                Assert.Equal(2.0, points[0].X);
                Assert.Equal(8.0, points.Last().X);
                Assert.Equal(2 * (6 * Math.Sqrt(2) + 1) * 0.5, Length(points), 9);
            }

            // Within one lattice cell the route is the straight line between the two points.
            Route shortHop = Route.BySpaceLattice(lattice, P(1, 1), P(1.1, 1.1));
            // The route holds only the two given points, with length sqrt(0.1^2 + 0.1^2) =
            // sqrt(0.02).
            Assert.Equal(2, shortHop.Count());
            Assert.Equal(Math.Sqrt(0.02), Length(shortHop.Points()), 9);
        }

        [Fact]
        public void NoRouteThroughAClosedWall()
        {
            // This wall reaches past both edges of the box, so there is no gap. Length is not
            // called here because it throws on an empty route.
            var closed = Room(Line.ByStartPointEndPoint(P(5, -1), P(5, 7)));
            Route route = Route.BySpaceLattice(closed, P(2, 1), P(8, 1));
            Assert.Equal(0, route.Count());
            Assert.Empty(route.Points());
            Assert.Null(route.Curve());
            Assert.Equal(0, Route.ByPathField(PathField.BySpaceLatticeAndEndPoint(closed, P(8, 1)), P(2, 1)).Count());
        }

        [Fact]
        public void SoundFallsOffWithPathDistance()
        {
            // In the open room the level is 1 at the source, 0.5 at a distance of 2 and 0.25 at a
            // distance of 4.
            var open = AudibilityGrid.BySoundField(SoundField.BySpaceLatticeAndSoundPoint(Room(), P(2, 1)));
            var walled = AudibilityGrid.BySoundField(SoundField.BySpaceLatticeAndSoundPoint(Room(Wall), P(2, 1)));
            Assert.Equal(1.0, open.ValueAtPoint(P(2, 1)));
            Assert.Equal(0.5, open.ValueAtPoint(P(4, 1)), 9);
            Assert.Equal(0.25, open.ValueAtPoint(P(6, 1)), 9);
            // (4, 1) is unaffected by the wall. (6, 1) must be reached round the top of the wall,
            // and the longer path distance pushes its level below 0.15.
            Assert.Equal(0.5, walled.ValueAtPoint(P(4, 1)), 9);
            Assert.True(walled.ValueAtPoint(P(6, 1)) < 0.15);
            Assert.Equal(21, walled.Values().Count());

            // Absorption 0.5 per unit of distance halves the level twice over 2 units; the radius cuts it off.
            var absorbed = AudibilityGrid.BySoundField(SoundField.BySpaceLatticeAndSoundPoint(Room(), P(2, 1), 3, 1, 0.5));
            // The 0.5 level at a distance of 2, times two halvings, gives 0.125. (6, 1) is 4 from
            // the source, beyond the cutoff.
            Assert.Equal(0.125, absorbed.ValueAtPoint(P(4, 1)), 9);
            Assert.Equal(0.0, absorbed.ValueAtPoint(P(6, 1)));
        }

        [Fact]
        public void SoundSystemsAddTheirSourcesAndFieldsCombine()
        {
            var lattice = Room(Wall);
            var system = SoundSystem.BySoundPointsAndIntensities(new List<Point> { P(2, 1), P(2, 5) }, new List<double> { 1, 2 });
            var field = SoundField.BySpaceLatticeAndSoundSystem(lattice, system, 1e15, 2);
            // (2, 3) is 2 from each source, so each gives 0.5 times its intensity: 0.5 + 1 = 1.5.
            // The final argument 2 doubles this to 3.
            Assert.Equal(2 * (0.5 * 1 + 0.5 * 2), AudibilityGrid.BySoundField(field).ValueAtPoint(P(2, 3)), 9);
            var plain = SoundField.BySpaceLatticeAndSoundSystem(lattice, SoundSystem.BySoundPoints(new List<Point> { P(2, 1), P(2, 5) }));
            // Without intensities, each source counts as 1, so the two contributions of 0.5 add up
            // to 1.
            Assert.Equal(1.0, AudibilityGrid.BySoundField(plain).ValueAtPoint(P(2, 3)), 9);

            var fields = new List<SoundField>
            {
                SoundField.BySpaceLatticeAndSoundPoint(lattice, P(2, 1)),
                SoundField.BySpaceLatticeAndSoundPoint(lattice, P(4, 1)),
            };
            // At (4, 1) the fields give 0.5 and 1. The union takes the larger value and the
            // intersection the smaller.
            Assert.Equal(1.0, AudibilityGrid.ByUnion(fields).ValueAtPoint(P(4, 1)), 9);
            Assert.Equal(0.5, AudibilityGrid.ByIntersection(fields).ValueAtPoint(P(4, 1)), 9);
        }
    }
}
