namespace Autodesk.SteelConnectionsDB
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Autodesk.AdvanceSteel.CADAccess;
    using Autodesk.AdvanceSteel.CADLink.Database;
    using Autodesk.AdvanceSteel.DocumentManagement;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Steel;
    using Autodesk.SteelConnectionsDB.Tasks;
    using Autodesk.SteelConnectionsDB.Transactions;
    using Autodesk.SteelConnectionsDB.Utils;
    using Document = Autodesk.Revit.DB.Document;
    using DocumentManagement = Autodesk.AdvanceSteel.DocumentManagement;
    using Autodesk.AdvanceSteel.Runtime;
    
    /// <summary>
    /// Transaction scope class to be used for working with Advance Steel assembly
    /// used only to create/update fabrications and holes - no joint updates
    /// note: can only be used in main thread - ideally created on stack for easier lifetime management
    /// </summary>
    public class FabricationOnlyTransaction : IDisposable
    {
        #region Fields
        /// <summary>
        /// should mark when transaction was commited or cancelled (can only be used once)
        /// </summary>
        private bool _isFinished;

        /// <summary>
        /// allow/disallow AS changes propagation
        /// when disallowed it also means that no subelements calculation will follow since that invalidates current as steel drawings.
        /// </summary>
        private bool _allowASChangesPropagation;

        /// <summary>
        /// for cancel we need access to the attachments - we simply hold a strong reference
        /// can be null if there was no valid model
        /// </summary>
        private SteelAttDocument _attachments;

        /// <summary>
        /// used to access a model for steel data
        /// can be null if there was no valid model
        /// </summary>
        private DocumentAccess _da;

        /// <summary>
        /// if task is not null we don't want any modal window to be shown  HSJ-36676
        /// </summary>
        private IASTask _task;

        /// <summary>
        /// required when transaction task splits our transactions and adapts uuids
        /// </summary>
        private IDictionary<Guid, Guid> _oldNewUidDictionary = null;

        /// <summary>
        /// Geometry history keyed by element guid, filled by SetHistoryData; when non-null, commit
        /// restores stored history for changed items instead of regenerating graphics.
        /// </summary>
        internal Dictionary<Guid, SteelElementGeometryHistoryData> _HistoryData = null;

        /// <summary>
        /// hook called right after all modifications in AS were propagated at the SC level and before DWG was updated
        /// </summary>
        internal ValidateChanges _validator;

        /// <summary>
        /// A handler delegate type that should be used into transaction from other modules in order to have
        /// a callback on completion of transaction in order to do additional things for the modified attachments
        /// like for example updating graphics.
        /// </summary>
        /// <param name="sad">modified attachments</param>
        internal delegate void OnAttachmentModified(SteelAttDocument sad);

        /// <summary>
        /// internal delegate type that unregulated users of the assembly can use to hook a method to
        /// recompute extra information right after all modifications in AS were propagated at the SC level and before DWG was updated
        /// </summary>
        /// <param name="smc">steel model changes</param>
        internal delegate void ValidateChanges(SteelModelChanges smc);

        /// <summary>
        /// gets called when transaction finishes sucessfully
        /// </summary>
        internal static event OnAttachmentModified AttachmentsModified;

        /// <summary>
        /// True if transaction's document is still opened for reading inside
        /// specialized set of methods.
        /// False if it is currently changed to creating/deleting some of the steel element's data.
        /// </summary>
        private bool _isReadOnly = true;

        /// <summary>
        /// Update since 2018 : We need to have similar level of special care
        /// </summary>
        private bool _bAskRevit2UpdateGraphics = true;

        /// <summary>
        /// Gets a value indicating whether updates into this fabrication transaction are currently allowed.
        /// Are we still indside the initial extraction of the steel data - so create read-only access to the steel data.
        /// Or not.So we are creating/deleting steel data (writing) during this transaction.
        /// </summary>
        internal bool IsReadOnly {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        /// <summary>
        /// Gets a value indicating if transaction was finished - i.e. the doc access was obtained and then dipsosed
        /// </summary>
        internal bool IsFinished { get { return _isFinished; } set { _isFinished = value; } }

        /// <summary>
        /// Gets a value indicating if this transaction should automatically sync graphics or not
        /// </summary>
        internal bool AskRevit2UpdateGraphics {
            get { return _bAskRevit2UpdateGraphics; }
            set { _bAskRevit2UpdateGraphics = value; }
        }

        /// <summary>
        /// Gets a value indicating if allowing AS changes propagation
        /// </summary>
        internal bool AllowASChangesPropagation {
            get { return _allowASChangesPropagation; }
            set { _allowASChangesPropagation = value; }
        }

        /// <summary>
        /// Duplicate guids in data make Dictionary.Add throw, so each history item must carry a
        /// distinct guid; a null list throws on enumeration.
        /// </summary>
        internal void SetHistoryData(IList<SteelElementGeometryHistoryData> data)
        {
            _HistoryData = new Dictionary<Guid, SteelElementGeometryHistoryData>();
            foreach (var item in data)
            {
                _HistoryData.Add(item.GetGuid(), item);
            }
        }

        /// <summary>
        /// Sets a dictionary which maps any old subId to a new subId
        /// called from a subthread so none of the models should be touched except those for which there is no lock contention present
        /// </summary>
        internal IDictionary<Guid, Guid> OldNewObjectsDictionary {
            set { _oldNewUidDictionary = value; }
        }

        #endregion


        #region Constructor/Destructor

        /// <summary>
        /// Constructor - starts the write transaction between steel assembly and DWG
        ///             We are starting a new write transaction, no nesting allowed.
        /// </summary>
        /// <param name="doc">opened document</param>
        /// <param name="task">Task of AS running - set null if TransactionTask is running, else send the Task</param>
        /// <param name="bAllowASChangesPropagation">if set to false - AS changes will not be propagated and no subelements calculation will follow</param>
        /// <exception cref="System.InvalidOperationException">Exception is thrown when transaction cannot be started.</exception>
        internal FabricationOnlyTransaction(Document doc, IASTask task, bool bAllowASChangesPropagation = true)
        {
            // Starts as finished so that if no attachments or no AS document exist, Commit and
            // Cancel do nothing; it is cleared only once document access is really opened.
            _isFinished = true;
            _bAskRevit2UpdateGraphics = true; // always true for first phase..
            _allowASChangesPropagation = bAllowASChangesPropagation;
            // This constructor always opens a write transaction, so any existing TransInfo, even a
            // read-only one, counts as illegal nesting.
            _isReadOnly = false;
            _task = task;

            // The attached model is created on demand; the assert only reports failure, and the
            // null check on the attachments below still guards the rest.
            bool bRes = SteelModelManager.Instance.CreateAttachedModel(doc);
            SCAssert.Assert(bRes, "Cannot add fabrication information");
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);

            if (att != null)
            {
                if (att.TransInfo != null)
                {
                    // We are already in a current att transaction !! Why another one is created ???
                    SCAssert.Assert(false, "Illegal nesting of fabrication transactions");
                    throw new InvalidOperationException("cannot start a fabrication transaction while another one is already started");
                }
                else
                {
                    DocumentManagement.Document asDoc = att.ASDoc;
                    if (asDoc != null)
                    {
                        _isFinished = false;
                        _attachments = att;
                        // Embedded starts at 1; Commit and Cancel clear TransInfo when they see 1,
                        // so the counter must match the number of open scopes.
                        att.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = _isReadOnly, Embedded = 1 };
                        // The undo start mark pairs with MarkUndoEnd in Commit, or with
                        // MarkUndoEnd followed by Undo in CancelTransaction, which rolls the CAD
                        // database back one step.
                        bool bStarted = SteelDwgServices.Instance.Enabler.MarkUndoStart(att.Db.CADDatabase);
                        SCAssert.Assert(bStarted, "Mark undo start failed");
                        _da = new DocumentManagement.DocumentAccess(asDoc, _isReadOnly, _allowASChangesPropagation);
                    }
                }
            }
        }

        /// <summary>
        /// Constructor 2 - starts the write transaction between steel assembly and DWG
        ///             We are starting a new write transaction
        ///             Nesting is only allowed for read-only transactions.
        ///             Use one big fabrication transaction only if you do not need to ask Rvt to update the graphics, doing bulk Any changes
        /// </summary>
        /// <param name="doc">opened document</param>
        /// <param name="isReadOnly">True if transaction will not update model</param>
        /// <param name="bAskRevit2UpdateGraphics">If Cyborg should ask Revit to update graphics.</param>
        /// <param name="bAllowASChangesPropagation">if set to false - AS changes will not be propagated and no subelements calculation will follow</param>
        /// <exception cref="System.InvalidOperationException">Exception is thrown when transaction cannot be started.</exception>
        internal FabricationOnlyTransaction(Document doc, bool isReadOnly, bool bAskRevit2UpdateGraphics, bool bAllowASChangesPropagation = true)
        {
            _isFinished = true;
            _isReadOnly = isReadOnly;
            _bAskRevit2UpdateGraphics = bAskRevit2UpdateGraphics;
            _allowASChangesPropagation = bAllowASChangesPropagation;

            bool bRes = SteelModelManager.Instance.CreateAttachedModel(doc);
            SCAssert.Assert(bRes, "Cannot add fabrication information");
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
            if (att != null)
            {
                if (att.TransInfo != null)
                {
                    // Read-only scopes may nest inside any open transaction and only bump the
                    // counter; TransInfo keeps the ReadOnly flag of the outermost scope.
                    if (_isReadOnly)
                    {
                        // Only avoid recursive calls for those for read_only
                        att.TransInfo.Embedded++;
                    }
                    else
                    {
                        // We are already in a current att transaction !! Why another one is created ???
                        SCAssert.Assert(false, "Illegal nesting of fabrication transactions");
                        throw new InvalidOperationException("cannot start a fabrication transaction while another one is already started");
                    }
                }

                // Write access is refused while queued fabrication tasks exist, so the tasks and
                // this transaction never write the steel data at the same time.
                if (!_isReadOnly)
                {
                    var tasksQueue = att.Tasks;
                    if (tasksQueue != null && tasksQueue.Any()) {
                        SCAssert.Assert(false, "Illegal start of fabrication transaction while fabrication tasks are executting");
                        throw new InvalidOperationException("cannot start a fabrication transaction while asynchronous fabrication tasks are queued for execution");
                    }
                }

                DocumentManagement.Document asDoc = att.ASDoc;
                if (asDoc != null)
                {
                    _isFinished = false;
                    _attachments = att;
                    // Only the outermost scope creates TransInfo; nested read-only scopes reuse
                    // the existing one.
                    if (att.TransInfo == null) {
                        att.TransInfo = new SteelAttDocument.TransactionInfo { ReadOnly = _isReadOnly, Embedded = 1 };
                    }
                    // Read-only scopes set no undo mark, so Cancel and Commit must skip
                    // MarkUndoEnd and Undo for them as well, which they do through the _isReadOnly
                    // checks.
                    if (!_isReadOnly) {
                        // Not for the read only sync
                        bool bStarted = SteelDwgServices.Instance.Enabler.MarkUndoStart(att.Db.CADDatabase);
                        SCAssert.Assert(bStarted, "Mark undo start failed");
                    }
                    _da = new DocumentManagement.DocumentAccess(asDoc, _isReadOnly, _allowASChangesPropagation);
                }
            }
        }
        #endregion

        #region Public and Internal Methods
        /// <summary>
        /// Cancel transaction / discard changes
        /// </summary>
        public virtual void CancelTransaction() {
            // _isFinished makes cancel a no-op after Commit or a previous cancel, so Dispose after
            // Commit does not roll anything back.
            if (!_isFinished) {
                _isFinished = true;

                if (_da != null) {
                    try {
                        // On failure the access is still disposed and cleared before rethrowing,
                        // so a later Dispose does not touch it again; TransInfo and undo cleanup
                        // are then skipped.
                        _da.DiscardAllChanges(); // has to be set before close
                    } catch(Exception) {
                        _da.Dispose();
                        _da = null;
                        throw;
                    }
                    _da.Dispose();
                    _da = null;
                } else {
                    // handle the case when the steel data is invalid ?? - should never happen
                    // assert as well for those case while those should be prevented from the prior code
                    SCAssert.Assert(false, "How can we have an invalid document access inside a valid transaction?");
                }

                if (_attachments != null) {
                    SteelAttDocument.TransactionInfo ai = _attachments.TransInfo;
                    if (ai != null) {
                        // The last open scope removes TransInfo; a nested scope only decrements,
                        // and only read-only scopes are expected to nest.
                        if (ai.Embedded == 1) {
                            _attachments.TransInfo = null;
                        } else {
                            ai.Embedded--;
                            SCAssert.Assert(_isReadOnly, "Unexpected nested write transaction");
                        }
                    } else {
                        SCAssert.Assert(false, "Missing transaction information on cancel");
                    }

                    // Changes reported by the external model are dropped for write scopes,
                    // so a later commit does not pick them up.
                    if (!_isReadOnly) {
                        SteelDwgServices.Instance.Changes.ClearChanges(_attachments.ExtModelId);
                    }
                    if (!_isReadOnly && _attachments.Db != null) {
                        Database underlyingDB = _attachments.Db.CADDatabase;
                        if (underlyingDB != null) {
                            // The undo group is closed first, then one undo step removes
                            // everything recorded since MarkUndoStart in the constructor.
                            bool bEnded = SteelDwgServices.Instance.Enabler.MarkUndoEnd(underlyingDB);
                            bEnded = SteelDwgServices.Instance.Enabler.Undo(underlyingDB, 1);
                        }
                    }
                }
                // The flag was already set on entry; setting it again here has no further effect.
                _isFinished = true;
            }
        }

        /// <summary>
        /// Static tester method that checks for the number of currently open transactions of the document
        /// </summary>
        /// <param name="doc">Document under test</param>
        /// <returns>True if a fabrication transaction is open that is NOT a read-only one hence synchronization may be executed</returns>
        public static bool IsWriteTransactionStarted(Document doc) {
            // False when the document has no attachments or no open transaction; for nested scopes
            // the result reflects the outermost scope's ReadOnly flag.
            bool bRet = false;
            SteelAttDocument att = SteelModelManager.Instance.GetAttachments(doc);
            if (att != null) {
                SteelAttDocument.TransactionInfo ti = att.TransInfo;
                if (ti != null) {
                    bRet = !ti.ReadOnly;
                }
            }
            return bRet;
        }

        /// <summary>
        /// Commit transaction / save changes
        /// </summary>
        public virtual void Commit() {
            Commit(null);
        }

        /// <summary>
        /// Internal commit method - receives a steel model changes argument if AS was alreay adapted/fixed
        /// </summary>
        /// <param name="smc">changes made by AS sync</param>
        internal void Commit(SteelModelChanges smc) {
            // The flag is set before any work, so an exception later in commit leaves the
            // transaction finished and Dispose will not try to cancel it.
            if (!_isFinished) {
                _isFinished = true;

                if (_da != null) {
                    try {
                        // Read-only access is discarded rather than committed, so nothing written
                        // through it is kept.
                        if (_isReadOnly) {
                            // don't do anything - just discard changes : Should have been no changes anyway
                            _da.DiscardAllChanges();
                        } else {
                            _da.Commit();
                        }
                    } catch(Exception) {
                        _da.Dispose();
                        _da = null;
                        throw;
                    }
                    _da.Dispose();
                    _da = null;
                } else {
                    // handle the case when the steel data is invalid
                    // assert as well for those case while those should be prevented from the prior code
                    SCAssert.Assert(false, "How can we have an invalid document access inside a valid transaction?");
                }

                // handle undo/changes propagation...
                if (_attachments != null) {
                    SteelAttDocument.TransactionInfo ai = _attachments.TransInfo;
                    if (ai != null) {
                        if (ai.Embedded == 1) {
                            _attachments.TransInfo = null;
                        } else {
                            ai.Embedded--;
                            SCAssert.Assert(_isReadOnly, "Unexpected nested write transaction");
                        }
                    } else {
                        SCAssert.Assert(false, "Missing transaction information on dispose");
                    }

                    if (!_isReadOnly) {
                        Guid undoItemId = Guid.Empty;

                        // No Revit undo item is created while the model is being opened or when
                        // running as a task; undoItemId then stays empty and HandleModelChanges is
                        // skipped below.
                        if (!SteelModelSyncState.DuringOpen && _task == null)  // HSJ-36676
                        {
                            undoItemId = _attachments.GetUndoInfo().GetUndoItemIdForSteelElementsSyncChanges();
                            if (Guid.Empty == undoItemId) {
                                // Unnexpected for a non Write transaction.
                                SCAssert.Assert(false, "Why do we get invalid uid for Undo here");
                            } else {
                                Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().CreateSteelElementsUndoItem(_attachments.RvtDoc, undoItemId);
                            }
                        }

                        // A fresh change set is used when none was passed, so the adaptation merge
                        // and the validator always receive a non-null object.
                        if (smc == null) {
                            smc = new SteelModelChanges();
                        }

                        ChangesFromExt changes = SteelDwgServices.Instance.Changes;
                        // AS side might report additional elements that were added through adaptation
                        if (changes.AnyChanges(_attachments.ExtModelId)) {
                            SteelModelChanges smcAdapt = changes.GetChanges(_attachments.ExtModelId);
                            if (smcAdapt != null) {
                                // Changes from AS adaptation are merged into smc, so elements
                                // added by adaptation also get geometry and sub-element updates.
                                smc.SetFrom(smcAdapt);
                            }
                        }

                        if (_validator != null) {
                            // The validator may modify AS again, so reported changes are collected
                            // a second time after it runs.
                            _validator(smc);
                            // HSJ-30457 we may need to retake changes after our unregulated override code runs
                            if (changes.AnyChanges(_attachments.ExtModelId)) {
                                SteelModelChanges smcAdapt = changes.GetChanges(_attachments.ExtModelId);
                                if (smcAdapt != null) {
                                    smc.SetFrom(smcAdapt);
                                }
                            }
                        }

                        RevitUpdater rvtUpd = new RevitUpdater(_attachments.RvtDoc);
                        // Geometry and sub-element maps are rebuilt before the undo group is
                        // closed, so these writes fall into the same CAD undo step.
                        FinishFabricationModelChanges(smc, rvtUpd);
                        bool res = SteelDwgServices.Instance.Enabler.MarkUndoEnd(_attachments.Db.CADDatabase);
                        SCAssert.Assert(res, "Mark undo end failed");
                        if (Guid.Empty != undoItemId) {
                            string name = null;
                            // Revit is told about the changes only after the CAD undo group is
                            // closed and only when an undo item was created above.
                            _attachments.GetUndoInfo().HandleModelChanges(undoItemId, ref name, rvtUpd, _bAskRevit2UpdateGraphics);
                        }

                        // HSJ-33416 - don't do this if running on a subthread.
                        if (_task == null) {
                            // Listeners are notified only for write transactions that were not
                            // started from a task.
                            AttachmentsModified?.Invoke(_attachments);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// update changed objects with geometry and subelements on DWG
        /// </summary>
        /// <param name="smc">steel model changes</param>
        /// <param name="rvtUpd">revit updater used, for self or to update</param>
        private void FinishFabricationModelChanges(SteelModelChanges smc, RevitUpdater rvtUpd)
        {
            // Geometry is rebuilt before sub-element maps; both read the same change set.
            updateChangedObjectsGeometry(smc);
            updateSubelementsMaps(smc, rvtUpd);
        }

        /// <summary>
        /// update changed objects with geometry if necessary
        /// </summary>
        /// <param name="smc">steel model changes</param>
        private void updateChangedObjectsGeometry(SteelModelChanges smc) {
            System.Diagnostics.Stopwatch stopWatch = null;
            // Audit timing is started here and stopped at the end only if the setting is still on;
            // it is assumed not to change in between.
            if (SteelDwgSettingsManager.Instance.EnableAudit) {
                stopWatch = System.Diagnostics.Stopwatch.StartNew();
                int count = 0;
                if (smc != null) {
                    count += smc.NewItems.Count + smc.ChangedItems.Count;
                }
                ApplicationUtilities.WriteJournalComment($"Cyborg: Update changed objects geometry: {count} objects", true);
            }

            // New and changed ids are merged into a set so an element reported in both lists is
            // processed once.
            var changedItemIDs = new HashSet<Guid>();
            if (smc != null) {
                changedItemIDs.UnionWith(smc.NewItems.Values);
                changedItemIDs.UnionWith(smc.ChangedItems.Values);

                if (_attachments != null) {
                    Autodesk.Revit.DB.Document rvtDoc = _attachments.RvtDoc;
                    if (rvtDoc != null) {
                        bool primaryProcess = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsPrimaryProcess();
                        // With history data only stored geometry history is copied back, without
                        // regenerating graphics; items with no entry or zero size are skipped.
                        if (_HistoryData != null) {
                            using (DocumentAccess asModel = SteelModelManager.Instance.GetASLowLevelModelAccess(_attachments, false, false)) {
                                foreach (Guid item in changedItemIDs) {
                                    SteelElementGeometryHistoryData gghdRead = getCachedGeometryDataForObjectFromTransactionTask(item);
                                    if (gghdRead != null) {
                                        int size = gghdRead.GetGeometryGenerationHistorySize();
                                        if (size > 0) {
                                            using (MarshalBufferManager mbm = new MarshalBufferManager(size)) {
                                                gghdRead.GetGeometryGenerationHistory(mbm.Buffer);
                                                FilerObject filerObject = SteelModelManager.Instance.GetASObject(rvtDoc, item);
                                                if (filerObject != null) {
                                                    AsyncRvtDataSerializer.SaveGraphicalData(filerObject, mbm.GetBytes());
                                                }
                                            }
                                        }
                                    }
                                }
                                asModel.Commit();
                            }

                        } else {
                            // generate graphics related extended data
                            SteelElementTempGeometryContainer container = Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().GetSteelElementTempGeometryContainer(_attachments.RvtDoc);
                            // The temporary container is reset before being filled, so it holds
                            // only the elements processed by this commit.
                            container?.Reset();

                            // The second argument is the negation of primaryProcess; only the
                            // primary process saves generated graphical data back onto the object.
                            using (DocumentAccess asModel = SteelModelManager.Instance.GetASLowLevelModelAccess(_attachments, !primaryProcess, false)) {
                                foreach (Guid item in changedItemIDs) {
                                    using (GeomDisposeHelper gdh = new GeomDisposeHelper()) {
                                        FilerObject filerObject = SteelModelManager.Instance.GetASObject(rvtDoc, item);
                                        if (filerObject != null) {
                                            var adapter = AsyncRvtDataSerializer.LoadGraphicalData(filerObject);
                                            if (adapter != null && _oldNewUidDictionary != null) {
                                                // The loaded adapter is remapped from old to new ids
                                                // when the task has replaced sub-element ids.
                                                adapter.Adapt(_oldNewUidDictionary); // just in case..
                                            }
                                            // get graphical data but don't emit any asserts since we are supporting AS objects which don't have graphics yet
                                            gdh.graphicalData = SteelGraphicsUtilities.GetGraphics(rvtDoc, filerObject, out gdh.fineGrep, out gdh.mediumGrep, out gdh.coarseGrep, out gdh.trf, adapter, false, false);
                                            if (primaryProcess) {
                                                AsyncRvtDataSerializer.SaveGraphicalData(filerObject, gdh.graphicalData);
                                            }

                                            if (container != null) {
                                                // The container is filled only when a task is
                                                // running; storeGeometryDataCacheForObject checks
                                                // _task itself.
                                                storeGeometryDataCacheForObject(container, filerObject, ref gdh.fineGrep, ref gdh.mediumGrep, ref gdh.coarseGrep, gdh.trf, gdh.graphicalData);
                                            }
                                        }
                                    }
                                }
                                asModel.Commit();
                            }
                        }
                    }
                }
            }

            if (SteelDwgSettingsManager.Instance.EnableAudit) {
                stopWatch.Stop();
                ApplicationUtilities.WriteJournalComment($"Cyborg: Update changed objects geometry: {stopWatch.ElapsedMilliseconds} milliseconds", true);
            }
        }

        /// <summary>
        /// update changed objects subelements
        /// </summary>
        /// <param name="smc">steel model changes</param>
        /// <param name="rvtUpd">revit updater</param>
        private void updateSubelementsMaps(SteelModelChanges smc, RevitUpdater rvtUpd)
        {
            // Erased ids are included when resetting sub-element info but not when rebuilding it,
            // because erased elements have nothing left to rebuild.
            if (smc != null && smc.AnyChanges()) {
                var changedItemIDs = new HashSet<Guid>();
                changedItemIDs.UnionWith(smc.NewItems.Values);
                changedItemIDs.UnionWith(smc.ChangedItems.Values);

                //get subelements for inserted elements plus the changed ones, known main elements and erased ones that might have been deleted
                var noslist = new HashSet<Guid>(changedItemIDs);
                noslist.UnionWith(smc.ErasedItems.Values);
                if (noslist != null && _attachments != null) {
                    var subelementsInfo = _attachments.SubelementsInfo;
                    if (subelementsInfo != null) {

                        //reset subelement info with the specified guids
                        if(rvtUpd != null) {
                            // Revit changes are collected before Reset clears the sub-element info
                            // they depend on.
                            rvtUpd.CollectChangedElements(); // collect changes before reset
                        }
                        _attachments.SubelementsInfo.Reset(noslist);

                        //recalculate subelements
                        Autodesk.Revit.DB.Document rvtDoc = _attachments.RvtDoc;
                        if (rvtDoc != null) {
                            using (DocumentAccess asModel = SteelModelManager.Instance.GetASLowLevelModelAccess(_attachments, false, false)) {
                                var mainElementsList = new HashSet<Guid>();
                                // now get the main elements for any id we know
                                foreach (var id in changedItemIDs) {
                                    // Each changed id is mapped to its main element; if it has
                                    // none, it is integrated as a new main element, and an empty
                                    // result means it is skipped.
                                    Guid mainId = subelementsInfo.GetMainElement(id);
                                    if (Guid.Empty == mainId) {
                                        // in this case create a new main element and try to recover the main element from the possible subelements we have currently isntantiated
                                        mainId = subelementsInfo.IntegrateElement(rvtDoc, id);
                                        if (Guid.Empty != mainId) {
                                            mainElementsList.Add(mainId);
                                        }
                                    } else {
                                        mainElementsList.Add(mainId);
                                    }
                                }

                                // HSJ-32565 SC: frame fab. creator does not follow on changed/inserted elements
                                // this we have to do after we know all the created elements (at least for one of them the main element list will contain all subelements)
                                foreach (var id in mainElementsList) {
                                    FilerObject filerObject = SteelModelManager.Instance.GetASObject(rvtDoc, id);
                                    if (filerObject != null) {
                                        IDictionary<Guid, SubelementsInfo.SubelementInfo> dictSubelementsExisting = null;
                                        dictSubelementsExisting = AsyncRvtDataSerializer.LoadSubelementsData(filerObject);
                                        if (dictSubelementsExisting != null && _oldNewUidDictionary != null) {
                                            Dictionary<Guid, SubelementsInfo.SubelementInfo> tempNew = new Dictionary<Guid, SubelementsInfo.SubelementInfo>();
                                            foreach (var oldSubId in dictSubelementsExisting) {
                                                Guid newSubId;
                                                // Stored sub-element ids are remapped to the ids
                                                // assigned by the task; entries with no mapping are
                                                // asserted and dropped from the rebuilt map.
                                                if (_oldNewUidDictionary.TryGetValue(oldSubId.Key, out newSubId)) {
                                                    var si = oldSubId.Value;
                                                    si.subId = newSubId; // no reference to old source however
                                                    tempNew.Add(newSubId, si);
                                                } else {
                                                    SCAssert.Assert(false, "Subelement missing from adapter dictionary");
                                                }
                                            }
                                            dictSubelementsExisting = tempNew;
                                        }

                                        IDictionary<Guid, SubelementsInfo.SubelementInfo> dictSubelementsInfoNew = null;
                                        dictSubelementsInfoNew = subelementsInfo.BuildSubelementsIds(id, dictSubelementsExisting);
                                        AsyncRvtDataSerializer.SaveSubelementsData(filerObject, dictSubelementsInfoNew);
                                    }
                                }
                                asModel.Commit();
                            }
                        }
                    }
                }
            }
        }

        private SteelElementGeometryHistoryData getCachedGeometryDataForObjectFromTransactionTask(Guid id)
        {
            SteelElementGeometryHistoryData gghd = null;
            if (_HistoryData != null)
            {
                _HistoryData.TryGetValue(id, out gghd);
            }

            return gghd;
        }

        private void storeGeometryDataCacheForObject(SteelElementTempGeometryContainer container, FilerObject fo, ref IList<GeometryObject> fineGrep, ref IList<GeometryObject> mediumGrep, ref IList<GeometryObject> coarseGrep, Transform trf, GraphicsGenerationDataHistory ggdh)
        {
            if (_task != null && fo != null && container != null)
            {
                // The container only gets visual geometry when at least one detail level exists;
                // missing levels are replaced with empty lists so SetGraphics never receives null.
                if (fineGrep != null || mediumGrep != null || coarseGrep != null)
                {
                    SteelElementGeometryData gg =
                        container.AddGeometryData(fo.GetUniqueId());
                    if (fineGrep == null)
                    {
                        fineGrep = new List<GeometryObject>();
                    }

                    if (mediumGrep == null)
                    {
                        mediumGrep = new List<GeometryObject>();
                    }

                    if (coarseGrep == null)
                    {
                        coarseGrep = new List<GeometryObject>();
                    }

                    gg.SetGraphics(fineGrep, mediumGrep, coarseGrep, trf);
                }

                if (ggdh != null)
                {
                    var gds = new GraphicalDataSerializer();
                    byte[] serializationByteArray = gds.Save(ggdh);
                    // Geometry history is stored only when serialization produced bytes.
                    if (serializationByteArray != null && serializationByteArray.Count() > 0)
                    {
                        var gghd = container.AddGeometryHistoryData(fo.GetUniqueId());
                        using (MarshalBufferManager bm = new MarshalBufferManager(serializationByteArray))
                        {
                            gghd.SetGeometryGenerationHistory(bm.Buffer, bm.BufferSize);
                        }
                    }
                }
            }
        }
        #endregion

        #region IDisposable Support

        /// <summary>
        /// To detect redundant calls
        /// </summary>
        private bool disposedValue = false;

        /// <summary>
        /// destructor - cancels the transaction if it is not already finished
        /// </summary>
        /// <param name="disposing">true if explicit disposing was required</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue) {
                // clean up on dispose if it's still not finished...
                CancelTransaction();
                disposedValue = true;
            }
        }

        /// <summary>
        /// Disposes the object properly after using it inside a scope bracket
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
