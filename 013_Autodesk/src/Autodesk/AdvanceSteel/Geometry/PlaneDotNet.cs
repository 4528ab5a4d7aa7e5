/*
 * Wraps a native plane pointer and forwards construction (from coefficients, points or vectors),
 * distance and relation queries, and transformation to Module1 calls. The Set overloads and
 * TransformBy return this for chaining. The relation predicates take an explicit Tol. Origin wraps
 * the returned native point in a new Point3d. Explicit disposal goes through Destroy, the
 * finalizer path calls ReleaseNative, and every native call is followed by GC.KeepAlive.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class Plane : IDisposable
    {
        private unsafe AstGeomPlane* m_pNative;

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Destroy();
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

        public double GetSignedDistanceTo(Point3d ptTo)
        {
            unsafe
            {
                double ret_val = Module1.abv(m_pNative, ptTo.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        /// <summary>
        /// Writes a, b, c and d in that order through four separate pointers that Module1 returns
        /// for this plane, rather than through a single call.
        /// </summary>
        public Plane Set(double a, double b, double c, double d)
        {
            unsafe
            {
                *Module1.abt(m_pNative) = a; *Module1.abs(m_pNative) = b; *Module1.abr(m_pNative) = c; *Module1.abq(m_pNative) = d; GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// The three Set overloads that take points or vectors all call Module1.abu. The C#
        /// argument types choose the native overload, so (Point3d, Vector3d, Vector3d) and
        /// (Point3d, Point3d, Point3d) reach different native code.
        /// </summary>
        public Plane Set(Point3d ptOrigin, Vector3d vAxisU, Vector3d vAxisV)
        {
            unsafe
            {
                Module1.abu(m_pNative, ptOrigin.Native, vAxisU.Native, vAxisV.Native); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// The arguments are forwarded in the order ptU, ptOrigin, ptV, exactly as received.
        /// </summary>
        public Plane Set(Point3d ptU, Point3d ptOrigin, Point3d ptV)
        {
            unsafe
            {
                Module1.abu(m_pNative, ptU.Native, ptOrigin.Native, ptV.Native); GC.KeepAlive(this); return this;
            }
        }

        public Plane Set(Point3d ptOrigin, Vector3d vNormal)
        {
            unsafe
            {
                Module1.abu(m_pNative, ptOrigin.Native, vNormal.Native); GC.KeepAlive(this); return this;
            }
        }

        /// <summary>
        /// DistanceTo and GetSignedDistanceTo use different native calls, abl and abv respectively.
        /// </summary>
        public double DistanceTo(Point3d point)
        {
            unsafe
            {
                double ret_val = Module1.abl(m_pNative, point.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        /// <summary>
        /// Both IsOn overloads call Module1.abi, with the line or point argument type selecting the
        /// native overload.
        /// </summary>
        public bool IsOn(Line3d line, Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.abi(m_pNative, line.Native, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsOn(Point3d pt, Tol tol)
        {
            unsafe
            {
                bool ret_val = Module1.abi(m_pNative, pt.Native, tol.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsEqualTo(Plane plane, Tol tol)
        {
            unsafe
            {
                // The other plane's pointer is read directly, so a null plane throws
                // NullReferenceException before the native call. IsParallel and IsCoplanarTo
                // behave the same way.
                var pOther_val = plane.m_pNative; bool ret_val = Module1.abf(m_pNative, pOther_val, tol.Native);
                GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsParallel(Plane plane, Tol tol)
        {
            unsafe
            {
                var pOther_val = plane.m_pNative; bool ret_val = Module1.abh(m_pNative, pOther_val, tol.Native);
                GC.KeepAlive(this); return ret_val;
            }
        }

        public bool IsCoplanarTo(Plane other, Tol tol)
        {
            unsafe
            {
                var pOtherPlane_val = other.m_pNative; bool ret_val = Module1.abg(m_pNative, pOtherPlane_val, tol.Native);
                GC.KeepAlive(this); return ret_val;
            }
        }

        /// <summary>
        /// Changes this plane in place and returns it. Only matrix's native pointer is used.
        /// </summary>
        public Plane TransformBy(Matrix3d matrix)
        {
            unsafe
            {
                Module1.abe(m_pNative, matrix.Native); GC.KeepAlive(this); return this;
            }
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        public unsafe AstGeomPlane* Native
        {
            get { return m_pNative; }
            set
            {
                // Module1.uo receives both the current pointer and value; managed code leaves
                // m_pNative as it was.
                Module1.uo(m_pNative, value); GC.KeepAlive(this);
            }
        }

        public Point3d Origin
        {
            get
            {
                unsafe
                {
                    // Each read of Origin builds a new Point3d from the returned pointer.
                    var retPtr_val = Module1.abw(m_pNative); GC.KeepAlive(this); return new Point3d(retPtr_val);
                }
            }
        }
    }
}
