/*
 * Wraps a native vertex-information object and exposes its center, normal, radius, error value and
 * type as properties. Set, ReverseNormal, TransformBy and Project modify it. Reads and writes go
 * through Module1 accessors on the owned pointer, and point and vector properties wrap the
 * returned pointer in new managed objects. Explicit disposal calls Destroy, finalization calls
 * ReleaseNative, and every native call is followed by GC.KeepAlive.
 */
using System;

namespace Autodesk.AdvanceSteel.Geometry
{
    public partial class VertexInfo : IDisposable
    {
        private unsafe AstGeomVertexInfo* m_pNative;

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

        /// <summary>
        /// kInvalid and kArc share the values of kNoProcessings (-1) and Arc (0). A value of -1
        /// therefore matches both kNoProcessings and kInvalid, and ToString may report either name.
        /// </summary>
        public enum VertexInfoType
        {
            kNoProcessings = -1,
            Arc = 0,
            // The names part 018 uses for the two.
            kInvalid = kNoProcessings,
            kArc = Arc,
        }

        public VertexInfo Set(Point3d centerPoint, Vector3d normal, double radius, double absError)
        {
            unsafe
            {
                // The fifth native argument is always null, so callers cannot supply it through
                // this wrapper; the four managed arguments are passed in the order given.
                Module1.adw(m_pNative, centerPoint.Native, normal.Native, radius, absError, null); GC.KeepAlive(this); return this;
            }
        }

        public void ReverseNormal()
        {
            unsafe
            {
                Module1.adu(m_pNative); GC.KeepAlive(this);
            }
        }

        /// <summary>
        /// Returns the native int result unchanged; no managed meaning is attached to it here.
        /// Project does the same.
        /// </summary>
        public int TransformBy(Matrix3d matrix)
        {
            unsafe
            {
                int ret_val = Module1.adt(m_pNative, matrix.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        public int Project(Plane plane, Vector3d direction)
        {
            unsafe
            {
                int ret_val = Module1.ads(m_pNative, plane.Native, direction.Native); GC.KeepAlive(this); return ret_val;
            }
        }

        /// <summary>
        /// Each read creates a new VertexInfo through the parameterless constructor. Two reads
        /// return different objects, and each is an IDisposable instance the caller must dispose.
        /// </summary>
        public static VertexInfo kNone
        {
            get { return new VertexInfo(); }
        }

        public double Radius
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.adr(m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
            set
            {
                unsafe
                {
                    Module1.adq(m_pNative, value); GC.KeepAlive(this);
                }
            }
        }

        public double AbsError
        {
            get
            {
                unsafe
                {
                    double ret_val = Module1.adp(m_pNative); GC.KeepAlive(this); return ret_val;
                }
            }
            set
            {
                unsafe
                {
                    Module1.ado(m_pNative, value); GC.KeepAlive(this);
                }
            }
        }

        public Point3d Center
        {
            get
            {
                unsafe
                {
                    var retPtr_val = Module1.adn(m_pNative); GC.KeepAlive(this); return new Point3d(retPtr_val);
                }
            }
            set
            {
                unsafe
                {
                    Module1.adm(m_pNative, value.Native); GC.KeepAlive(this);
                }
            }
        }

        public Vector3d Normal
        {
            get
            {
                unsafe
                {
                    var retPtr_val = Module1.adl(m_pNative); GC.KeepAlive(this); return new Vector3d(retPtr_val);
                }
            }
        }

        public VertexInfoType Type
        {
            get
            {
                unsafe
                {
                    // There is no range check: native values other than -1 and 0 come back as
                    // unnamed VertexInfoType values.
                    var retPtr_val = Module1.adk(m_pNative); GC.KeepAlive(this); return (VertexInfoType)retPtr_val;
                }
            }
        }

        private void Destroy()
        {
            ReleaseNative();
        }

        public unsafe AstGeomVertexInfo* Native
        {
            get { return m_pNative; }
            set
            {
                // Gives Module1.un the existing pointer together with value, without assigning
                // m_pNative here.
                Module1.un(m_pNative, value); GC.KeepAlive(this);
            }
        }
    }
}
