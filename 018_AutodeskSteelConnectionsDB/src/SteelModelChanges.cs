using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.SteelConnectionsDB
{
    /// <summary>
    /// The steel objects appended, modified and erased in one attached model since its changes were
    /// last cleared (ChangesFromExt, FabricationOnlyTransaction, SteelModelChangesIncrement); each
    /// set maps an object's handle to its unique id.
    /// </summary>
    internal class SteelModelChanges
    {
        private readonly Dictionary<string, Guid> _newItems = new Dictionary<string, Guid>();
        private readonly Dictionary<string, Guid> _changedItems = new Dictionary<string, Guid>();
        private readonly Dictionary<string, Guid> _erasedItems = new Dictionary<string, Guid>();

        internal Dictionary<string, Guid> NewItems
        {
            get { return _newItems; }
        }

        internal Dictionary<string, Guid> ChangedItems
        {
            get { return _changedItems; }
        }

        internal Dictionary<string, Guid> ErasedItems
        {
            get { return _erasedItems; }
        }

        internal bool AnyChanges()
        {
            return _newItems.Any() || _changedItems.Any() || _erasedItems.Any();
        }

        /// <summary>
        /// Leaves each object in one set at most: one appended and erased again is dropped, one appended
        /// and then modified stays appended, one modified and then erased stays erased.
        /// </summary>
        internal void Normalize()
        {
            foreach (string handle in _newItems.Keys.Where(h => _erasedItems.ContainsKey(h)).ToList())
            {
                _newItems.Remove(handle);
                _erasedItems.Remove(handle);
                _changedItems.Remove(handle);
            }
            foreach (string handle in _changedItems.Keys.Where(h => _newItems.ContainsKey(h) || _erasedItems.ContainsKey(h)).ToList())
            {
                _changedItems.Remove(handle);
            }
        }

        /// <summary>
        /// Adds the other changes to these; an object in both keeps the other's id.
        /// </summary>
        internal void SetFrom(SteelModelChanges other)
        {
            foreach (var item in other._newItems)
            {
                _newItems[item.Key] = item.Value;
            }
            foreach (var item in other._changedItems)
            {
                _changedItems[item.Key] = item.Value;
            }
            foreach (var item in other._erasedItems)
            {
                _erasedItems[item.Key] = item.Value;
            }
        }

        /// <summary>
        /// The object uid moved from the old handle to the new one: its entries follow it, and an
        /// object not recorded yet counts as modified.
        /// </summary>
        internal void ItemTransferred(string oldHandle, string newHandle, Guid uid)
        {
            bool bRecorded = false;
            foreach (var items in new[] { _newItems, _changedItems, _erasedItems })
            {
                if (items.Remove(oldHandle))
                {
                    items[newHandle] = uid;
                    bRecorded = true;
                }
            }
            if (!bRecorded)
            {
                _changedItems[newHandle] = uid;
            }
        }
    }
}
