// Stand-in for the host API: the selector of a part of an analytical element's geometry (a curve of it).
namespace Autodesk.Revit.DB.Structure
{
    public class AnalyticalModelSelector
    {
        public AnalyticalModelSelector(Curve curve) { Curve = curve; }

        public Curve Curve { get; }
    }
}
