/*
 * The 3D counterpart of the composite-curve wrapper. It casts the inherited curve pointer to a
 * composite-curve pointer and forwards parameter conversion and pointer replacement to Module1.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class CompositeCurve3d : Curve3d
    {
        /// <summary>
        /// With an empty try, disposal simply calls base.Dispose with the same flag. The finally
        /// keeps base.Dispose(true) running even if the try body throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                base.Dispose(false);
            }
        }

        public unsafe double GetLocalToGlobalParam(double dParam, int nNumCurves)
        {
            unsafe
            {
                // The unchecked cast requires m_pNative to actually reference a 3D composite curve
                // before this is called.
                double ret_val = Module1.rn((AstGeomCompositeCurve3d*)m_pNative, dParam, nNumCurves); GC.KeepAlive(this); return ret_val;
            }
        }

        private void Destroy()
        {

        }

        public unsafe AstGeomCompositeCurve3d* Native
        {
            get { return (AstGeomCompositeCurve3d*)m_pNative; }
            set
            {
                // Hands the current cast pointer and value to Module1.rm without touching the
                // inherited field in managed code.
                Module1.rm((AstGeomCompositeCurve3d*)m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
