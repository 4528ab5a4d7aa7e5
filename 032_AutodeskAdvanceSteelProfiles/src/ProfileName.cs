/*
 * Owns one native profile name in unmanaged memory, created empty, from a native pointer or from
 * another wrapper. Two names are compared by content through CompareName.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    public partial class ProfileName : IDisposable
    {
        unsafe AstProfName* m_pNative;

        public unsafe ProfileName(AstProfName* ntvProfName)
        {
            AstProfName* pThis = (AstProfName*)Marshal.AllocHGlobal(sizeof(AstProfName));
            *pThis = new AstProfName(ntvProfName);
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        public unsafe ProfileName(ProfileName source)
        {
            AstProfName* pThis = (AstProfName*)Marshal.AllocHGlobal(sizeof(AstProfName));
            *pThis = new AstProfName(source.m_pNative);
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        public unsafe ProfileName()
        {
            AstProfName* pThis = (AstProfName*)Marshal.AllocHGlobal(sizeof(AstProfName));
            *pThis = new AstProfName();
            m_pNative = pThis;
            GC.KeepAlive(this);
        }

        private void DisposeNative()
        {
            ReleaseNative();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(ProfileName profNameThis, ProfileName profNameOther)
        {
            // Casting to object compares references without recursing into this operator. Two
            // nulls are equal, and one null against a name is not.
            if ((object)profNameThis == null || (object)profNameOther == null)
                return ReferenceEquals(profNameThis, profNameOther);
            AstProfName* otherNative = profNameOther.m_pNative;
            // A nonzero CompareName result counts as equal.
            bool result = profNameThis.m_pNative->CompareName(otherNative) != 0;
            return result;
        }

        public static bool operator !=(ProfileName profNameThis, ProfileName profNameOther)
        {
            // Defined through ==, so its null rules and the CompareName test apply here too.
            return !(profNameThis == profNameOther);
        }

        public unsafe AstProfName* Native
        {
            get {
                return m_pNative;
            }
            set {
                // Assignment replaces the contents of the existing native name through ReplaceBy;
                // m_pNative keeps pointing at the same block.
                m_pNative->ReplaceBy(value);
                GC.KeepAlive(this);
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
    }
}
