namespace Autodesk.AdvanceSteel.ApplicabilityRanges
{
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.ConstructionTypes;

    /// <summary>
    /// The other half of RuleApplicabilityConnection, as part 018 calls it: the connection's drivers (its input
    /// objects that are atomic elements) and where on each the connection sits.
    /// </summary>
    public partial class RuleApplicabilityConnection
    {
        public unsafe void GetDriversInfo(out AtomicElement[] drivers, out RuleApplicabilityPropertyId.eLocation[] locations)
        {
            List<long> handles;
            List<RuleApplicabilityPropertyId.eLocation> where;
            Module1.GetDriversInfo(m_pRuleApplicConn, out handles, out where);
            drivers = handles.Select(h => (AtomicElement)FilerObject.GetFilerObject(NativeMethods.OpenObject(h))).ToArray();
            locations = where.ToArray();
            System.GC.KeepAlive(this);
        }
    }
}
