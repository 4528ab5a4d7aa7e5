// CliWrapper: rectangular lattices of points one step apart; a value lattice, and the path lattice whose
// 8-connected edges stop at barrier lines.
using System;
using System.Collections.Generic;

namespace CliWrapper
{
    /// <summary>
    /// A rectangular lattice of points one step (pointMM.ticks() units) apart, holding one value at each point.
    /// </summary>
    public class LatticeMM
    {
        protected readonly int lower_x_;
        protected readonly int lower_y_;
        protected readonly int count_x_;
        protected readonly int count_y_;
        protected readonly double[] values_;

        internal LatticeMM(int lowerX, int lowerY, int countX, int countY)
        {
            if (countX < 1 || countY < 1)
            {
                throw new ArgumentException("A lattice needs its upper point at or above its lower point.");
            }

            lower_x_ = lowerX;
            lower_y_ = lowerY;
            count_x_ = countX;
            count_y_ = countY;
            values_ = new double[(long)countX * countY];
        }

        /// <summary>
        /// The X position of each column of lattice points.
        /// </summary>
        public List<int> x_coordinates
        {
            get { return Coordinates(lower_x_, count_x_); }
        }

        /// <summary>
        /// The Y position of each row of lattice points.
        /// </summary>
        public List<int> y_coordinates
        {
            get { return Coordinates(lower_y_, count_y_); }
        }

        /// <summary>
        /// All lattice points, one list per X position.
        /// </summary>
        public List<List<pointMM>> points
        {
            get
            {
                var result = new List<List<pointMM>>(count_x_);
                for (int i = 0; i < count_x_; i++)
                {
                    var column = new List<pointMM>(count_y_);
                    for (int j = 0; j < count_y_; j++)
                    {
                        column.Add(PointAt(i, j));
                    }

                    result.Add(column);
                }

                return result;
            }
        }

        public pointMM lower_point()
        {
            return PointAt(0, 0);
        }

        public pointMM upper_point()
        {
            return PointAt(count_x_ - 1, count_y_ - 1);
        }

        /// <summary>
        /// Whether the position lies within the lattice's rectangle, its edges included.
        /// </summary>
        public bool contains(point1 p)
        {
            pointMM upper = upper_point();
            return p.x() >= lower_x_ && p.x() <= upper.x() && p.y() >= lower_y_ && p.y() <= upper.y();
        }

        /// <summary>
        /// The value at the lattice point nearest to the position.
        /// </summary>
        public double at(point1 p)
        {
            return values_[Index(IndexX(p.x()), IndexY(p.y()))];
        }

        /// <summary>
        /// Combines lattices point by point over the rectangle that covers them all, on the first one's points:
        /// operation 0 takes the minimum, 1 the maximum. A lattice reads 0 where it does not reach.
        /// </summary>
        internal static LatticeMM Combine(List<LatticeMM> lattices, int operation)
        {
            LatticeMM first = lattices[0];
            long lowX = first.lower_x_, lowY = first.lower_y_, highX = first.upper_point().x(), highY = first.upper_point().y();
            foreach (LatticeMM lattice in lattices)
            {
                lowX = Math.Min(lowX, lattice.lower_x_);
                lowY = Math.Min(lowY, lattice.lower_y_);
                highX = Math.Max(highX, lattice.upper_point().x());
                highY = Math.Max(highY, lattice.upper_point().y());
            }

            // Extend the first lattice by whole steps until it covers the others.
            long stepsBelowX = (first.lower_x_ - lowX + pointMM.Ticks - 1) / pointMM.Ticks;
            long stepsBelowY = (first.lower_y_ - lowY + pointMM.Ticks - 1) / pointMM.Ticks;
            int lowerX = (int)(first.lower_x_ - stepsBelowX * pointMM.Ticks);
            int lowerY = (int)(first.lower_y_ - stepsBelowY * pointMM.Ticks);
            var result = new LatticeMM(lowerX, lowerY,
                (int)((highX - lowerX + pointMM.Ticks - 1) / pointMM.Ticks + 1),
                (int)((highY - lowerY + pointMM.Ticks - 1) / pointMM.Ticks + 1));
            for (int i = 0; i < result.count_x_; i++)
            {
                for (int j = 0; j < result.count_y_; j++)
                {
                    pointMM p = result.PointAt(i, j);
                    var position = new point1(p.x(), p.y());
                    double value = 0;
                    for (int k = 0; k < lattices.Count; k++)
                    {
                        double v = lattices[k].contains(position) ? lattices[k].at(position) : 0;
                        value = k == 0 ? v : operation == 0 ? Math.Min(value, v) : Math.Max(value, v);
                    }

                    result.values_[result.Index(i, j)] = value;
                }
            }

            return result;
        }

        internal int Index(int i, int j)
        {
            return i * count_y_ + j;
        }

        internal pointMM PointAt(int index)
        {
            return PointAt(index / count_y_, index % count_y_);
        }

        internal pointMM PointAt(int i, int j)
        {
            return new pointMM(lower_x_ + i * pointMM.Ticks, lower_y_ + j * pointMM.Ticks);
        }

        /// <summary>
        /// Column of the lattice point nearest to an X position.
        /// </summary>
        internal int IndexX(long x)
        {
            return Nearest(x - lower_x_, count_x_);
        }

        /// <summary>
        /// Row of the lattice point nearest to a Y position.
        /// </summary>
        internal int IndexY(long y)
        {
            return Nearest(y - lower_y_, count_y_);
        }

        internal void SetValue(int i, int j, double value)
        {
            values_[Index(i, j)] = value;
        }

        private static int Nearest(long offset, int count)
        {
            long index = (long)Math.Floor(offset / (double)pointMM.Ticks + 0.5);
            return (int)Math.Max(0, Math.Min(count - 1, index));
        }

        private static List<int> Coordinates(int lower, int count)
        {
            var result = new List<int>(count);
            for (int i = 0; i < count; i++)
            {
                result.Add(lower + i * pointMM.Ticks);
            }

            return result;
        }
    }

    /// <summary>
    /// The lattice of a floor area: each lattice point is joined to its eight neighbours, except where a barrier
    /// line meets the edge between them. Its values are 1 at accessible points (those with an edge) and 0 elsewhere.
    /// </summary>
    public class PathLatticeMM : LatticeMM
    {
        // Neighbour directions, clockwise from +Y; direction d + 4 is the opposite of d.
        private static readonly int[] StepX = { 0, 1, 1, 1, 0, -1, -1, -1 };
        private static readonly int[] StepY = { 1, 1, 0, -1, -1, -1, 0, 1 };
        private static readonly double Diagonal = Math.Sqrt(2.0);

        private readonly List<line1> barriers_;
        // One bit per direction: the edge that way is cut by a barrier.
        private readonly byte[] blocked_;

        public PathLatticeMM(point1 lower, point1 upper, List<line1> barriers)
            : base(lower.x(), lower.y(),
                (int)Math.Min(int.MaxValue, Math.Max(0, ((long)upper.x() - lower.x()) / pointMM.Ticks + 1)),
                (int)Math.Min(int.MaxValue, Math.Max(0, ((long)upper.y() - lower.y()) / pointMM.Ticks + 1)))
        {
            barriers_ = new List<line1>(barriers);
            blocked_ = new byte[values_.Length];
            foreach (line1 barrier in barriers_)
            {
                Block(barrier);
            }

            for (int i = 0; i < count_x_; i++)
            {
                for (int j = 0; j < count_y_; j++)
                {
                    values_[Index(i, j)] = Accessible(i, j) ? 1 : 0;
                }
            }
        }

        /// <summary>
        /// Every uncut edge of the lattice, once each.
        /// </summary>
        public List<lineMM> edges
        {
            get
            {
                var result = new List<lineMM>();
                for (int i = 0; i < count_x_; i++)
                {
                    for (int j = 0; j < count_y_; j++)
                    {
                        for (int d = 0; d < 4; d++)
                        {
                            if (Open(i, j, d))
                            {
                                result.Add(new lineMM(PointAt(i, j), PointAt(i + StepX[d], j + StepY[d])));
                            }
                        }
                    }
                }

                return result;
            }
        }

        /// <summary>
        /// Whether the edge from the lattice point nearest to (x, y) to its neighbour in direction (dx, dy), each
        /// -1, 0 or 1, exists. Direction (0, 0) asks whether the point lies on the lattice.
        /// </summary>
        public bool hasPath(int x, int y, int dx, int dy)
        {
            if (!contains(new point1(x, y)))
            {
                return false;
            }

            if (dx == 0 && dy == 0)
            {
                return true;
            }

            return Open(IndexX(x), IndexY(y), Direction(dx, dy));
        }

        /// <summary>
        /// The neighbour of the lattice point nearest to (x, y) in direction (dx, dy).
        /// </summary>
        public pointMM getNeighbor(int x, int y, int dx, int dy)
        {
            return PointAt(IndexX(x) + dx, IndexY(y) + dy);
        }

        /// <summary>
        /// The accessible lattice point nearest to the position; the nearest lattice point when none is accessible.
        /// </summary>
        public pointMM searchAccessiblePt(point1 p)
        {
            int i0 = IndexX(p.x()), j0 = IndexY(p.y());
            int bestI = -1, bestJ = -1;
            double best = double.MaxValue;
            int rings = Math.Max(count_x_, count_y_);
            for (int r = 0; r <= rings; r++)
            {
                // Points on ring r lie at least (r - 1) steps from the position, which is within a step of (i0, j0).
                if (bestI >= 0 && (r - 1.0) * pointMM.Ticks > Math.Sqrt(best))
                {
                    break;
                }

                for (int i = i0 - r; i <= i0 + r; i++)
                {
                    for (int j = j0 - r; j <= j0 + r; j++)
                    {
                        if ((Math.Abs(i - i0) != r && Math.Abs(j - j0) != r) || i < 0 || j < 0 || i >= count_x_ || j >= count_y_ || !Accessible(i, j))
                        {
                            continue;
                        }

                        pointMM q = PointAt(i, j);
                        double distance = Math.Pow((double)q.x() - p.x(), 2) + Math.Pow((double)q.y() - p.y(), 2);
                        if (distance < best)
                        {
                            best = distance;
                            bestI = i;
                            bestJ = j;
                        }
                    }
                }
            }

            return bestI >= 0 ? PointAt(bestI, bestJ) : PointAt(i0, j0);
        }

        /// <summary>
        /// The shortest route along the lattice's edges from the accessible point nearest to start to the one
        /// nearest to end; empty when barriers part them.
        /// </summary>
        public route find_route(point1 start, point1 end)
        {
            int source = Index(start);
            int target = Index(end);
            int[] previous;
            double[] distance = Distances(source, target, double.PositiveInfinity, out previous);
            var path = new List<pointMM>();
            if (!double.IsPositiveInfinity(distance[target]))
            {
                for (int k = target; k >= 0; k = previous[k])
                {
                    path.Add(PointAt(k));
                }

                path.Reverse();
            }

            return new route(path);
        }

        internal List<line1> barriers
        {
            get { return barriers_; }
        }

        /// <summary>
        /// Index of the accessible lattice point nearest to the position.
        /// </summary>
        internal int Index(point1 p)
        {
            pointMM q = searchAccessiblePt(p);
            return Index(IndexX(q.x()), IndexY(q.y()));
        }

        /// <summary>
        /// Path lengths in steps from a lattice point to every lattice point (infinite where none leads),
        /// with each point's predecessor on its shortest path (-1 at the source and where none leads).
        /// The search stops at the target point and leaves points beyond the limit unsettled.
        /// </summary>
        internal double[] Distances(int source, int target, double limit, out int[] previous)
        {
            var distance = new double[values_.Length];
            previous = new int[values_.Length];
            for (int k = 0; k < distance.Length; k++)
            {
                distance[k] = double.PositiveInfinity;
                previous[k] = -1;
            }

            var done = new bool[values_.Length];
            var queue = new MinQueue();
            distance[source] = 0;
            queue.Push(0, source);
            while (queue.Count > 0)
            {
                int k = queue.Pop();
                if (done[k])
                {
                    continue;
                }

                done[k] = true;
                if (k == target)
                {
                    break;
                }

                int i = k / count_y_, j = k % count_y_;
                for (int d = 0; d < 8; d++)
                {
                    if (!Open(i, j, d))
                    {
                        continue;
                    }

                    int n = Index(i + StepX[d], j + StepY[d]);
                    double length = distance[k] + (d % 2 == 0 ? 1.0 : Diagonal);
                    if (length < distance[n] && length <= limit)
                    {
                        distance[n] = length;
                        previous[n] = k;
                        queue.Push(length, n);
                    }
                }
            }

            return distance;
        }

        private bool Accessible(int i, int j)
        {
            for (int d = 0; d < 8; d++)
            {
                if (Open(i, j, d))
                {
                    return true;
                }
            }

            return false;
        }

        private bool Open(int i, int j, int d)
        {
            int ni = i + StepX[d], nj = j + StepY[d];
            return ni >= 0 && nj >= 0 && ni < count_x_ && nj < count_y_ && (blocked_[Index(i, j)] & (1 << d)) == 0;
        }

        private static int Direction(int dx, int dy)
        {
            for (int d = 0; d < 8; d++)
            {
                if (StepX[d] == dx && StepY[d] == dy)
                {
                    return d;
                }
            }

            throw new ArgumentException("A direction's components must be 0, 1 or -1.");
        }

        // Cuts every edge that the barrier meets; only edges starting within a step of its extent can.
        private void Block(line1 barrier)
        {
            long ax = barrier.start.x(), ay = barrier.start.y(), bx = barrier.end.x(), by = barrier.end.y();
            int i0 = Math.Max(0, IndexX(Math.Min(ax, bx)) - 1), i1 = Math.Min(count_x_ - 1, IndexX(Math.Max(ax, bx)) + 1);
            int j0 = Math.Max(0, IndexY(Math.Min(ay, by)) - 1), j1 = Math.Min(count_y_ - 1, IndexY(Math.Max(ay, by)) + 1);
            for (int i = i0; i <= i1; i++)
            {
                for (int j = j0; j <= j1; j++)
                {
                    pointMM p = PointAt(i, j);
                    for (int d = 0; d < 4; d++)
                    {
                        int ni = i + StepX[d], nj = j + StepY[d];
                        if (ni < 0 || nj < 0 || ni >= count_x_ || nj >= count_y_)
                        {
                            continue;
                        }

                        pointMM q = PointAt(ni, nj);
                        if (Plane.SegmentsMeet(p.x(), p.y(), q.x(), q.y(), ax, ay, bx, by))
                        {
                            blocked_[Index(i, j)] |= (byte)(1 << d);
                            blocked_[Index(ni, nj)] |= (byte)(1 << (d + 4));
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// A binary min-heap of lattice point indices by path length.
    /// </summary>
    internal class MinQueue
    {
        private readonly List<KeyValuePair<double, int>> items_ = new List<KeyValuePair<double, int>>();

        internal int Count
        {
            get { return items_.Count; }
        }

        internal void Push(double key, int value)
        {
            items_.Add(new KeyValuePair<double, int>(key, value));
            int c = items_.Count - 1;
            while (c > 0 && items_[(c - 1) / 2].Key > items_[c].Key)
            {
                Swap(c, (c - 1) / 2);
                c = (c - 1) / 2;
            }
        }

        internal int Pop()
        {
            int top = items_[0].Value;
            items_[0] = items_[items_.Count - 1];
            items_.RemoveAt(items_.Count - 1);
            int p = 0;
            while (true)
            {
                int l = 2 * p + 1, r = l + 1, m = p;
                if (l < items_.Count && items_[l].Key < items_[m].Key) m = l;
                if (r < items_.Count && items_[r].Key < items_[m].Key) m = r;
                if (m == p) break;
                Swap(p, m);
                p = m;
            }

            return top;
        }

        private void Swap(int a, int b)
        {
            KeyValuePair<double, int> t = items_[a];
            items_[a] = items_[b];
            items_[b] = t;
        }
    }
}
