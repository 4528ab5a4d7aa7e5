/*
 * Holds results at nodes along a surface line. Each node has a fixed X, Y, Z position plus
 * nullable load and reaction components, and SurfaceLineResults copies a sequence of those nodes.
 */
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.Storage
{
	/// <summary>
	/// The coordinates are fixed at construction; load and reaction components stay null until set,
	/// so an absent value differs from zero.
	/// </summary>
	public class SurfaceLineNodeResults
	{
		private double x;
		private double y;
		private double z;

		private double? lx = null;
		private double? ly = null;
		private double? lz = null;

		private double? rx = null;
		private double? ry = null;
		private double? rz = null;

		public double X
		{
			get
			{
				return x;
			}
		}

		public double Y
		{
			get
			{
				return y;
			}
		}

		public double Z
		{
			get
			{
				return z;
			}
		}

		public SurfaceLineNodeResults(double x, double y, double z)
		{
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public double? LoadX { get => lx; set => lx = value; }
		public double? LoadY { get => ly; set => ly = value; }
		public double? LoadZ { get => lz; set => lz = value; }

		public double? ReactionX { get => rx; set => rx = value; }
		public double? ReactionY { get => ry; set => ry = value; }
		public double? ReactionZ { get => rz; set => rz = value; }
	}


	public class SurfaceLineResults
	{
		internal List<SurfaceLineNodeResults> lineNodeResults;

		/// <summary>
		/// Copies the nodes into a new internal list, so later changes to the caller's sequence are
		/// not seen; a null sequence throws.
		/// </summary>
		public SurfaceLineResults(IEnumerable<SurfaceLineNodeResults> lineNodeResults)
		{
			this.lineNodeResults = new List<SurfaceLineNodeResults>(lineNodeResults);
		}
	}
}
