using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace Autodesk.Revit.DB.ResultsBuilder
{
	#region LineGraph class

	/// <summary>
	/// A line graph.
	/// </summary>
	public class LineGraph : BaseGraph
	{
		#region Private class members

		/// <summary>
		/// U is the abscissa and V the value. GetValue searches from both ends and so relies on the
		/// points being ordered by U.
		/// </summary>
		List<UV> points;
		LinearResultType type = LinearResultType.Unknown;
		ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
		ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

		#endregion

		#region Internal constructors

		/// <summary>
		/// Constructs an LineGraph from an array.
		/// </summary>
		/// <param name="points">The 2D points.</param>
		/// <param name="elementId">The Element id.</param>
		/// <param name="loadId">The load id</param>
		/// <param name="type">The type of results.</param>
		/// <param name="domainDisplayUnitType">Display unit type of the domain.</param>
		/// <param name="valueDisplayUnitType">Display unit type of the value.</param>
		internal LineGraph(IEnumerable<UV> points, ElementId elementId, ElementId loadId, LinearResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
			: base(elementId, loadId)
		{
			this.type = type;
			this.points = new List<UV>(points);
			this.domainDisplayUnitType = domainDisplayUnitType;
			this.valueDisplayUnitType = valueDisplayUnitType;
		}

		/// <summary>
		/// Resamples over the span from the first point's U to the last. Zero or one point, or a
		/// mode asking for two or fewer coordinates or divisions, returns this same instance rather
		/// than a copy.
		/// </summary>
		internal LineGraph Convert(LineGraphParameters mode)
		{
			if (points.Count <= 1)
			{
				return this;
			}

			// base values for interpolation
			LineGraphByCoordinatesParameters coordsMode = mode as LineGraphByCoordinatesParameters;
			LineGraphByDivisionParameters divMode = mode as LineGraphByDivisionParameters;

			if (coordsMode != null)
			{
				// Coordinates are fractions of the span. On a span from 2 to 10, 0.25 gives U = 4.
				// Fractions outside 0..1 fall outside the points, and GetValue then returns 0.
				IList<double> relativeCoordinates = coordsMode.RelativeCoordinates;
				if (relativeCoordinates.Count > 2)
				{
					var firstPoint = points.First();
					var lastPoint = points.Last();
					var uFirst = firstPoint.U;
					var lineLength = lastPoint.U - uFirst;

					var newDivisionPoints = new List<UV>(relativeCoordinates.Count);
					for (int i = 0; i < relativeCoordinates.Count; i++)
					{
						var u = uFirst + relativeCoordinates[i] * lineLength;
						newDivisionPoints.Add(new UV(u, GetValue(u)));
					}

					return new LineGraph(newDivisionPoints, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
				}
			}
			else if (divMode != null)
			{
				var divisionPointCount = divMode.NumberOfDivisionPoints;
				if (divisionPointCount > 2)
				{
					var firstPoint = points.First();
					var lastPoint = points.Last();
					var uFirst = firstPoint.U;
					var lineLength = lastPoint.U - uFirst;
					// Evenly spaced division points. A span from 0 to 10 with 5 points gives U =
					// 0, 2.5, 5, 7.5, 10.
					var dn = (divisionPointCount - 1);

					var newDivisionPoints = new List<UV>(divisionPointCount);
					for (int i = 0; i < divisionPointCount; i++)
					{
						var u = uFirst + i * (lineLength / dn);
						newDivisionPoints.Add(new UV(u, GetValue(u)));
					}

					return new LineGraph(newDivisionPoints, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
				}
			}
			return this;
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets an array of the points.
		/// </summary>
		public ReadOnlyCollection<UV> Points
		{
			get { return new ReadOnlyCollection<UV>(points); }
		}

		/// <summary>
		/// Get the type of results contained in this LineGraph.
		/// </summary>
		public LinearResultType ResultType
		{
			get { return type; }
		}

		/// <summary>
		/// Returns the value corresponding to the x coordinate.
		/// Coordinate u has to be in a valid interval (i.e. within the domain of the analysis interval).
		/// </summary>
		/// <param name="u">abcissa parameter</param>
		/// <returns>value at u</returns>
		public double GetValue(double u)
		{
			return GetValue(points, u);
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
		/// Scales only V and keeps U. The result carries the combination id in place of the load
		/// id.
		/// </summary>
		internal LineGraph Multiply(double factor, ElementId loadCombinationId)
		{
			var pts = new List<UV>(points.Count);
			foreach (var p in points)
			{
				pts.Add(new UV(p.U, p.V * factor));
			}
			return new LineGraph(pts, ElementId, loadCombinationId, type, domainDisplayUnitType, valueDisplayUnitType);
		}

		/// <summary>
		/// Adds factor times the other graph index by index and assumes matching abscissae, e.g. V
		/// 2 + 0.5 × 3 = 3.5. If the point counts differ, the other graph is ignored and an
		/// unchanged copy is returned.
		/// </summary>
		internal LineGraph AddMultiplied(double factor, LineGraph lineGraph)
		{
			var pts = new List<UV>(points.Count);
			var ptCount = points.Count;
			var ptsOther = lineGraph.Points;
			if (ptCount == ptsOther.Count)
			{
				for (int i = 0; i < ptCount; i++)
				{
					var p = points[i];
					pts.Add(new UV(p.U, p.V + ptsOther[i].V * factor));
				}
				return new LineGraph(pts, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
			}
			else
			{
				return new LineGraph(points, ElementId, LoadId, type, domainDisplayUnitType, valueDisplayUnitType);
			}
		}

		/// <summary>
		/// An empty list gives 0 here and in GetMinValue.
		/// </summary>
		internal static double GetMaxValue(IList<UV> values)
		{
			double maxValue = 0;
			int count = values.Count;
			if (count > 0)
			{
				maxValue = values[0].V;
				for (int i = 1; i < count; i++)
				{
					double value = values[i].V;
					if (value > maxValue)
						maxValue = value;
				}
			}
			return maxValue;
		}

		internal static double GetMinValue(IList<UV> values)
		{
			double minValue = 0;
			int count = values.Count;
			if (count > 0)
			{
				minValue = values[0].V;
				for (int i = 1; i < count; i++)
				{
					double value = values[i].V;
					if (value < minValue)
						minValue = value;
				}
			}
			return minValue;
		}

		/// <summary>
		/// Takes the first point at or after u and the last point at or before u, with a 1e-14
		/// tolerance. Example: points (0,10) and (4,30) at u=1 give 10 + 20·1/4 = 15. Outside the
		/// range, or with no points, the result is 0.
		/// </summary>
		internal static double GetValue(IList<UV> values, double u)
		{
			int count = values.Count;
			int from = -1;
			int to = -1;
			for (int i = 0; i < count; i++)
			{
				var p = values[i].U;
				if (p > u - 1e-14)
				{
					to = i;
					break;
				}
			}

			for (int i = count - 1; i >= 0; i--)
			{
				var p = values[i].U;
				if (p < u + 1e-14)
				{
					from = i;
					break;
				}
			}

			if (from >= 0 && to >= 0)
			{
				// u lies on a stored point.
				if (from == to)
				{
					return values[from].V;
				}

				double length = values[to].U - values[from].U;
				// Points closer than 0.002 in U are treated as a jump, not a slope. At the
				// midpoint the larger magnitude wins, and elsewhere the nearer side's value is
				// used. Example: (2,5) and (2.001,-8) at u=2.0005 give -8.
				if (length > 0.002)
				{
					return values[from].V + (values[to].V - values[from].V) * (u - values[from].U) / length;
				}
				else
				{
					double middle = 0.5 * (values[to].U + values[from].U);
					if (Math.Abs(u - middle) < 1e-14)
					{
						double absFrom = Math.Abs(values[from].V);
						double absTo = Math.Abs(values[to].V);
						return absFrom > absTo ? values[from].V : values[to].V;
					}
					else
					{
						return u < middle ? values[from].V : values[to].V;
					}
				}
			}
			return 0;
		}
	}
	#endregion
}
