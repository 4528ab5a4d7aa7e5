/*
 * Extension methods that copy an AutoCAD point or vector into a Revit XYZ component by component,
 * with no unit conversion.
 */
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    internal static class AcadRvtExtensions
    {
        internal static XYZ ToXYZ(this Point3d pt)
        {
            return new XYZ(pt.X, pt.Y, pt.Z);
        }

        internal static XYZ ToXYZ(this Vector3d vec)
        {
            return new XYZ(vec.X, vec.Y, vec.Z);
        }
    }
}
