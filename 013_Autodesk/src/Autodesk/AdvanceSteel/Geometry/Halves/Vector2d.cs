using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The other half of Vector2d: construction, the unit copy and the release of the native block.
    /// </summary>
    public partial class Vector2d
    {
        unsafe public Vector2d()
        {
            this.m_pNative = (AstGeomVector2d*)Module1.@new(24uL);
        }

        unsafe public Vector2d(double x, double y)
            : this()
        {
            ADUI.Vector2dSet(this.m_pNative, x, y);
        }

        unsafe public Vector2d(AstGeomVector2d* vector)
            : this()
        {
            ADUI.Vector2dSetCAD(this.m_pNative, vector);
        }

        /// <summary>
        /// A unit copy of this vector; this vector is left as it is.
        /// </summary>
        unsafe public Vector2d GetNormal(Tol tol)
        {
            Vector2d result = new Vector2d(this.m_pNative);
            GC.KeepAlive(this);
            return result.Normalize(tol);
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
