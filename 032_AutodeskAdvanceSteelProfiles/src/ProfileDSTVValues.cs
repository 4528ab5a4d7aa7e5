/*
 * Holds one AstProfTypeDSTVValues in unmanaged memory and exposes its fields as read-only doubles
 * plus a profile kind. The constructor allocates the block with Marshal.AllocHGlobal and
 * default-constructs it, so until other code writes through Native the getters return whatever
 * that default leaves. Each getter reads one field through m_pNative, and Dispose hands the block
 * to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileDSTVValues : IDisposable
    {
        /// <summary>
        /// Set once in the constructor and not reassigned in this file; every property and Native
        /// go through it.
        /// </summary>
        unsafe AstProfTypeDSTVValues* m_pNative;

        public unsafe ProfileDSTVValues()
        {
            AstProfTypeDSTVValues* pThis = (AstProfTypeDSTVValues*)Marshal.AllocHGlobal(sizeof(AstProfTypeDSTVValues));
            *pThis = new AstProfTypeDSTVValues();
            m_pNative = pThis;
            // Keeps this object reachable until the pointer has been stored in m_pNative.
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Height1 through Height3 map to native fields H1, H2 and H3. Most managed names here
        /// differ from the field names they read, so trace a value to the native side by the field
        /// name, not the property name.
        /// </summary>
        public unsafe double Height1
        {
            get {
                // Each getter in this class copies its field into a local first and only then
                // calls GC.KeepAlive(this), so the wrapper stays reachable until the read through
                // m_pNative has finished; returning m_pNative->H1 directly would lose that
                // ordering.
                double result = m_pNative->H1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Height2
        {
            get {
                double result = m_pNative->H2;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Height3
        {
            get {
                double result = m_pNative->H3;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Width1
        {
            get {
                double result = m_pNative->B1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Width2
        {
            get {
                double result = m_pNative->B2;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Width3
        {
            get {
                double result = m_pNative->B3;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// SectionThickness reads TS, while Thickness1 and ThicknessG read T1 and TG. No property
        /// in this file has a setter, so changes come only through the Native pointer.
        /// </summary>
        public unsafe double SectionThickness
        {
            get {
                double result = m_pNative->TS;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Thickness1
        {
            get {
                double result = m_pNative->T1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double ThicknessG
        {
            get {
                double result = m_pNative->TG;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double CenterOffset
        {
            get {
                double result = m_pNative->C;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Radius1
        {
            get {
                double result = m_pNative->R1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Radius2
        {
            get {
                double result = m_pNative->R2;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Radius3
        {
            get {
                double result = m_pNative->R3;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double KDistance
        {
            get {
                double result = m_pNative->K;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Flange1
        {
            get {
                double result = m_pNative->F1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Flange2
        {
            get {
                double result = m_pNative->F2;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double Flange3
        {
            get {
                double result = m_pNative->F3;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// ALPHA_S and ALPHA_G keep the native field names as they stand, unlike the renamed
        /// properties around them.
        /// </summary>
        public unsafe double ALPHA_S
        {
            get {
                double result = m_pNative->ALPHA_S;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double ALPHA_G
        {
            get {
                double result = m_pNative->ALPHA_G;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double EccentricityY
        {
            get {
                double result = m_pNative->EY;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double EccentricityZ
        {
            get {
                double result = m_pNative->EZ;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// SectionArea, ShearModulus and GravityHeight read A, G and GH. Like the other getters,
        /// they do no unit or range check and return the stored double as is.
        /// </summary>
        public unsafe double SectionArea
        {
            get {
                double result = m_pNative->A;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double ShearModulus
        {
            get {
                double result = m_pNative->G;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double GravityHeight
        {
            get {
                double result = m_pNative->GH;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double ParameterU
        {
            get {
                double result = m_pNative->U;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double SectionModulus1
        {
            get {
                double result = m_pNative->W1;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double SectionModulus2
        {
            get {
                double result = m_pNative->W2;
                GC.KeepAlive(this);
                return result;
            }
        }

        public unsafe double SectionModulus3
        {
            get {
                double result = m_pNative->W3;
                GC.KeepAlive(this);
                return result;
            }
        }

        /// <summary>
        /// Converts the native eDSTVType to the nested managed enum by integer value, so both enums
        /// must list the same kinds with the same numbers. A native value with no managed member
        /// comes back as a bare number.
        /// </summary>
        public unsafe ProfileDSTVValues.eDSTVType DSTVType
        {
            get {
                AstProfTypeDSTVValues.eDSTVType result = m_pNative->DSTVType;
                GC.KeepAlive(this);
                return (ProfileDSTVValues.eDSTVType)result;
            }
        }

        /// <summary>
        /// Lends out the owned pointer; callers must not free it, since Dispose passes it to
        /// ReleaseNative.
        /// </summary>
        public unsafe AstProfTypeDSTVValues* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Calls ReleaseNative whether disposing is true or false.
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            // Called after the release so the runtime does not also finalize an object whose
            // native block has already gone to ReleaseNative.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After kUndefined = -1, values follow declaration order from kI = 0, so kCEx is 19.
        /// Inserting a member shifts every later value and breaks the integer cast in DSTVType.
        /// </summary>
        public enum eDSTVType : int
        {
            kUndefined = -1,
            kI,
            kL,
            kU,
            kB,
            kRU,
            kRO,
            kM,
            kC,
            kT,
            kZ,
            kKA,
            kKF,
            kKQ,
            kCCS,
            kPL1,
            kPL2,
            kSO,
            kCSE,
            kUNF,
            kCEx,
        }
    }
}
