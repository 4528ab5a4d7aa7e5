// Part 003: a room with a wall, as the visual-programming host would wire the nodes: a lattice, what a viewer
// sees, a route around the wall and the sound of a source.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;

namespace Examples
{
    static class SpaceAnalysisExample
    {
        public static void Run()
        {
            // A 10 x 6 room; a wall at x = 5 from the floor's edge up to y = 4 leaves a gap at the top.
            var room = new BoundingBox(Point.ByCoordinates(0, 0), Point.ByCoordinates(10, 6));
            var wall = Line.ByStartPointEndPoint(Point.ByCoordinates(5, 0), Point.ByCoordinates(5, 4));
            var lattice = Core.SpaceLattice.ByBoundingBoxAndLines(room, new List<Line> { wall }, 0.5);
            Console.WriteLine("lattice: {0} x {1} points, {2} edges", lattice.XCoordinates().Count, lattice.YCoordinates().Count, lattice.Edges().Count);

            var viewer = Point.ByCoordinates(2, 3);
            var sight = Visibility.VisibilityGrid.ByViewField(Visibility.ViewField.BySpaceLatticeAndViewPoint(lattice, viewer));
            int seen = sight.Values().Sum(column => column.Count(v => v > 0));
            Console.WriteLine("seen from (2, 3): {0} points; (8, 1) {1}, (8, 5.5) {2}", seen,
                sight.ValueAtPoint(Point.ByCoordinates(8, 1)), sight.ValueAtPoint(Point.ByCoordinates(8, 5.5)));

            var route = Pathfinding.Route.BySpaceLattice(lattice, Point.ByCoordinates(2, 1), Point.ByCoordinates(8, 1));
            Console.WriteLine("route (2, 1) to (8, 1): {0} points, length {1:F2}, tidied {2:F2}", route.Count(),
                Length(route.Points()), Length(route.Points(5)));

            var sound = Acoustics.AudibilityGrid.BySoundField(Acoustics.SoundField.BySpaceLatticeAndSoundPoint(lattice, Point.ByCoordinates(2, 1)));
            Console.WriteLine("sound from (2, 1): {0:F3} at (4, 1), {1:F3} at (6, 1) behind the wall, {2:F3} at (9, 5)",
                sound.ValueAtPoint(Point.ByCoordinates(4, 1)), sound.ValueAtPoint(Point.ByCoordinates(6, 1)), sound.ValueAtPoint(Point.ByCoordinates(9, 5)));
        }

        // The length of the route through its points.
        private static double Length(IEnumerable<Point> route)
        {
            Point[] p = route.ToArray();
            return Enumerable.Range(1, p.Length - 1).Sum(i => Math.Sqrt(Math.Pow(p[i].X - p[i - 1].X, 2) + Math.Pow(p[i].Y - p[i - 1].Y, 2)));
        }
    }
}
