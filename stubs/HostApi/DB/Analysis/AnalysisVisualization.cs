// Stand-in for the host API: analysis visualisation. A view has at most one spatial field manager (an element
// naming its view in "View"), which keeps its result schemas and its primitives: each primitive is drawn on a
// reference, a curve or free points, and keeps the domain points and values of each result given to it, so
// that what a view shows can be read back. Display styles are elements of the document with their settings.
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Analysis
{
    /// <summary>
    /// These enums have fewer members than Revit's; for example, Revit's colour settings type also
    /// has GradientColor.
    /// </summary>
    public enum AnalysisDisplayStyleColorSettingsType { SolidColorRanges }
    public enum AnalysisDisplayStyleVectorOrientation { Linear, Rotational }
    public enum AnalysisDisplayStyleVectorPosition { FromDataPoint, ToDataPoint }
    public enum AnalysisDisplayStyleVectorTextType { ShowAll }
    public enum AnalysisDisplayStyleDiagramFenceType { AtGeometry }
    public enum AnalysisDisplayStyleDiagramTextLabelType { MinMax }
    public enum AnalysisDisplayStyleMarkerType { Square }
    public enum AnalysisDisplayStyleVectorArrowheadScale { Point25, One, One25 }

    public class AnalysisDisplayColorEntry
    {
        /// <summary>A colour at a value; one without a value stands between its neighbours.</summary>
        public AnalysisDisplayColorEntry(Color color) { }

        public AnalysisDisplayColorEntry(Color color, double value) { }
    }

    public class AnalysisDisplayColorSettings
    {
        public Color MinColor { get; set; }
        public Color MaxColor { get; set; }
        public AnalysisDisplayStyleColorSettingsType ColorSettingsType { get; set; }

        /// <summary>Display only: not kept (nothing reads them back).</summary>
        public void SetIntermediateColors(IList<AnalysisDisplayColorEntry> colors) { }
    }

    public class AnalysisDisplayLegendSettings
    {
        public bool ShowLegend { get; set; }
        public bool ShowDataDescription { get; set; }
        public int NumberForScale { get; set; }
        public double Rounding { get; set; }
        public double ColorRangeHeight { get; set; }
        public double ColorRangeWidth { get; set; }
        public ElementId TextTypeId { get; set; }
        public ElementId HeadingTextTypeId { get; set; }
    }

    public class AnalysisDisplayDiagramSettings
    {
        public Color OutlineColor { get; set; }
        public int OutlineLineWeight { get; set; }
        public int Transparency { get; set; }
        public double Rounding { get; set; }
        public AnalysisDisplayStyleDiagramFenceType FenceType { get; set; }
        public AnalysisDisplayStyleDiagramTextLabelType TextLabelType { get; set; }
    }

    public class AnalysisDisplayDeformedShapeSettings
    {
        public Color GridColor { get; set; }
        public bool ShowContourLines { get; set; }
        public int Transparency { get; set; }
    }

    public class AnalysisDisplayVectorSettings
    {
        public int ArrowLineWeight { get; set; }
        public AnalysisDisplayStyleVectorArrowheadScale ArrowheadScale { get; set; }
        public double Rounding { get; set; }
        public AnalysisDisplayStyleVectorOrientation VectorOrientation { get; set; }
        public AnalysisDisplayStyleVectorPosition VectorPosition { get; set; }
        public AnalysisDisplayStyleVectorTextType VectorTextType { get; set; }
    }

    public class AnalysisDisplayColoredSurfaceSettings
    {
        public bool ShowGridLines { get; set; }
    }

    public class AnalysisDisplayMarkersAndTextSettings
    {
        public AnalysisDisplayStyleMarkerType MarkerType { get; set; }
        public double Rounding { get; set; }
    }

    /// <summary>A named display style of a document: how results are drawn (diagrams, vectors, colour maps, markers).</summary>
    public class AnalysisDisplayStyle : Element
    {
        private object settings;

        public bool HasDiagramSettings() { return settings is AnalysisDisplayDiagramSettings; }
        public bool HasDeformedShapeSettings() { return settings is AnalysisDisplayDeformedShapeSettings; }
        public bool HasVectorSettings() { return settings is AnalysisDisplayVectorSettings; }
        public bool HasColoredSurfaceSettings() { return settings is AnalysisDisplayColoredSurfaceSettings; }

        public AnalysisDisplayVectorSettings GetVectorSettings() { return settings as AnalysisDisplayVectorSettings; }

        private static AnalysisDisplayStyle Create(Document document, string name, object settings)
        {
            if (document.Elements.OfType<AnalysisDisplayStyle>().Any(s => s.Name == name)) throw new Autodesk.Revit.Exceptions.ArgumentException("A display style of this name exists: " + name);
            return document.AddElement(new AnalysisDisplayStyle { Name = name, settings = settings });
        }

        /// <summary>
        /// The colour and legend settings passed to each overload are dropped and only the
        /// style-specific settings are kept, unlike Revit, whose style keeps them and returns them
        /// from GetColorSettings and GetLegendSettings.
        /// </summary>
        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayDiagramSettings diagramSettings, AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings) { return Create(document, name, diagramSettings); }

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayDeformedShapeSettings deformedShapeSettings, AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings) { return Create(document, name, deformedShapeSettings); }

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayVectorSettings vectorSettings, AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings) { return Create(document, name, vectorSettings); }

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayColoredSurfaceSettings coloredSurfaceSettings, AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings) { return Create(document, name, coloredSurfaceSettings); }

        public static AnalysisDisplayStyle CreateAnalysisDisplayStyle(Document document, string name, AnalysisDisplayMarkersAndTextSettings markersAndTextSettings, AnalysisDisplayColorSettings colorSettings, AnalysisDisplayLegendSettings legendSettings) { return Create(document, name, markersAndTextSettings); }
    }

    /// <summary>The description of a result drawn by a spatial field manager: its name, units, scale and style.</summary>
    public class AnalysisResultSchema
    {
        public AnalysisResultSchema(string name, string description) { Name = name; Description = description; }

        public string Name { get; }
        public string Description { get; }
        public int CurrentUnits { get; set; }
        public double Scale { get; set; } = 1;
        public ElementId AnalysisDisplayStyleId { get; set; }
        public bool IsVisible { get; set; }

        /// <summary>Display only: not kept (nothing reads them back).</summary>
        public void SetUnits(IList<string> names, IList<double> multipliers) { }
    }

    public class ValueAtPoint
    {
        public ValueAtPoint(IList<double> values) { Values = new List<double>(values); }

        public IList<double> Values { get; }

        /// <summary>1 shows the value's label at the point.</summary>
        public int Flags { get; private set; }

        public void SetFlags(int flags) { Flags = flags; }
    }

    public class VectorAtPoint
    {
        public VectorAtPoint(IList<XYZ> vectors) { Vectors = new List<XYZ>(vectors); }

        public IList<XYZ> Vectors { get; }
    }

    public class FieldValues
    {
        public FieldValues(IList<ValueAtPoint> values) { Values = new List<ValueAtPoint>(values); }

        /// <summary>Values along a direction: a diagram drawn in that direction.</summary>
        public FieldValues(IList<ValueAtPoint> values, XYZ direction) : this(values) { Direction = direction; }

        public FieldValues(IList<VectorAtPoint> vectors) { Vectors = new List<VectorAtPoint>(vectors); }

        public IList<ValueAtPoint> Values { get; } = new List<ValueAtPoint>();
        public IList<VectorAtPoint> Vectors { get; } = new List<VectorAtPoint>();
        public XYZ Direction { get; }
    }

    public abstract class FieldDomainPoints
    {
    }

    public class FieldDomainPointsByUV : FieldDomainPoints
    {
        public FieldDomainPointsByUV(IList<UV> points) { Points = new List<UV>(points); }

        public IList<UV> Points { get; }
    }

    public class FieldDomainPointsByParameter : FieldDomainPoints
    {
        public FieldDomainPointsByParameter(IList<double> parameters) { Parameters = new List<double>(parameters); }

        public IList<double> Parameters { get; }
    }

    public class FieldDomainPointsByXYZ : FieldDomainPoints
    {
        public FieldDomainPointsByXYZ(IList<XYZ> points) { Points = new List<XYZ>(points); }

        public IList<XYZ> Points { get; }
    }

    public class AnalysisDisplayLegend : Element
    {
    }

    /// <summary>What a primitive is drawn on, and the domain points and values of each result given to it.</summary>
    public class SpatialFieldPrimitive
    {
        internal SpatialFieldPrimitive(Reference reference, Curve curve) { Reference = reference; Curve = curve; }

        public Reference Reference { get; }
        public Curve Curve { get; }
        public Dictionary<int, KeyValuePair<FieldDomainPoints, FieldValues>> Results { get; } = new Dictionary<int, KeyValuePair<FieldDomainPoints, FieldValues>>();
    }

    public class SpatialFieldManager : Element
    {
        private readonly Dictionary<int, AnalysisResultSchema> schemas = new Dictionary<int, AnalysisResultSchema>();
        private int nextSchema;

        public View View { get; private set; }

        public int NumberOfMeasurements { get; private set; }
        public ElementId LegendTextTypeId { get; set; }

        private readonly AnalysisDisplayLegend legend = new AnalysisDisplayLegend();

        /// <summary>The legend of the results it shows.</summary>
        public AnalysisDisplayLegend GetLegend() { return legend; }

        /// <summary>Where the legend stands: the view's origin unless moved.</summary>
        public XYZ LegendPosition { get; set; } = XYZ.Zero;

        /// <summary>The primitives drawn, by index.</summary>
        public Dictionary<int, SpatialFieldPrimitive> Primitives { get; } = new Dictionary<int, SpatialFieldPrimitive>();

        public static SpatialFieldManager GetSpatialFieldManager(View view)
        {
            return view.Document?.Elements.OfType<SpatialFieldManager>().FirstOrDefault(m => m.View == view);
        }

        public static SpatialFieldManager CreateSpatialFieldManager(View view, int numberOfMeasurements)
        {
            if (GetSpatialFieldManager(view) != null) throw new Autodesk.Revit.Exceptions.ArgumentException("The view already has a spatial field manager.");
            return view.Document.AddElement(new SpatialFieldManager { View = view, NumberOfMeasurements = numberOfMeasurements, Name = "SpatialFieldManager" });
        }

        /// <summary>Display only: not kept (nothing reads them back).</summary>
        public void SetMeasurementNames(IList<string> names) { }

        /// <summary>Display only: not kept (nothing reads them back).</summary>
        public void SetMeasurementDescriptions(IList<string> descriptions) { }

        /// <summary>
        /// A schema whose name is already registered is accepted here, unlike Revit, which throws
        /// when a result schema's name is not unique in the manager; indices count up from 0 and
        /// are never reused.
        /// </summary>
        public int RegisterResult(AnalysisResultSchema schema)
        {
            schemas[nextSchema] = schema;
            return nextSchema++;
        }

        public IList<int> GetRegisteredResults() { return schemas.Keys.ToList(); }

        public AnalysisResultSchema GetResultSchema(int index) { return schemas[index]; }

        public void SetResultSchema(int index, AnalysisResultSchema schema) { schemas[index] = schema; }

        private int Add(SpatialFieldPrimitive primitive)
        {
            int index = Primitives.Count == 0 ? 0 : Primitives.Keys.Max() + 1;
            Primitives[index] = primitive;
            return index;
        }

        /// <summary>A primitive of free points.</summary>
        public int AddSpatialFieldPrimitive() { return Add(new SpatialFieldPrimitive(null, null)); }

        /// <summary>A primitive on an element's face or curve.</summary>
        public int AddSpatialFieldPrimitive(Reference reference) { return Add(new SpatialFieldPrimitive(reference, null)); }

        /// <summary>A primitive on a curve (transformed).</summary>
        public int AddSpatialFieldPrimitive(Curve curve, Transform transform) { return Add(new SpatialFieldPrimitive(null, curve.CreateTransformed(transform))); }

        /// <summary>
        /// Only the primitive and result indices are checked here; the counts of domain points,
        /// values and measurements per value are not, unlike Revit, which rejects such mismatches.
        /// </summary>
        public void UpdateSpatialFieldPrimitive(int index, FieldDomainPoints points, FieldValues values, int resultIndex)
        {
            if (!Primitives.ContainsKey(index)) throw new Autodesk.Revit.Exceptions.ArgumentException("No primitive of index " + index + ".");
            if (!schemas.ContainsKey(resultIndex)) throw new Autodesk.Revit.Exceptions.ArgumentException("No result of index " + resultIndex + ".");
            Primitives[index].Results[resultIndex] = new KeyValuePair<FieldDomainPoints, FieldValues>(points, values);
        }

        /// <summary>Removes every primitive.</summary>
        public void Clear() { Primitives.Clear(); }
    }
}
