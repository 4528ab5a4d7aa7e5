using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Security;
using Autodesk.AdvanceSteel.AutoConnection;

internal partial class Module1 {


    /// <summary>
    /// Marshalled as a one-byte bool for callers on the C++/CLI side.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GroupsInteract(ZoneResult[] gr1, ZoneResult[] gr2)
    {
        bool flag = false;
        ZoneResult zoneResult;
        // Every pair is compared with no early exit, so the result is the same whatever the order;
        // empty groups give false.
        for (int i = 0; i < gr1.Length; i++)
        {
            zoneResult = gr1[i];
            for (int j = 0; j < gr2.Length; j++)
            {
                ZoneResult zoneResult2 = gr2[j];
                // A pair counts only when both entries name the same element (DescIndex) and the
                // same zone, and that zone is the start (kStart) or end (kEnd); other shared zones
                // are ignored.
                if (zoneResult.DescIndex == zoneResult2.DescIndex && zoneResult.ZoneId == zoneResult2.ZoneId && (zoneResult.ZoneId == ZoneResult.eZoneId.kStart || zoneResult.ZoneId == ZoneResult.eZoneId.kEnd))
                {
                    flag = true;
                }
            }
        }
        return flag;
    }


    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool GroupContainsZone(ZoneResult[] gr1, ZoneResult zone)
    {
        bool found = false;
        ZoneResult zoneResult;
        for (int i = 0; i < gr1.Length; i++)
        {
            zoneResult = gr1[i];
            // Null entries in the group are skipped rather than dereferenced.
            if (!(null == zoneResult) && zoneResult.DescIndex == zone.DescIndex && zoneResult.ZoneId == zone.ZoneId)
            {
                found = true;
                break;
            }
        }
        return found;
    }
}
