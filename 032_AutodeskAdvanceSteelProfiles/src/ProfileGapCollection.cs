/*
 * Wraps one native gap collection in unmanaged memory. Each constructor allocates the block and
 * builds it in place from one, two or five gap values. LimitTo, GetGap and Mode forward to the
 * native object, casting modes between the nested eGapMode and the native one, and Dispose hands
 * the block to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileGapCollection : IDisposable
    {
        unsafe AstProfGapCollection* m_pNative;

        public unsafe ProfileGapCollection(double dGeneral, double dFace)
        {
            AstProfGapCollection* pThis = (AstProfGapCollection*)Marshal.AllocHGlobal(sizeof(AstProfGapCollection));
            *pThis = new AstProfGapCollection(dGeneral, dFace);
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        public unsafe ProfileGapCollection(double dGeneral, double dFace, double dFlOut, double dFlIn, double dWeb)
        {
            AstProfGapCollection* pThis = (AstProfGapCollection*)Marshal.AllocHGlobal(sizeof(AstProfGapCollection));
            *pThis = new AstProfGapCollection(dGeneral, dFace, dFlOut, dFlIn, dWeb);
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        public unsafe ProfileGapCollection(double dGeneral)
        {
            AstProfGapCollection* pThis = (AstProfGapCollection*)Marshal.AllocHGlobal(sizeof(AstProfGapCollection));
            *pThis = new AstProfGapCollection(dGeneral);
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Forwards both limits to the native LimitTo, which decides how the stored gaps change.
        /// </summary>
        public unsafe void LimitTo(double dFlIn, double dWeb)
        {
            m_pNative->LimitTo(dFlIn, dWeb);
            GC.KeepAlive(this);
        }

        public unsafe double GetGap()
        {
            // The parameterless overload asks for the kGeneral gap, so GetGap() equals
            // GetGap(eGapMode.kGeneral).
            double result = m_pNative->GetGap(AstProfGapCollection.eGapMode.kGeneral);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe double GetGap(ProfileGapCollection.eGapMode mode)
        {
            // The cast keeps the integer value, so kFace reaches native code as 10.
            double result = m_pNative->GetGap((AstProfGapCollection.eGapMode)mode);
            GC.KeepAlive(this);
            return result;
        }

        public unsafe ProfileGapCollection.eGapMode Mode
        {
            get {
                AstProfGapCollection.eGapMode result = m_pNative->Mode;
                GC.KeepAlive(this);
                return (ProfileGapCollection.eGapMode)result;
            }
        }

        public unsafe AstProfGapCollection* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Values are not contiguous: kFlangeIn = 4 is followed by kFace = 10 and kEqual = 11, the
        /// next two take 12 and 13, and then come kUnequal = 21 and kUnequalAndFace = 22. They must
        /// keep matching the native enum for the casts above.
        /// </summary>
        public enum eGapMode : int
        {
            kNone = 0,
            kGeneral,
            kFlangeOut,
            kWeb,
            kFlangeIn = 4,
            kFace = 10,
            kEqual = 11,
            kEqualButFace,
            kEqualButFaceAside,
            kUnequal = 21,
            kUnequalAndFace = 22,
        }
    }
}
