// Stand-in for the host API: boundary conditions (supports) and the kinds of analytical curves. A support
// names its host analytical element by id in "Host" and its kind in "BoundaryConditionsType" ("Point", the
// default, "Line" or "Area").
using System;

namespace Autodesk.Revit.DB.Structure
{
    public enum BoundaryConditionsType { Point, Line, Area }

    public enum AnalyticalCurveType { RawCurves, ActualCurve }

    public class BoundaryConditions : Element
    {
        public AnalyticalModel HostElement => Document?.GetElement(IdProperty("Host")) as AnalyticalModel;

        public BoundaryConditionsType GetBoundaryConditionsType()
        {
            return Properties.TryGetValue("BoundaryConditionsType", out var t) && t != null ? (BoundaryConditionsType)Enum.Parse(typeof(BoundaryConditionsType), t.ToString()) : BoundaryConditionsType.Point;
        }
    }
}
