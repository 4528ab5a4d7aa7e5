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

    public class BoundaryConditions : Element
    {
    }

    public class AnalyticalModel : Element
    {
        /// <summary>The stand-in's analytical elements carry no local coordinate system of their own.</summary>
        public Transform GetLocalCoordinateSystem() { return null; }

        /// <summary>Enabled unless its "Enabled" property is false.</summary>
        public bool IsEnabled() { return !Properties.TryGetValue("Enabled", out var enabled) || !Equals(enabled, false); }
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
    }
}
