/*
 * Adds composite-curve operations to the 2D curve wrapper. It reinterprets the inherited native
 * pointer as a composite-curve pointer and forwards each call to Module1.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class CompositeCurve2d : Curve2d
    {
        /// <summary>
        /// The try block is empty, so disposal reduces to base.Dispose with the same flag. The
        /// finally still guarantees base.Dispose(true) runs if code inside the try throws.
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
                // Precondition: m_pNative must point to a composite curve, because the cast is not
                // checked. The int argument is passed through as given.
                double ret_val = Module1.rh((AstGeomCompositeCurve2d*)m_pNative, dParam, nNumCurves); GC.KeepAlive(this); return ret_val;
            }
        }

        private void Destroy()
        {

        }

        public unsafe AstGeomCompositeCurve2d* Native
        {
            get { return (AstGeomCompositeCurve2d*)m_pNative; }
            set
            {
                // Both the current cast pointer and the new value go to Module1.rg; the inherited
                // m_pNative field is not assigned here.
                Module1.rg((AstGeomCompositeCurve2d*)m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
