using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

using Autodesk.AdvanceSteel.ExternalDb;
using Autodesk.AdvanceSteel.CADAccess;
using SCGeom = Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Profiles;

using Autodesk.Revit.DB;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
  // Incremental changes in a model
  // Contains descriptions of created/erased/changed objects as well as their data
  internal class SteelModelChangesIncrement : IDisposable
  {
    /// <summary>
    /// Format version written as the first two bytes. The reader accepts any version up to this
    /// one: profiles are read only for versions above 5, and version 7 carries a trailing 16-byte
    /// field that is skipped.
    /// </summary>
    static ushort nsVersion = (ushort)8; // changed identification of profiles. Profile names are used instead of uid.

    HashSet<Guid> _changedItems = null;
    HashSet<Guid> _newItems = null;
    HashSet<Guid> _erasedItems = null;
    /// <summary>
    /// Keys are object uids. Values may also cover dependencies pulled in by ResolveChanges, not
    /// only ids in the three sets.
    /// </summary>
    Dictionary<Guid, FilerObjectSaveDescriptor> _objectsData = null; // descriptors of created and/or changed objects

    // descriptors of new and/or changed profiles. profile names used as unique identifiers.
    // (important to call SteelModelManager.ResolveChanges() or SteelAttDocument.GetWorksharingData() 
    // before and before calling SteelModelManager.ApplyIncrement()
    // so that this field is properly filled)
    Dictionary<string, ProfileType> _profilesData = null; 
    bool disposedValue = false;

    Guid _incrementId = Guid.Empty;

    internal Guid Id { get { return _incrementId;} }
    internal HashSet<Guid> ChangedItems { get { return _changedItems; } }
    internal HashSet<Guid> NewItems { get { return _newItems; } }
    internal HashSet<Guid> ErasedItems { get { return _erasedItems; } }

    internal SteelModelChangesIncrement()
    {
      _incrementId = Guid.NewGuid();
      _changedItems = new HashSet<Guid>(); 
      _newItems = new HashSet<Guid>();
      _erasedItems = new HashSet<Guid>();
      _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
      _profilesData = new Dictionary<string, ProfileType>();
    }

    /// <summary>
    /// Guid.Empty is removed after copying, so a caller may pass unresolved ids without adding an
    /// empty entry.
    /// </summary>
    internal SteelModelChangesIncrement(IEnumerable<Guid> newIds)
    {
      _incrementId = Guid.NewGuid();
      _changedItems = new HashSet<Guid>();
      _newItems = new HashSet<Guid>(newIds);
      _erasedItems = new HashSet<Guid>();
      _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
      _profilesData = new Dictionary<string, ProfileType>();
      _newItems.Remove(Guid.Empty);
    }

    /// <summary>
    /// Keeps the same increment id. Only the collections are new; the descriptor and profile
    /// instances are shared with other, so disposing either increment disposes them for both.
    /// </summary>
    internal SteelModelChangesIncrement(SteelModelChangesIncrement other)
    {
      if (null != other)
      {
        _incrementId = other._incrementId;
        _changedItems = new HashSet<Guid>(other._changedItems);
        _newItems = new HashSet<Guid>(other._newItems);
        _erasedItems = new HashSet<Guid>(other._erasedItems);
        _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>(other._objectsData);
        _profilesData = new Dictionary<string, ProfileType>(other._profilesData);
      }
      else
      {
        _incrementId = Guid.NewGuid();
        _changedItems = new HashSet<Guid>();
        _newItems = new HashSet<Guid>();
        _erasedItems = new HashSet<Guid>();
        _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
        _profilesData = new Dictionary<string, ProfileType>();
      }
    }

    /// <summary>
    /// Normalize is called on the caller's object, so emc is modified. Object and profile data stay
    /// empty until ResolveChanges runs.
    /// </summary>
    internal SteelModelChangesIncrement(SteelModelChanges emc)
    {
      _incrementId = Guid.NewGuid();

      // normalize the struct first
      emc.Normalize();

      // get the sets
      _changedItems = new HashSet<Guid>(emc.ChangedItems.Values);
      _newItems = new HashSet<Guid>(emc.NewItems.Values);
      _erasedItems = new HashSet<Guid>(emc.ErasedItems.Values);

      _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
      _profilesData = new Dictionary<string, ProfileType>();
    }

    internal SteelModelChangesIncrement(byte[] buff)
    {
      SetFromBinaryData(buff);
    }

    // this is updated version to combine increments
    // it negates changes and keeps only the aggregated change of state
    // to prevent errors from being passed to the revit channel level.
    internal void AddChanges(SteelModelChangesIncrement moreChanges)
    {
      // add erased items for tracking my own erasures. If they were just created in this increment
      // we remove them from the 'new' and from 'changed' collections.
      foreach (Guid g in moreChanges._erasedItems)
      {
        // Erasures are handled before changes and before new items are merged, so an id created
        // and erased within the combined span cancels out entirely. Example: this has new {A} and
        // changed {B}, and moreChanges erases A and B; the result has no new or changed items and
        // erased {B}.
        if (!_newItems.Remove(g))
        {
          _changedItems.Remove(g);
          _erasedItems.Add(g);
        }
      }
      foreach (Guid g in moreChanges._changedItems)
      {
        // An item that is still new here stays only in the new set, because its new descriptor
        // already carries the change.
        if (!_newItems.Contains(g))
        {
          if (_erasedItems.Contains(g))
            SCAssert.Assert(false, "Logic error - object modified after being erased");
          else
            _changedItems.Add(g);
        }
      }

      // now add new items
      _newItems.UnionWith(moreChanges._newItems);

      // Later data wins for the same key. GetObjectData keeps the first profile it sees instead.
      foreach (KeyValuePair<string, ProfileType> descr in moreChanges._profilesData)
      {
        _profilesData[descr.Key] = descr.Value;
      }
      foreach (KeyValuePair<Guid, FilerObjectSaveDescriptor> descr in moreChanges._objectsData)
      {
        _objectsData[descr.Key] = descr.Value;
      }
    }
    internal void AddChanges(SteelModelChanges moreChanges)
    {
      AddChanges(new SteelModelChangesIncrement(moreChanges));
    }

    /// <summary>
    /// Covers everything except the serialized profile bytes, which GetBinaryData adds. The last
    /// Int32 is the profile count. Example: one erased id, two new ids and no object data give 2 +
    /// 16 + 12 + 16 + 32 + 4 + 4 = 86 bytes.
    /// </summary>
    internal virtual int GetNumBytes()
    {
      int avail = 0;
      avail += sizeof(UInt16); // version always 2 bytes
      avail += 16; // increment uid, 16 bytes
      avail += sizeof(Int32)*3; // collections sizes
      avail += _erasedItems.Count * 16;
      avail += _changedItems.Count * 16;
      avail += _newItems.Count * 16;
      avail += sizeof(Int32); // objects data size
      foreach (var descr in _objectsData.Values)
      {
        avail += descr.GetNumBytes();
      }
      avail += sizeof(Int32);
      return avail;
    }
    internal bool AnyChanges()
    {
      return _erasedItems.Count > 0 || _changedItems.Count > 0 || _newItems.Count > 0;
    }
    /// <summary>
    /// Returns null when there are no changes. SetFromBinaryData turns null into an empty increment
    /// with a fresh id, so that id is not preserved on a round trip.
    /// </summary>
    internal virtual byte[] GetBinaryData()
    {
      byte[] buffout = null;
      if (AnyChanges())
      {
        int avail = GetNumBytes();

        // pre-serialize profiles
        // We have to precalc size first
        MemoryStream precalcPrMs = new MemoryStream();
        foreach (ProfileType prType in _profilesData.Values)
        {
          prType.SaveTo(precalcPrMs);
        }
        // GetBuffer may return a buffer longer than what was written, so only Position bytes are
        // copied later.
        var buffProf = precalcPrMs.GetBuffer();
        long profSize = precalcPrMs.Position;
        SCAssert.Assert(profSize < Int32.MaxValue, "Writing too much data");
        avail += (int)profSize;

        // Alloc the buffer
        buffout = new byte[avail];
        // The stream wraps a fixed-size array and cannot grow, so GetNumBytes must match exactly
        // what each SaveTo writes. Any extra byte makes Write throw.
        MemoryStream ms = new MemoryStream(buffout, true);

        // Write format version
        ms.Write(BitConverter.GetBytes(nsVersion), 0, sizeof(UInt16));

        // Write increment uid
        var byte_array = _incrementId.ToByteArray();
        ms.Write(byte_array, 0, 16);

        // Write erased items
        ms.Write(BitConverter.GetBytes((Int32)(_erasedItems.Count)), 0, sizeof(Int32));
        foreach (Guid g in _erasedItems)
        {
          byte_array = g.ToByteArray();
          ms.Write(byte_array, 0, 16);
        }

        // Write changed items
        ms.Write(BitConverter.GetBytes((Int32)(_changedItems.Count)), 0, sizeof(Int32));
        foreach (Guid g in _changedItems)
        {
          byte_array = g.ToByteArray();
          ms.Write(byte_array, 0, 16);
        }

        // Write added items
        ms.Write(BitConverter.GetBytes((Int32)(_newItems.Count)), 0, sizeof(Int32));
        foreach (Guid g in _newItems)
        {
          byte_array = g.ToByteArray();
          ms.Write(byte_array, 0, 16);
        }

        // Write objects data
        ms.Write(BitConverter.GetBytes((Int32)(_objectsData.Count)), 0, sizeof(Int32));
        foreach (var descr in _objectsData.Values)
        {
          descr.SaveTo(ms);
        }

        // Write profiles
        ms.Write(BitConverter.GetBytes((Int32)(_profilesData.Count)), 0, sizeof(Int32));
        ms.Write(buffProf, 0, (int)profSize);
      }
      return buffout;
    }
    internal void SetFromBinaryData(byte[] buff)
    {
      _changedItems = new HashSet<Guid>();
      _newItems = new HashSet<Guid>();
      _erasedItems = new HashSet<Guid>();
      _profilesData = new Dictionary<string, ProfileType>();

      if (null != buff)
      {
        // currpos is kept in step with ms. Descriptors and profiles report the bytes they
        // consumed, and ms.Position is reset from currpos before the profiles are read.
        int currpos = 0;

        // Check version
        UInt16 version = BitConverter.ToUInt16(buff, currpos);
        currpos += sizeof(UInt16);
        SCAssert.Assert(version <= nsVersion, "Bad model increment version");
        byte[] grec = new byte[16];
        Array.Copy(buff, currpos, grec, 0, 16);
        currpos += 16;
        _incrementId = new Guid(grec);

        // Read erased items
        Int32 erasedItemsNum = BitConverter.ToInt32(buff, currpos);
        currpos += sizeof(Int32);
        for (int i = 0; i < erasedItemsNum; i++)
        {
          Array.Copy(buff, currpos, grec, 0, 16);
          currpos += 16;
          _erasedItems.Add(new Guid(grec));
        }

        // Read changed items
        Int32 changedItemsNum = BitConverter.ToInt32(buff, currpos);
        currpos += sizeof(Int32);
        for (int i = 0; i < changedItemsNum; i++)
        {
          Array.Copy(buff, currpos, grec, 0, 16);
          currpos += 16;
          _changedItems.Add(new Guid(grec));
        }

        // Read added items
        Int32 addedItemsNum = BitConverter.ToInt32(buff, currpos);
        currpos += sizeof(Int32);
        for (int i = 0; i < addedItemsNum; i++)
        {
          Array.Copy(buff, currpos, grec, 0, 16);
          currpos += 16;
          _newItems.Add(new Guid(grec));
        }

        // Read objects data
        Int32 objectsDataNum = BitConverter.ToInt32(buff, currpos);
        currpos += sizeof(Int32);
        MemoryStream ms = new MemoryStream(buff, false);
        ms.Position = currpos;
        // Add throws if two descriptors carry the same Id.
        _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>(objectsDataNum);
        for (int i = 0; i < objectsDataNum; i++)
        {
          FilerObjectSaveDescriptor newDescr = new FilerObjectSaveDescriptor();
          int usedBytes = 0;
          bool bok = newDescr.LoadFrom(ms, ref usedBytes);
          SCAssert.Assert(bok, "Error reading filer object data");
          currpos += usedBytes;
          _objectsData.Add(newDescr.Id, newDescr);
        }

        if (version > 5)
        {
          // Read profiles
          Int32 profilesNum = BitConverter.ToInt32(buff, currpos);
          currpos += sizeof(Int32);
          ms.Position = currpos;
          for (int i = 0; i < profilesNum; i++)
          {
            int usedBytes = 0;
            ProfileType profile = ProfileType.LoadFrom(ms, out usedBytes);
            currpos += usedBytes;
            if (null != profile)
              _profilesData.Add(profile.InternalName, profile);
            else
              SCAssert.Assert(false, "Error building AS (dynamic) profile");
          }
        }

        // Not present in later versions
        if (version < 8 && version > 6)
        {
          // Unique id
          if (buff.Length > currpos && buff.Length - currpos > 15)
            currpos += 16;
        }

        // The whole buffer must be consumed. Leftover or missing bytes mean the layout and the
        // version disagree.
        SCAssert.Assert(buff.Length == currpos, "Error reading increment");
      }
      else
      {
        _incrementId = Guid.NewGuid();
        _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
      }
    }

    /// <summary>
    /// Rebuilds object data from the current model. Changed items are resolved first, and they must
    /// not pull in dependencies. Dependencies found for new items are then added to the new set, so
    /// they are created on the receiving side.
    /// </summary>
    internal void ResolveChanges(Document doc, bool bAutoResolveDependencies = false)
    {
      _objectsData = new Dictionary<Guid, FilerObjectSaveDescriptor>();
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      if (null != att)
      {
        using (new FabricationReadOnlyTransaction(doc))
        {
          RvtExtLink rel = att.RevitLink;
          if (null != rel)
          {
            HashSet<Guid> dependencies = null;
            if (bAutoResolveDependencies)
            {
              dependencies = new HashSet<Guid>();
            }
            foreach (Guid g in _changedItems)
            {
              // NOTE - we can get 'null' result here if the item has been erased recently in this session
              GetObjectData(g, rel, dependencies);
            }
            // Checking if _objectsData is not inflated with wrong expectations
            SCAssert.Assert(_changedItems.Count == _objectsData.Count, "Changed items were not properly resolved");
            // Checking if expected dependencies are resolved: check if any remaining dependencies are needed
            if (null != dependencies)
            {
              SCAssert.Assert(dependencies.Count == 0, "Dependencies acquired for changed objects could lead to problems");
            }
            foreach (Guid g in _newItems)
            {
              GetObjectData(g, rel, dependencies);
            }
            // We now have collected any dependencies for new objects
            if (null != dependencies)
            {
              // NOTE: we are mixing here changed and new items. Hopefully this is OK
              _newItems.UnionWith(dependencies);
            }

            // Dependencies are already counted in _objectsData, so this equality holds only after
            // they were merged into _newItems.
            SCAssert.Assert(_newItems.Count + _changedItems.Count == _objectsData.Count, "New items were not properly resolved");
          }
          else
            SCAssert.Assert(false, "Cannot get rvt id - we may fail to sync this change later");
        }
      }
    }

    /// <summary>
    /// Items that are already listed or already have data are skipped, which keeps one descriptor
    /// per uid and stops the connection/passive-object recursion from looping.
    /// </summary>
    void GetRuleParameterSetData(RuleParameterSet rps, RvtExtLink rel, HashSet<Guid> dependencies)
    {
      Guid rpsid = rps.GetUniqueId();

      // add, if needed. For brand new objects as well as for changed objects we really don't need it
      if (!_newItems.Contains(rpsid) && !_changedItems.Contains(rpsid) && !_objectsData.ContainsKey(rpsid))
      {
        SCAssert.Assert(Guid.Empty != rpsid, "Rule parameter set has bad uid");
        SCAssert.Assert(false == _erasedItems.Contains(rpsid), "Object depends on deleted rule parameter set");

        // Requires a non-null dependencies set. Callers reach this only when dependency collection
        // is on.
        FilerObjectSaveDescriptor descr = new FilerObjectSaveDescriptor(rps, rel.ExtUidDictionary);
        _objectsData[rpsid] = descr;

        // Add for future write
        dependencies.Add(rpsid);
      }
    }
    void GetConstructionRuleData(ConstructionRule cr, RvtExtLink rel, HashSet<Guid> dependencies)
    {
      // cr can be null!!!
      if (null != cr)
      {
        Guid crid = cr.GetUniqueId();

        // add, if needed. For brand new objects as well as for changed objects we really don't need it
        if (!_newItems.Contains(crid) && !_changedItems.Contains(crid) && !_objectsData.ContainsKey(crid))
        {
          SCAssert.Assert(Guid.Empty != crid, "Construction rule has bad uid");
          SCAssert.Assert(false == _erasedItems.Contains(crid), "Object depends on deleted construction rule");
          FilerObjectSaveDescriptor descr = new FilerObjectSaveDescriptor(cr, rel.ExtUidDictionary);
          SCAssert.Assert(descr.Id != Guid.Empty, "Incorrect object data acquired for work-sharing");
          _objectsData[crid] = descr;

          // Add for future write
          dependencies.Add(crid);
        }
      }
    }
    void GetPassConObjData(PassiveConstructionObject pco, RvtExtLink rel, HashSet<Guid> dependencies)
    {
      Guid pcoid = pco.GetUniqueId();

      // add, if needed. For brand new objects as well as for changed objects we really don't need it
      if (!_newItems.Contains(pcoid) && !_changedItems.Contains(pcoid) && !_objectsData.ContainsKey(pcoid))
      {
        SCAssert.Assert(Guid.Empty != pcoid, "Pass conn obj has bad uid");
        SCAssert.Assert(false == _erasedItems.Contains(pcoid), "Object depends on deleted passive construction object");
        FilerObjectSaveDescriptor descr = new FilerObjectSaveDescriptor(pco, rel.ExtUidDictionary);
        _objectsData[pcoid] = descr;

        // Add for future write
        dependencies.Add(pcoid);

        // pass conn objects also store a rule and a small parameter set in them
        GetRuleParameterSetData(pco.ParameterSet, rel, dependencies);
        GetConstructionRuleData(pco.Rule, rel, dependencies);
      }
    }
    void GetConnectionData(Connection conn, RvtExtLink rel, HashSet<Guid> dependencies)
    {
      Guid pcoid = conn.GetUniqueId();

      // add, if needed. For brand new objects as well as for changed objects we really don't need it
      if (!_newItems.Contains(pcoid) && !_changedItems.Contains(pcoid) && !_objectsData.ContainsKey(pcoid))
      {
        SCAssert.Assert(Guid.Empty != pcoid, "Rule parameter set has bad uid");
        SCAssert.Assert(false == _erasedItems.Contains(pcoid), "Object depends on deleted connection");
        FilerObjectSaveDescriptor descr = new FilerObjectSaveDescriptor(conn, rel.ExtUidDictionary);
        _objectsData[pcoid] = descr;

        // Add for future write
        dependencies.Add(pcoid);

        // connections also drive passive construction objects
        for (int i = 0, iCount = conn.NumberOfDrivenConObj; i < iCount; ++i)
        {
          PassiveConstructionObject pco = conn.GetDrivenConObj(i);
          if (null != pco)
          {
            GetPassConObjData(pco, rel, dependencies);
          }
        }
      }
    }
    /// <summary>
    /// dependencies is null unless auto-resolve was requested, in which case only the object itself
    /// and its dynamic profile are collected.
    /// </summary>
    void GetObjectData(Guid uid, RvtExtLink rel, HashSet<Guid> dependencies)
    {
      // NOTE - we can get 'null' result if the item has been erased recently in this session
      String sHandle = rel.GetExtHandle(uid);
      if (!String.IsNullOrWhiteSpace(sHandle))
      {
        // NOTE - we can get 'null' result if the item has been erased recently in this session
        FilerObject fo = FilerObject.GetFilerObjectByHandle(sHandle);
        if (null != fo)
        {
          FilerObjectSaveDescriptor descr = new FilerObjectSaveDescriptor(fo, rel.ExtUidDictionary);
          _objectsData[uid] = descr;

          if (fo is Beam)
          {
            Beam bm = (Beam)fo;
            ProfileType prType = bm.GetProfType();
            if (prType.IsDynamic)
            {
              // use internal name for identification. When somebody changes a dynamic profile in one session
              // it will create a brand new dynamic profile with new unique id. However it will also create 
              // a profile with the same name as modified. To identify modified profile we will use its name instead of uid.
              String sIntName = prType.InternalName;
              // Dynamic profiles are keyed by name because a modified dynamic profile gets a new
              // uid but keeps its name.
              if (!_profilesData.ContainsKey(sIntName))
                _profilesData.Add(sIntName, prType);
            }
          }
          // collect dependent objects as well
          if (null != dependencies && fo is ConstructionElement)
          {
            ConstructionElement ce = (ConstructionElement)fo;
            if (ce is PassiveConstructionObject)
            {
              PassiveConstructionObject pco = (PassiveConstructionObject)ce;
              // first - ensure that we collect rules and results as well
              GetRuleParameterSetData(pco.ParameterSet, rel, dependencies);
              GetConstructionRuleData(pco.Rule, rel, dependencies);
            }
            else if (ce is AtomicElement)
            {
              AtomicElement ae = (AtomicElement)ce;
              Connection conn = ae.GetConnection();
              if (null != conn)
              {
                GetConnectionData(conn, rel, dependencies);
              }
            }
          }
        }
      }
      else
      {
        SCAssert.Assert(false, "Work-sharing: object data is missing");
      }
    }

    /// <summary>
    /// The order is fixed. Profiles are registered before any beam that references them, erasures
    /// run before creation, and new objects are added before changed ones are updated.
    /// </summary>
    void ApplyImpl(UidDictionary asDict)
    {
      bool bWriteObj = false;

      // First - write profiles.
      foreach (ProfileType prt in _profilesData.Values)
      {
        ProfilesManager.RegisterDynamic(prt);
      }

      // Erase objects first
      foreach (Guid g in _erasedItems)
      {
        String sHandle = asDict.GetHandle(g);
        if (!String.IsNullOrWhiteSpace(sHandle))
        {
          FilerObject fo = FilerObject.GetFilerObjectByHandle(sHandle);
          if (null != fo)
          {
            // The flag is restored after the delete so that later erasures on the same object
            // behave as before.
            bool orig = fo.SkipEraseEnvironment;
            
            // NOTE - not desired for Steel Connections at least
            fo.SkipEraseEnvironment = true;
            fo.DelFromDb();
            fo.SkipEraseEnvironment = orig;

            // Only erasures set this flag, so SetDirty is called only when something was deleted
            // here.
            bWriteObj = true;
          }
        }
        else
          SCAssert.Assert(false, "Failed to erase needed object");
      }

      using (ASModelProxy proxyModel = new ASModelProxy(asDict))
      {
        // We need to apply new items first and then changed ones in that order
        if (_newItems.Count > 0)
        {
          if (null != this._objectsData)
          {
            // The capacity is an upper bound; the list holds only the new ids that have data.
            List<FilerObjectSaveDescriptor> forNew = new List<FilerObjectSaveDescriptor>(_objectsData.Count);
            foreach (Guid g in _newItems)
            {
              FilerObjectSaveDescriptor descr;
              if (_objectsData.TryGetValue(g, out descr))
              {
                forNew.Add(descr);
              }
              else
                SCAssert.Assert(false, "Cannot add new object - object data is missing");
            }
            proxyModel.AddNewObjects(forNew);
          }
        }
        if (_changedItems.Count > 0)
        {
          if (null != this._objectsData)
          {
            List<FilerObjectSaveDescriptor> forMod = new List<FilerObjectSaveDescriptor>(_objectsData.Count);
            foreach (Guid g in _changedItems)
            {
              FilerObjectSaveDescriptor descr;
              if (_objectsData.TryGetValue(g, out descr))
              {
                forMod.Add(descr);
              }
              else
                SCAssert.Assert(false, "Cannot apply change - object data is missing");
            }

            proxyModel.UpdateObjects(forMod);
          }
        }
      }

      if (bWriteObj)
      {
        asDict.SetDirty();
      }
    }

    internal bool ApplyTo(SteelAttDocument attachments)
    {
      bool bstatus = true;
      
      if (!this.AnyChanges())
      {
        return bstatus;
      }

      if (null != attachments && null != attachments.Db)
      {
        // Getting a dictionary for persistent ids
        UidDictionary asDict = attachments.Db.getUidDictionary();
        if (null != asDict)
        {
          // Updating AS model
          // We need to determine if some modif operation is already active
          bool bwriteTransactionInvoked = FabricationOnlyTransaction.IsWriteTransactionStarted(attachments.RvtDoc);
          // If a write transaction is already open, changes are applied inside it and committing
          // is left to its owner. Otherwise a low-level access is opened and committed here.
          if (bwriteTransactionInvoked)
          {
            ApplyImpl(asDict);
          }
          else
          {
            using (DocumentAccess da = SteelModelManager.Instance.GetASLowLevelModelAccess(attachments, false, false))
            {
              ApplyImpl(asDict);

              // NOTE - we do need to commit here
              da.Commit();
            }
          }
        }
      }
      // bstatus is returned unchanged from its initial value.
      return bstatus;
    }

    // returns set of changed elements
    // NOTE: erased items are not handled here
    public HashSet<ElementId> GetElementsToRedraw(Document doc)
    {
      if (!this.AnyChanges())
      {
        return null;
      }
      SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
      if (null == att)
      {
        return null;
      }
      HashSet<ElementId> retIds = new HashSet<ElementId>();
      if (null != _changedItems && _changedItems.Count > 0)
      {
        foreach (Guid g in _changedItems)
        {
          ElementId eid = att.RevitLink.GetRevitId(g);
          if (eid != ElementId.InvalidElementId)
          {
            retIds.Add(eid);
          }
        }
      }
      return retIds;
    }

    public HashSet<Guid> GetChangedItemsGuids()
    {
      if (!this.AnyChanges())
      {
        return null;
      }
      // The live set is returned, not a copy, so changes to it alter this increment.
      return _changedItems;
    }

    protected virtual void Dispose(bool disposing)
    {
      if (!disposedValue)
      {
        if (disposing)
        {
          // The owned descriptors and profiles are disposed only on explicit Dispose. From the
          // finalizer only the references are dropped.
          if (null != _objectsData)
          {
            foreach (FilerObjectSaveDescriptor descr in _objectsData.Values)
            {
              descr.Dispose();
            }
          }
          if (null != _profilesData)
          {
            foreach (ProfileType prfType in _profilesData.Values)
            {
              prfType.Dispose();
            }
          }
        }
        _objectsData = null;
        _profilesData = null;
        _changedItems = null;
        _newItems = null;
        _erasedItems = null;
        disposedValue = true;
      }
    }
    ~SteelModelChangesIncrement()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(false);
    }
    public void Dispose()
    {
      // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
  }
}
