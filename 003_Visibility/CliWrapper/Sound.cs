// CliWrapper: sound sources and the sound level that they spread over a path lattice.
using System;
using System.Collections.Generic;

namespace CliWrapper
{
    /// <summary>
    /// Sound sources, each with its own intensity (1 where none is given).
    /// </summary>
    public class SoundSystemMM
    {
        private readonly List<point1> points_;
        private readonly List<double> intensities_;

        public SoundSystemMM(point1 soundPoint)
            : this(new List<point1> { soundPoint }, new List<double>())
        {
        }

        public SoundSystemMM(List<point1> soundPoints, List<double> localIntensities)
        {
            points_ = soundPoints;
            intensities_ = localIntensities;
        }

        internal List<point1> points
        {
            get { return points_; }
        }

        internal double Intensity(int source)
        {
            return source < intensities_.Count ? intensities_[source] : 1.0;
        }
    }

    /// <summary>
    /// Sound level at each lattice point: the sum over the sources of intensity times the source's own intensity,
    /// spread over the path length d (in steps, around barriers) as w / d beyond the comparison wavelength w, and
    /// absorbed by (1 - absorption) per 1/1.4 step. Points beyond the radius (path steps) or cut off read 0.
    /// </summary>
    public class SoundFieldMM
    {
        /// <summary>
        /// The shortest wavelength that a lattice resolves: two steps.
        /// </summary>
        private const double WavelengthWidth = 2.0;

        private readonly LatticeMM lattice_;

        public SoundFieldMM(PathLatticeMM pathLattice, SoundSystemMM soundSystem, int radialWidth, double intensity, double absorption)
        {
            pointMM lower = pathLattice.lower_point();
            int countX = pathLattice.x_coordinates.Count, countY = pathLattice.y_coordinates.Count;
            lattice_ = new LatticeMM(lower.x(), lower.y(), countX, countY);
            var level = new double[(long)countX * countY];
            for (int s = 0; s < soundSystem.points.Count; s++)
            {
                int[] previous;
                double[] distance = pathLattice.Distances(pathLattice.Index(soundSystem.points[s]), -1, radialWidth, out previous);
                for (int k = 0; k < level.Length; k++)
                {
                    if (distance[k] <= radialWidth)
                    {
                        level[k] += intensity * soundSystem.Intensity(s) * Math.Min(1.0, WavelengthWidth / distance[k])
                            * Math.Pow(1.0 - absorption, 1.4 * distance[k]);
                    }
                }
            }

            for (int k = 0; k < level.Length; k++)
            {
                lattice_.SetValue(k / countY, k % countY, level[k]);
            }
        }

        public LatticeMM lattice
        {
            get { return lattice_; }
        }

        /// <summary>
        /// The comparison wavelength, in steps.
        /// </summary>
        public double wavelength_width()
        {
            return WavelengthWidth;
        }

        /// <summary>
        /// Combines the fields point by point: operation 0 takes the minimum, 1 the maximum.
        /// </summary>
        public static LatticeMM get_lattice_op(List<SoundFieldMM> soundFields, int operation)
        {
            return LatticeMM.Combine(soundFields.ConvertAll(field => field.lattice_), operation);
        }
    }
}
