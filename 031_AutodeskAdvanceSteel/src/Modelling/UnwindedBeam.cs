/*
 * Owns a native UnwindedBeam pointer and reads its length, width, thickness, circumference, area,
 * weight and validity through Module1 calls. Each reader copies the pointer into a local, returns
 * 0.0 or false without a native call when the pointer is null, and calls GC.KeepAlive afterward so
 * the wrapper stays reachable for the whole native call. Disposal ends in ReleaseNative on both
 * the disposing and non-disposing paths.
 */
using System.Runtime.InteropServices;

using System;

using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.Modelling
{
    public partial class UnwindedBeam : IDisposable
    {
        /// <summary>
        /// Chains to the four-argument constructor with false as the last argument. The shorter
        /// overloads below pass 0.0 for dUnwindFactor, and the beam-only overload also passes
        /// kExactDetailing for bodyContext.
        /// </summary>
        public unsafe UnwindedBeam(Beam beam, global::Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext bodyContext, double dUnwindFactor)
          : this(beam, bodyContext, dUnwindFactor, false)
        {
        }

        public unsafe UnwindedBeam(Beam beam, global::Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext bodyContext)
          : this(beam, bodyContext, 0.0, false)
        {
        }

        /// <summary>
        /// new UnwindedBeam(b) is therefore the same as this(b, kExactDetailing, 0.0, false).
        /// </summary>
        public unsafe UnwindedBeam(Beam beam)
          : this(beam, global::Autodesk.AdvanceSteel.Modeler.BodyContext.eBodyContext.kExactDetailing, 0.0, false)
        {
        }

        /// <summary>
        /// Adopts the given native pointer without a null check. If it is null, every reader below
        /// returns its 0.0 or false default.
        /// </summary>
        internal unsafe UnwindedBeam(global::ASObjectsAPI.UnwindedBeam* pUnwBeam)
        {
            this.m_pNative = pUnwBeam;
        }

        private unsafe void ReleaseManaged()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Returns Module1's native length, or 0.0 when m_pNative is null, so a null wrapper reads
        /// the same as a zero length.
        /// </summary>
        public unsafe double Length
        {
            get
            {
                global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
                double result = 0.0;
                if (pNative != null)
                {
                    result = Module1.UnwindedBeamLength(pNative);
                }

                // Keeps this wrapper reachable until the native call has returned, so garbage
                // collection cannot reclaim it while pNative is still in use.
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Reads the width natively the same way, returning 0.0 when the pointer is null.
        /// </summary>
        public unsafe double Width
        {
            get
            {
                global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
                double result = 0.0;
                if (pNative != null)
                {
                    result = Module1.UnwindedBeamWidth(pNative);
                }

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Reads the thickness natively, with the same 0.0 default for a null pointer.
        /// </summary>
        public unsafe double Thickness
        {
            get
            {
                global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
                double result = 0.0;
                if (pNative != null)
                {
                    result = Module1.UnwindedBeamThickness(pNative);
                }

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the native circumference, or 0.0 when there is no native object.
        /// </summary>
        public unsafe double GetCircumference()
        {
            global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
            double result = 0.0;
            if (pNative != null)
            {
                result = Module1.UnwindedBeamCircumference(pNative);
            }

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns the native area, or 0.0 when m_pNative is null.
        /// </summary>
        public unsafe double GetArea()
        {
            global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
            double result = 0.0;
            if (pNative != null)
            {
                result = Module1.UnwindedBeamArea(pNative);
            }

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns the native weight. A null pointer gives 0.0, which cannot be told apart from a
        /// weightless result.
        /// </summary>
        public unsafe double GetWeight()
        {
            global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
            double result = 0.0;
            if (pNative != null)
            {
                result = Module1.UnwindedBeamWeight(pNative);
            }

            GC.KeepAlive(this);
            return result;
        }

        /// <summary>
        /// Returns false both when the native side reports an invalid unwinding and when m_pNative
        /// is null. Checking it first does not separate those two cases.
        /// </summary>
        public unsafe bool ValidUnwinding
        {
            // Marshals the getter's bool as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                global::ASObjectsAPI.UnwindedBeam* pNative = this.m_pNative;
                bool result = false;
                if (pNative != null)
                {
                    result = Module1.UnwindedBeamIsValid(pNative);
                }

                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Returns the raw pointer without GC.KeepAlive, so a caller that uses it must keep this
        /// wrapper reachable itself.
        /// </summary>
        public unsafe global::ASObjectsAPI.UnwindedBeam* Native
        {
            get
            {
                return this.m_pNative;
            }
        }

        /// <summary>
        /// Both branches end in ReleaseNative: true reaches it through ReleaseManaged, while false
        /// calls it directly.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
        {
            bool disposing = A_0;
            if (disposing)
            {
                this.ReleaseManaged();
            }
            else
            {
                this.ReleaseNative();
            }
        }

        /// <summary>
        /// Runs Dispose(true), then calls GC.SuppressFinalize so the garbage collector no longer
        /// finalizes this object.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Every reader copies this field into a local before its null check and native call.
        /// </summary>
        private unsafe global::ASObjectsAPI.UnwindedBeam* m_pNative;
    }
}
