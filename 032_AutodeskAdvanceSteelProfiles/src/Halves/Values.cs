/*
 * Gives each profile value wrapper a ReleaseNative that frees the unmanaged block behind m_pNative
 * with Marshal.FreeHGlobal and then clears the pointer. The calc and static value wrappers also
 * read and write their values as doubles at fixed slots of that block. Only ProfileName checks for
 * null and calls Destroy on its native object before freeing. The other wrappers free without a
 * check. A repeated call after the pointer is cleared passes zero, which FreeHGlobal ignores.
 */
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Profiles
{
    // The other halves of the profile value wrappers: each frees the native block it owns.

    public partial class ProfileName
    {
        private unsafe void ReleaseNative()
        {
            if (m_pNative != null)
            {
                // Destroy runs first so the native object can tear down its contents while its
                // memory still exists. Freeing first would leave Destroy working on released
                // memory.
                m_pNative->Destroy();
                Marshal.FreeHGlobal((System.IntPtr)m_pNative);
                m_pNative = null;
            }
        }
    }

    public partial class ProfileGapCollection
    {
        private unsafe void ReleaseNative()
        {
            Marshal.FreeHGlobal((System.IntPtr)m_pNative);
            m_pNative = null;
        }
    }

    public partial class ProfileSectionValues
    {
        private unsafe void ReleaseNative()
        {
            Marshal.FreeHGlobal((System.IntPtr)m_pNative);
            m_pNative = null;
        }
    }

    public partial class ProfileDSTVValues
    {
        private unsafe void ReleaseNative()
        {
            Marshal.FreeHGlobal((System.IntPtr)m_pNative);
            m_pNative = null;
        }
    }

    /// <summary>The calc values by their place in the native block.</summary>
    public partial class ProfileCalcValues
    {
        /// <summary>
        /// Each property reads or writes one double at a fixed index, with no bounds check. For
        /// example, Iy sits at byte offset 8 (index 1 × 8 bytes) and Avz at offset 48. The block
        /// must therefore hold at least seven doubles. Setters write straight into native memory.
        /// </summary>
        public unsafe double A { get { return ((double*)m_pNative)[0]; } set { ((double*)m_pNative)[0] = value; } }
        public unsafe double Iy { get { return ((double*)m_pNative)[1]; } set { ((double*)m_pNative)[1] = value; } }
        public unsafe double Wy { get { return ((double*)m_pNative)[2]; } set { ((double*)m_pNative)[2] = value; } }
        public unsafe double Wypl { get { return ((double*)m_pNative)[3]; } set { ((double*)m_pNative)[3] = value; } }
        public unsafe double Wzpl { get { return ((double*)m_pNative)[4]; } set { ((double*)m_pNative)[4] = value; } }
        public unsafe double Avy { get { return ((double*)m_pNative)[5]; } set { ((double*)m_pNative)[5] = value; } }
        public unsafe double Avz { get { return ((double*)m_pNative)[6]; } set { ((double*)m_pNative)[6] = value; } }

        private unsafe void ReleaseNative()
        {
            Marshal.FreeHGlobal((System.IntPtr)m_pNative);
            m_pNative = null;
        }
    }

    /// <summary>The static values by their place in the native block.</summary>
    public partial class ProfileStaticValues
    {
        /// <summary>
        /// Five slots, A to Ez at indexes 0 to 4, so Ez is at byte offset 32. This A is a slot of
        /// this block, separate from ProfileCalcValues.A.
        /// </summary>
        public unsafe double A { get { return ((double*)m_pNative)[0]; } set { ((double*)m_pNative)[0] = value; } }
        public unsafe double G { get { return ((double*)m_pNative)[1]; } set { ((double*)m_pNative)[1] = value; } }
        public unsafe double U { get { return ((double*)m_pNative)[2]; } set { ((double*)m_pNative)[2] = value; } }
        public unsafe double Ey { get { return ((double*)m_pNative)[3]; } set { ((double*)m_pNative)[3] = value; } }
        public unsafe double Ez { get { return ((double*)m_pNative)[4]; } set { ((double*)m_pNative)[4] = value; } }

        private unsafe void ReleaseNative()
        {
            Marshal.FreeHGlobal((System.IntPtr)m_pNative);
            m_pNative = null;
        }
    }
}
