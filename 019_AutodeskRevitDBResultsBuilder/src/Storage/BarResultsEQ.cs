/*
 * Groups bar results by point or by node under a common empty base, and holds the section values
 * used by BarPointProperties. Each collection constructor copies the given sequence into its own
 * list.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.Storage
{
	public class BarResultsBase
	{
	}

	public class BarResultsByPoints : BarResultsBase
	{
		/// <summary>
		/// Copied at construction, so later changes to the source sequence do not affect it; a null
		/// source throws.
		/// </summary>
		internal List<BarPointResults> resultPoints;

		public BarResultsByPoints(IEnumerable<BarPointResults> resultPoints)
		{
			this.resultPoints = new List<BarPointResults>(resultPoints);
		}
	}

	/// <summary>
	/// Unlike the result types, these are non-nullable doubles, so an unset value reads as 0.
	/// </summary>
	public class BarProperties
	{
		private double ky;
		private double kz;
		private double iy;
		private double iz;
		private double ax;

		public double Ky
		{
			get
			{
				return ky;
			}

			set
			{
				ky = value;
			}
		}

		public double Kz
		{
			get
			{
				return kz;
			}

			set
			{
				kz = value;
			}
		}

		public double Iy
		{
			get
			{
				return iy;
			}

			set
			{
				iy = value;
			}
		}

		public double Iz
		{
			get
			{
				return iz;
			}

			set
			{
				iz = value;
			}
		}

		public double Ax
		{
			get
			{
				return ax;
			}

			set
			{
				ax = value;
			}
		}
	}

	public class BarResultsInNodes : BarResultsBase
	{
		internal List<BarNodeResults> resultPoints;

		/// <summary>
		/// Copies the sequence in the same way as BarResultsByPoints.
		/// </summary>
		public BarResultsInNodes(IEnumerable<BarNodeResults> resultPoints)
		{
			this.resultPoints = new List<BarNodeResults>(resultPoints);
		}
	}
}
