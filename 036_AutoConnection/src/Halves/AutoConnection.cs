using System.Collections.Generic;
using Autodesk.AdvanceSteel.AutoConnection;

/// <summary>
/// The other half of 036's Module1: groups of zone results joined.
/// </summary>
internal partial class Module1 {

    /// <summary>
    /// The first group followed by the entries of the second that it does not hold yet (by descriptor and zone);
    /// null entries of the second are left out.
    /// </summary>
    internal static ZoneResult[] JoinGroups(ZoneResult[] gr1, ZoneResult[] gr2)
    {
        List<ZoneResult> joined = new List<ZoneResult>(gr1);
        for (int i = 0; i < gr2.Length; i++)
        {
            if (!(null == gr2[i]) && !GroupContainsZone(joined.ToArray(), gr2[i]))
            {
                joined.Add(gr2[i]);
            }
        }
        return joined.ToArray();
    }
}

namespace Autodesk.AdvanceSteel.AutoConnection
{
	// The other halves of the wrappers: each releases the native object it holds, once.

	public partial class AutoConnection
	{
		private unsafe void nu()
		{
			NativeCore.Release(m_pNative);
			m_pNative = null;
		}
	}

	public partial class AutoConnectionDescriptor
	{
		private unsafe void nv()
		{
			NativeCore.Release(m_pNative);
			m_pNative = null;
		}
	}

	public partial class ConnectionZone
	{
		private unsafe void oo()
		{
			NativeCore.Release(m_pNative);
			m_pNative = null;
		}
	}

	public partial class ZonesGroup
	{
		/// <summary>
		/// A new empty group, with no index (-1).
		/// </summary>
		public unsafe ZonesGroup()
		{
			m_pNative = Module1.NewZonesGroup();
		}

		private unsafe void op()
		{
			NativeCore.Release(m_pNative);
			m_pNative = null;
		}
	}
}
