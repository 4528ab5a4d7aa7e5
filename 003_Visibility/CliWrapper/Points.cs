// CliWrapper: the space-analysis core that the library's nodes compute through. Positions are whole lattice
// units; one lattice step (the resolution) is pointMM.ticks() units long.
using System;
using System.Collections.Generic;

namespace CliWrapper
{
    /// <summary>
    /// A position in lattice units.
    /// </summary>
    public class pointMM
    {
        /// <summary>
        /// Lattice units in one resolution step: positions between lattice points keep two decimals of a step.
        /// </summary>
        internal const int Ticks = 100;

        private readonly int x_;
        private readonly int y_;

        public pointMM(int x, int y)
        {
            x_ = x;
            y_ = y;
        }

        public int x()
        {
            return x_;
        }

        public int y()
        {
            return y_;
        }

        /// <summary>
        /// Lattice units per resolution step.
        /// </summary>
        public int ticks()
        {
            return Ticks;
        }
    }

    /// <summary>
    /// A position in lattice units handed into the core.
    /// </summary>
    public class point1 : pointMM, IDisposable
    {
        public point1(int x, int y)
            : base(x, y)
        {
        }

        public void Dispose()
        {
        }
    }

    /// <summary>
    /// A barrier line in lattice units.
    /// </summary>
    public class line1 : lineMM
    {
        public line1(point1 start, point1 end)
            : base(start, end)
        {
        }
    }

    /// <summary>
    /// A lattice edge between two neighbouring lattice points.
    /// </summary>
    public class lineMM
    {
        public lineMM(pointMM start, pointMM end)
        {
            this.start = start;
            this.end = end;
        }

        public pointMM start { get; }
        public pointMM end { get; }
    }

    /// <summary>
    /// The lattice points of a route, in order from its start to its end; empty when no route exists.
    /// </summary>
    public class route
    {
        private readonly List<pointMM> points_;

        internal route(List<pointMM> points)
        {
            points_ = points;
        }

        public int size()
        {
            return points_.Count;
        }

        public int x(int index)
        {
            return points_[index].x();
        }

        public int y(int index)
        {
            return points_[index].y();
        }
    }

    /// <summary>
    /// Exact plane tests on lattice units.
    /// </summary>
    internal static class Plane
    {
        /// <summary>
        /// Whether segments ab and cd share any point, touching and overlapping included.
        /// </summary>
        internal static bool SegmentsMeet(long ax, long ay, long bx, long by, long cx, long cy, long dx, long dy)
        {
            int o1 = Orientation(ax, ay, bx, by, cx, cy);
            int o2 = Orientation(ax, ay, bx, by, dx, dy);
            int o3 = Orientation(cx, cy, dx, dy, ax, ay);
            int o4 = Orientation(cx, cy, dx, dy, bx, by);
            if (o1 == 0 && o2 == 0 && o3 == 0 && o4 == 0)
            {
                // All on one line: they meet where their extents overlap.
                return Math.Max(Math.Min(ax, bx), Math.Min(cx, dx)) <= Math.Min(Math.Max(ax, bx), Math.Max(cx, dx))
                    && Math.Max(Math.Min(ay, by), Math.Min(cy, dy)) <= Math.Min(Math.Max(ay, by), Math.Max(cy, dy));
            }

            return o1 * o2 <= 0 && o3 * o4 <= 0;
        }

        /// <summary>
        /// Sign of the turn from a to b to c: 1 left, -1 right, 0 in line.
        /// </summary>
        private static int Orientation(long ax, long ay, long bx, long by, long cx, long cy)
        {
            long ux = bx - ax, uy = by - ay, vx = cx - ax, vy = cy - ay;
            const long limit = 1L << 31;
            if (Math.Abs(ux) < limit && Math.Abs(uy) < limit && Math.Abs(vx) < limit && Math.Abs(vy) < limit)
            {
                return Math.Sign(ux * vy - uy * vx);
            }

            // Differences of 32-bit positions can exceed 31 bits; their products then need more than a long.
            return Math.Sign((decimal)ux * vy - (decimal)uy * vx);
        }
    }
}
