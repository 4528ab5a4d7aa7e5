/*
 * Owns one AstProfCalcVal in unmanaged memory. The constructor allocates it with
 * Marshal.AllocHGlobal and default-constructs it in place, Native lends the pointer out, and
 * Dispose passes it to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileCalcValues : IDisposable
    {
        unsafe AstProfCalcVal* m_pNative;

        public unsafe ProfileCalcValues()
        {
            AstProfCalcVal* pThis = (AstProfCalcVal*)Marshal.AllocHGlobal(sizeof(AstProfCalcVal));
            *pThis = new AstProfCalcVal();
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Reads and writes the first eight bytes of the native struct as a double, whichever field
        /// the struct lays out there.
        /// </summary>
        public unsafe double PrimaryValue
        {
            get {
                return *(double*)m_pNative;
            }
            set {
                *(double*)m_pNative = value;
            }
        }

        public unsafe AstProfCalcVal* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Takes the same path whether disposing is true or false.
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
