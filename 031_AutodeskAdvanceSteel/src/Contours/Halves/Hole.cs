using Autodesk.AdvanceSteel.Geometry;

namespace Autodesk.AdvanceSteel.Contours
{
/// <summary>
/// The other half of Hole: its kind and diameter kept by the native hole, its outline as a polygon, the release of the
/// native hole.
/// </summary>
public partial class Hole
{
    private static unsafe int getType(ASObjectsAPI.Hole* p) { return (int)NativeMethods.GetObjectValue(p, "Type", (int)eHoleType.kHole); }
    private static unsafe double getDiameter(ASObjectsAPI.Hole* p) { return (double)NativeMethods.GetObjectValue(p, "Diameter", 0.0); }
    private static unsafe void setDiameter(ASObjectsAPI.Hole* p, double value) { NativeMethods.SetObjectValue(p, "Diameter", value); }

    /// <summary>
    /// Same kind and diameter.
    /// </summary>
    private static unsafe bool isSameWith(ASObjectsAPI.Hole* p, ASObjectsAPI.Hole* other)
    {
        return getType(p) == getType(other) && getDiameter(p) == getDiameter(other);
    }

    /// <summary>
    /// The hole's circle (at the origin of its plane) as a closed polygon whose chords stay within the deviation;
    /// false for a hole without a diameter.
    /// </summary>
    public unsafe bool GetPolygon(out Polyline3d polygon, Arrangement.Arranger arranger, double dDeviation, double dOffset)
    {
        polygon = null;
        double radius = Diameter / 2.0 + dOffset;
        if (radius <= 0.0)
            return false;
        double step = dDeviation > 0.0 && dDeviation < radius ? 2.0 * System.Math.Acos(1.0 - dDeviation / radius) : System.Math.PI / 2.0;
        int count = System.Math.Max(4, (int)System.Math.Ceiling(2.0 * System.Math.PI / step));
        polygon = new Polyline3d();
        for (int i = 0; i < count; i++)
        {
            double a = 2.0 * System.Math.PI * i / count, b = 2.0 * System.Math.PI * (i + 1) / count;
            polygon.CreateFrom(new Point3d(radius * System.Math.Cos(a), radius * System.Math.Sin(a), 0), new Point3d(radius * System.Math.Cos(b), radius * System.Math.Sin(b), 0), VertexInfo.kNone);
        }
        polygon.IsClosed = true;
        return true;
    }

    private unsafe void dispose()
    {
        if (m_pNative != null)
        {
            NativeMethods.ReleaseObject(m_pNative);
            m_pNative = null;
        }
    }
}
}
