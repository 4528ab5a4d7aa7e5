using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	#region SurfaceGraph class

	/// <summary>
	/// The SurfaceGraph class is a representation of a graph containing all the analysis results.
	/// A SurfaceGraph object contains a collection of points (XYZ) where results are available and a collection of doubles corresponding to the results.
	/// All the points have the same Z coordinate.
	/// </summary>
	public class SurfaceGraph : BaseGraph
	{
		#region Private class members

		SurfaceResultType type = SurfaceResultType.Unknown;
		List<XYZ> points = new List<XYZ>();
		List<double> values = new List<double>();
		Transform localCoordinateSystem = Transform.Identity;
		ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
		ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

		#endregion

		#region Internal constructors

		/// <summary>
		/// Points, values and the transform are copied, so later changes by the caller do not reach
		/// the graph. Values[i] belongs to points[i], but the two counts are not compared.
		/// </summary>
		internal SurfaceGraph(IEnumerable<XYZ> points, IEnumerable<double> values,ElementId elementId, ElementId loadId, SurfaceResultType type, Transform localCoordinateSystem, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
			: base(elementId, loadId)
		{
			this.type = type;
			this.points = new List<XYZ>(points);
			this.values = new List<double>(values);
			this.localCoordinateSystem = new Transform(localCoordinateSystem);
			this.domainDisplayUnitType = domainDisplayUnitType;
			this.valueDisplayUnitType = valueDisplayUnitType;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets an array of the points.
		/// </summary>
		public ReadOnlyCollection<XYZ> Points
		{
			// Each read wraps the internal list in a new read-only view. Values does the same.
			get { return new ReadOnlyCollection<XYZ>(points); }
		}

		/// <summary>
		/// Gets an array of the value at the corresponding points.
		/// The i value in this array is the value of the result at the i point in the Points array.
		/// </summary>
		public ReadOnlyCollection<double> Values
		{
			get { return new ReadOnlyCollection<double>(values); }
		}

		/// <summary>
		/// Get the type of the results contained in this SurfaceGraph.
		/// </summary>
		public SurfaceResultType ResultType
		{
			get { return type; }
		}

		/// <summary>
		/// Get the X axis of the graph.
		/// </summary>
		[Obsolete("Use LocalCoordinateSystem.BasisX")]
		public XYZ DirectionX
		{
			get { return localCoordinateSystem.BasisX; }
		}

		/// <summary>
		/// Get the local plane used for SurfaceGraph.
		/// </summary>
		public Transform LocalCoordinateSystem
		{
			get { return localCoordinateSystem; }
		}

		/// <summary>
		/// If results are stored in a QuantityDegreeOfFreedom display unit, this property is the ForgeTypeId that represents the display unit type that the values will be in.  Otherwise, an unset ForgeTypeId object will be returned.
		/// </summary>
		public ForgeTypeId DomainDisplayUnitType
		{
			get { return domainDisplayUnitType; }
		}

		/// <summary>
		/// If results are stored in a QuantityDegreeOfFreedom display unit, this property is the ForgeTypeId that represents the display unit type that the values will be in.  Otherwise, an unset ForgeTypeId object will be returned.
		/// </summary>
		public ForgeTypeId ValueDisplayUnitType
		{
			get { return valueDisplayUnitType; }
		}
		#endregion

		/// <summary>
		/// Scales only the values. Points and frame are copied unchanged, and the result carries
		/// the combination id in place of the load id.
		/// </summary>
		internal SurfaceGraph Multiply(double factor, ElementId loadCombinationId)
		{
			var vs = new List<double>(values.Count);
			foreach (var v in values)
			{
				vs.Add(v * factor);
			}
			return new SurfaceGraph(points, vs, ElementId, loadCombinationId, type, localCoordinateSystem, domainDisplayUnitType, valueDisplayUnitType);
		}

		/// <summary>
		/// Pairs values by index and does not compare the other graph's points. If the counts
		/// differ, the other graph is ignored and a copy with the original values is returned.
		/// </summary>
		internal SurfaceGraph AddMultiplied(double factor, SurfaceGraph surfaceGraph)
		{
			var vs = new List<double>(values.Count);
			var ptCount = values.Count;
			var ptsOther = surfaceGraph.Values;
			if (ptCount == ptsOther.Count)
			{
				for (int i = 0; i < ptCount; i++)
				{
					var v = values[i];
					vs.Add(v + ptsOther[i] * factor);
				}
				return new SurfaceGraph(points, vs, ElementId, LoadId, type, localCoordinateSystem, domainDisplayUnitType, valueDisplayUnitType);
			}
			else
			{
				return new SurfaceGraph(points, values, ElementId, LoadId, type, localCoordinateSystem, domainDisplayUnitType, valueDisplayUnitType);
			}
		}
	}
	#endregion
}
