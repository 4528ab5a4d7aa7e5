using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace Autodesk.Revit.DB.ResultsBuilder
{
    /// <summary>
    /// Base of every graph and result: the element and the load case (or combination) the values belong to.
    /// </summary>
    public class BaseGraph
    {
        ElementId elementId;
        ElementId loadId;

        internal BaseGraph(ElementId elementId, ElementId loadId)
        {
            this.elementId = elementId;
            this.loadId = loadId;
        }

        public ElementId ElementId
        {
            get { return elementId; }
        }

        public ElementId LoadId
        {
            get { return loadId; }
        }
    }

    /// <summary>
    /// The parameters used to build a LineGraph: the units system the values are read back in.
    /// </summary>
    public class LineGraphParameters
    {
        UnitsSystem unitsSystem;

        public LineGraphParameters()
            : this(UnitsSystem.Unknown)
        {
        }

        public LineGraphParameters(UnitsSystem unitsSystem)
        {
            this.unitsSystem = unitsSystem;
        }

        public UnitsSystem UnitsSystem
        {
            get { return unitsSystem; }
        }
    }

    /// <summary>
    /// Line graphs resampled at evenly spaced points along the bar.
    /// </summary>
    public class LineGraphByDivisionParameters : LineGraphParameters
    {
        public int NumberOfDivisionPoints { get; set; }
    }

    /// <summary>
    /// Line graphs resampled at points given as fractions (0..1) of the bar's span.
    /// </summary>
    public class LineGraphByCoordinatesParameters : LineGraphParameters
    {
        public IList<double> RelativeCoordinates { get; set; }
    }

    /// <summary>
    /// The envelope of line graphs of one element: at each point, the highest (BottomPoints, the explorer's Max row)
    /// and the lowest value (TopPoints) of its components.
    /// </summary>
    public class LineGraphEnvelope : BaseGraph
    {
        List<UV> topPoints;
        List<UV> bottomPoints;
        LinearResultType type;

        internal LineGraphEnvelope(LineGraph graph)
            : base(graph.ElementId, graph.LoadId)
        {
            type = graph.ResultType;
            topPoints = new List<UV>(graph.Points);
            bottomPoints = new List<UV>(graph.Points);
        }

        /// <summary>
        /// Widens the envelope with another graph's values, point by point.
        /// </summary>
        internal void AddComponent(IList<UV> points)
        {
            int count = Math.Min(points.Count, topPoints.Count);
            for (int i = 0; i < count; i++)
            {
                if (points[i].V > bottomPoints[i].V)
                    bottomPoints[i] = new UV(bottomPoints[i].U, points[i].V);
                if (points[i].V < topPoints[i].V)
                    topPoints[i] = new UV(topPoints[i].U, points[i].V);
            }
        }

        public ReadOnlyCollection<UV> TopPoints
        {
            get { return new ReadOnlyCollection<UV>(topPoints); }
        }

        public ReadOnlyCollection<UV> BottomPoints
        {
            get { return new ReadOnlyCollection<UV>(bottomPoints); }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }

        public double GetTopMaxValue()
        {
            return bottomPoints.Count == 0 ? 0 : bottomPoints.Max(p => p.V);
        }

        public double GetBottomMinValue()
        {
            return topPoints.Count == 0 ? 0 : topPoints.Min(p => p.V);
        }
    }

    /// <summary>
    /// A vector result in a node (displacement, rotation, reaction).
    /// </summary>
    public class NodeResult : BaseGraph
    {
        XYZ value;
        NodeResultType type;

        internal NodeResult(ElementId elementId, ElementId loadId, double x, double y, double z, NodeResultType type)
            : base(elementId, loadId)
        {
            value = new XYZ(x, y, z);
            this.type = type;
        }

        public XYZ Value
        {
            get { return value; }
        }

        public NodeResultType ResultType
        {
            get { return type; }
        }
    }

    /// <summary>
    /// The envelope of a node's vector results, each component widened on its own.
    /// </summary>
    public class NodeResultEnvelope : BaseGraph
    {
        XYZ topValue;
        XYZ bottomValue;

        internal NodeResultEnvelope(ElementId elementId, ElementId loadId, XYZ topValue, XYZ bottomValue, NodeResultType type)
            : base(elementId, loadId)
        {
            this.topValue = topValue;
            this.bottomValue = bottomValue;
        }

        internal void AddComponenet(XYZ value)
        {
            topValue = new XYZ(Math.Max(topValue.X, value.X), Math.Max(topValue.Y, value.Y), Math.Max(topValue.Z, value.Z));
            bottomValue = new XYZ(Math.Min(bottomValue.X, value.X), Math.Min(bottomValue.Y, value.Y), Math.Min(bottomValue.Z, value.Z));
        }

        public XYZ TopValue
        {
            get { return topValue; }
        }

        public XYZ BottomValue
        {
            get { return bottomValue; }
        }
    }

    /// <summary>
    /// A value at a point X along a bar.
    /// </summary>
    public class BarNodeResult : BaseGraph
    {
        double x;
        double value;
        LinearResultType type;

        internal BarNodeResult(ElementId elementId, ElementId loadId, double x, double value, LinearResultType type)
            : base(elementId, loadId)
        {
            this.x = x;
            this.value = value;
            this.type = type;
        }

        public double X
        {
            get { return x; }
        }

        public double Value
        {
            get { return value; }
        }

        public LinearResultType ResultType
        {
            get { return type; }
        }
    }

    /// <summary>
    /// The envelope of the values at a point X along a bar.
    /// </summary>
    public class BarNodeResultEnvelope : BaseGraph
    {
        double x;
        double maxValue;
        double minValue;

        internal BarNodeResultEnvelope(ElementId elementId, ElementId loadId, double x, double maxValue, double minValue, LinearResultType type)
            : base(elementId, loadId)
        {
            this.x = x;
            this.maxValue = maxValue;
            this.minValue = minValue;
        }

        internal void AddComponenet(double value)
        {
            if (value > maxValue)
                maxValue = value;
            if (value < minValue)
                minValue = value;
        }

        public double X
        {
            get { return x; }
        }

        public double MaxValue
        {
            get { return maxValue; }
        }

        public double MinValue
        {
            get { return minValue; }
        }
    }

    /// <summary>
    /// Base of the results given for a node.
    /// </summary>
    public class NodeResults
    {
    }

    /// <summary>
    /// Base of the results given for a point.
    /// </summary>
    public class PointResults
    {
    }

    /// <summary>
    /// Describes one measurement of a package: its name, units, kind and the schema its values are stored under.
    /// </summary>
    public class MeasurementDescription
    {
        string schemaGuid;

        internal MeasurementDescription(string name, ForgeTypeId displayUnitType, ForgeTypeId unitType, MeasurementResultType resultType,
            MeasurementDependencyType dependencyType, string schemaGuid, bool hasResults)
        {
            Name = JoinedName(name, resultType);
            DisplayUnitType = displayUnitType;
            UnitType = unitType;
            ResultType = resultType;
            DependencyType = dependencyType;
            this.schemaGuid = schemaGuid;
            HasResults = hasResults;
        }

        public string Name { get; private set; }

        /// <summary>
        /// The name a measurement is kept and found under: a surface result named by either of its spellings (MXX or
        /// Mxx, ...) by the name of its SurfaceResultType member, a bar result (FX or Mx, ...) by its LinearResultType
        /// member's, as the readers ask for it (its ToString).
        /// </summary>
        internal static string JoinedName(string name, MeasurementResultType resultType)
        {
            LinearResultType bar;
            if ((resultType == MeasurementResultType.Bar || resultType == MeasurementResultType.BarNonSymmetric)
                && Enum.TryParse(name, out bar) && Enum.IsDefined(typeof(LinearResultType), name))
                return bar.ToString();
            SurfaceResultType result;
            if ((resultType == MeasurementResultType.Surface || resultType == MeasurementResultType.SurfaceNonsymmetric || resultType == MeasurementResultType.SurfaceComponent)
                && Enum.TryParse(name, out result) && Enum.IsDefined(typeof(SurfaceResultType), name))
                return result.ToString();
            return name;
        }

        public ForgeTypeId DisplayUnitType { get; private set; }

        public ForgeTypeId UnitType { get; private set; }

        public MeasurementResultType ResultType { get; private set; }

        public MeasurementDependencyType DependencyType { get; private set; }

        public bool HasResults { get; internal set; }

        /// <summary>
        /// The Guid of the schema the values are stored under; made the first time it is needed.
        /// </summary>
        internal string GetSchemaGuid()
        {
            if (String.IsNullOrEmpty(schemaGuid))
                schemaGuid = Guid.NewGuid().ToString();
            return schemaGuid;
        }
    }

    /// <summary>
    /// A 3x3 matrix; RotationByZX gives the rotation from global to a local system given by its Z and X axes.
    /// </summary>
    class Matrix3
    {
        double[,] m = new double[3, 3];

        public double this[int row, int column]
        {
            get { return m[row, column]; }
            set { m[row, column] = value; }
        }

        /// <summary>
        /// The rows are the local X, Y = Z × X and Z axes, normalized.
        /// </summary>
        public static Matrix3 RotationByZX(Vector3 z, Vector3 x)
        {
            Vector3 zn = z.Normalize();
            Vector3 xn = x.Normalize();
            Vector3 yn = zn.CrossProduct(xn).Normalize();
            Matrix3 r = new Matrix3();
            Vector3[] rows = { xn, yn, zn };
            for (int i = 0; i < 3; i++)
            {
                r[i, 0] = rows[i].X;
                r[i, 1] = rows[i].Y;
                r[i, 2] = rows[i].Z;
            }
            return r;
        }

        public Matrix3 Transpose()
        {
            Matrix3 t = new Matrix3();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    t[i, j] = m[j, i];
            return t;
        }

        public static Matrix3 operator *(Matrix3 a, Matrix3 b)
        {
            Matrix3 r = new Matrix3();
            for (int i = 0; i < 3; i++)
                for (int j = 0; j < 3; j++)
                    r[i, j] = a[i, 0] * b[0, j] + a[i, 1] * b[1, j] + a[i, 2] * b[2, j];
            return r;
        }

        public static Vector3 operator *(Matrix3 a, Vector3 v)
        {
            return new Vector3(a[0, 0] * v.X + a[0, 1] * v.Y + a[0, 2] * v.Z,
                               a[1, 0] * v.X + a[1, 1] * v.Y + a[1, 2] * v.Z,
                               a[2, 0] * v.X + a[2, 1] * v.Y + a[2, 2] * v.Z);
        }
    }

    /// <summary>
    /// What is known of the results of one document: the descriptors providers gave, the ones matched to
    /// local packages, and the providers already asked.
    /// </summary>
    class ResultsPackageDocumentInformation
    {
        public List<ResultsPackageDescriptor> Descriptors { get; } = new List<ResultsPackageDescriptor>();

        public List<ResultsPackageDescriptor> FilteredDescriptors { get; } = new List<ResultsPackageDescriptor>();

        public List<Guid> AskedProviders { get; } = new List<Guid>();

        public bool IsUnknownStatus { get; set; }
    }

    /// <summary>
    /// The information of each document, by the document's unique id.
    /// </summary>
    class ResultsPackageDocumentsInformation : Dictionary<string, ResultsPackageDocumentInformation>
    {
        public ResultsPackageDocumentInformation GetDocumentInformation(string documentUniqueId)
        {
            ResultsPackageDocumentInformation information;
            return documentUniqueId != null && TryGetValue(documentUniqueId, out information) ? information : null;
        }

        public ResultsPackageDocumentInformation GetDocumentInformation(Document document)
        {
            return GetDocumentInformation(ResultsAccess.GetDocumentUniqueId(document));
        }

        public bool ContainsDocumentInformation(string documentUniqueId)
        {
            return ContainsKey(documentUniqueId);
        }

        public void RemoveDocumentInformation(string documentUniqueId)
        {
            Remove(documentUniqueId);
        }
    }

    public class PackagesAddedEventArgs : EventArgs
    {
        public PackagesAddedEventArgs(IList<Guid> addedPackages, Document document)
        {
            AddedPackages = addedPackages;
            Document = document;
        }

        public IList<Guid> AddedPackages { get; private set; }

        public Document Document { get; private set; }
    }

    public class PackagesDeletedEventArgs : EventArgs
    {
        public PackagesDeletedEventArgs(IList<Guid> deletedPackages, Document document)
        {
            DeletedPackages = deletedPackages;
            Document = document;
        }

        public IList<Guid> DeletedPackages { get; private set; }

        public Document Document { get; private set; }
    }

    /// <summary>
    /// Raised with the packages an update wrote; no listener reads them yet.
    /// </summary>
    public class PackagesModifiedEventArgs : EventArgs
    {
        public PackagesModifiedEventArgs(IList<Guid> modifiedPackages, Document document)
        {
        }
    }

    public class PackagesStatusChangedEventArgs : EventArgs
    {
        public PackagesStatusChangedEventArgs(IList<Guid> changedPackages, Document document)
        {
            ChangedPackages = changedPackages;
            Document = document;
        }

        public IList<Guid> ChangedPackages { get; private set; }

        public Document Document { get; private set; }
    }
}
