/*
 * Owns one AstProfStaticsVal in unmanaged memory, allocated and default-constructed in the
 * constructor. PrimaryValue treats its first eight bytes as a double, Native lends the pointer
 * out, and Dispose passes the block to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileStaticValues : IDisposable
    {
        unsafe AstProfStaticsVal* m_pNative;

        public unsafe ProfileStaticValues()
        {
            AstProfStaticsVal* pThis = (AstProfStaticsVal*)Marshal.AllocHGlobal(sizeof(AstProfStaticsVal));
            *pThis = new AstProfStaticsVal();
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Get and set both go straight to the first double of the native struct.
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

        public unsafe AstProfStaticsVal* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Runs ReleaseNative for either value of disposing.
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
