using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.SteelConnections.ASRvtFamilyMapping;

namespace Autodesk.SteelConnectionsDB
{
	//this class will hold information about each document in SC
	//it will substitute the global variables,allow for better sync on an event basis based on an objects current state and it's neighbors
	//ex. do not allow triggering an upgraders when a synced AS object is copied with revit - which could cause major issues
	//ex. on_steel_cut - when 1 item is cut all of it's neighbors should be synced - but not the entire list of Rvt members selected
  //future functionallity can use this state as well
	internal class SteelModelSyncState
	{
    //several states we hold in order to enhance functionality
    internal static bool DuringOpen
    {
      get { return _bDuringOpen; }
      set { _bDuringOpen = value; }
    }

    internal static bool DuringLinkProjectOpen
    {
      get { return _bDuringLinkProjectOpen; }
      set { _bDuringLinkProjectOpen = value; }
    }

    internal static bool DuringClose
    {
      get { return _bDuringClose; }
      set { _bDuringClose = value; }
    }

    static SteelModelSyncState _stateForDocBeingOpened = null;
    static SteelModelSyncState _stateForLinkedDocBeingOpened = null;

    #region Provide an instance according to doc context

    /// <summary>
    /// One state per open document; entries whose Document is no longer valid can make lookups
    /// throw, which GetState handles by pruning and retrying.
    /// </summary>
    static Dictionary<Document, SteelModelSyncState> _states = new Dictionary<Document, SteelModelSyncState>();
    static bool _bDuringOpen = false;
    static bool _bDuringLinkProjectOpen = false;
    static bool _bDuringClose = false;
    
    public static SteelModelSyncState GetState(Document doc)
    {
      SteelModelSyncState objState = null;

      try
      {
        // A lookup can throw when a stale Document key is compared; on failure the map is rebuilt
        // without invalid keys and the lookup is tried once more.
        _states.TryGetValue(doc, out objState);
      }
      catch (Exception ex)
      {
        SCAssert.Assert(false, ex, "Steel Connections", "");
        RemoveInvalidStatesEntries();
        _states.TryGetValue(doc, out objState);
      }

      return objState;
    }

    /// <summary>
    /// Returns the registered state, or during an open the pending state that DocumentOpened will
    /// later register under the document; never returns null.
    /// </summary>
    internal static SteelModelSyncState Instance(Document doc)
    {
      SteelModelSyncState objState = GetState(doc);

      if (objState == null)
      {
        // if our fields for special loading states are present let's use them
        if (DuringLinkProjectOpen && doc.IsLinked)
        {
          if (_stateForLinkedDocBeingOpened == null)
          {
            _stateForLinkedDocBeingOpened = new SteelModelSyncState();               
          }
          objState = _stateForLinkedDocBeingOpened;
        }

        if (DuringOpen && doc.IsLinked == false)
        {
          if (_stateForDocBeingOpened == null)
          {
            _stateForDocBeingOpened = new SteelModelSyncState();              
          }
          objState = _stateForDocBeingOpened;
        }
        // end load states
      }

      // last check
      if (objState == null)
      {
        // During close a document may already be removed, so a miss is expected there and only
        // asserts otherwise.
        if (!DuringClose)
        {
          SCAssert.Assert(false, "Trying to access non-existing state for document ", null, "Steel Connections", "");
        }
        //at least return a new instance
        objState = new SteelModelSyncState();
      }
      return objState;
    }

    /// <summary>
    /// Linked states go first because their list comes from this document's state; the lookup goes
    /// through Instance, so a document with no state yields a fresh, unregistered one and still
    /// reads its links.
    /// </summary>
    internal static void Remove(Document doc)
    {
      // remove all items related to linked projects (if any)
      SteelModelSyncState objState = Instance(doc);
      if (objState.RvtDoc == null)
      {
        objState = new SteelModelSyncState();
        objState.RvtDoc = doc;
      }
      HashSet<Document> linkedDocs = objState.GetLinkedProjects();
      foreach (Document linkedDoc in linkedDocs)
      {
        _states.Remove(linkedDoc);
      }

      _states.Remove(doc);
    }

    internal static bool HasStateFor(Document doc)
    {
      return _states.ContainsKey(doc);
    }

    /// <summary>
    /// Does nothing when a state already exists, so calling it twice is harmless.
    /// </summary>
    internal static void Add(Document doc)
    {
      SteelModelSyncState objModelState = GetState(doc);

      if (objModelState == null)
      {
        objModelState = new SteelModelSyncState();
        objModelState.RvtDoc = doc;
        _states.Add(doc, objModelState);
      }
    }

    internal static void DocumentOpened(Document doc)
    {
      // check if link project that is open
      if (Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess() && doc.IsLinked)
      {
        if (_stateForLinkedDocBeingOpened != null)
        {      
          _stateForLinkedDocBeingOpened.RvtDoc = doc;
          // Dictionary.Add throws if a state was already added for this document, for example by
          // an earlier Add call.
          _states.Add(doc, _stateForLinkedDocBeingOpened);
        }
        else
        {
          Add(doc);
        }
        // The slot is cleared in both branches so the next open starts with a fresh pending state.
        _stateForLinkedDocBeingOpened = null;
        return;
      }

      // regular model open
      if (_stateForDocBeingOpened!= null)
      {
        _stateForDocBeingOpened.RvtDoc = doc;
        _states.Add(doc, _stateForDocBeingOpened);
      }
      else
      {
        Add(doc);
      }
      _stateForDocBeingOpened = null;
    }

    /// <summary>
    /// If something goes wrong with loading the doc
    /// make sure we clear out the state for high risk states
    /// like _stateForDocBeingOpened - which is used to assign the 
    /// doc_documentopened. if this event is not called for some reason
    /// the state can be corrupt
    /// </summary>
    /// <param name="isLinkedDoc"></param>
    internal static void ResetStateForDocBeingOpened(bool isLinkedDoc)
    {
      if(isLinkedDoc)
      {
        _stateForLinkedDocBeingOpened = null;
      }
      else
      {
        _stateForDocBeingOpened = null;
      }
      return;
    }

    #endregion

    #region provide an instance according to doc

    //objects for copy/paste handling
    private HashSet<string> _delayedObjects = new HashSet<string>();

		/// <summary>
		/// Per-document flags; the static open and close flags above are shared by all documents.
		/// </summary>
		internal bool DisableRvtReactors { get; set; }
		internal bool DuringCopy { get; set; }
    internal bool DuringPaste { get; set; }

    internal bool DuringDragging { get; set; }
    internal bool DuringAddEnts { get; set; }
    internal bool DuringSTC { get; set; }
    internal bool ForceSyncExecution { get; set; }

    private HashSet<Guid> _elementIdsRequiringRefresh = new HashSet<Guid>();
    private HashSet<ElementId> _connIdsRequiringRefresh = new HashSet<ElementId>();

    //store information on all the updated objects between sync cycles - those objects are not the result of a sync operation - and can be modified either by copy/paste @AS or RVT upgraders

    Dictionary<Document, IList<Guid>> _upgraders = new Dictionary<Document, IList<Guid>>();
    private HashSet<string> _updateObjects = new HashSet<string>();

    //these objects are just maps of upgrader guid to action
    internal static Dictionary<Guid, Action<Document>> _mapRvtUpgraderGuid2Upgrader = new Dictionary<Guid, Action<Document>>()
    {
              {Guid.Parse("02EB4DCA-B394-4286-A993-49EA41587136"), DwgUpgraders.UpgradeGraphicsCache_HoleBodiesTags},
              {Guid.Parse("D12D1707-C22A-4D80-98B3-F831E217F1AA"), DwgUpgraders.UpgradeStructuralConnectionType_SaveParams},
              {Guid.Parse("84D4BD40-9958-4BEB-B9AF-DA8AA9340820"), DwgUpgraders.UpgradeGraphicsCache_PlateAddCenterlines},
              { Guid.Parse("EC1F7D61-FA39-477A-ADF4-9C979825E346"), DwgUpgraders.UpgradeASObjectsMaterials_CorrectUnlinkedRvtASMaterials},
    };

    /// <summary>
    /// Returns null for a guid not in the table, so callers must check before invoking.
    /// </summary>
    internal static Action<Document> GetUpgraderMethod(Guid uid)
    {
      Action<Document> upgrader;
      if (_mapRvtUpgraderGuid2Upgrader.TryGetValue(uid, out upgrader))
      {
        return upgrader;
      }
      return null;
    }

	  //objects for model sync states
    private HashSet<Guid> _changesFromAS = new HashSet<Guid>();
    private HashSet<RevitLinkInstance> _linkInstances = new HashSet<RevitLinkInstance>();

    internal FamilyMappingUtils MappingUtils { get; private set; }
    private HashSet<Document> _linkedDocuments;
    private Document RvtDoc { get; set; }

    private SteelModelSyncState()
    {
      DisableRvtReactors = false;
      DuringCopy = false;
      DuringPaste = false;
      DuringAddEnts = false;
      DuringSTC = false;
      ForceSyncExecution = false;

      MappingUtils = new FamilyMappingUtils();
    }

    internal void AddDelayedObject(string handle)
    {
      if(string.IsNullOrEmpty(handle)) return;

      if (!_delayedObjects.Contains(handle))
      {
        _delayedObjects.Add(handle);
      }
    }

    internal IReadOnlyList<string> DelayedObjects
    {
      // Returns a copy, so callers may clear the set while walking the result.
      get { return _delayedObjects.ToList(); }
    }

    internal void ClearDelayedObjects()
    {
      _delayedObjects.Clear();
    }

    /// <summary>
    /// Takes the caller's set itself, so ClearChangesFromAS also empties the caller's set.
    /// </summary>
    internal void SetChangesFromAS(HashSet<Guid> objects)
    {
      _changesFromAS = objects;
    }

	  internal HashSet<Guid> ChangesFromAS
	  {
		  get { return _changesFromAS; }
	  }

    //we clear this after sync has done initial steps
	  internal void ClearChangesFromAS()
	  {
		  _changesFromAS.Clear();
	  }

    internal void AddUpdateObject(string handle)
    {
      if (string.IsNullOrEmpty(handle)) return;

      if (!_updateObjects.Contains(handle))
      {
        _updateObjects.Add(handle);
      }
    }

    internal IReadOnlyList<string> UpdateObjects
    {
      get { return _updateObjects.ToList(); }
    }

    internal void ClearUpdateObjects()
    {
      _updateObjects.Clear();
    }

    internal virtual void AddElementIdRequiringRefresh(Guid uid)
    {
      _elementIdsRequiringRefresh.Add(uid);
    }
    
    /// <summary>
    /// Returns the live set; changes by the caller go straight into this state.
    /// </summary>
    internal virtual HashSet<Guid> GetElementIdsRequiringRefresh()
    {
      return _elementIdsRequiringRefresh;
    }

    internal virtual HashSet<ElementId> GetConnectionIdsRequiringRefresh()
    {
      return _connIdsRequiringRefresh;
    }

    internal void ClearElementsRequiringRefresh()
    {
      _elementIdsRequiringRefresh.Clear();
      _connIdsRequiringRefresh.Clear();
    }

    /// <summary>
    /// Do not register to this alias the other options are too unstable
    /// we must rely solely on the naming of the joint/schema.
    /// This will be applied only during doc being opened
    /// </summary>
    /// <param name="connId"></param>
    /// <returns>if the alias was added or not</returns>
    internal bool AddConnectionIdRequiringRefresh(ElementId connId)
    {
      bool bSuccess = false;
      // Only takes ids while the static DuringOpen flag is set; at any other time the id is
      // dropped and false is returned.
      if (DuringOpen)
      {
        bSuccess = true;
        _connIdsRequiringRefresh.Add(connId);
      }
      return bSuccess;
    }

    internal IList<Guid> GetUpgraders(Document doc)
    {
      IList<Guid> lstAllUpgraders = null;

      if (_upgraders != null)
      {
        try
        {
          // A lookup can throw on a stale Document key, as in GetState; the catch prunes invalid
          // keys and retries.
          if (!_upgraders.TryGetValue(doc, out lstAllUpgraders))
          {
            // A fresh list here is returned without being stored, so adding to it changes nothing
            // in the map.
            lstAllUpgraders = new List<Guid>(); // we want to clean old ones 
          }
        }
        catch (Exception ex)
        {
          SCAssert.Assert(false, ex, "Steel Connections", "");
          RemoveInvalidDocDWGUpgraders();
          // After a failed first lookup this can still leave the list null.
          _upgraders.TryGetValue(doc, out lstAllUpgraders);
        }
      }
      return lstAllUpgraders;
    }

    /// <summary>
    /// This should always work and store the<guid,act> uppgrader for the docs involved
    /// Just In case - clear out an invalid document - and start the list fresh.
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="upgraderGuid"></param>
    internal void AddDwgUpgrader(Document doc, Guid upgraderGuid)
    {
      if(doc == null || !doc.IsValidObject) return;

      if (_upgraders != null)
      {
        IList<Guid> lstAllUpgraders = null;
        try
        {
          if (!_upgraders.TryGetValue(doc, out lstAllUpgraders))
          {
            lstAllUpgraders = new List<Guid>(); // we want to clean old ones 
          }
        }
        catch (Exception ex)
        {
          SCAssert.Assert(false, ex, "Steel Connections", "");
          RemoveInvalidDocDWGUpgraders();
          _upgraders.TryGetValue(doc, out lstAllUpgraders);
        }

        // The list is written back because a new list from the branch above is not yet in the map;
        // duplicates are skipped.
        if (lstAllUpgraders != null && !lstAllUpgraders.Contains(upgraderGuid))
        {
          lstAllUpgraders.Add(upgraderGuid);
          _upgraders[doc] = lstAllUpgraders;
        }
      }
    }

    internal void ClearUpgraders(Document doc)
    {
      _upgraders.Remove(doc);
    }


    /// <summary>
    /// DuringPaste, DuringDragging and DuringAddEnts are not reset here, only in the constructor.
    /// </summary>
    internal void ResetState()
    {
      DisableRvtReactors = false;
      DuringCopy = false;
      DuringSTC = false;
      ForceSyncExecution = false;
    }

    /// <summary>
    /// Builds a new map instead of removing entries during the loop, which would break the
    /// enumeration.
    /// </summary>
    internal static void RemoveInvalidStatesEntries()
    {
      Dictionary<Document, SteelModelSyncState> newStates =
       new Dictionary<Document, SteelModelSyncState>();

      foreach (KeyValuePair<Document, SteelModelSyncState> modelStatePair in _states)
      {
        if (modelStatePair.Key.IsValidObject)
        {
          newStates.Add(modelStatePair.Key, modelStatePair.Value);
        }
      }
      _states = newStates;
    }

    internal void RemoveInvalidDocDWGUpgraders()
    {
      Dictionary<Document, IList<Guid>> newDwgUpgraders =
         new Dictionary<Document, IList<Guid>>();

      foreach (KeyValuePair<Document, IList<Guid>> upgraderPair in _upgraders)
      {
        if (upgraderPair.Key.IsValidObject)
        {
          newDwgUpgraders.Add(upgraderPair.Key, upgraderPair.Value);
        }
      }
      _upgraders = newDwgUpgraders;
    }

    // EDGE CASES ===================================================
    internal HashSet<Document> GetLinkedProjects()
    {
      if (_linkedDocuments != null)
      {
        return _linkedDocuments;
      }

      _linkedDocuments = new HashSet<Document>();

      var doc = RvtDoc;
      // get links
      var linkCollector = new FilteredElementCollector(doc).OfClass(typeof(RevitLinkInstance));
      if (linkCollector == null)
      {
        return _linkedDocuments;
      }
    
      var linkInstances = linkCollector.Cast<RevitLinkInstance>().ToList();

      foreach (var linkInst in linkInstances)
      {
        if (linkInst == null) continue;

        // Unloaded links have no document and are skipped.
        var linkDoc = linkInst.GetLinkDocument();
        if (linkDoc == null) continue;
        _linkedDocuments.Add(linkDoc);
      }

      return _linkedDocuments;
    }

    internal HashSet<RevitLinkInstance> GetRevitLinkInstances()
    {
      return _linkInstances;
    }

    internal void AddRevitLinkInstance(RevitLinkInstance linkInstance)
    {
      // Only a linked document's state keeps link instances, and only instances that point at this
      // same document.
      if (!RvtDoc.IsLinked) return;
      if (linkInstance == null) return;

      if (!RvtDoc.Equals(linkInstance.GetLinkDocument()))
      {
        SCAssert.Assert(false, "Trying to add an invalid link instance for the linked document!");
        return;
      }

      _linkInstances.Add(linkInstance);
    }
    #endregion
  }
}
