using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The other half of Plane: construction (the XY plane, or a copy of a native plane) and the release of the
    /// native block.
    /// </summary>
    public partial class Plane
    {
        public unsafe Plane()
        {
            m_pNative = (AstGeomPlane*)Module1.@new(128ul);
            Point3d origin = Point3d.kOrigin;
            Vector3d normal = new Vector3d(0.0, 0.0, 1.0);
            Module1.abu(m_pNative, origin.Native, normal.Native);
        }

        public unsafe Plane(AstGeomPlane* plane)
        {
            m_pNative = (AstGeomPlane*)Module1.@new(128ul);
            Module1.uo(m_pNative, plane);
        }

        ~Plane()
        {
            Dispose(false);
        }

        unsafe private void ReleaseNative()
        {
            if (m_pNative != null)
            {
                Module1.delete(m_pNative, 128ul);
                m_pNative = null;
            }
        }
    }
}
