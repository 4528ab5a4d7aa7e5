/*
 * Exposes a native elliptical arc through the inherited curve pointer, cast to the arc type for
 * each Module1 call. Queries either return a native scalar or bool directly, wrap a returned
 * native pointer in a new Point3d or Vector3d, or cast a native value to ArcType. Each call is
 * followed by GC.KeepAlive so the wrapper isn't collected mid-call. Disposal runs Destroy and then
 * hands off to Curve3d's disposal.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class EllipArc3d : Curve3d
    {
    
        /// <summary>
        /// Destroy runs inside the try, so base.Dispose(true) still executes if it throws. The
        /// finalizer path skips Destroy and only calls base.Dispose(false).
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    Destroy();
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


        /// <summary>
        /// The members take the implicit values 0, 1 and 2 in declaration order, and the Type
        /// property relies on this when it casts the native value.
        /// </summary>
        public enum ArcType
        {
            FullEllipse,
            SimpleArc,
            BadArc,
        }

        public bool IsInside(Point3d pt, Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.tu((AstGeomEllipArc3d*)m_pNative, pt.Native, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        /// <summary>
        /// Both IsInAngleInterval overloads call Module1.tt. C# picks the native overload from the
        /// argument's type, vector or point.
        /// </summary>
        public bool IsInAngleInterval(Vector3d vec, Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.tt((AstGeomEllipArc3d*)m_pNative, vec.Native, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsInAngleInterval(Point3d pt, Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.tt((AstGeomEllipArc3d*)m_pNative, pt.Native, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public Point3d Center
        {
            get
            {
                unsafe
                {
                    // Each read constructs a fresh Point3d from the pointer the native call
                    // returns. StartVector and MajorAxis do the same with Vector3d.
                    var retPtr_val = Module1.tr((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return new Point3d(retPtr_val);
                }
            }
        }

        public double MajorRadius
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.tq((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
        }

        public double MinorRadius
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.tp((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
        }

        public double IncludedAngle
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.to((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
        }

        public double FullLength
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.tn((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
        }

        public Vector3d StartVector
        {
            get
            {
                unsafe
                {
                    var retPtr_val = Module1.tk((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return new Vector3d(retPtr_val);
                }
            }
        }

        public Vector3d MajorAxis
        {
            get
            {
                unsafe
                {
                    var retPtr_val = Module1.ti((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return new Vector3d(retPtr_val);
                }
            }
        }

        public ArcType Type
        {
            get
            {
                unsafe
                {
                    // The cast does no range check. A native value outside 0 to 2 comes back as an
                    // unnamed ArcType value instead of throwing.
                    var retPtr_val = Module1.tg((AstGeomEllipArc3d*)m_pNative); GC.KeepAlive(this); return (ArcType)retPtr_val;
                }
            }
        }

        private void Destroy()
        {

        }

        public unsafe AstGeomEllipArc3d* Native
        {
            get { return (AstGeomEllipArc3d*)m_pNative; }
            set
            {
                // The current pointer and value are both passed to Module1.tf; managed code does
                // not store value anywhere.
                Module1.tf((AstGeomEllipArc3d*)m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
