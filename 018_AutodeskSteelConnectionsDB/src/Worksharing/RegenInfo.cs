using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB.Worksharing
{
    /// <summary>
    /// The reasons already applied to one changed item, and the linked items (children) that were
    /// queued because of it, each with its own reasons (RegenClosureVisitor).
    /// </summary>
    internal class RegenInfo
    {
        /// <summary>
        /// Why an item must be regenerated; reasons are combined bitwise.
        /// </summary>
        [Flags]
        internal enum eRegenReason
        {
            kUnset = 0,
            kErased = 1,
            kHardChange = 2,
            kHardFeatureChanged = 4,
            kWeakFeatureChanged = 8,
            kNotify = 16,
            kSupport = 32,
            kAll = kErased | kHardChange | kHardFeatureChanged | kWeakFeatureChanged | kNotify | kSupport
        }

        internal eRegenReason _reason = eRegenReason.kUnset;

        private readonly Dictionary<Guid, eRegenReason> _children = new Dictionary<Guid, eRegenReason>();

        /// <summary>
        /// A child queued again keeps its earlier reasons and gains the new ones.
        /// </summary>
        internal void AddChild(Guid uid, eRegenReason rr)
        {
            eRegenReason rrExisting;
            _children.TryGetValue(uid, out rrExisting);
            _children[uid] = rrExisting | rr;
        }
    }
}
