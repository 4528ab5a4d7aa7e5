/*
 * Keeps one shared manager that ties each Revit document to the external steel model attached to
 * it and keeps the two in step. An attachment is created by RegisterExtModel, or rebuilt by
 * LoadAttachedModel from data stored in the document's SteelModelInfo, and is then indexed both by
 * Revit document and by native CAD database pointer. Idling and ExecuteAllTasks drain the
 * attachment's task queue through ExecuteDelayedTask, which pushes each task's steel changes into
 * Revit and reports the result to the Revit-side steel manager's journal. New steel objects become
 * Revit elements in AddNewEnts2Rvt: beams are deferred, joints are collected and created last, and
 * other construction elements become proxy elements. Saving, reloading after synchronization and
 * check-in write full model data and change increments back into SteelModelInfo, and the events
 * let subscribers react to idling, loading and closing.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Autodesk.SteelConnectionsDB.FamilyProfile;
using Autodesk.SteelConnectionsDB.Materials;
using Autodesk.SteelConnectionsDB.Tasks;
using Autodesk.SteelConnectionsDB.Transactions;
using Autodesk.SteelConnectionsDB.Utils;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Document = Autodesk.Revit.DB.Document;
using Transaction = Autodesk.Revit.DB.Transaction;
using Autodesk.AdvanceSteel.Runtime;

namespace Autodesk.SteelConnectionsDB
{
  # region  Manager CLASS

  /**
    Instance of this class is created for each revit model which is connected with an external model.
    */

  internal class SteelModelManager
  {
    #region Getters, events

    /// <summary>
    /// Signature for the Idle event, which Idling raises at the end of every call, whether or not
    /// the document has an attachment or queued tasks.
    /// </summary>
    internal delegate void OnIdle(Document doc);

    /// <summary>
    /// Raised after any task processing in Idling, so subscribers see the model after this pass's
    /// changes.
    /// </summary>
    internal event OnIdle Idle;

    /// <summary>
    /// Signature for the event raised once an attachment has been fully registered in the manager's
    /// maps.
    /// </summary>
    internal delegate void OnAttachmentLoaded(SteelAttDocument sad);

    /// <summary>
    /// Raised by LoadAttachedModel after the attachment is added to both maps, and by
    /// RegisterExtModel only when loading the dwg returned a non-blank model id.
    /// </summary>
    internal event OnAttachmentLoaded AttachmentsLoaded;

    internal delegate void OnAttachmentClosing(SteelAttDocument sad);

    /// <summary>
    /// Raised by CloseAttachedModel before unlinking, so handlers can still reach the attachment
    /// through GetAttachments and its dwg is still open.
    /// </summary>
    internal event OnAttachmentClosing AttachmentsClosing;


    /// <summary>
    /// Eagerly created single instance; the private constructor prevents any other instance, and
    /// static methods reach this state through Instance.
    /// </summary>
    static private SteelModelManager _Instance = new SteelModelManager();

    internal static SteelModelManager Instance { get { return _Instance; } }

    /// <summary>
    /// Shared callback that material lookups use to get a default Revit material id for a steel
    /// object type.
    /// </summary>
    internal SteelModelCallback ExtModelCallback { get { return _modelCallback; } }

    #endregion Getters, events

    #region Data

    #region //===============================================================//
    /// 2.1 NESTED STRUCT := Services
    public static int MainThreadId { get; set; } = -1;


    /// <summary>
    /// Maps the native pointer of an attachment's CAD database (Database.Internal) to its Revit
    /// document. LoadAttachedModel, RelinkExtModel and a successful RegisterExtModel add entries;
    /// UnlinkExtModel removes them. GetAttachments(Database) depends on it.
    /// </summary>
    Dictionary<IntPtr, Autodesk.Revit.DB.Document> _cadDb2RvtDoc = new Dictionary<IntPtr, Document>();
    #endregion


    #region //===============================================================//
    /// 2.2 NESTED STRUCT := Models    
    /// NOTE:     
    ///  NOT OUR RESPONSIBILITY:
    ///   - removal or dispose of stale instances upon memory pressure    
    ///        
    /// W/ SteelModelSyncState (CS/RS/DSDL/DSE)      
    private Dictionary<Document, SteelAttDocument> _attachedModels = new Dictionary<Document, SteelAttDocument>();
    /// 
    private Dictionary<Document, SteelAttDocument> _detachedModels = new Dictionary<Document, SteelAttDocument>();

    /// <summary>
    /// Exposes the live dictionary instance. RemoveInvalidAttachementsEntries replaces the field
    /// with a new dictionary, so a reference obtained earlier no longer tracks later changes.
    /// </summary>
    internal Dictionary<Document, SteelAttDocument> AttachedModels { get { return _attachedModels; } }
    #endregion


    /// <summary>
    /// XData key under which a custom connection stores the element id of its Revit connection type
    /// as four bytes; written by SetTypeInCustomConnection and read by GetTypeFromCustomConnection.
    /// </summary>
    internal static readonly string CustomConnectionSourceTypeKey = "CustomConnectionSourceTypeKey-{1DCB4B92-D8AC-4021-A902-2E1420C83DCE}";

    /// <summary>
    /// Single callback instance shared by every attachment through ExtModelCallback.
    /// </summary>
    SteelModelCallback _modelCallback = new SteelModelCallback();
    /// <summary>
    /// Consulted only in Idling while the delayed-regeneration debug mode is on; Process decides
    /// whether the next task may run on that idle pass, and ResetDebugTimer restarts it.
    /// </summary>
    DelayedTaskExecutionTimer _debugTimer = new DelayedTaskExecutionTimer(5000); // 5 sec

    #endregion Data


    #region Construction

    //==========================================================================
    private SteelModelManager() { }
    #endregion Construction


    #region Public
    //==========================================================================

    //-------------------------------------------------------------------------
    internal IUIProxy UIProxy
    {
      get { return _uiProxy; }
      set { _uiProxy = value; }
    }
    /// <summary>
    /// May stay null; ExecuteDelayedTask calls it with the null-conditional operator, so task error
    /// messages are simply not shown when no proxy is set.
    /// </summary>
    IUIProxy _uiProxy;


    //-------------------------------------------------------------------------
    /// <summary>
    /// O Checks extension data for association with external element
    /// <code>
    ///  NOTE: Use this method as pre-condition check to avoid unnecessary   
    ///  GetASObject call when uid is not valid
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="uid">Uid</param>
    /// <returns>True if associated</returns>
    internal bool ObjectExists(Autodesk.Revit.DB.Document doc, Guid uid)
    {

      // Returns false when the uid is empty, the document has no attachment, or the link holds no
      // handle for the uid.
      bool bSuccess = false;
      // An empty uid is rejected before any dictionary lookup.
      if (Guid.Empty != uid)
      {
        SteelAttDocument attachments = GetAttachments(doc);
        if (null != attachments)
        {
          // The link maps a Revit-side uid to an external handle; a null, empty or whitespace
          // handle counts as no association.
          string asHandle = attachments.RevitLink.GetExtHandle(uid);
          bSuccess = !string.IsNullOrWhiteSpace(asHandle);
        }
      }
      return bSuccess;
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// O Opens associated external element by handle.
    /// <code>
    ///  NOTE: Please do not use the returned object to modify object
    ///  properties. It should only be used to make queries. 
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="asHandle"></param>
    /// <returns>OAccess to external object</returns>
    internal FilerObject GetASObject(Autodesk.Revit.DB.Document doc, string asHandle)
    {
      // Runs the calling-thread check before any model object is touched.
      __ThreadGuardHelper.Instance.CheckCallingThreadId();

      // A null document or a blank handle returns null at once, without taking the lock.
      if (null == doc || string.IsNullOrWhiteSpace(asHandle))
      {
        return null; // default vars
      }
      FilerObject fo = null;
      // Lookups are serialized on the attached-model dictionary; the Guid overload takes the same
      // lock and then calls this method, which is allowed because C# Monitor locks are re-entrant
      // on the same thread.
      lock (_attachedModels)
      {
        // The document must have an attachment, but the handle itself is resolved through the
        // global FilerObject lookup rather than through this attachment's database.
        SteelAttDocument attachments = GetAttachments(doc);
        if (null != attachments)
        {

          try
          {
            fo = FilerObject.GetFilerObjectByHandle(asHandle);
            // When resolution fails, the handle is looked up again in the attachment's database
            // for inspection and an assertion is raised; fo stays null.
            if (null == fo)
            {
              var x = FilerObject.GetFilerObjectByHandle(asHandle);

              ObjectId objId = attachments.Db.getObjectIdFromHandle(asHandle);

              var oid = new Autodesk.AutoCAD.DatabaseServices.ObjectId(objId.AsOldId());
              bool valid = oid.IsValid;

              SCAssert.Assert(false, "Cannot open AS object");
            }
          }
          catch (Exception e)
          {
            // Any exception from the steel API is reported through the assertion helper and the
            // method returns null.
            SCAssert.Assert(false, e);
          }
        }
      }

      return fo;
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// O Opens external as object by UId
    /// <code>
    ///  NOTE: Please do not use the returned object to modify object
    ///  properties. It should only be used to make queries. 
    ///  NOTE: Currently we are fully ignoring DocURI!!!
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="asUid">Uid</param>
    /// <returns></returns>
    internal FilerObject GetASObject(Autodesk.Revit.DB.Document doc, Guid asUid)
    {
      __ThreadGuardHelper.Instance.CheckCallingThreadId();

      // A null document or an empty uid returns null before locking.
      if (null == doc || System.Guid.Empty == asUid)
      {
        return null; // default vars
      }
      FilerObject fo = null;
      lock (_attachedModels)
      {
        SteelAttDocument attachments = Instance.GetAttachments(doc);
        if (null != attachments)
        {
          // Converts the uid to a handle through the Revit link and then delegates to the handle
          // overload, which returns null when the handle is blank.
          string asHandle = attachments.RevitLink.GetExtHandle(asUid);
          fo = GetASObject(doc, asHandle);
        }
      }
      return fo;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// O Opens associated external element by object id.
    /// <code>
    ///  NOTE: Please do not use the returned object to modify object
    ///  properties. It should only be used to make queries. 
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="objIdAS">Handle</param>
    /// <returns>OAccess to external object</returns>
    internal FilerObject GetASObject(Autodesk.Revit.DB.Document doc, ObjectId objIdAS)
    {
      if (null == doc)
      {
        return null;
      }
      // Delegates through the object's handle; the thread check is done in the handle overload,
      // not here.
      return GetASObject(doc, objIdAS.Handle);
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// O Opens associated external element by id with location.
    /// <code>
    ///  NOTE: Please do not use the returned object to modify object
    ///  properties. It should only be used to make queries. 
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="id">Id</param>
    /// <returns>OAccess to external object</returns>
    internal FilerObject GetASObject(Autodesk.Revit.DB.Document doc, ExtObjectId id)
    {
      if (null == doc || null == id)
      {
        return null;
      }
      // The external id is cast to a Guid and resolved through the uid overload.
      return GetASObject(doc, (Guid)id.ExtId);
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// O Get ExtObjectId by rvt element id.
    /// <code>    
    /// </code>
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="rvtId">Id</param>
    /// <returns>ExtObjectId or null</returns>
    internal ExtObjectId GetExtObjectId(Autodesk.Revit.DB.Document doc, ElementId rvtId)
    {
      // Stays null when the document has no attachment or when the attachment's lookup throws; the
      // exception is reported through the assertion helper.
      ExtObjectId extObjId = null;
      SteelAttDocument attachments = GetAttachments(doc);
      if (null != attachments)
      {
        try
        {
          extObjId = attachments.GetExtObjectId(rvtId);
        }
        catch (Exception e)
        {
          SCAssert.Assert(false, e);
        }
      }

      return extObjId;
    }

    /// O Get ext model attachments
    internal SteelAttDocument GetAttachments(Autodesk.Revit.DB.Document doc)
    {
      // A plain dictionary lookup; a missing document yields null.
      SteelAttDocument sad = null;
      try
      {
        // TryGetValue throws on a null key, which lands in the catch below.
        _attachedModels.TryGetValue(doc, out sad);
      }
      catch (Exception ex)
      {
        SCAssert.Assert(false, ex);


        // On failure, entries whose Document is no longer valid are purged and the lookup is tried
        // once more; an exception from that second lookup is not caught here.
        Instance.RemoveInvalidAttachementsEntries();

        _attachedModels.TryGetValue(doc, out sad);

      }
      return sad;
    }

    internal SteelAttDocument GetUnlinkedAttachments(Autodesk.Revit.DB.Document doc)
    {
      SteelAttDocument sad = null;
      // The detached map only gains entries in UnlinkExtModel when running in the primary process,
      // and it is cleared by every load, relink or register, so it holds at most the most recently
      // unlinked attachment.
      _detachedModels.TryGetValue(doc, out sad);
      return sad;
    }

    /// O Get ext model attachments
    internal SteelAttDocument GetAttachments(Autodesk.AdvanceSteel.CADLink.Database.Database db)
    {
      SteelAttDocument sad = null;
      Document doc;
      // Maps a steel CAD database back to its Revit document through the native pointer, then
      // reuses the document lookup; an unknown database yields null.
      if (_cadDb2RvtDoc.TryGetValue(db.Internal, out doc))
      {
        sad = GetAttachments(doc);
      }
      return sad;
    }

    /// O Prepare an ext model to be accessed using AdvanceSteel object model
    internal DocumentAccess GetASLowLevelModelAccess(SteelAttDocument attachments, bool bReadOnly, bool bPropagateChanges)
    {
      DocumentAccess da = null;
      if (null != attachments)
      {
        // The new DocumentAccess is not disposed here, so the caller owns it; a null attachment
        // yields null and an assertion.
        da = new DocumentAccess(attachments.ASDoc, bReadOnly, bPropagateChanges);
      }
      else
      {
        SCAssert.Assert(false, "Cannot start model access");
      }

      return da;
    }

    /// <summary>
    /// Returns false only when the document has no SteelModelInfo. When a model id is already
    /// stored nothing is attached and true is returned, and an exception is reported without
    /// changing the result.
    /// </summary>
    internal bool CreateAttachedModel(Autodesk.Revit.DB.Document doc)
    {
      bool success = true;
      try
      {
        var smi = SteelModelInfo.Instance(doc);
        if (null == smi)
        {
          success = false;
          SCAssert.Assert(false, "Cannot CreateAttachedModel");
          return success;
        }

        if (string.IsNullOrEmpty(smi.ExtModelId))
        {
          // An empty dwg name is passed on to RegisterExtModel; AttachExternalModel ignores the
          // model id that comes back and returns true.
          success &= Instance.AttachExternalModel(doc, "");
        }
      }
      catch (Exception e)
      {
        SCAssert.Assert(false, e);
      }
      return success;
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// Attach and starts working model to external one
    /// This is performed for each rvt model
    /// </summary>
    /// <param name="doc"></param>    
    /// <param name="strExtModel"></param>
    /// <returns>Starts an operation which cannot be cancelled unless there are 
    /// exceptions</returns>
    internal bool AttachExternalModel(Document doc, string strExtModel)
    {
      // The result is fixed at true; RegisterExtModel reports its own failures through a message
      // box and by closing the attachment.
      bool successful = true;

      // call in residence
      Instance.RegisterExtModel(doc, strExtModel);

      return successful;
    }


    internal void Idling(Document doc, out bool bRaiseWithoutDelay)
    {
      // Set to true whenever tasks are queued, so the caller raises the next idle without delay
      // until the queue is empty.
      bRaiseWithoutDelay = false;

      var attachemnts = Instance.GetAttachments(doc);
      if (null != attachemnts)
      {
        // Tasks are only processed once the sync state knows this document.
        if (SteelModelSyncState.HasStateFor(doc))
        {
          // Execute tasks
          TasksQueue tasks = attachemnts.Tasks;
          if (tasks.Any())
          {
            bool bDoRaiseLogicProcessing = true;
            // In the delayed-regeneration debug mode, a top task that the worker has not executed
            // yet is left for the worker, unless the worker is disabled. Otherwise the debug timer
            // decides whether this pass runs a task.
            if (ApplicationUtilities.IsDebugModeEnabled(
             "SteelConnectionsEmphasizesDelayedRegeneration"))
            {
              var topTask = tasks.Peek();
              if ((null == topTask || !topTask.Executed) &&
                !ApplicationUtilities.IsDebugModeEnabled(
                  "SteelConnectionsDisableWorkerProcess"))
              {
                bDoRaiseLogicProcessing = false;
                // WE DO NOT OPEN BUCKET FOR EXECUTION - LET THE WORKER RUN 
                // STOLEN TASK - REGEN FROM INIT PATH
              }
              else
              {
                // WE EXECUTE NEXT TASK OR TASK STOLEN BY FOREGROUND (REGEN FROM INIT PATH)
                bDoRaiseLogicProcessing = _debugTimer.Process();
              }
            }

            if (bDoRaiseLogicProcessing)
            {
              // Each idle pass runs at most one queued task, with journaling turned on.
              ExecuteDelayedTask(doc, true, true);
            }

            bRaiseWithoutDelay = true;
          }
        }
      }

      // passing events to ui to handle serialization/deserialization
      // and remainder of document opening events
      if (Idle != null)
      {
        // Raised for every idling call, also for documents without an attachment.
        Idle(doc);
      }
    }

    /// <summary>
    /// Processes changes from revit and ext app.
    /// </summary>
    /// <param name="doc"></param>
    internal void ExecuteAllTasks(Document doc, bool bPropagateASChanges = true)
    {
      // Drains the whole queue synchronously; each ExecuteDelayedTask call dequeues one task, so
      // the loop ends when the queue is empty.
      var attachemnts = GetAttachments(doc);
      if (null != attachemnts)
      {
        // Execute tasks
        TasksQueue tasks = attachemnts.Tasks;
        while (null != tasks && tasks.Any())
        {
          // tasks that should be running on bg need to be asynch - we do not need to let them run in the worker
          // sync tasks not marked are executed by worker
          if (!ApplicationUtilities.IsDebugModeEnabled(
            "SteelConnectionsDisableWorkerProcess"))
          {
            // While the worker process is enabled, the head task is handed to the Revit-side steel
            // manager by id before this code dequeues it.
            var task = tasks.Peek();
            if (!task.Executed)
            {
              // reevaluated because the worker might have stolen the task
              Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance()
                .ExecuteTask(doc, task.Id);
            }
          }

          // Journaling is skipped here because this path runs outside idling.
          ExecuteDelayedTask(doc, false, bPropagateASChanges);
        }
      }

      // Execute changes found
      // For revit changes, add it to tasks queue
      // This code is executed only on appending changes to journal - when
      // we save the model it has to be done also at this stage
      attachemnts = Instance.GetAttachments(doc);
      if (null != attachemnts)
      {
        ChangesFromRvt rvtChanges = attachemnts.RevitChanges;
        var task1 = rvtChanges.GetTask();
        if (null != task1)
        {
          // The pending change set is cleared before its task runs synchronously.
          rvtChanges.ClearChanges();
          task1.ExecuteSync(bPropagateASChanges);
        }
      }
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// Executes delayed tasks queued by Rvt.
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="bDropJournalDirective">
    /// @if False => no journaling related stuff should be done:
    /// - SteelModelManager::DelayedTaskExecuted which flushes most 
    ///   recent (appended during regen) commands on the shared 
    ///   journal string and writes it to existing/new revit journal 
    ///   stream
    /// </param>
    /// <returns>
    /// (deprecating*) If transaction(s) executed as result - commit was 
    /// not called on execute
    /// </returns>
    internal bool ExecuteDelayedTask(Document doc
     // delayed requests during regeneration should be skipped
     , bool bDropJournalDirective
     , bool bPropagateASChanges
     )
    {
      // Becomes true only when a task is executed here rather than by the worker, and Execute
      // reports a commit.
      bool bCommited = false;
      // Stays -1 when no task reached HandleModelChanges; the value is passed on to
      // DelayedTaskExecuted.
      int attemptsToCommit = -1;
      string methodLog = "";

      SteelAttDocument attachments = GetAttachments(doc);
      if (null != attachments)
      {
        // redraw elements marked by AS only
        RedrawRvtElements redrawRvt = attachments.RedrawASync;
        // Elements that the steel side marked for redraw are regenerated first, before any task is
        // dequeued, and the set is emptied afterwards.
        if (null != redrawRvt && redrawRvt.AffectedRvtElementIds.Any())
        {
          redrawRvt.Execute(false /*no exceptions, merely a regen*/);
          redrawRvt.AffectedRvtElementIds.Clear();
        }


        // execute queued task if any
        TasksQueue tasks = attachments.Tasks;
        if (tasks.Any())
        {
          // The dequeued task is disposed when the block ends, whatever path is taken.
          using (var task = tasks.Dequeue())
          {
            if (null != task)
            {
              // The task description becomes the journal log text; a null description becomes an
              // empty string.
              methodLog = task.GetInfo();
              if (null == methodLog)
              {
                methodLog = "";
              }

              //----------------------------------------------------------
              // external link to rvt to change graphical representation
              RvtExtLink rel = attachments.RevitLink;
              if (null != rel)
              {

                ChangesFromExt openDwg = SteelDwgServices.Instance.Changes;

                SteelModelChanges changes = null;

                // A task already run by the worker supplies its own change set, which is stored
                // under this model's id in the shared changes, and its warnings are posted.
                // Otherwise the task runs here and the changes it left are read back and audited.
                if (task.Executed) // favor task execution if possible
                {
                  changes = task.ExecChanges;

                  openDwg.ModelsChanges[attachments.ExtModelId] = changes;
                  var execWarnings = task.ExecWarnings;
                  if (null != execWarnings)
                  {
                    execWarnings.Post(doc);
                  }
                }
                else
                {
                  bCommited = task.Execute(bPropagateASChanges);

                  // change types are kept even if task is not executed
                  changes = openDwg.GetChanges(attachments.ExtModelId);

                  if (null != changes)
                  {
                    VerifyChanges(doc, changes);
                  }
                }


                // Warnings for connections deleted by the task are posted inside a read-only
                // fabrication transaction.
                if (null != changes)
                {
                  using (new FabricationReadOnlyTransaction(doc))
                  {
                    PostWarningsForDelayedDeletedConnections(doc, changes);
                  }
                }

                // Reset from -1 to 0 once a task reaches the Revit update stage.
                attemptsToCommit = 0;
                // The updater skips graphics regeneration for ids the task already refreshed and
                // for every id the attachment is still calculating.
                var revitUpdater = new RevitUpdater(doc);
                var idsSet = task.RvtIdsForWhichGraphicsIsAlreadyUpdated;
                if (null != idsSet)
                {
                  revitUpdater.AddRvtIdsWithAlreadyUpToDateGraphics(idsSet);
                }
                revitUpdater.AddRvtIdsWithAlreadyUpToDateGraphics(attachments.GetAllCalculatingIds());

                // Revit-originated tasks also pass on their elements marked as delayed, and those
                // ids stop counting as calculating.
                if (task is ChangesFromRvt)
                {
                  // delayed elements processing
                  var cfrvt = task as ChangesFromRvt;
                  revitUpdater.AddRevitElementsMarkedAsDelayed(cfrvt);
                  cfrvt.RemoveCalculatingRvtIds();
                }

                // Applies the model changes to Revit under this task's id; the returned attempt
                // count and the log text go to the journal call below.
                attemptsToCommit = attachments.GetUndoInfo().HandleModelChanges(task.Id, ref methodLog, revitUpdater, true);
                task.ChangesAppliedToRevit = true;

                string executionErrors = task.GetErrorMessage();
                // Execution errors are shown as a warning when a UI proxy is set; without one they
                // are dropped.
                if (!string.IsNullOrEmpty(executionErrors))
                {
                  Instance.UIProxy?.DisplayWarning(
                   Properties.Resources.RvtExtWarning_TaskDlgTitle,
                   executionErrors, "");
                }


              }

              // AUDIT -> log every issue we found during idling  
              if (tasks.Any() || !SteelDwgSettingsManager.Instance.EnableAudit ||
               SteelModelSyncState.Instance(doc).DuringPaste)
              {
                // don't disturb until done
              }
              else
              {
                AuditHelper.CheckCurrentModel(doc);
              }
            }
            else
            {
              // A null task means nothing ran, so the journal call below is skipped.
              bDropJournalDirective = false;
            }
          }
        }
      }


      // Normally the journal thingie is being handled by the SteelModelManager which
      // is responsible for backing up shared journal command now stored per model due
      // to multi-threading. In order to mimic the old behaviour we are interested in
      // what the SteelModelManager is doing after the worker thread finished executing
      // delayed tasks.
      if (bDropJournalDirective)
      {
        // Lets the Revit-side steel manager finish journaling for this task, using the attempt
        // count and log text gathered above.
        Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance()
         .DelayedTaskExecuted(doc, attemptsToCommit, methodLog);
      }


      return bCommited;
    }

    internal static void VerifyChanges(Document doc, SteelModelChanges emc)
    {
      // Only acts when auditing is enabled. Every check reports through assertions, and no model
      // data is changed.
      if (null != emc
       && SteelDwgSettingsManager.Instance.EnableAudit
       )
      {
        SteelAttDocument attachments = Instance.GetAttachments(doc);
        if (null != attachments)
        {
          using (new FabricationReadOnlyTransaction(doc))
          {
            // Each new steel item must be a construction object, a connection-related type, a user
            // point or a subelement; any other new type asserts, because delayed tasks must not
            // create new Revit elements.
            foreach (var newItem in emc.NewItems.Values)
            {
              var asObj = Instance.GetASObject(doc, newItem);

              if (null == asObj)
              {
                SCAssert.Assert(false, "Can't open AS object");
              }
              else
              {
                var oConstruction = asObj as Autodesk.AdvanceSteel.ConstructionTypes.AutoConstructionObject;
                Guid uid;

                if (null == oConstruction)
                {
                  if (asObj is Autodesk.AdvanceSteel.Connection.Connection ||
                   asObj is Autodesk.AdvanceSteel.ConstructionTypes.ConstructionFeatureRule ||
                   asObj is Autodesk.AdvanceSteel.ConstructionTypes.ConnectionConstructionObject ||
                   asObj is Autodesk.AdvanceSteel.ConstructionTypes.RuleParameterSet ||
                   asObj is Autodesk.AdvanceSteel.Modelling.UserDefinedPoint ||
                   Utils.SteelModelUtilities.IsSubelement(asObj, out uid)
                   )
                  {
                  }
                  else
                  {
                    SCAssert.Assert(false, "It is forbidden to create new revit elements during the delayed task execution!!!");
                  }
                }
              }
            }

            // Every erased item that is still mapped to a Revit element must be a structural
            // connection handler; erasing any other kind of mapped element asserts.
            foreach (var erasedItem in emc.ErasedItems.Values)
            {
              var rvtId = attachments.RevitLink.GetRevitId(erasedItem);

              if (ElementId.InvalidElementId != rvtId)
              {
                var rvtObj = doc.GetElement(rvtId);
                // allowing connection deletions - because of some rule optimization 
                if (!(rvtObj is StructuralConnectionHandler))
                {
                  SCAssert.Assert(false, "It is forbidden to delete revit elements during the delayed task execution!!!");
                }
              }
            }

            // from old Sync2Rvt method
            {
              if (doc.IsWorkshared)
              {
                foreach (var changedItem in emc.ChangedItems.Values)
                {
                  var rvtId = attachments.RevitLink.GetRevitId(changedItem);
                  if (ElementId.InvalidElementId != rvtId)
                  {
                    WorksharingUtils.GetCheckoutStatus(doc, rvtId);
                  }
                  else
                  {
                    rvtId = Utils.SteelModelUtilities.GetParentForSubelement(doc, changedItem);
                    if (ElementId.InvalidElementId != rvtId)
                    {
                      WorksharingUtils.GetCheckoutStatus(doc, rvtId);
                    }
                  }
                }

                // In a workshared document, every mapped erased item must be checked out by the
                // current user, or the assertion warns of worksharing trouble.
                foreach (var erasedItem in emc.ErasedItems.Values)
                {
                  var rvtId = attachments.RevitLink.GetRevitId(erasedItem);
                  if (ElementId.InvalidElementId != rvtId)
                  {
                    {
                      var checkout = WorksharingUtils.GetCheckoutStatus(doc, rvtId);
                      if (CheckoutStatus.OwnedByCurrentUser != checkout)
                      {
                        SCAssert.Assert(false, "We mofidied elements that are not checked out. This may result in worksharing problems later.");
                      }
                    }
                  }
                }
              }
            }
          }
        }
      }
    }


    internal static void PostWarningsForDelayedDeletedConnections(Document doc, SteelModelChanges emc)
    {
      // Posts a connection-failed warning for each erased item that maps to a structural
      // connection handler whose external handle is now blank.
      SteelAttDocument attachments = Instance.GetAttachments(doc);
      if (null != attachments)
      {
        foreach (var erasedItem in emc.ErasedItems.Values)
        {
          var rvtId = attachments.RevitLink.GetRevitId(erasedItem);

          if (ElementId.InvalidElementId != rvtId)
          {
            var scHandler = doc.GetElement(rvtId) as StructuralConnectionHandler;

            if (null != scHandler)
            {
              if (string.IsNullOrEmpty(
               attachments.RevitLink.GetExtHandle(erasedItem)))
              {
                RvtExtWarnings.PostWarning(doc, rvtId, RvtExtWarnings.ConnectionFailedWarning);
                List<Tuple<Guid, Point3d>> jointInputInfo;
                SteelModelCallback.GetInputConnectionInfo(
                 attachments, scHandler, out jointInputInfo);
              }
            }
          }
        }
      }
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// Apply changes found in model to Rvt, if any.
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="bStartRvtTransaction">Specifies whether new transaction should be started</param>
    internal static void ApplyExtChanges2Rvt(Document doc
     , SteelModelChanges smc, bool bStartRvtTransaction)
    {
      // A Revit transaction is opened only when the caller asks for one and there are changes; a
      // null change set does nothing.
      Transaction transaction = null;
      bool didTransactionFail = false;
      try
      {
        if (null != smc)
        {
          if (bStartRvtTransaction && null == transaction)
          {
            transaction = new Transaction(doc, "SteelConnectionsDB - sync changes on idling");
            transaction.Start();
          }

          SyncAS2Revit(doc, smc);
        }
      }

      catch (Exception e)
      {
        SCAssert.Assert(false, "Exception during AS model synchronization", e);
        // An exception is reported, and the opened transaction is rolled back instead of
        // committed.
        didTransactionFail = true;
      }

      if (null != transaction)
      {
        if (didTransactionFail)
        {
          transaction.RollBack();
        }
        else
        {
          transaction.Commit();
        }
      }
    }

    internal static void AddNewEnts2Rvt(Document doc,
     SteelModelChanges emc,
     IReadOnlyDictionary<string, Guid> additionalNewItems = null,
     bool bSubelemCheck = true)
    {
      // Builds the handle-to-uid set of items to create. For example, new items {A1: g1} merged
      // with extra items {A1: g1, B2: g2} give {A1: g1, B2: g2}; an extra item with the same
      // handle but a different uid asserts and the first uid is kept.
      Dictionary<string, Guid> changesHere = null;
      if (null != emc && null != emc.NewItems)
      {
        // Copied so that the merge never changes the caller's change set.
        changesHere = new Dictionary<string, Guid>(
        emc.NewItems.ToDictionary(kvp => kvp.Key, kvp => kvp.Value));
      }

      if (null != additionalNewItems)
      {
        if (null == changesHere)
        {
          changesHere = new Dictionary<string, Guid>();
        }
        foreach (var kvp in additionalNewItems)
        {
          if (changesHere.ContainsKey(kvp.Key))
          {
            SCAssert.Assert(changesHere[kvp.Key] == kvp.Value, "We cannot have different uids for same handle");
          }
          else
          {
            changesHere[kvp.Key] = kvp.Value;
          }
        }
      }

      // Nothing is created when both sources are null or empty.
      if (null != changesHere && 0 < changesHere.Count)
      {
        AddNewEnts2Rvt(doc, changesHere, bSubelemCheck);
      }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Add new elements to the rvt document.
    /// </summary>
    /// <param name="doc">Doc</param>
    private static void AddNewEnts2Rvt(Document doc, IReadOnlyDictionary<string, Guid> changesHere, bool bSubelemCheck)
    {
      // A re-entrant call while items are already being added returns at once; the flag is cleared
      // at the end even after an exception, since both try blocks catch.
      SteelModelSyncState msd = SteelModelSyncState.Instance(doc);
      if (msd.DuringAddEnts)
      {
        return;
      }
      msd.DuringAddEnts = true;

      try
      {
        if (changesHere.Any())
        {
          SteelAttDocument attachments = Instance.GetAttachments(doc);
          if (null != attachments)
          {
            RvtExtLink rel = attachments.RevitLink;

            if (null != rel)
            {
              // Revit reactors are switched off while elements are created and switched back on
              // after the inner try, whether it succeeds or not.
              SteelModelSyncState.Instance(doc).DisableRvtReactors = true;

              HashSet<string> handlesToTouch = new HashSet<string>();

              try
              {
                List<ObjectId> jointIds = new List<ObjectId>();

                using (new FabricationReadOnlyTransaction(doc))
                {
                  foreach (var newItem in changesHere)
                  {
                    // Items that already have a Revit element are skipped.
                    if (Autodesk.Revit.DB.Steel.SteelElementProperties.GetRevitId(doc, newItem.Value) == Autodesk.Revit.DB.ElementId.InvalidElementId)
                    {
                      var fo = FilerObject.GetFilerObjectByHandle(newItem.Key);
                      bool bCreate = false;
                      // Only user-relevant steel objects are considered. Feature subelements are
                      // never created; their parent handle is recorded instead. Other subelements
                      // are created only when the subelement check is off, and top-level objects
                      // are always created.
                      if (SteelDwgServices.IsUserRelevantObject(fo))
                      {
                        Guid parentUid = Guid.Empty;
                        var isSubelement = Utils.SteelModelUtilities.IsSubelement(fo, out parentUid);
                        if (isSubelement)
                        {
                          bCreate = false;

                          var feat = fo as FeatureObject;
                          if (null != feat)
                          {
                            var parentHandle = rel.GetExtHandle(parentUid);
                            SCAssert.Assert(!string.IsNullOrWhiteSpace(parentHandle), "Missing subelement parent");
                            handlesToTouch.Add(parentHandle);
                          }
                          else if (!bSubelemCheck)
                          {
                            bCreate = true;
                          }
                        }
                        else
                        {
                          bCreate = true;
                        }
                      }

                      if (bCreate)
                      {
                        // Beams and joints are only recorded here; other construction elements get
                        // a Revit proxy element at once.
                        Instance.CreateAssociatedRvtElement(doc, attachments.DefProvider, rel,
                         fo, jointIds, handlesToTouch);
                      }
                    }

                  }
                }


                // Deferred beams are created before joints; the joint pass looks up Revit
                // references of its drivers by uid.
                Instance.CreateRvtBeams(doc, attachments);
                Instance.CreateRvtJoints(doc, attachments, jointIds);
              }
              catch (Exception ex)
              {
                SCAssert.Assert(false, "Exception during AS changes propagation to Rvt: ", ex);
              }

              SteelModelSyncState.Instance(doc).DisableRvtReactors = false;
            }
          }
        }
      }

      catch (Exception e)
      {
        SCAssert.Assert(false, "Exception during AS model synchronization: ", e);
      }

      msd.DuringAddEnts = false;
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// Sync changes in ext model to Rvt in current transaction.
    /// </summary>
    /// <param name="doc">Doc</param>
    private static void SyncAS2Revit(Document doc, SteelModelChanges emc)
    {
      if (null != emc)
      {
        SteelAttDocument attachments = Instance.GetAttachments(doc);
        if (null != attachments)
        {
          RvtExtLink rel = attachments.RevitLink;

          if (null != rel)
          {
            //-------------------------------------------------------------------
            // Delete erased items.
            List<ElementId> idsForDeletion = new List<ElementId>();
            // Erased steel items that still have Revit elements are gathered first.
            foreach (var erasedItem in emc.ErasedItems)
            {
              ElementId rvtId = rel.GetRevitId(erasedItem.Value);
              if (ElementId.InvalidElementId != rvtId)
              {
                idsForDeletion.Add(rvtId);
              }
            }

            if (idsForDeletion.Count > 0)
            {
              // Links are removed before the Revit elements are deleted; then the new items are
              // added with the subelement check left on.
              rel.RemoveLinks(idsForDeletion);
              doc.Delete(idsForDeletion);
            }

            AddNewEnts2Rvt(doc, emc, null);
          }
        }
      }
    }

    internal void CreateRvtBeams(Document doc, SteelAttDocument attachments)
    {
      SteelModelSyncState msd = SteelModelSyncState.Instance(doc);
      // Nothing to do when no beams were deferred.
      if (!msd.DelayedObjects.Any())
      {
        return;
      }

      RvtExtLink rel = attachments.RevitLink;

      if (null != rel)
      {
        using (new FabricationReadOnlyTransaction(doc))
        {
          foreach (var dht in msd.DelayedObjects)
          {
            // Deferred entries are handles; a handle that no longer resolves is skipped.
            var fo = FilerObject.GetFilerObjectByHandle(dht);

            if (null != fo)
            {
              if (fo is Beam)
              {
                Beam beamAs = fo as Beam;

                Autodesk.Revit.DB.Element revBeam = Autodesk.SteelConnectionsDB.FamilyProfile.RvtCreator.CreateBeam(doc, beamAs);

                if (null != revBeam)
                {
                  // Tags the new Revit beam with the steel beam's uid, so later lookups by uid
                  // find it.
                  Autodesk.Revit.DB.Steel.SteelElementProperties.AddToElement(revBeam, beamAs.GetUniqueId(), true);
                }
              }
            }
          }
        }
      }

      // The deferred list is cleared even when the attachment has no Revit link.
      msd.ClearDelayedObjects();
    }


    internal bool CanBeLoadedInRevit(PassiveConstructionObject joint)
    {
      // A null joint cannot be loaded.
      if ((FilerObject)null == joint)
        return false;
      bool loadable = true;

      if (joint is UserAutoConstructionObject)
      {
        // A rule based connection is loadable only when its rule type run name
        // is known by the connection types container

        var uaco = joint as UserAutoConstructionObject;

        // A rule-based connection can only be loaded when its rule type run name has a palette
        // entry.
        PaletteItem scType = ConnectionTypesContainer.Instance.GetStructuralConnectionData(uaco.NewRuleTypeRunName);

        if (scType == null)
          loadable &= false;

      }

      if (loadable)
      {
        // Checks every driven object that is itself a construction object, recursively; the first
        // one that cannot be loaded makes the whole joint unloadable.
        foreach (var driven in joint.Drivens)
        {
          FilerObject fo = DatabaseManager.Open(driven);

          if (fo is PassiveConstructionObject)
          {
            loadable = this.CanBeLoadedInRevit(fo as PassiveConstructionObject);

            if (!loadable)
              break;
          }
        }
      }

      return loadable;
    }

    internal static StructuralConnectionHandlerType GetTypeFromCustomConnection(Document doc, UserDefinedConnectionInstance customConnection)
    {
      try
      {
        // Reads the four-byte element id written by SetTypeInCustomConnection. A missing entry, a
        // short array or a lookup failure throws, and the catch below turns that into null. The
        // result is also null when the id names an element that is not a connection type.
        byte[] typeData = customConnection.getXData(CustomConnectionSourceTypeKey);

        int id = BitConverter.ToInt32(typeData, 0);

        var elementID = new ElementId(id);
        var connTypeElement = doc.GetElement(elementID);
        return connTypeElement as StructuralConnectionHandlerType;
      }
      catch
      {
        return null;
      }
    }

    internal static bool SetTypeInCustomConnection(StructuralConnectionHandlerType sourceType, UserDefinedConnectionInstance customConnection)
    {
      try
      {
        // BitConverter writes the id with the machine's byte order, which is the same order
        // ToInt32 reads it back in.
        customConnection.setXData(CustomConnectionSourceTypeKey, BitConverter.GetBytes(sourceType.Id.IntegerValue));

        return true;
      }
      catch
      {
        return false;
      }
    }

    internal StructuralConnectionHandlerType MatchConnectionTypeForSteelConnection(Document doc, AutoConstructionObject steelConnection)
    {
      // Flow:
      // - get uuid of what type should this steel connections be converted 
      //   to in Revit
      // - See if a type of this uuid is being loaded in Revit model. If yes
      //   return The type (is the type within a specific model a unique 
      //   instance?)
      // - See if a type of this uuid is loadable from the palette catalog.
      //   If yes, load it and return the the newly loaded type

      StructuralConnectionHandlerType foundType = null;

      // Rule-based connections are matched through the palette, custom connection instances
      // through their stored XData, and any other connection yields null.
      if (steelConnection is UserAutoConstructionObject)
      {
        UserAutoConstructionObject uaco = steelConnection as UserAutoConstructionObject;

        List<Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType> typeList = new List<StructuralConnectionHandlerType>();
        var collector = new FilteredElementCollector(doc);
        collector.OfClass(typeof(Autodesk.Revit.DB.Structure.StructuralConnectionHandlerType));

        // All structural connection handler types in the document are collected, to be matched by
        // connection guid.
        if (collector.Count() > 0)
        {
          typeList = collector.Cast<StructuralConnectionHandlerType>().ToList();
        }
        // check if type is already loaded in model for this connection
        PaletteItem paletteTypeInfo = ConnectionTypesContainer.Instance.GetStructuralConnectionData(uaco.NewRuleTypeRunName);

        if (paletteTypeInfo != null)
        {
          // Reuses a loaded type whose connection guid equals the palette type id; otherwise a new
          // type is created from the palette description and category.
          foundType = (from x in typeList
                       where x.ConnectionGuid.Equals(paletteTypeInfo.TypeId)
                       select x).FirstOrDefault<StructuralConnectionHandlerType>();

          // Maybe we need to load the connection types as well
          if (foundType == null)
          {
            // Try to load it from a pallete
            foundType = StructuralConnectionHandlerType.Create(doc, paletteTypeInfo.Description, paletteTypeInfo.TypeId, paletteTypeInfo.Description, new ElementId(paletteTypeInfo.GetRvtCategory()));
          }
        }
      }
      else if (steelConnection is UserDefinedConnectionInstance)
      {
        foundType = GetTypeFromCustomConnection(doc, steelConnection as UserDefinedConnectionInstance);
      }

      return foundType;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Create Rvt Joints.
    /// </summary>
    internal void CreateRvtJoints(Document doc
     , SteelAttDocument attachments
     , List<ObjectId> jointIds)
    {
      // Uses a fresh lookup of the document's attachment rather than the attachments parameter.
      SteelAttDocument attachments1 = Instance.GetAttachments(doc);
      if (null != attachments1)
      {
        RvtExtLink rel = attachments1.RevitLink;

        if (null != rel)
        {
          if (jointIds.Count > 0)
          {
            using (new FabricationReadOnlyTransaction(doc))
            {
              foreach (var joint in jointIds)
              {
                var jointHandle = joint.Handle;
                // Joints that already have a Revit element are skipped.
                if (ElementId.InvalidElementId == rel.GetRevitId(jointHandle))
                {
                  var jointObj = DatabaseManager.Open(joint) as AutoConstructionObject;
                  if (null != jointObj)
                  {
                    if (CanBeLoadedInRevit(jointObj))
                    {
                      List<UserDefinedPoint> uPoints = new List<UserDefinedPoint>();
                      IList<Reference> stuffToConnect = new List<Reference>();

                      // User-defined points become connection input points; any other driver is
                      // resolved to a Revit reference by its uid, and drivers without a reference
                      // are left out.
                      foreach (ObjectId driver in jointObj.Drivers)
                      {
                        Autodesk.AdvanceSteel.CADAccess.FilerObject asDriver = Autodesk.AdvanceSteel.CADAccess.DatabaseManager.Open(driver);

                        if (null == asDriver)
                        {
                          continue;
                        }

                        if (asDriver is UserDefinedPoint)
                        {
                          // this is a working point
                          uPoints.Add(asDriver as UserDefinedPoint);
                        }
                        else
                        {
                          Guid parentElementUId = asDriver.GetUniqueId();
                          ElementId elementId = Utils.SteelModelUtilities.GetParentForSubelement(doc, parentElementUId);

                          if (elementId == ElementId.InvalidElementId)
                          {
                            elementId = rel.GetRevitId(parentElementUId);
                          }

                          var rvtRef = Autodesk.Revit.DB.Steel.SteelElementProperties.GetReference(doc, parentElementUId);

                          if (rvtRef != null)
                          {
                            stuffToConnect.Add(rvtRef);
                          }

                        }
                      }

                      // A handler is created only when at least one element reference was found.
                      if (stuffToConnect.Count > 0)
                      {
                        // check that we are not ignoring ordering issues at rvt level
                        if (jointObj is UserDefinedConnectionInstance)
                        {
                          // Custom connection instances pass their references to Revit in reverse
                          // driver order.
                          stuffToConnect = stuffToConnect.Reverse().ToList();
                        }

                        // look-up the associated structural connection types
                        StructuralConnectionHandlerType foundType = MatchConnectionTypeForSteelConnection(doc, jointObj);

                        if (null != foundType)
                        {
                          // Revit creates name based on the Analytical Model Type
                          // it does not matter if we use a label here it will be ignored
                          var newScHandler = Autodesk.Revit.DB.Steel.SteelConnectionUtil.CreateStructuralConnectionHandler(
                           doc, stuffToConnect.ToList(), foundType.Id, "dummy", uPoints.Select(x
                           => new ConnectionInputPoint(GeometryConversion.ScaleToFeet(x.Point.ToXYZ()), x.GetUniqueId())).ToList());

                          // Tags the new handler with the joint's uid and turns on type parameter
                          // overrides.
                          Autodesk.Revit.DB.Steel.SteelElementProperties.AddToElement(newScHandler, jointObj.GetUniqueId(), false);

                          newScHandler.OverrideTypeParams = true;
                        }
                        else
                        {
                          // No Revit type could be found or created, so no handler is made for
                          // this joint.
                          SCAssert.Assert(false, "Failed to find a rvt connection type for steel connection");
                        }
                      }
                    }
                    else
                    {
                      // The join type is not existing in palette xml, we need to create a generic joint
                      SCAssert.Assert(false, "Joint type not found in palette xml!");
                    }
                  }
                }
              }
            }
          }
        }
      }
    }
    #endregion Actions



    #region OTHER

    //-------------------------------------------------------------------------
    /// <summary>
    /// Create AS<->Rvt element association
    /// </summary>
    /// <param name="rel">RvtExtLink object</param>
    /// <param name="fo">AS object</param>
    internal void CreateAssociatedRvtElement(Document doc
     , DefaultsProvider provider, RvtExtLink rel
     , FilerObject fo, List<ObjectId> jointIds, HashSet<string> parentstoTouch)
    {
      // Beams only have their handle recorded; CreateRvtBeams builds them after the current pass.
      if (fo is Beam)
      {
        SteelModelSyncState.Instance(doc).AddDelayedObject(fo.Handle);

        return; // members are created only after all the joints are loaded in the model
      }

      // Construction objects are treated as joints and collected for CreateRvtJoints.
      if (fo is AutoConstructionObject)
      {
        jointIds.Add(fo.GetObjectId());

        return; // this is a joint, another place will handle this
      }

      GeomObjectType objType;
      // Only objects with a known steel object type that are construction elements get a Revit
      // proxy element; any other object asserts.
      if (GetAssociatedObjectType(fo, out objType))
      {
        ConstructionElement celement = fo as ConstructionElement;
        if (null != celement)
        {
          var proxyElem = SteelProxyElement.Create(
           doc,
           objType);

          Autodesk.Revit.DB.Steel.SteelElementProperties.AddToElement(proxyElem, celement.GetUniqueId(), true);

          // Feature objects add their owner's handle to the parents set; a feature without an
          // owner asserts.
          var fObj = fo as FeatureObject;

          if (null != fObj)
          {
            var owner = fObj.GetOwner();
            if (null != owner)
            {
              var elemHandle = owner.Handle;
              parentstoTouch.Add(elemHandle);
            }
            else
            {
              //  missing owner
              SCAssert.Assert(false, "AS feature without owner");
            }
          }

        }
        else
        {
          SCAssert.Assert(false, "What are we trying to add here?");
        }
      }
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Get a material density for a given atomic.
    /// </summary>
    /// <param name="atomic">Atomic</param>
    /// <param name="doc">Doc</param>
    /// <returns>Material Density</returns>
    internal static double GetMaterialDensity(AtomicElement atomic, Document doc)
    {
      // Returns 0 when the document or element is null or no material can be found.
      double matDensity = 0;

      if (null != doc && null != atomic)
      {
        ElementId matId = GetMaterial(atomic, doc);

        if (matId != ElementId.InvalidElementId)
        {
          return GetMaterialDensity(matId, doc);
        }
      }

      return matDensity;
    }

    internal static double GetMaterialDensity(ElementId matId, Document doc)
    {
      double matDensity = 0;

      // Density comes from the material's structural asset; a missing material, property set or
      // asset gives 0.
      if (matId != ElementId.InvalidElementId)
      {
        Material material = doc.GetElement(matId) as Material;
        if (null != material)
        {
          PropertySetElement structuralProp = doc.GetElement(material.StructuralAssetId) as PropertySetElement;
          if (null == structuralProp)
            return matDensity;

          StructuralAsset asset = structuralProp.GetStructuralAsset();
          if (null == asset)
            return matDensity;
          matDensity = asset.Density;
        }
      }

      return matDensity;
    }


    //-------------------------------------------------------------------------
    /// <summary>
    /// Looks-up material by using atomic user data or custom mapping function
    /// </summary>
    /// <param name="atomic">Atomic</param>
    /// <param name="doc">Doc</param>
    /// <returns>ElementId or null</returns>
    internal static ElementId GetMaterial(AtomicElement atomic, Document doc)
    {
      //---------------------------------------------------------------------
      // Get info from atomic user data.
      //
      string atomicMatName = atomic.Material;
      // First looks up a Revit material by the steel material name; if none exists, falls back to
      // the callback's default for the object type, and the result may still be invalid.
      ElementId matId = Autodesk.Revit.DB.Steel.SteelElementProperties.GetRevitMaterialId(doc, atomicMatName);
      if (matId == ElementId.InvalidElementId)
      {
        //-------------------------------------------------------------------
        // Missing material in Rvt from AS data. Try to determine type 
        // of the object and call callback to return material. 
        GeomObjectType objType;
        if (GetAssociatedObjectType(atomic, out objType))
        {
          matId = Instance.ExtModelCallback.GetDefaultMaterialId(doc, objType);
        }
      }

      return matId;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Try to evaluate rvt element type for manually created ASConnections.
    /// </summary>
    /// <param name="atomic">Atomic</param>
    /// <param name="doc">Doc</param>
    /// <returns>ElementId or null</returns>
    internal static ElementId GetRevitMaterialByObjectType(Document doc
     , AtomicElement atomic)
    {
      // Skips the name lookup and goes straight to the callback default; the result stays invalid
      // when the object type cannot be determined.
      ElementId result = ElementId.InvalidElementId;

      GeomObjectType objType;

      if (GetAssociatedObjectType(atomic, out objType))
      {
        result = Instance.ExtModelCallback.GetDefaultMaterialId(doc, objType);
      }

      return result;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Determine object type.
    /// </summary>
    /// <param name="fo">AS Element</param>
    /// <param name="objType">AS type out param</param>
    /// <returns>true on evaluated type of passed element</returns>
    internal static bool GetAssociatedObjectType(FilerObject fo
     , out GeomObjectType objType)
    {
      // The first matching type check wins. An active construction element other than a connection
      // returns true even when no specific type matches, in which case objType stays
      // eNotASupported. BeamNotch2Ortho and BeamNotchEx both map to eBeamNotch.
      objType = GeomObjectType.eNotASupported;
      bool success = false;

      if (fo is ActiveConstructionElement && !(fo is Autodesk.AdvanceSteel.Connection.Connection))
      {
        //-------------------------------------------------------------------
        // Construction transient element or beam or plate

        if (fo is Plate)
        {
          objType = GeomObjectType.ePlate;
        }
        else if (fo is StraightBeam)
        {
          objType = GeomObjectType.eBeam;
        }
        else if (fo is AnchorPattern)
        {
          objType = GeomObjectType.eAnchor;
        }
        else if (fo is BoltPattern)
        {
          objType = GeomObjectType.eBolt;
        }
        else if (fo is Autodesk.AdvanceSteel.Modelling.Connector)
        {
          objType = GeomObjectType.eConnector;
        }
        else if (fo is WeldPattern)
        {
          objType = GeomObjectType.eWeld;
        }
        else if (fo is Autodesk.AdvanceSteel.Connection.ConnectionHoleFeature)
        {
          objType = GeomObjectType.eConnectionHoleFeature;
        }
        else if (fo is BeamShortening)
        {
          objType = GeomObjectType.eBeamShortening;
        }
        else if (fo is BeamNotch2Ortho || fo is BeamNotchEx)
        {
          objType = GeomObjectType.eBeamNotch;
        }
        else if (fo is BeamMultiContourNotch)
        {
          objType = GeomObjectType.eBeamMulitcontourNotch;
        }
        else if (fo is PlateFeatShortening)
        {
          objType = GeomObjectType.ePlateShortening;
        }
        else if (fo is PlateFeatVertFillet)
        {
          objType = GeomObjectType.ePlateVerticalFillet;
        }
        else if (fo is PlateContourNotch)
        {
          objType = GeomObjectType.ePlateContourNotch;
        }
        else if (fo is PlateFeatContour)
        {
          objType = GeomObjectType.ePlateContourCut;
        }

        success = true;
      }
      else if (fo is UserAutoConstructionObject)
      {
        objType = GeomObjectType.eUserAutoConstructionObject;
        success = true;
      }
      else if (fo is UserDefinedConnectionInstance)
      {
        objType = GeomObjectType.eUserDefinedConnectionInstance;
        success = true;
      }

      return success;
    }

    //-------------------------------------------------------------------------
    /// <summary>
    /// Get rvt builtin category to create internal gets of that category for
    /// extension object representation
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="fo">AS Element</param>
    /// <param name="rvtCategory">Rvt built-in category</param>
    internal static void GetAssociatedRvtCategory(Document doc
     , FilerObject fo
     , out Category rvtCategory)
    {
      // Stays null when the document has no attachment, the main element has no Revit element, or
      // the returned category is -1.
      rvtCategory = null;

      SteelAttDocument attachments = Instance.GetAttachments(doc);
      if (null != attachments)
      {
        RvtExtLink rvtExtLink = attachments.RevitLink;

        SubelementsInfo subelemInfo = attachments.SubelementsInfo;

        Guid objId = fo.GetUniqueId();

        if (null != subelemInfo && null != rvtExtLink)
        {
          // The category is read for the Revit element of the main element together with the
          // subelement id.
          Guid mainElem = subelemInfo.GetMainElement(objId);
          int subelemId = subelemInfo.GetRvtSubelementId(objId);

          var revitElemId = rvtExtLink.GetRevitId(mainElem);
          if (ElementId.InvalidElementId != revitElemId)
          {
            var builtInCategory = (BuiltInCategory)
              Autodesk.Revit.DB.Steel.SteelElementProperties.GetRevitBuiltInCategory(doc, revitElemId, subelemId).GetHashCode();
            if (-1 != (int)builtInCategory)
            {
              rvtCategory = Category.GetCategory(doc, builtInCategory);
            }
          }
        }
      }
    }

    internal static void MapMaterialsToAS(Document doc, bool bShowWarning)
    {
      // Maps the structural material of each linked Revit element onto the matching atomic element
      // in the current steel document.
      if (null == doc)
      {
        return;
      }

      SteelAttDocument attachments = Instance.GetAttachments(doc);
      if (null != attachments)
      {
        string defaultAsMaterial = "09CuP";
        RvtExtLink rel = attachments.RevitLink;

        using (Autodesk.AdvanceSteel.DocumentManagement.Document scd = DocumentManager.GetCurrentDocument())
        {
          if (null != scd && null != rel)
          {
            using (DocumentAccess scda = new DocumentAccess(scd))
            {
              ObjectId[] ids = null;
              ClassTypeFilter filter = new ClassTypeFilter();
              // Only atomic elements of the steel model are gathered.
              filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kAtomicElement);
              DatabaseManager.GetModelObjectIds(out ids, filter);
              if (null != ids && 0 < ids.Length)
              {
                bool bMappingFailed = false;

                ASGTCMappingLib.GrMaterialMapping materialMapping = new ASGTCMappingLib.GrMaterialMappingClass();

                foreach (var id in ids)
                {
                  AtomicElement ae = DatabaseManager.Open(id) as AtomicElement;
                  if (null != ae)
                  {
                    // Elements without a Revit counterpart, without a structural material
                    // parameter, or whose parameter does not name a Material are left unchanged.
                    ElementId eid = rel.GetRevitId(ae.GetUniqueId());
                    Element e = doc.GetElement(eid);

                    if (null != e)
                    {
                      Autodesk.Revit.DB.Parameter p = e.get_Parameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM);
                      if (null != p)
                      {
                        Element me = doc.GetElement(p.AsElementId());
                        if (null != me && me is Material)
                        {
                          Material rm = me as Material;
                          string asMapName = "";
                          try
                          {
                            string gtcName = "";
                            // Translates the Revit material name into a neutral name and then into
                            // a steel material name; any exception counts as a failed mapping.
                            materialMapping.GetGTCMaterial(
                              10
                              , rm.Name
                              , ref gtcName);
                            if (null != gtcName && 0 < gtcName.Length)
                            {
                              materialMapping.GetAppMaterial(1
                                , gtcName
                                , ref asMapName);
                            }
                          }
                          catch (Exception)
                          {
                          }

                          if (null != asMapName && 0 < asMapName.Length)
                          {
                            ae.Material = asMapName;
                          }
                          else
                          {
                            // A failed mapping falls back to a fixed default material name and
                            // turns on the warning flag.
                            ae.Material = defaultAsMaterial;
                            bMappingFailed = true;
                          }
                        }
                      }
                    }
                  }
                }

                // At most one warning is posted per call; a transaction is opened only when the
                // document is not already modifiable and not read-only.
                if (bMappingFailed && bShowWarning)
                {
                  Transaction transaction = null;
                  if (!doc.IsModifiable && !doc.IsReadOnly)
                  {
                    transaction = new Transaction(doc, "SteelConnectionsDB - saveAs warning");
                    transaction.Start();
                  }
                  FailureMessage rvtMessage = new FailureMessage(RvtExtWarnings.SaveAsMaterialNotFound);
                  doc.PostFailure(rvtMessage);
                  if (null != transaction)
                  {
                    transaction.Commit();
                  }
                }
              }

              // Commits the steel-side access, so material assignments are kept even when a
              // warning was posted.
              scda.Commit();
            }
          }
        }
      }
    }

    internal static void MapMaterialsToAS(Document doc, string strDwgPath, bool bShowWarning = true)
    {
      if (null == doc)
      {
        return;
      }

      SteelAttDocument attachments = Instance.GetAttachments(doc);
      if (null != attachments)
      {
        using (Autodesk.AdvanceSteel.DocumentManagement.Document scd = Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.GetCurrentDocument())
        {
          if (null != scd)
          {
            RvtExtLink rel = attachments.RevitLink;

            // Opens the given dwg in a new database and makes it the current CAD database only
            // while the mapping runs; exceptions from the mapping are swallowed, so the previous
            // database is always put back.
            Database db = Database.CreateDatabase(false, false);
            bool b = db.Open(strDwgPath);
            if (b && null != rel)
            {
              scd.registerDatabase(db);
              Database oldDatabase = scd.CurrentCADDatabase;
              scd.CurrentCADDatabase = db;
              try
              {
                MapMaterialsToAS(doc, bShowWarning);
              }
              catch (Exception)
              {
              }
              scd.CurrentCADDatabase = oldDatabase;
            }

            // Saves, closes, destroys and releases the temporary database after the mapping.
            db.Save();
            db.CloseInput(true);
            Autodesk.AdvanceSteel.DocumentManagement.DocumentManager.DestroyDatabase(db);
            db.ReleaseDatabase();
          }
        }
      }
    }

    #endregion OTHER


    //-------------------------------------------------------------------------
    /// <summary>
    /// Delete associated external elements.
    /// </summary>
    /// <param name="doc">Doc</param>
    /// <param name="arrUidsDeleted">List of element uid</param>
    internal void AssociatedRvtElementsDeleted(Document doc
     , IList<Guid> arrUidsDeleted)
    {
      SteelAttDocument attachments = GetAttachments(doc);
      if (null != attachments)
      {
        RvtExtLink rvtLink = attachments.RevitLink;

        List<FilerObject> fosForDelete = new List<FilerObject>();
        // For each deleted uid, finds its steel object; a rule-based object adds the objects it
        // created before itself. A failure for one uid is reported and the rest continue.
        foreach (Guid uid in arrUidsDeleted)
        {
          try
          {
            string handle = rvtLink.GetExtHandle(uid);

            if (!string.IsNullOrWhiteSpace(handle))
            {
              var fo = FilerObject.GetFilerObjectByHandle(handle);
              if (null != fo)
              {
                if (fo is Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject)
                {
                  fosForDelete.AddRange((fo as Autodesk.AdvanceSteel.ConstructionTypes.UserAutoConstructionObject).CreatedObjects);
                }


                // add it after we are sure that the members have been added
                fosForDelete.Add(fo);
              }
            }
          }
          catch (Exception ex)
          {
            SCAssert.Assert(false, ex);
          }
        }

        // Deletion starts only after all objects are collected; an exception stops the remaining
        // deletions.
        try
        {
          foreach (var fo in fosForDelete)
          {
            if (null != fo)
              fo.DelFromDb();
          }
        }
        catch (Exception ex)
        {
          SCAssert.Assert(false, ex);
        }
      }
    }
    #region Model Data Access and Attachment/Detachment

    internal bool BuildTempModelFileIfAvailable(Document doc, SteelModelFlavour flavour,
      string strFullFilePath, ref bool bFoundNeededVersion)
    {
      bool success = false;

      // Here we first check if the stored version (version is a hash of dwg data) is the same as the one
      // we currently have in the temp file (if any). On success we do not need to build new temp file.
      var smi = SteelModelInfo.Instance(doc);
      // Compares the hash stored in SteelModelInfo with the hash of any existing temp file. A
      // match reuses the file; a mismatch deletes the file and rebuilds it from the stored data.
      Guid dataHash = Guid.Empty;
      if (null != smi)
      {
        // Reports to the caller whether stored full data exists for this flavour; BuildAttachment
        // uses it to decide whether increments must be replayed.
        bFoundNeededVersion = smi.GetExtModelDataHash(flavour, ref dataHash);
        bool bUseInfo = false;

        if (File.Exists(strFullFilePath))
        {
          Guid extHash = SteelModelUtilities.GetLocalFileHash(strFullFilePath);
          if (dataHash != extHash)
          {
            try
            {
              File.Delete(strFullFilePath);
            }
            catch (Exception ex)
            {
              SCAssert.Assert(false, "Cannot delete old ext model", ex);
            }
            bUseInfo = true;
          }
          else
          {
            success = true;
          }
        }
        else
        {
          bUseInfo = true;
        }

        if (bUseInfo)
        {
          if (bFoundNeededVersion)
          {
            int dataSize = smi.GetExtModelDataSize(flavour);
            if (dataSize > 0)
            {
              using (MarshalBufferManager mbm = new MarshalBufferManager(dataSize))
              {
                bool bGotit = smi.GetExtModelData(flavour, mbm.Buffer, (int)mbm.BufferSize);
                SCAssert.Assert(bGotit, "Inconsistent ext model info");
                success = SteelModelUtilities.RestoreModelFromData(mbm.GetBytes(), dataHash, strFullFilePath);
              }
            }
            else
            {
              SCAssert.Assert(false, "Inconsistent ext model info");
            }
          }
          else
          {
            // Without stored data, the method still succeeds and writes no file.
            success = true;
          }
        }
      }

      return success;
    }

    internal SteelAttDocument BuildAttachment(Document doc, SteelModelFlavour flavour,
        string strDestinationPath, int nNumLastSTCChanges, SteelModelChangesIncrement extraChangesToApply)
    {
      SteelAttDocument sad = null;

      var smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        string myExtModelId = smi.ExtModelId;
        bool bJustBuiltDwg = false;

        // The temp file must be reusable or rebuilt before the dwg is loaded; loading returns the
        // model id actually used.
        if (BuildTempModelFileIfAvailable(doc, flavour, strDestinationPath, ref bJustBuiltDwg))
        {
          sad = new SteelAttDocument(doc);
          sad.ExtModelFilePath = strDestinationPath;

          string extModelId = SteelDwgServices.Instance.LoadDwg(sad, strDestinationPath, myExtModelId);
          sad.ExtModelId = extModelId;

          SteelModelChangesIncrement emi = null;
          // Increments are replayed only when no stored full data was found for the flavour.
          if (!bJustBuiltDwg)
          {
            // we have to get binary data for all changes and sent them to the dwg
            if (SteelModelFlavour.AttachFull == flavour)
            {
              // apply all the changes that have been done to this model upto now, i.e. all
              int extModelChangesIncrementsCount = smi.GetExtModelChangesIncrementsCount();
              emi = new SteelModelChangesIncrement();

              // Full attach replays every stored increment, from index 0 to the count minus 1;
              // increments of size 0 are skipped.
              for (int i = 0; i < extModelChangesIncrementsCount; i++)
              {
                int nSize = smi.GetExtModelChangesIncrementSize(i);

                if (nSize > 0)
                {
                  using (MarshalBufferManager mbm = new MarshalBufferManager(nSize))
                  {
                    bool ret = smi.GetExtModelChangesIncrement(i, mbm.Buffer, (int)mbm.BufferSize);
                    SteelModelChangesIncrement tinyChanges = new SteelModelChangesIncrement(mbm.GetBytes());

                    emi.AddChanges(tinyChanges);
                  }
                }
              }
            }
            else if (SteelModelFlavour.AttachIncremental == flavour)
            {
              emi = new SteelModelChangesIncrement();

              // apply all changes, which were not yet synced, i.e. from the last sync till now
              for (int i = 0; i < nNumLastSTCChanges; i++)
              {
                int nSize = smi.GetExtModelChangesIncrementSize(i);

                if (nSize > 0)
                {
                  using (MarshalBufferManager mbm = new MarshalBufferManager(nSize))
                  {
                    bool ret = smi.GetExtModelChangesIncrement(i, mbm.Buffer, (int)mbm.BufferSize);
                    SteelModelChangesIncrement tinyChanges = new SteelModelChangesIncrement(mbm.GetBytes());

                    emi.AddChanges(tinyChanges);
                  }
                }
              }
            }
            else
            {
              SCAssert.Assert(false, "Trying to get unavailable, unexpected steel model version");
            }
          }

          // apply extra changes, for example what has been changed in the rvt model and is to be saved as well.
          if (null != extraChangesToApply)
          {
            // Extra changes are merged into the replayed ones, or used alone when nothing was
            // replayed.
            if (null != emi)
            {
              emi.AddChanges(extraChangesToApply);
            }
            else
            {
              emi = extraChangesToApply;
            }
          }

          if (null != emi)
          {
            emi.ApplyTo(sad);
          }

          // if this is for working piece, look for local changes
          if (SteelModelFlavour.AttachFull == flavour)
          {
            int nSize = smi.GetExtModelLocalChangesIncrementSize();

            if (nSize > 0)
            {
              using (MarshalBufferManager mbm = new MarshalBufferManager(nSize))
              {
                bool ret = smi.GetExtModelLocalChangesIncrement(mbm.Buffer, nSize);
                SteelModelChangesIncrement extModelLocalChanges = new SteelModelChangesIncrement(mbm.GetBytes());

                sad.ModelChanges = extModelLocalChanges;
              }
            }
          }
        }
      }

      return sad;
    }

    internal void LoadAttachedModel(Document doc, SteelModelFlavour flavour, int nNumLastSTCChanges, SteelModelChangesIncrement extraChangesToApply)
    {
      string strModelId;
      string strTempFilePath;
      // Proceeds only when a model id is stored; a fresh unique temp path is chosen for the dwg.
      if (GetAttachmentFileInfo(doc, out strModelId, out strTempFilePath))
      {
        SteelAttDocument sad = GetAttachments(doc);
        if (null == sad)
        {
          sad = BuildAttachment(doc, flavour, strTempFilePath, nNumLastSTCChanges, extraChangesToApply);

          if (null != sad)
          {
            // Registers the new attachment in both maps, clears any detached entry, tells the sync
            // state and drops stale changes before raising AttachmentsLoaded; Dictionary.Add
            // throws if either key is already present.
            _attachedModels.Add(doc, sad);
            _detachedModels.Clear();
            _cadDb2RvtDoc.Add(sad.Db.CADDatabase.Internal, doc);

            SteelModelSyncState.DocumentOpened(doc);

            SteelDwgServices.Instance.Changes.ClearChanges(doc);

            if (null != AttachmentsLoaded)
            {
              AttachmentsLoaded(sad);
            }
          }
          else
          {
            SCAssert.Assert(false, "Missing ext model info in revit");
          }
        }
        else
        {
          // An existing attachment is left as it is; a different model id only asserts.
          if (sad.ExtModelId != strModelId)
          {
            SCAssert.Assert(false, "We have attachments when we should not have");
          }
        }
      }
    }

    internal void UnlinkExtModel(SteelAttDocument att, bool bRemoveFromRevit)
    {
      // Acts only when the document currently has an attachment, and asserts if it is not the one
      // passed in.
      SteelAttDocument inthemap = GetAttachments(att.RvtDoc);
      if (null != inthemap)
      {
        SCAssert.Assert(att == inthemap, "Removing incorrect external model");

        SteelDwgServices.Instance.Changes.ClearChanges(att.RvtDoc);

        _attachedModels.Remove(att.RvtDoc);

        // Only the primary process keeps the unlinked attachment for RelinkExtModel and may reset
        // the stored model info.
        bool primaryProcess = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess();
        if (primaryProcess)
        {
          _detachedModels.Add(att.RvtDoc, att);
        }

        if (null != att.Db && null != att.Db.CADDatabase)
        {
          _cadDb2RvtDoc.Remove(att.Db.CADDatabase.Internal);
        }

        // Resetting SteelModelInfo happens only on request, and only in the primary process.
        if (primaryProcess && bRemoveFromRevit)
        {
          SteelModelInfo smi = SteelModelInfo.Instance(att.RvtDoc);
          smi.Reset(att.RvtDoc);
        }
      }
    }

    internal void RelinkExtModel(SteelAttDocument att)
    {
      // Refuses, with an assertion, when the document already has an attachment.
      SteelAttDocument inthemap = GetAttachments(att.RvtDoc);
      if (null != inthemap)
      {
        SCAssert.Assert(false, "Trying to reconnect second ext model to a document");
      }
      else
      {
        // Restores both map entries, forgets any detached entry and writes the attachment's model
        // id back into SteelModelInfo.
        _attachedModels.Add(att.RvtDoc, att);
        _cadDb2RvtDoc.Add(att.Db.CADDatabase.Internal, att.RvtDoc);

        _detachedModels.Clear();

        SteelModelInfo smi = SteelModelInfo.Instance(att.RvtDoc);
        smi.ExtModelId = att.ExtModelId;
      }
    }

    internal void CloseAttachedModel(Document doc)
    {
      SteelAttDocument att = GetAttachments(doc);
      if (null != att)
      {
        if (null != AttachmentsClosing)
        {
          AttachmentsClosing(att);
        }

        // The temp path is read before unlinking; the file is deleted after the dwg is closed, and
        // a failed delete only asserts.
        string strTempFile = att.ExtModelFilePath;

        // Unlinks without resetting the stored model info, so the model can be loaded again from
        // the document.
        UnlinkExtModel(att, false);

        SteelDwgServices.Instance.CloseDwg(att);

        SteelDwgServices.Instance.Changes.ClearChanges(doc);

        // delete temp file
        if (File.Exists(strTempFile))
        {
          try
          {
            File.Delete(strTempFile);
          }
          catch (Exception ex)
          {
            SCAssert.Assert(false, "Unable to erase dwg temporary file", ex);
          }
        }
      }
    }

    internal string RegisterExtModel(Document doc, string dwgFileName)
    {
      string strExtModelId = "";

      // Registers an empty attachment and resets the open flags before the dwg is loaded. A
      // document that is already attached only gets its sync state added, and the method returns
      // an empty id.
      SteelAttDocument sattDoc = GetAttachments(doc);
      if (null == sattDoc)
      {
        sattDoc = new SteelAttDocument(doc);
        _attachedModels.Add(doc, sattDoc);

        _detachedModels.Clear();

        SteelModelSyncState.DuringOpen = false;
        SteelModelSyncState.DuringLinkProjectOpen = false;
        SteelModelSyncState.DocumentOpened(doc);
      }
      else
      {
        SteelModelSyncState.Add(doc);
        SCAssert.Assert(false, "An external model is already attached to this revit model. Only one attachment i ssupported right now.");
        return strExtModelId;
      }

      // A blank id from the loader means failure: a message box is shown and CloseAttachedModel
      // unlinks the attachment and deletes its file.
      strExtModelId = SteelDwgServices.Instance.LoadDwg(sattDoc, dwgFileName, "");
      if (!string.IsNullOrWhiteSpace(strExtModelId))
      {
        sattDoc.ExtModelId = strExtModelId;
        SteelModelInfo smi = SteelModelInfo.Instance(doc);
        smi.ExtModelId = strExtModelId;

        // The database mapping is added only after a successful load.
        _cadDb2RvtDoc.Add(sattDoc.Db.CADDatabase.Internal, doc);

        if (null != AttachmentsLoaded)
        {
          AttachmentsLoaded(sattDoc);
        }
      }
      else
      {
        MessageBox.Show("Revit model extension error: Unable to load selected model.");
        CloseAttachedModel(doc);
      }

      return strExtModelId;
    }

    internal bool SaveAttachedModel(Document doc)
    {
      // Returns true when there is no attachment; only an exception during saving gives false.
      bool success = true;
      SteelAttDocument sad = GetAttachments(doc);
      if (null != sad)
      {
        // save working piece from memory to a temp dwg file
        TasksQueue tq = sad.Tasks;
        // Queued tasks are drained first, so the saved data includes their effects.
        if (tq.Any())
        {
          ExecuteAllTasks(doc);
        }

        string oldModelId = sad.ExtModelId;

        try
        {
          // Stores the full dwg data before the local increment, which SaveIncrementalChanges
          // handles next.
          SaveModelData2Rvt(doc, SteelModelFlavour.AttachFull);

          SaveIncrementalChanges(doc);
        }
        catch (Exception e)
        {
          SCAssert.Assert(false, "Error saving attachments", e);
          success = false;
        }
      }

      return success;
    }

    internal bool GetAttachmentFileInfo(Document doc, out string strExtModelId, out string strFullFilePath)
    {
      bool success = false;
      strExtModelId = "";
      // Both outputs are empty strings unless a model id is stored.
      strFullFilePath = "";

      SteelModelInfo smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        strExtModelId = smi.ExtModelId;
      }

      if (!string.IsNullOrWhiteSpace(strExtModelId))
      {
        string path = Path.GetTempPath();

        // Tries up to three random names in the system temp folder, whose path ends with a
        // separator. If all three exist, it asserts and returns the last name anyway.
        int iTries = 3;
        for (; iTries > 0; --iTries)
        {
          string strTempFilename = System.Guid.NewGuid().ToString();
          strFullFilePath = path + strTempFilename + ".dwg";
          if (!File.Exists(strFullFilePath))
          {
            break;
          }
        }

        SCAssert.Assert((iTries > 0), "Unable to create unique temporary dwg name");

        // Succeeds whenever a non-blank model id is stored, whatever the temp name attempts found.
        success = true;
      }

      return success;
    }

    internal void SaveModelData2Rvt(Document doc, SteelModelFlavour flavour)
    {
      SteelAttDocument sad = Instance.GetAttachments(doc);
      if (null != sad)
      {
        var smi = SteelModelInfo.Instance(doc);

        if (null != smi)
        {
          // The dwg is saved to a temporary file that is disposed after its bytes and hash are
          // read.
          using (var tempFile = SteelDwgServices.SafeSaveDwg(sad))
          {
            if (!string.IsNullOrWhiteSpace(tempFile.FilePath))
            {
              byte[] dwgMemoryInfo = null;
              Guid dataHash = Guid.Empty;
              SteelModelUtilities.GetModelDataFromFile(tempFile.FilePath, out dwgMemoryInfo, out dataHash);
              // Data is stored only when bytes were read and the hash is not empty; otherwise the
              // previously stored data stays.
              if (null != dwgMemoryInfo && Guid.Empty != dataHash)
              {
                using (MarshalBufferManager mbm = new MarshalBufferManager(dwgMemoryInfo))
                {
                  // store full contents of the ext model
                  smi.SetExtModelData(flavour, mbm.Buffer, (int)mbm.BufferSize, dataHash);
                }
              }
            }
            else
            {
              SCAssert.Assert(false, "Error saving attached dwg file: " + sad.ExtModelId);
            }
          }
        }
      }
    }

    void SaveIncrementalChanges(Document doc)
    {
      SteelModelInfo smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        SteelAttDocument sad = Instance.GetAttachments(doc);
        // An attachment is required; without one, the assertion fires and nothing is stored.
        SCAssert.Assert(null != sad);

        if (null == sad)
        {
          return;
        }

        // All steel-side changes must already be applied before saving.
        SCAssert.Assert(!SteelDwgServices.Instance.Changes.AnyChanges(sad.ExtModelId), "We have unsaved and unapplied changes ");
        // save local increment for working piece, it could be still queued for execution in tasks

        if (doc.IsWorkshared || doc.IsModelInCloud)
        {
          // keep increments
          var sti = sad.ModelChanges;

          // Workshared and cloud models keep the local increment in SteelModelInfo; an empty or
          // missing increment resets the stored one.
          if (null != sti)
          {
            byte[] rawData = sti.GetBinaryData();

            if (null != rawData && 0 < rawData.Length)
            {
              using (MarshalBufferManager mbm = new MarshalBufferManager(rawData))
              {
                smi.SetExtModelLocalChangesIncrement(sti.Id, mbm.Buffer, (int)mbm.BufferSize);
              }
            }
            else
            {
              smi.ResetLocalIncrementalChanges();
            }
          }
          else
          {
            smi.ResetLocalIncrementalChanges();
          }
        }

        else
        {
          // Other documents drop local changes, since the full data saved just before already
          // holds them.
          sad.ModelChanges = null; // throw away
        }

      }
    }

    internal bool ReloadLatest(Document doc, string strCentralExtModelId
     , int nAlreadySyncdChanges)
    {
      bool success = false;
      var syncSate = SteelModelSyncState.Instance(doc);
      if (null != syncSate)
      {
        // Marks the document as synchronizing with central.
        syncSate.DuringSTC = true;
      }
      SteelModelInfo smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        int extModelChangesIncrementsCount = smi.GetExtModelChangesIncrementsCount();

        // Nothing is reloaded unless the central file holds more increments than have already been
        // synchronized.
        bool bNewChanges = extModelChangesIncrementsCount > nAlreadySyncdChanges;

        if (bNewChanges)
        {
          // remember central id
          smi.ExtModelId = strCentralExtModelId;

          // do unlink locally
          SteelAttDocument sad = Instance.GetAttachments(doc);

          SteelModelChangesIncrement tiLocalChanges = null;

          bool bCreated = true;

          // An existing attachment first has its local changes resolved and stored in
          // SteelModelInfo, and is then closed, so they outlive the reload.
          if (null != sad)
          {
            bCreated = false;

            // get local changes
            tiLocalChanges = sad.ModelChanges;
            sad.ModelChanges = null;

            if (tiLocalChanges != null)
            {
              tiLocalChanges.ResolveChanges(doc, false);

              byte[] tiLocalBinData = tiLocalChanges.GetBinaryData();
              if (null != tiLocalBinData)
              {
                using (MarshalBufferManager mbm = new MarshalBufferManager(tiLocalBinData))
                {
                  smi.SetExtModelLocalChangesIncrement(tiLocalChanges.Id, mbm.Buffer, (int)mbm.BufferSize);
                }
              }
              else
              {
                smi.ResetLocalIncrementalChanges();
              }
            }
            else
            {
              smi.ResetLocalIncrementalChanges();
            }

            CloseAttachedModel(doc);
          }

          // possibly already synchronized locally changes
          SteelModelChangesIncrement tiUnsyncedChanges = new SteelModelChangesIncrement();

          for (int i = nAlreadySyncdChanges; i < extModelChangesIncrementsCount; i++)
          {
            int changesSize = smi.GetExtModelChangesIncrementSize(i);
            if (0 < changesSize)
            {
              using (MarshalBufferManager mbm = new MarshalBufferManager(changesSize))
              {
                if (smi.GetExtModelChangesIncrement(i, mbm.Buffer, (int)mbm.BufferSize))
                {
                  SteelModelChangesIncrement tiChangesInc = new SteelModelChangesIncrement(mbm.GetBytes());
                  tiUnsyncedChanges.AddChanges(tiChangesInc);
                }
              }
            }
          }

          // DuringOpen is set before loading and cleared below only on the success path.
          SteelModelSyncState.DuringOpen = true;
          LoadAttachedModel(doc, SteelModelFlavour.AttachIncremental, nAlreadySyncdChanges, tiUnsyncedChanges);

          // on success update datafile
          sad = Instance.GetAttachments(doc);

          if (null != sad)
          {
            // NewlyCreated is true when there was no attachment before the reload.
            sad.NewlyCreated = bCreated;

            // Stores the reloaded model as incremental data, then reads the stored local increment
            // back and reapplies it.
            SaveModelData2Rvt(doc, SteelModelFlavour.AttachIncremental);

            tiLocalChanges = null;
            int iLocalChangesSize = smi.GetExtModelLocalChangesIncrementSize();

            if (0 < iLocalChangesSize)
            {
              using (MarshalBufferManager mbm = new MarshalBufferManager(iLocalChangesSize))
              {
                bool success1 = smi.GetExtModelLocalChangesIncrement(mbm.Buffer, iLocalChangesSize);
                tiLocalChanges = new SteelModelChangesIncrement(mbm.GetBytes());
              }
            }

            if (null != tiLocalChanges)
            {
              tiLocalChanges.ApplyTo(sad);
            }

            SteelModelSyncState.DuringOpen = false;

            // After pending changes and subelement data are cleared, a graphics update is
            // requested with empty id sets.
            SteelDwgServices.Instance.Changes.ClearChanges(doc);
            sad.ModelChanges = null;


            Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance()
              .ClearSubElementsCacheForExternalEntities(doc, new List<Guid>());

            sad.SubelementsInfo.ResetAll();

            Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance()
              .RequestGraphicalUpdateForSteelElements(
                doc,
                new HashSet<ElementId>(),
                new HashSet<ElementId>());
          }
          else
          {
            SCAssert.Assert(false, "Reopen Steel model failed");
          }

          if (null != sad)
          {
            // The reapplied local increment becomes the pending model changes again; success means
            // the reload produced an attachment.
            sad.ModelChanges = tiLocalChanges;
            success = true;
          }
          else
          {
            SCAssert.Assert(false, "STC failed");
          }
        }
      }

      return success;
    }

    internal bool PrepareForCheckin(Document doc)
    {
      bool bChangesFound = false;
      SteelModelInfo smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        // check if any pending changes in the task queue and try to save them
        SteelAttDocument sad = Instance.GetAttachments(doc);
        if (null != sad)
        {
          // Drains all tasks with steel change propagation, then asserts that the queue is empty.
          ExecuteAllTasks(doc, true);

          TasksQueue tq = sad.Tasks;
          if (null != tq && tq.Any())
          {
            SCAssert.Assert(false, "We should not have queued tasks at this point");
          }

          // local increment for working piece, it could be still queued for execution in tasks
          SteelModelChangesIncrement emi = sad.ModelChanges;
          // The local increment is taken off the attachment. If it has changes, they are resolved
          // and stored; otherwise the stored increment is reset. The return value says whether
          // changes were found.
          sad.ModelChanges = null;

          if (null != emi)
          {
            if (emi.AnyChanges())
            {
              bChangesFound = true;
              emi.ResolveChanges(doc, false);
              byte[] tiLocalBinData = emi.GetBinaryData();
              if (null != tiLocalBinData)
              {
                using (MarshalBufferManager mbm = new MarshalBufferManager(tiLocalBinData))
                {
                  smi.SetExtModelLocalChangesIncrement(emi.Id, mbm.Buffer, (int)mbm.BufferSize);
                }
              }
              else
              {
                smi.ResetLocalIncrementalChanges();
              }
            }
            else
            {
              smi.ResetLocalIncrementalChanges();
            }
            sad.ModelChanges = null;
          }
          else
          {
            smi.ResetLocalIncrementalChanges();
          }
        }
      }
      return bChangesFound;
    }

    internal void CheckinEnded(Document doc)
    {
      SteelModelInfo smi = SteelModelInfo.Instance(doc);
      if (null != smi)
      {
        SteelAttDocument sad = Instance.GetAttachments(doc);
        if (null != sad)
        {
          // After check-in, stores the current model as incremental data if the document still has
          // an attachment.
          SaveModelData2Rvt(doc, SteelModelFlavour.AttachIncremental);
        }
      }
    }

    #endregion Model Data Access and Attachment/Detachment

    #region Data Sync Funcs

    internal void RemoveInvalidAttachementsEntries()
    {
      // Rebuilds the attached-model map with only the entries whose Revit document is still valid;
      // the database map is left as it is.
      Dictionary<Document, SteelAttDocument> validEntries =
        new Dictionary<Document, SteelAttDocument>();

      foreach (KeyValuePair<Document, SteelAttDocument> kvp in _attachedModels)
      {
        if (kvp.Key.IsValidObject)
        {
          validEntries.Add(kvp.Key, kvp.Value);
        }
      }

      // Replaces the dictionary instance; references handed out earlier through AttachedModels
      // keep the old one.
      _attachedModels = validEntries;
    }


    internal void ResetDebugTimer()
    {
      // Restarts the debug timer that gates task execution in Idling.
      _debugTimer.Reset();
    }
    #endregion Data Sync Funcs
  }
  # endregion Manager CLASS
}
