using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    /// <summary>
    /// The other half of Matrix2d: the release of the native block.
    /// </summary>
    public partial class Matrix2d
    {
        ~Matrix2d()
        {
            Dispose(false);
        }

        unsafe private void ReleaseNative()
        {
            if (m_pNative != null)
            {
                Module1.delete(m_pNative, 72ul);
                m_pNative = null;
            }
        }
    }

    /// <summary>
    /// The other half of Matrix3d: the release of the native block.
    /// </summary>
    public partial class Matrix3d
    {
        private unsafe void ReleaseNative()
        {
            if (m_pNative != null)
            {
                Interoperability.Module1.delete(m_pNative, 128);
                m_pNative = null;
            }
        }
    }
}
