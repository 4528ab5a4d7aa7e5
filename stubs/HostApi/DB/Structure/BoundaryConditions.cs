// Stand-in for the host API: boundary conditions (supports) and the kinds of analytical curves. A support
// names its host analytical element by id in "Host" and its kind in "BoundaryConditionsType" ("Point", the
// default, "Line" or "Area"); a point support stands at its "Point" ([x, y, z], feet), a line support along its
// "Curve" ([x1, y1, z1, x2, y2, z2]).
using System;

namespace Autodesk.Revit.DB.Structure
{
    public enum BoundaryConditionsType { Point, Line, Area }

    public enum AnalyticalCurveType { RawCurves, ActualCurve, ActiveCurves }

    public class BoundaryConditions : Element
    {
        public AnalyticalModel HostElement => Document?.GetElement(IdProperty("Host")) as AnalyticalModel;

        public BoundaryConditionsType GetBoundaryConditionsType()
        {
            return Properties.TryGetValue("BoundaryConditionsType", out var t) && t != null ? (BoundaryConditionsType)Enum.Parse(typeof(BoundaryConditionsType), t.ToString()) : BoundaryConditionsType.Point;
        }

        public XYZ Point => PointProperty("Point");

        public Curve GetCurve() { return CurveProperty("Curve"); }
    }
}
