/*
 * Holds surface analysis results as read-only objects derived from BaseGraph, each tied to an
 * element id and a load id. SurfaceGraphEnvelope and SurfaceNodeResultEnvelope start from one set
 * of values. They widen their maximum and minimum as further values are passed to their internal
 * add methods, so an envelope is built by constructing it from one result and adding the others.
 * SurfaceLineGraph and SurfaceNodeResult each hold a single result along with its display unit
 * ids. SurfaceReducedResults exposes a fixed set of named values through getters.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using System.Collections.ObjectModel;
using Autodesk.Revit.DB.ResultsBuilder.Local;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    // **********************************************************
    // SurfaceGraph
    // **********************************************************
    public class SurfaceGraphEnvelope : BaseGraph
    {
        /// <summary>
        /// maxValues and minValues start as two separate copies of the graph's values, so they are
        /// equal after construction and AddComponent can only widen them. Copying into new lists
        /// keeps later changes from reaching the source graph's collections.
        /// </summary>
        internal SurfaceGraphEnvelope(SurfaceGraph graph): base(graph.ElementId, graph.LoadId)
        {
            type = graph.ResultType;
            points = new List<XYZ>(graph.Points);
            maxValues = new List<double>(graph.Values);
            minValues = new List<double>(graph.Values);
            // This copies the graph's direction, so DirectionX matches the graph.
            directionX = new XYZ(graph.DirectionX.X, graph.DirectionX.Y, graph.DirectionX.Z);
            domainDisplayUnitType = graph.DomainDisplayUnitType;
            valueDisplayUnitType = graph.ValueDisplayUnitType;
        }
        private SurfaceResultType type = SurfaceResultType.Unknown; 
        private List<XYZ> points = new List<XYZ>();
        private List<double> maxValues = new List<double>();
        private List<double> minValues = new List<double>();
        private  XYZ directionX = XYZ.BasisX;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        /// <summary>
        /// Widens the envelope index by index: with max [5, 2] and min [5, 2], adding [3, 4] gives
        /// max [5, 4] and min [3, 2]. A list whose length differs from the stored one is ignored
        /// without error. Both stored lists always have the same length, so either both loops run
        /// or neither does.
        /// </summary>
        internal void AddComponent(IList<double> values)
        {
            if (values.Count == maxValues.Count)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] > maxValues[i])
                    {
                        maxValues[i] = values[i];
                    }
                }
            }

            if (values.Count == minValues.Count)
            {
                for (int i = 0; i < values.Count; i++)
                {
                    if (values[i] < minValues[i])
                    {
                        minValues[i] = values[i];
                    }
                }

            }
        }
        public ReadOnlyCollection<XYZ> Points
        {
            get { return new ReadOnlyCollection<XYZ>(points); }
        }
        /// <summary>
        /// Each read wraps the live list in a new ReadOnlyCollection rather than copying it, so a
        /// wrapper obtained earlier still shows later AddComponent changes to MaxValues and
        /// MinValues.
        /// </summary>
        public ReadOnlyCollection<double> MaxValues
        {
            get { return new ReadOnlyCollection<double>(maxValues); }
        }
        public ReadOnlyCollection<double> MinValues
        {
            get { return new ReadOnlyCollection<double>(minValues); }
        }
        public SurfaceResultType ResultType
        {
            get { return type; }
        }
        public XYZ DirectionX
        {
            get { return directionX; }
        }
        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }
        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
    public class SurfaceLineGraph : BaseGraph
    {
        /// <summary>
        /// The points and values are copied into new lists, so later changes to the caller's
        /// sequences do not show here. Their lengths are not compared. The unit ids replace the
        /// empty ForgeTypeId field defaults.
        /// </summary>
        internal SurfaceLineGraph(IEnumerable<XYZ> points, IEnumerable<double> values, ElementId elementId, ElementId loadId, SurfaceResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.points = new List<XYZ>(points);
            this.values = new List<double>(values);
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }

        private List<XYZ> points;
        private List<double> values;
        private SurfaceResultType type = SurfaceResultType.Unknown;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        public ReadOnlyCollection<XYZ> Points
        {
            get { return new ReadOnlyCollection<XYZ>(points); }
        }
        public ReadOnlyCollection<double> Values
        {
            get { return new ReadOnlyCollection<double>(values); }
        }

        public SurfaceResultType ResultType
        {
            get { return type; }
        }
        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }
        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
    public class SurfaceNodeResult : BaseGraph
    {
        /// <summary>
        /// Field initializers run before the constructor body, so the empty ForgeTypeId defaults
        /// are always replaced by the unit ids passed in.
        /// </summary>
        internal SurfaceNodeResult(ElementId elementId, ElementId loadId, double x, double y, double z, double v, SurfaceResultType type, ForgeTypeId domainDisplayUnitType, ForgeTypeId valueDisplayUnitType)
            : base(elementId, loadId)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.z = z;
            this.value = v;
            this.domainDisplayUnitType = domainDisplayUnitType;
            this.valueDisplayUnitType = valueDisplayUnitType;
        }
        private SurfaceResultType type;
        private double value;
        private double x;
        private double y;
        private double z;
        private ForgeTypeId domainDisplayUnitType = new ForgeTypeId();
        private ForgeTypeId valueDisplayUnitType = new ForgeTypeId();

        public double Value
        {
            get { return value; }
        }
        public SurfaceResultType ResultType
        {
            get { return type; }
        }

        public double X
        {
            get { return x; }
        }
        public double Y
        {
            get { return y; }
        }
        public double Z
        {
            get { return z; }
        }
        public ForgeTypeId DomainDisplayUnitType
        {
            get { return domainDisplayUnitType; }
        }
        public ForgeTypeId ValueDisplayUnitType
        {
            get { return valueDisplayUnitType; }
        }
    }
    public class SurfaceNodeResultEnvelope : BaseGraph
    {
        /// <summary>
        /// The caller supplies the starting maximum and minimum. Passing the same value for both
        /// gives a zero-width envelope that AddComponenet then widens. Unlike SurfaceNodeResult,
        /// this class keeps no display unit ids.
        /// </summary>
        internal SurfaceNodeResultEnvelope(ElementId elementId, ElementId loadId, double x, double y, double z, double maxValue, double minValue, SurfaceResultType type)
            : base(elementId, loadId)
        {
            this.type = type;
            this.x = x;
            this.y = y;
            this.z = z;
            this.maxValue = maxValue;
            this.minValue = minValue;
        }
        private SurfaceResultType type;
        private double maxValue;
        private double minValue;
        private double x;
        private double y;
        private double z;

        /// <summary>
        /// Moves only the bound the value lies beyond. With max 4 and min 4, adding 7 gives max 7
        /// and min 4; adding -2 after that gives min -2. A value between the bounds changes
        /// nothing.
        /// </summary>
        internal void AddComponenet(double value)
        {
            if (value > maxValue)
                maxValue = value;
            if (value < minValue)
                minValue = value;
        }

        public double MaxValue
        {
            get { return maxValue; }
        }
        public double MinValue
        {
            get { return minValue; }
        }
        public SurfaceResultType ResultType
        {
            get { return type; }
        }

        public double X
        {
            get { return x; }
        }
        public double Y
        {
            get { return y; }
        }
        public double Z
        {
            get { return z; }
        }
    }

    /// <summary>
    /// Class for reduced results.
    /// </summary>
    /// <remarks>The results are always per meter: "N/m", "Nm/m", ...</remarks>
    public class SurfaceReducedResults
    {
        /// <summary>
        /// Gets the reduced vertical forces [N/m].
        /// </summary>
        public double NRx { get { return nrx; } }

        /// <summary>
        /// Gets the reduced smoment [Nm/m].
        /// </summary>
        public double MRz { get { return mrz; } }

        /// <summary>
        /// Gets the reduced opposite horizontal force [N/m].
        /// </summary>
        /// <value>The t ry.</value>
        public double TRy { get { return try_; } }

        /// <summary>
        /// Gets the reduced opposing longitudinal forces.
        /// </summary>
        /// <value>The s ro.</value>
        public double sRo { get { return sro; } }

        /// <summary>
        /// Gets the reduced longitudinal forces.
        /// </summary>
        /// <value>The s re.</value>
        public double sRe { get { return sre; } }

        /// <summary>
        /// Gets the reduced horizontal forces.
        /// </summary>
        /// <value>The t r.</value>
        public double tR { get { return tr; } }

        /// <summary>
        /// Gets the reduced vertical shear forces.
        /// </summary>
        /// <value>The t rz.</value>
        public double TRz { get { return trz; } }

        /// <summary>
        /// Gets the reduced horizontal shear forces.
        /// </summary>
        /// <value>The M ry.</value>
        public double MRy { get { return mry; } }

        /// <summary>
        /// Gets the length.
        /// </summary>
        /// <value>The length.</value>
        public double Length { get { return len; } }

        /// <summary>
        /// Gets the height.
        /// </summary>
        /// <value>The height.</value>
        public double Height { get { return height; } }

        /// <summary>
        /// These are the backing fields for the getters above, and each starts at zero.
        /// </summary>
        private double nrx = 0;
        private double mrz = 0;
        private double try_ = 0;
        private double sro = 0;
        private double sre = 0;
        private double tr = 0;
        private double trz = 0;
        private double mry = 0;
        private double len = 0;
        private double height = 0;
    }
}
