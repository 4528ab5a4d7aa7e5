// Stand-in for the host API: structural load cases, combinations, loads and analytical elements.
// Their data comes from the model file's properties: a combination has "Type" ("Combination" or
// "Envelope") and "Components" ([{"Id": case or combination id, "Factor": 1.35}]); an element may name
// its analytical element by id in "AnalyticalModel".
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>A combination sums its components with their factors (a linear combination); an envelope takes their extremes.</summary>
    public enum LoadCombinationType { Combination, Envelope, Linear = Combination }

    public class LoadCase : Element
    {
    }

    public class LoadComponent
    {
        public LoadComponent(ElementId loadCaseOrCombinationId, double factor) { LoadCaseOrCombinationId = loadCaseOrCombinationId; Factor = factor; }

        public ElementId LoadCaseOrCombinationId { get; }

        public double Factor { get; }
    }

    public class LoadCombination : Element
    {
        public LoadCombinationType Type
        {
            get { return Properties.TryGetValue("Type", out var t) ? (LoadCombinationType)Enum.Parse(typeof(LoadCombinationType), t.ToString()) : LoadCombinationType.Combination; }
        }

        public IList<LoadComponent> GetComponents()
        {
            if (!Properties.TryGetValue("Components", out var c)) return new List<LoadComponent>();
            return JArray.FromObject(c).Select(t => new LoadComponent(new ElementId((int)t["Id"]), (double)t["Factor"])).ToList();
        }
    }

    public class PointLoad : Element
    {
    }

    public class LineLoad : Element
    {
    }

    public class AreaLoad : Element
    {
    }

    public class AnalyticalModel : Element
    {
        /// <summary>The stand-in's analytical elements carry no local coordinate system of their own.</summary>
        public Transform GetLocalCoordinateSystem() { return null; }

        /// <summary>Enabled unless its "Enabled" property is false.</summary>
        public bool IsEnabled() { return !Properties.TryGetValue("Enabled", out var enabled) || !Equals(enabled, false); }

        /// <summary>The element whose analytical element this is (it names this one in "AnalyticalModel").</summary>
        public ElementId GetElementId()
        {
            return Document?.Elements.FirstOrDefault(e => e.Properties.TryGetValue("AnalyticalModel", out var id) && id != null && Convert.ToInt32(id) == Id.IntegerValue)?.Id ?? ElementId.InvalidElementId;
        }

        /// <summary>Whether it has one curve (the stand-in's analytical elements have one line or none).</summary>
        public bool IsSingleCurve() { return GetCurves(AnalyticalCurveType.RawCurves).Count == 1; }

        public Curve GetCurve() { return GetCurves(AnalyticalCurveType.RawCurves).FirstOrDefault(); }

        /// <summary>Whether it is one point (a foundation's or a point support's): it has a "Point" ([x, y, z]) and no curve.</summary>
        public bool IsSinglePoint() { return GetPoint() != null && GetCurves(AnalyticalCurveType.RawCurves).Count == 0; }

        public XYZ GetPoint() { return PointProperty("Point"); }

        /// <summary>A reference to this element's geometry that the selector picks.</summary>
        public Reference GetReference(AnalyticalModelSelector selector) { return new Reference(Id); }

        /// <summary>Its geometry (when it is a model element): its curve, with a reference to it when asked.</summary>
        public new GeometryElement get_Geometry(Options options)
        {
            if (base.get_Geometry(options) == null) return null;
            Curve curve = GetCurve();
            if (curve != null && options.ComputeReferences) curve.Reference = new Reference(Id);
            return new GeometryElement(curve == null ? new GeometryObject[0] : new GeometryObject[] { curve });
        }

        /// <summary>Its curve: a line from the six coordinates (feet) of its "Curve" property, [x1, y1, z1, x2, y2, z2].</summary>
        public IList<Curve> GetCurves(AnalyticalCurveType curveType)
        {
            var curves = new List<Curve>();
            if (Properties.TryGetValue("Curve", out var c) && c is JArray a && a.Count == 6)
                curves.Add(Line.CreateBound(new XYZ((double)a[0], (double)a[1], (double)a[2]), new XYZ((double)a[3], (double)a[4], (double)a[5])));
            return curves;
        }
    }
}

namespace Autodesk.Revit.DB
{
    public partial class Element
    {
        public ElementId GetAnalyticalModelId()
        {
            return GetAnalyticalModel()?.Id ?? ElementId.InvalidElementId;
        }

        public Structure.AnalyticalModel GetAnalyticalModel()
        {
            return Properties.TryGetValue("AnalyticalModel", out var id) && Document != null ? Document.GetElement(new ElementId(Convert.ToInt32(id))) as Structure.AnalyticalModel : null;
        }

        /// <summary>The point that the property holds as [x, y, z] (feet); null when it holds none.</summary>
        internal XYZ PointProperty(string name)
        {
            return Properties.TryGetValue(name, out var p) && p is JArray a && a.Count == 3 ? new XYZ((double)a[0], (double)a[1], (double)a[2]) : null;
        }

        /// <summary>The line that the property holds as [x1, y1, z1, x2, y2, z2] (feet); null when it holds none.</summary>
        internal Curve CurveProperty(string name)
        {
            return Properties.TryGetValue(name, out var c) && c is JArray a && a.Count == 6 ? Line.CreateBound(new XYZ((double)a[0], (double)a[1], (double)a[2]), new XYZ((double)a[3], (double)a[4], (double)a[5])) : null;
        }
    }
}
