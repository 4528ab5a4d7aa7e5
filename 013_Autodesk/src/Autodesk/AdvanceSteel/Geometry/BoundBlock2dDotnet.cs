/*
 * Wraps a native bounding-block object held through a pointer and forwards each query and mutation
 * to a Module1 call on that pointer. Set, Extend and Swell change the block in place and return
 * the same instance so calls can be chained. Contains and IsDisjoint return the native result
 * unchanged. Both disposal paths end in ReleaseNative, and every native call is followed by
 * GC.KeepAlive so the wrapper stays reachable until the call returns.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class BoundBlock2d : IDisposable
    {
        private unsafe AstGeomBoundBlock2d* m_pNative;

        /// <summary>
        /// Both branches call ReleaseNative, so explicit disposal and the finalizer path release
        /// the same way. Dispose() then suppresses finalization, which stops the finalizer from
        /// running the release a second time.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                ReleaseNative();
            }
            else
            {
                ReleaseNative();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        public BoundBlock2d Set(Point2d ptBase, Vector2d vDir1, Vector2d vDir2)
        {
            unsafe
            {
                // GC.KeepAlive keeps this wrapper from being collected and finalized while the
                // native side is still using its pointer. Returning this allows chains such as
                // bb.Set(a, b).Swell(d).
                Module1.rw(m_pNative, ptBase.Native, vDir1.Native, vDir2.Native); GC.KeepAlive(this); return this;
            }
        }

        public BoundBlock2d Set(Point2d ptPoint1, Point2d ptPoint2)
        {
            unsafe
            {
                Module1.rw(m_pNative, ptPoint1.Native, ptPoint2.Native); GC.KeepAlive(this); return this;
            }
        }

        public BoundBlock2d Extend(Point2d ptToPoint)
        {
            unsafe
            {
                Module1.rv(m_pNative, ptToPoint.Native); GC.KeepAlive(this); return this;
            }
        }

        public BoundBlock2d Swell(double dDistance)
        {
            unsafe
            {
                Module1.ru(m_pNative, dDistance); GC.KeepAlive(this); return this;
            }
        }

        public bool Contains(Point2d ptToCheck)
        {
            unsafe
            {
                bool ret_val = Module1.rt(m_pNative, ptToCheck.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsDisjoint(BoundBlock2d bbOther)
        {
            unsafe
            {
                // The other block's pointer is read directly, so a null bbOther throws
                // NullReferenceException before any native call.
                var pOther_val = bbOther.m_pNative; bool ret_val = Module1.rs(m_pNative, pOther_val);
                GC.KeepAlive(this); return ret_val;
            }
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        public unsafe AstGeomBoundBlock2d* Native
        {
            get { return m_pNative; }
            set
            {
                // The setter passes both the current pointer and the incoming one to Module1.sc;
                // this code never reassigns m_pNative.
                Module1.sc(m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
