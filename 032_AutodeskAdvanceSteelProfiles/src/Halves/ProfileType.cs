using System;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    /// <summary>
    /// The other half of ProfileType: each wrapper owns its own native profile (a copy of the one it is made from), and
    /// the dimensions that the profile kinds declare are kept on it by name.
    /// </summary>
    public partial class ProfileType
    {
        public unsafe ProfileType(AstProfType* native)
        {
            m_pNative = Module1.CopyProfType(native);
        }

        /// <summary>A new profile of the kind, with no dimensions set.</summary>
        protected unsafe ProfileType(eProfType type)
        {
            m_pNative = Module1.NewProfType((AstProfType.eProfType)type);
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(ProfileType first, ProfileType second)
        {
            if (ReferenceEquals(first, second))
                return true;
            if (ReferenceEquals(first, null) || ReferenceEquals(second, null))
                return false;
            return Module1.CompareProfType(first.m_pNative, second.m_pNative);
        }

        public override bool Equals(object obj)
        {
            return this == obj as ProfileType;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public unsafe void GetCalcValues(out ProfileCalcValues values)
        {
            values = new ProfileCalcValues();
            Module1.GetProfCalcValues(m_pNative, values.Native);
            GC.KeepAlive(this);
        }

        protected unsafe double GetDimension(string name)
        {
            double result = Module1.GetProfDimension(m_pNative, name);
            GC.KeepAlive(this);
            return result;
        }

        protected unsafe void SetDimension(string name, double value)
        {
            Module1.SetProfDimension(m_pNative, name, value);
            GC.KeepAlive(this);
        }

        private unsafe void ReleaseNative()
        {
            if (m_pNative != null)
            {
                Module1.DeleteProfType(m_pNative);
                m_pNative = null;
            }
        }
    }
}
