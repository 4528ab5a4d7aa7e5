/*
 * Owns one AstProfSectVal in unmanaged memory, allocated with Marshal.AllocHGlobal and
 * default-constructed in the constructor. PrimaryValue reads and writes its first double, Native
 * lends the pointer out, and Dispose gives it to ReleaseNative.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileSectionValues : IDisposable
    {
        unsafe AstProfSectVal* m_pNative;

        public unsafe ProfileSectionValues()
        {
            AstProfSectVal* pThis = (AstProfSectVal*)Marshal.AllocHGlobal(sizeof(AstProfSectVal));
            *pThis = new AstProfSectVal();
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        /// <summary>
        /// Reinterprets the first eight bytes of AstProfSectVal as a double for both get and set.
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

        public unsafe AstProfSectVal* Native
        {
            get {
                return m_pNative;
            }
        }

        [HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Both values of disposing lead to the same ReleaseNative call.
            ReleaseNative();
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
