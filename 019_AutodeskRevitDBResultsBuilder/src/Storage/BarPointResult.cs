/*
 * Holds results and properties at positions along a bar. Each type fixes X at construction and
 * exposes it read-only. The result values are nullable: null means no value was supplied for that
 * component. BarNodeResults carries reactions and loads; BarPointResults extends PointResults with
 * stresses, a reduction coefficient and reactions; BarPointProperties adds the position to the
 * section values of BarProperties.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.DB.ResultsBuilder.Storage
{
    public class BarNodeResults
    {
        private double x;
        /// <summary>
        /// The reaction and load fields start null, so a reader can tell a missing value from a
        /// real zero.
        /// </summary>
        private double? fx = null;
        private double? fy = null;
        private double? fz = null;
        private double? mx = null;
        private double? my = null;
        private double? mz = null;

        private double? lx = null;
        private double? ly = null;
        private double? lz = null;

        public double X
        {
            get
            {
                return x;
            }
        }

        public BarNodeResults(double x)
        {
            this.x = x;
        }

		public double? ReactionFx
		{
			get
			{
				return fx;
			}

			set
			{
				fx = value;
			}
		}

		public double? ReactionFy
		{
			get
			{
				return fy;
			}

			set
			{
				fy = value;
			}
		}

		public double? ReactionFz
		{
			get
			{
				return fz;
			}

			set
			{
				fz = value;
			}
		}

		public double? ReactionMx
		{
			get
			{
				return mx;
			}

			set
			{
				mx = value;
			}
		}

		public double? ReactionMy
		{
			get
			{
				return my;
			}

			set
			{
				my = value;
			}
		}

		public double? ReactionMz
		{
			get
			{
				return mz;
			}

			set
			{
				mz = value;
			}
		}

		/// <summary>
		/// The load components follow the same null-means-unset rule as the reactions.
		/// </summary>
		public double? LoadX { get => lx; set => lx = value; }
		public double? LoadY { get => ly; set => ly = value; }
		public double? LoadZ { get => lz; set => lz = value; }
	}

    /// <summary>
    /// Instances are collected by BarResultsByPoints, which copies them into its own list.
    /// </summary>
    public class BarPointResults : PointResults
    {
        private double x;
        /// <summary>
        /// The stress, force, coefficient and reaction fields all start null until a producer
        /// assigns them.
        /// </summary>
        private double? smax = null;
        private double? smin = null;
        private double? smaxmy = null;
        private double? smaxmz = null;
        private double? sminmy = null;
        private double? sminmz = null;
        private double? sfx = null;
        private double? red = null;

		private double? reax = null;
		private double? reay = null;
		private double? reaz = null;

		public double X
		{
			get
			{
				return x;
			}
		}

		public BarPointResults(double x)
		{
			this.x = x;
		}

		public double? Smax
		{
			get
			{
				return smax;
			}

			set
			{
				smax = value;
			}
		}

		public double? Smin
		{
			get
			{
				return smin;
			}

			set
			{
				smin = value;
			}
		}

		public double? SmaxMy
		{
			get
			{
				return smaxmy;
			}

			set
			{
				smaxmy = value;
			}
		}

		public double? SmaxMz
		{
			get
			{
				return smaxmz;
			}

			set
			{
				smaxmz = value;
			}
		}

		public double? SminMy
		{
			get
			{
				return sminmy;
			}

			set
			{
				sminmy = value;
			}
		}

		public double? SminMz
		{
			get
			{
				return sminmz;
			}

			set
			{
				sminmz = value;
			}
		}

		public double? SFx { get => sfx; set => sfx = value; }
		public double? ReductionCoefficient { get => red; set => red = value; }

		public double? ReactionX { get => reax; set => reax = value; }
		public double? ReactionY { get => reay; set => reay = value; }
		public double? ReactionZ { get => reaz; set => reaz = value; }
	}

    /// <summary>
    /// The position is fixed at construction and is read-only; the inherited section values stay
    /// settable.
    /// </summary>
    public class BarPointProperties : BarProperties
	{
        private double x;

        public double X
        {
            get
            {
                return x;
            }
        }

		public BarPointProperties(double x)
		{
			this.x = x;
		}
	}
}
