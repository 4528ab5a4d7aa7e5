using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The other half of Point2d: construction and the release of the native block.
    /// </summary>
    public partial class Point2d
    {
        unsafe public Point2d()
        {
            this.m_pNative = (AstGeomPoint2d*)Module1.@new(24uL);
        }

        unsafe public Point2d(AstGeomPoint2d* point)
            : this()
        {
            ADUI.Point2dSetCAD(this.m_pNative, point);
        }

        unsafe private void DoDispose()
        {
            if (this.m_pNative != null)
            {
                Module1.delete(this.m_pNative, 24uL);
                this.m_pNative = null;
            }
        }
    }
}
