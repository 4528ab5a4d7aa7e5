using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
    /// <summary>
    /// The steel items that a set of replayed changes touches (ChangeInfo_*.ReportChanges), each
    /// with the reasons it must be regenerated, OR-merged when an item is reported more than once.
    /// </summary>
    internal class RegenClosure
    {
        private readonly Dictionary<Guid, RegenInfo.eRegenReason> _changedItems = new Dictionary<Guid, RegenInfo.eRegenReason>();

        internal void AddChangedItems(IEnumerable<Guid> uids, RegenInfo.eRegenReason rr)
        {
            foreach (Guid uid in uids)
            {
                RegenInfo.eRegenReason rrExisting;
                _changedItems.TryGetValue(uid, out rrExisting);
                _changedItems[uid] = rrExisting | rr;
            }
        }
    }
}
