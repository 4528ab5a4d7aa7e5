/*
 * Carries Advance Steel fabrication data through a Revit copy and paste, keyed by the cut id. On
 * copy, it keeps the copied elements that have an external handle in the steel link, gathers their
 * Advance Steel objects and related objects, and writes their representation entities to a
 * separate database held in a per-cut data object. On paste, it registers old-to-new element and
 * material ids, inserts that database into the working database while an insertion handler records
 * handle mappings, then remaps external ids and commits. The single shared instance holds the
 * per-cut data and the current cut id, which copy, before-paste and dummy-parent replacement set
 * or read.
 */
using System;
using System.IO.Compression;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.Geometry;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using ObjectId = Autodesk.AutoCAD.DatabaseServices.ObjectId;

namespace Autodesk.SteelConnectionsDB
{
  class CopyPasteManagerEx
  {
    #region Singleton

    /// <summary>
    /// The private constructor and the eagerly created static field mean only this one instance
    /// exists.
    /// </summary>
    private CopyPasteManagerEx() { }
    public static CopyPasteManagerEx Instance { get { return _instance; } }
    private static CopyPasteManagerEx _instance = new CopyPasteManagerEx();
    #endregion

    #region Copy/Paste

    /// <summary>
    /// An empty id returns false without a lookup; otherwise true only while a copy has created
    /// data for this cut and its destruction has not removed it.
    /// </summary>
    public bool HasCutting(Guid cutId)
    {
      bool hasCutting = false;
      if (cutId != Guid.Empty)
        hasCutting = _data.ContainsKey(cutId);
      return hasCutting;
    }

    public void OnCopyElements(Document sourceDoc, ISet<ElementId> arrIdsCopied, Guid cutId)
    {
      SteelAttDocument sppAttach = SteelModelManager.Instance.GetAttachments(sourceDoc);
      if (sppAttach == null)
        return;

      if (arrIdsCopied.Count == 0)
        return;

      // CurrentCutId is overwritten below, so a dummy-parent stage must not be in progress for
      // another cut.
      SCAssert.Assert(!IsReplaceDummyParentsActive(), "Paste stage should be inactive!");
      // Runs pending steel-model tasks, with the flag set to true, before any link lookups below.
      SteelModelManager.Instance.ExecuteAllTasks(sourceDoc, true);
      SteelModelSyncState.Instance(sourceDoc).DuringCopy = true;
      Instance.CurrentCutId = cutId;
      var steelElemsIds = new List<ElementId>();
      // Only ids with a non-blank external handle in the link are kept; for example, if 5 ids are
      // copied and 2 have handles, steelElemsIds gets those 2.
      foreach (var idCopied in arrIdsCopied)
      {
        var steelMap = sppAttach.RevitLink;
        if (steelMap != null)
        {
          var extHandle = steelMap.GetExtHandle(idCopied);
          if (!string.IsNullOrWhiteSpace(extHandle))
          {
            steelElemsIds.Add(idCopied);
          }
        }
      }

      // All material ids of the source document are collected, not only those used by the copied
      // elements.
      var origMatIds = SteelElementProperties.GetAllRevitMaterialsIds(sourceDoc);
      // Without at least one steel element, no data is stored for the cut, so HasCutting stays
      // false and the paste steps do nothing.
      if (steelElemsIds.Count > 0)
      {
        var cpData = Instance.CreateCopyPasteData(cutId);
        Instance.CopyToClipboard(sourceDoc, steelElemsIds, origMatIds, cpData);
      }

      SteelModelSyncState.Instance(sourceDoc).DuringCopy = false;
    }

    /// <summary>
    /// Each new element is looked up; those with steel properties are registered as pasted
    /// elements, Materials as pasted materials, and the rest are ignored. It works on the current
    /// cut's data, so CurrentCutId must already be set.
    /// </summary>
    private void RegisterPastedElems(Document doc, IDictionary<ElementId, ElementId> idsMap)
    {
      foreach (var pair in idsMap)
      {
        //register revit elems
        var elem = doc.GetElement(pair.Value);
        var props = SteelElementProperties.GetSteelElementProperties(elem);
        if (props != null)
        {
          GetCurrentCopyPasteData().RegisterPastedElement(pair.Key, pair.Value);
        }
        else
        {
          //register materials
          if (elem is Material)
            GetCurrentCopyPasteData().RegisterPastedMaterial(pair.Key, pair.Value);
        }
      }
    }

    public bool CanPasteElements(Document targetDoc, Guid cutId)
    {
      if (targetDoc == null)
        return false;

      if (!Instance.HasCutting(cutId))
        return false;

      // The sketch-mode check applies only when a UI proxy is present.
      if (SteelModelManager.Instance.UIProxy != null)
      {
        if (SteelModelManager.Instance.UIProxy.IsInSketchMode(targetDoc))
          return false;
      }

      return true;
    }

    /// <summary>
    /// When the target has no steel attachments, it first tries to add fabrication data.
    /// DuringPaste and the current cut are set only if attachments exist afterwards, and
    /// OnPasteElements clears DuringPaste again.
    /// </summary>
    public void BeforePasteElements(Document targetDoc, Guid cutId)
    {
      if (!CanPasteElements(targetDoc, cutId))
        return;

      SteelAttDocument targetSteelData = SteelModelManager.Instance.GetAttachments(targetDoc);
      if (targetSteelData == null)
      {
        targetSteelData = TryToAddfabricationDataOnPaste(targetDoc, cutId);
      }
      if (targetSteelData != null)
      {
        SteelModelSyncState.Instance(targetDoc).DuringPaste = true;
        Instance.CurrentCutId = cutId;
      }
    }

    public void OnPasteElements(Document targetDoc, Guid cutId, IDictionary<ElementId, ElementId> idsMap)
    {
      if (!CanPasteElements(targetDoc, cutId))
        return;

      SCAssert.Assert(!IsReplaceDummyParentsActive(), "Paste stage should be inactive!");

      SteelAttDocument targetSteelData = SteelModelManager.Instance.GetAttachments(targetDoc);
      if (targetSteelData != null)
      {
        HandlePastedRvtElements(targetDoc, idsMap);
        // Makes the target's own Db the Advance Steel document's current database once the pasted
        // data is in place.
        targetSteelData.ASDoc.CurrentDatabase = targetSteelData.Db;
        SteelModelSyncState.Instance(targetDoc).DuringPaste = false;
      }
    }

    /// <summary>
    /// An empty map is a no-op. The PasteDbUtl is created on the first non-empty call, and its
    /// presence is what makes IsReplaceDummyParentsActive return true.
    /// </summary>
    public void OnReplaceDummyParents(Document targetDoc, ElementId elemId, bool accepted, IDictionary<Guid, Guid> guidMap)
    {
      if (guidMap.Count() == 0)
        return;

      if (GetCurrentCopyPasteData().PasteUtil == null)
      {
        GetCurrentCopyPasteData().PasteUtil = new SteelConnectionsDB.PasteDbUtl();
      }
      GetCurrentCopyPasteData().PasteUtil.OnReplaceDummyParents(targetDoc, elemId, accepted, guidMap);
    }

    /// <summary>
    /// Runs only while a PasteUtil exists for the current cut; the pending tasks are run with sync
    /// set to false before the data finishes the stage.
    /// </summary>
    public void AfterReplaceDummyParents(Document targetDoc)
    {
      if (!IsReplaceDummyParentsActive())
        return;

      CopyPasteDataEx cpData = GetCurrentCopyPasteData();
      if (cpData == null)
        return;

      bool syncDatabase = false;
      SteelModelManager.Instance.ExecuteAllTasks(targetDoc, syncDatabase);

      cpData.AfterReplaceDummyParents(targetDoc);
    }

    /// <summary>
    /// The current cut id is cleared only when it is this cut's id, so later stages stop resolving
    /// to the removed data.
    /// </summary>
    public void OnCutWillBeDestroyed(Guid cutId)
    {
      CopyPasteDataEx cpData = null;
      if (_data.TryGetValue(cutId, out cpData))
      {
        cpData.OnRemoveCutting();
        _data.Remove(cutId);
        if (CurrentCutId == cutId)
          CurrentCutId = Guid.Empty;
      }
    }

    CopyPasteDataEx CreateCopyPasteData(Guid cutId)
    {
      var cData = new CopyPasteDataEx();
      _data[cutId] = cData; //store the data
      return cData;
    }

    /// <summary>
    /// It returns early when CopyDb is null, which happens when the copy wrote no database.
    /// Elements are registered before the database is inserted, and any exception is asserted
    /// rather than rethrown.
    /// </summary>
    public void HandlePastedRvtElements(Document targetDoc, IDictionary<ElementId, ElementId> idsMap)
    {
      CopyPasteDataEx cData = GetCurrentCopyPasteData();
      if (cData == null)
      {
        SCAssert.Assert(false, "No CopyPasteData object");
        return; // this means that the OnCut() was not triggered ; this can be due to an copy only to a clip (ctrl-c) instead ctrl-x
      }

      if (cData.CopyDb == null)
        return;

      try
      {
        //first the elements
        RegisterPastedElems(targetDoc, idsMap);

        //2nd in ASCAD paste the extracted ASCAD link
        PasteFromClipboard(targetDoc, cData);
      }
      catch (System.Exception ex)
      {
        SCAssert.Assert(false, ex);
      }
    }

    /// <summary>
    /// Inside a read-only fabrication transaction, it records each copied element's handle and each
    /// material's unique id, then writes the collected entities from the working database, based at
    /// the origin, into a new database. If Wblock throws, CopyDb keeps its previous value.
    /// </summary>
    public void CopyToClipboard(Document sourceDoc, IList<ElementId> copiedElems, IList<ElementId> rvtMaterials, CopyPasteDataEx cpData)
    {
      if (copiedElems.Count == 0)
        return;

      using (var transGrp = new FabricationReadOnlyTransaction(sourceDoc))
      {
        cpData.InitOrigId2OrigHandle(sourceDoc, copiedElems);
        cpData.InitOrigMatId2OrigUniqueId(sourceDoc, rvtMaterials);
        List<ObjectId> entsIds = GetAcadEntsIds(sourceDoc, copiedElems).ToList();
        ObjectIdCollection idsCol = new ObjectIdCollection();
        foreach (ObjectId entId in entsIds)
        {
          idsCol.Add(entId);
        }
        SteelAttDocument sppAttach = SteelModelManager.Instance.GetAttachments(sourceDoc);
        if (sppAttach != null)
        {
          //Working database with OpenDatabase results in exception of overwriting
          try
          {
            cpData.CopyDb = HostApplicationServices.WorkingDatabase.Wblock(idsCol, Point3d.Origin);
          }
          catch (System.Exception ex)
          {
            SCAssert.Assert(false, ex);
          }
        }
      }
    }

    /// <summary>
    /// The handler is attached only around Insert, so only this insertion feeds handle mappings
    /// into cpData. Because Insert failures are caught, the handler is always detached and the
    /// transaction still gets the uid map, the remap and the commit; the model is purged
    /// afterwards.
    /// </summary>
    public void PasteFromClipboard(Document targetDoc, CopyPasteDataEx cpData)
    {
      SteelModelManager.Instance.ExecuteAllTasks(targetDoc, true);

      SteelAttDocument sAttach = SteelModelManager.Instance.GetAttachments(targetDoc);
      if (sAttach != null)
      {
        using (var fabTrans = new FabricationTransaction(targetDoc, false, "Paste fabrication data", true, false))
        {
          Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase db = sAttach.Db;
          db.ObjectsInserted += AcadEvent_PasteDb_Handler;
          try
          {
            if (cpData.CopyDb != null)
              HostApplicationServices.WorkingDatabase.Insert(Matrix3d.Identity, cpData.CopyDb, true);
          }
          catch (System.Exception ex)
          {
            SCAssert.Assert(false, ex);
          }
          db.ObjectsInserted -= AcadEvent_PasteDb_Handler;
          fabTrans.OldNewObjectsDictionary = cpData.CopyPasteUidsMap;
          cpData.RemapExtObjectIdForPastedElem(targetDoc);
          fabTrans.Commit();
        }
        sAttach.PurgeASModel();
      }
    }

    #endregion

    #region Add Fabrication Data to Revit Document

    /// <summary>
    /// It acts only for a cut with stored data and rereads the attachments after adding fabrication
    /// data. If they are still missing or an exception occurs, finally clears DuringPaste.
    /// </summary>
    SteelAttDocument TryToAddfabricationDataOnPaste(Document TargetDoc, Guid cutId)
    {
      SteelAttDocument targetSteelData = null;
      if (Instance.HasCutting(cutId))
      {
        try
        {
          FabricationDataHelper.AddFabricationData(TargetDoc, null, false, false);
          //check again
          targetSteelData = SteelModelManager.Instance.GetAttachments(TargetDoc);
          SCAssert.Assert(targetSteelData != null, "Cannot add fabrication data!");
          SteelModelSyncState.Instance(TargetDoc).DuringPaste = true;
        }
        catch (System.Exception ex)
        {
          SCAssert.Assert(false, ex);
        }
        finally
        {
          if (targetSteelData == null)
            SteelModelSyncState.Instance(TargetDoc).DuringPaste = false;
        }
      }
      return targetSteelData;
    }

    /// <summary>
    /// Returns representation entity ids in two passes: first one per element's own Advance Steel
    /// object, then one per distinct handle among the objects related to them. Objects whose
    /// representation id is null add nothing.
    /// </summary>
    private ICollection<ObjectId> GetAcadEntsIds(Document doc, ICollection<ElementId> elemIds)
    {
      var arrEntsIds = new List<ObjectId>();

      List<ExtObjectId> extObjIds = new List<ExtObjectId>(); //Collect external object ids
      foreach (ElementId id in elemIds)
      {
        var elem = doc.GetElement(id);
        SCAssert.Assert(elem != null, "Cannot open the Revit element !");
        if (elem != null)
        {
          var extobj = elem.GetExtObjectId(doc);
          SCAssert.Assert(extobj != null, "The external object id is null !");
          if (extobj != null)
          {
            extObjIds.Add(extobj);
          }
        }
      }
      if (extObjIds.Count == 0)
      {
        return arrEntsIds;
      }

      //collect all dependent ids
      var dbgoArr = new List<FilerObject>();
      foreach (var extObjId in extObjIds)
      {
        FilerObject dbObj = SteelModelManager.Instance.GetASObject(doc, extObjId);
        if (dbObj != null)
        {
          List<FilerObject> arrObjs = new List<FilerObject>() { dbObj };
          dbgoArr.AddRange(CloneController.GetRelatedObjects(arrObjs));
        }
      }

      //has all dependents, add it into list
      var dependents = new HashSet<string>();
      foreach (FilerObject obj in dbgoArr)
      {
        dependents.Add(obj.Handle);
      }

      if (extObjIds.Count > 0)
      {
        foreach (var extObjId in extObjIds)
        {
          var dbObj = SteelModelManager.Instance.GetASObject(doc, extObjId);
          SCAssert.Assert(dbObj != null, "Cannot open the AS filer object !");
          if (dbObj != null)
          {
            var reprId = dbObj.GetReprId();
            if (!reprId.IsNull())
            {
              // The representation id is turned into an AutoCAD ObjectId so it can go into the
              // Wblock collection.
              var objId = new ObjectId(reprId.AsOldId());
              arrEntsIds.Add(objId);
            }
          }
        }

        foreach (var depHandle in dependents)
        {
          var dbObj = SteelModelManager.Instance.GetASObject(doc, depHandle);
          SCAssert.Assert(dbObj != null, "Cannot open the AS filer object !");
          if (dbObj != null)
          {
            var reprId = dbObj.GetReprId();
            if (!reprId.IsNull())
            {
              var objId = new ObjectId(reprId.AsOldId());
              arrEntsIds.Add(objId);
            }
          }
        }
      }

      return arrEntsIds;
    }

    /// <summary>
    /// It resolves the current cut's data, so it depends on CurrentCutId having been set by
    /// BeforePasteElements.
    /// </summary>
    static internal void AcadEvent_PasteDb_Handler(object sender, Autodesk.AdvanceSteel.DocumentManagement.IdMappingEventArgs args)
    {
      Instance.GetCurrentCopyPasteData().InitCopyHandle2PasteHandle(args);
    }

    #endregion

    #region Members

    /// <summary>
    /// Set by OnCopyElements and BeforePasteElements, and cleared by OnCutWillBeDestroyed for the
    /// matching cut.
    /// </summary>
    Guid CurrentCutId { get; set; }

    public bool IsReplaceDummyParentsActive()
    {
      if (CurrentCutId == Guid.Empty)
        return false;

      CopyPasteDataEx cpData = null;
      if (!_data.TryGetValue(CurrentCutId, out cpData))
        return false;

      return cpData.PasteUtil != null;
    }

    /// <summary>
    /// When no data is stored for the current cut, it asserts and returns null, so callers must
    /// handle null.
    /// </summary>
    public CopyPasteDataEx GetCurrentCopyPasteData()
    {
      CopyPasteDataEx cpData = null;
      var _ = CurrentCutId;
      if (!_data.TryGetValue(CurrentCutId, out cpData))
        SCAssert.Assert(false, "Current copy/paste data is null !");
      return cpData;
    }

    Dictionary<Guid, CopyPasteDataEx> _data = new Dictionary<Guid, CopyPasteDataEx>(); //CutID - copy/paste data; the key [ID of cut] will be copied on the newly created nodes so when pasting the info will be available

    #endregion
  }

}
