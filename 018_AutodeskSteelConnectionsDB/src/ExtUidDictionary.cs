/*
 * Keeps a two-way map between Advance Steel object unique ids and their string handles for one
 * Revit document. It covers construction elements and the features of atomic elements. Both maps
 * are filled lazily: every lookup and Count first calls EnsureUpToDate, which rebuilds everything
 * from RvtDoc while the dirty flag is set. SetDirty and Clear mark the maps stale. RegisterItem
 * and RemoveItem edit both maps in step between rebuilds. RvtDoc must be set before the first
 * lookup, because the rebuild reads from it.
 */
using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
    internal class ExtObjectId
    {
        internal string ModelId { get; set; }
        internal Guid ExtId { get; set; }
    }

    internal class ExtUidDictionary
    {
        internal Document RvtDoc { get; set; }

        /// <summary>
        /// The two maps are kept as inverses of each other, and every add or remove touches both so
        /// uid and handle lookups agree.
        /// </summary>
        private Dictionary<Guid, string> _uIds2Handles = new Dictionary<Guid, string>();
        private Dictionary<string, Guid> _handles2uids = new Dictionary<string, Guid>();

        /// <summary>
        /// Starts true, so the first lookup triggers a full rebuild.
        /// </summary>
        private bool _bDirty = true;

        internal ExtUidDictionary()
        {
        }

        internal string GetHandle(Guid extUid)
        {
            string sHandle = null; // better failure

            EnsureUpToDate();
            if (!_uIds2Handles.TryGetValue(extUid, out sHandle))
            {
                // An unknown uid yields an empty string, not null.
                sHandle = "";
            }

            return sHandle;
        }

        internal Guid GetUid(string strHandle)
        {
            EnsureUpToDate();
            Guid uGuid;
            // For a missing handle TryGetValue leaves uGuid at its default, so Guid.Empty is
            // returned.
            _handles2uids.TryGetValue(strHandle, out uGuid);

            return uGuid;
        }

        /// <summary>
        /// Adding by construction element means also having sub-entities for SCStructConnDBase storage.
        /// </summary>
        /// <param name="ce"></param>
        internal void RegisterItem(ConstructionElement ce)
        {
            if (null == (FilerObject)ce)
            {
                SCAssert.Assert(false, "Why try to register invalid object?", null, "Steel Connections", "");
                return;
            }
            string strHandle = ((FilerObject)ce).Handle;
            Guid guid = ((FilerObject)ce).GetUniqueId();
            SCAssert.Assert(Guid.Empty != guid, "AS object has bad unique Id - how did this happen?");

            string strHandleExisting;
            // A uid already present is left unchanged and nothing throws; the assert fires only if
            // its stored handle differs.
            if (_uIds2Handles.TryGetValue(guid, out strHandleExisting))
            {
                SCAssert.Assert(strHandle == strHandleExisting, "Trying to add same uid with a different handle");
                return;
            }
            // The handle must be new as well: Dictionary.Add throws on a duplicate key, and by
            // then the uid entry has already been added.
            _uIds2Handles.Add(guid, strHandle);
            _handles2uids.Add(strHandle, guid);
        }

        internal void RemoveItem(Guid uid)
        {
            string strHandle;
            // An unknown uid is ignored.
            if (_uIds2Handles.TryGetValue(uid, out strHandle))
            {
                _uIds2Handles.Remove(uid);
                _handles2uids.Remove(strHandle);
            }
        }

        internal void EnsureUpToDate()
        {
            if (_bDirty)
            {
                RebuildDictionary();
            }
        }

        internal int Count()
        {
            int nCount = 0;
            EnsureUpToDate();
            nCount = _uIds2Handles.Count;
            return nCount;
        }

        internal void SetDirty()
        {
            _bDirty = true;
        }

        internal void Clear()
        {
            _uIds2Handles.Clear();
            _handles2uids.Clear();

            // Marking dirty here means the next lookup refills the maps from the document instead
            // of seeing them empty.
            _bDirty = true;
        }

        private void RebuildDictionary()
        {
            // Clear sets the flag that is reset only at the end, so if the rebuild throws partway,
            // the next lookup rebuilds again. Items registered by hand while dirty are discarded
            // here and re-read from the document.
            Clear();
            using (new FabricationReadOnlyTransaction(RvtDoc))
            {
                ObjectId[] asElemsIds = ElementSelection.GetAllRelevantASElements(RvtDoc);

                foreach (ObjectId asElemId in asElemsIds)
                {
                    FilerObject fo = DatabaseManager.Open(asElemId);
                    ConstructionElement ce = fo as ConstructionElement;
                    if (null != ce)
                    {
                        string strHandle = ((FilerObject)ce).Handle;
                        Guid uid = ((FilerObject)ce).GetUniqueId();
                        _uIds2Handles.Add(uid, strHandle);
                        _handles2uids.Add(strHandle, uid);

                        // Features of atomic elements get their own entries, so their handles and
                        // uids resolve too.
                        AtomicElement ae = fo as AtomicElement;
                        if (null != ae)
                        {
                            IEnumerable<ObjectId> coll = ae.GetFeatures();
                            if (null != coll)
                            {
                                foreach (ObjectId featId in coll)
                                {
                                    FeatureObject feat = DatabaseManager.Open(featId) as FeatureObject;
                                    if (null != feat)
                                    {
                                        string strFeatHandle = ((FilerObject)feat).Handle;
                                        Guid featUid = ((FilerObject)feat).GetUniqueId();
                                        _uIds2Handles.Add(featUid, strFeatHandle);
                                        _handles2uids.Add(strFeatHandle, featUid);
                                    }
                                    else
                                    {
                                        SCAssert.Assert(false, "Why can't we get this feat?", null, "Steel Connections", "");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Objects that are not construction elements are only asserted and
                        // skipped, so they never enter the maps.
                        SCAssert.Assert(false, "What kind of object did we get here. It is not handled well", null, "Steel Connections", "");
                    }
                }
            }

            _bDirty = false;
        }
    }
}
