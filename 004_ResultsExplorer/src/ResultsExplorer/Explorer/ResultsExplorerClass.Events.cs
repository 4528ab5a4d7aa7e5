/*
 * Builds the results dialog's tree of selectable results from an SDX header, and routes Revit
 * application, document and analysis notifications to the single live explorer instance, or to the
 * static project cache when no instance exists. Most static handlers check Instance and one of the
 * isHandled flags before forwarding, and those flags are switched on when the form is shown and
 * off when it closes. Work from other threads reaches the form through Dialog_TryToInvoke, and
 * deferred work is held in two priority queues and two single-event slots guarded by
 * syncInternalEvent. External_OnRaiseEvent runs the pending externalAction inside a Revit
 * transaction, then resets the action and its arguments and signals a waiting caller.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Forms;
using ResultsExplorer.Sdx;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Timers;
using System.Windows.Forms;
using ResultsExplorer.Properties;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
    {
        /// <summary>
        /// Fully qualified because both System.Threading and System.Timers are imported, and each
        /// of them defines a Timer type.
        /// </summary>
        private System.Timers.Timer QueueTimer { get; set; }

        /// <summary>
        /// Fills dataView.Result with one root node per header group and returns false with
        /// Resources.Info_CanNotReadHeader when the view or header is missing or invalid. When
        /// isEnvelopeOrCombination is true, the deformation and live load reduction groups are
        /// dropped and many measures are split into MAX and MIN children.
        /// </summary>
        protected virtual bool Dialog_SetResultsTreeForCurrLoad(bool isEnvelopeOrCombination, DialogDataView dataView, SdxHeader header, out string error)
        {
            // Cleared first so that callers see an empty error on success.
            error = string.Empty;
            if (dataView == null || header == null || !header.IsValid())
            {
                error = Resources.Info_CanNotReadHeader;
                return false;
            }

            // default results tree
            dataView.Result = new List<DialogGridTreeResult>(header.Tree.Count);
            // The group count is read once. Because some groups can be skipped, the final list may
            // hold fewer nodes than the capacity passed to it above.
            for (int i = 0, li_count_group = header.Tree.Count; i < li_count_group; i++)
            {
                SdxTreeGroup li_tree_group = header.Tree[i];
                // For envelopes and combinations the deformation group is left out entirely.
                if (li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_DEFORMATION && isEnvelopeOrCombination)
                {
                    continue;
                }

                // Each group's root is named through GetFriendlyName from the enum name. It is
                // added to the result only after the switch, so any continue inside the switch
                // discards it.
                DialogGridTreeResult deformationRoot = new DialogGridTreeResult(GetFriendlyName(li_tree_group.Group.ToString()), Array.Empty<DialogGridTreeResult>());
                deformationRoot.IdGroup = (int)li_tree_group.Group;
                switch (li_tree_group.Group)
                {
                    // The deformation root is itself a selectable result with fixed physical and
                    // measure ids. Its child list is empty and collapsed, so it behaves as a leaf.
                    case SdxData.EGroup.I_VG_RESULT_DEFORMATION:
                        deformationRoot.IdPhysical = 3500;
                        deformationRoot.IsPhysical = true;
                        deformationRoot.IdMeasure = 100;
                        deformationRoot.ScaleFactor = li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                        // Every selectable node follows this two-step lookup: the visualization
                        // comes from the physical id, then the style comes from the visualization
                        // and the measure.
                        deformationRoot.IdVisualization = (int)GetVisualization(deformationRoot.IdPhysical);
                        deformationRoot.Style = GetStyle(deformationRoot.IdVisualization, deformationRoot.IdMeasure);
                        // Replicating amgr 
                        deformationRoot.Children = new List<DialogGridTreeResult>();
                        deformationRoot.IsExpanded = false;
                        break;
                    // These groups produce a flat tree: the group root holds one leaf per physical
                    // across all of its measures, with no measure level in between.
                    case SdxData.EGroup.I_VG_GLOBAL:
                    case SdxData.EGroup.I_VG_OGS_RESULTS:
                    case SdxData.EGroup.I_VG_LTD_RESULTS:
                    case SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION:
                        // Replicating amgr - if live load reduction and is a combination/envelope then skip
                        if (li_tree_group.Group == SdxData.EGroup.I_VG_LTD_LIVE_LOAD_REDUCTION && isEnvelopeOrCombination)
                        {
                            // Skipping here bypasses the final Add, so this group has no node in
                            // the result.
                            continue;
                        }
                        deformationRoot.Children = new List<DialogGridTreeResult>(li_tree_group.Count);
                        for (int j_i = 0, j_count_measure = li_tree_group.Count; j_i < j_count_measure; j_i++)
                        {
                            SdxTreeMeasure j_tree_measure = li_tree_group[j_i];
                            // The leaves keep their own measure id, so leaves from different
                            // measures still get different styles even though they share one
                            // parent. Their scale factor is always 1.
                            foreach (SdxTreePhysical k_tree_physical in j_tree_measure)
                            {
                                string k_tree_physical_name = GetFriendlyName(k_tree_physical.Physical.ToString());
                                DialogGridTreeResult localResult = new DialogGridTreeResult(k_tree_physical_name, Array.Empty<DialogGridTreeResult>());
                                localResult.IdPhysical = (int)k_tree_physical.Physical;
                                localResult.IsPhysical = true;
                                localResult.IdMeasure = (int)j_tree_measure.Measure;
                                localResult.ScaleFactor = 1;
                                localResult.IdVisualization = (int)GetVisualization(localResult.IdPhysical);
                                localResult.Style = GetStyle(localResult.IdVisualization, localResult.IdMeasure);
                                deformationRoot.Children.Add(localResult);
                            }
                        }
                        break;
                    // All remaining groups get three levels: the group root, one node per measure,
                    // and one node per physical. For envelopes and combinations, a fourth level
                    // adds MAX and MIN leaves.
                    default:
                        deformationRoot.Children = new List<DialogGridTreeResult>(li_tree_group.Count);
                        // Only the surface group root is marked as excluding its parent.
                        deformationRoot.IsExcludingParent = li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE;
                        for (int j_i = 0, j_count_measure = li_tree_group.Count; j_i < j_count_measure; j_i++)
                        {
                            SdxTreeMeasure j_tree_measure = li_tree_group[j_i];
                            DialogGridTreeResult measureTree = new DialogGridTreeResult(GetFriendlyName(j_tree_measure.Measure.ToString()), Array.Empty<DialogGridTreeResult>());
                            measureTree.Children = new List<DialogGridTreeResult>(j_tree_measure.Count);
                            // Replicating amgr : only I_VG_OTHER and  I_VG_RESULT_REINFORCEMENT groups items measure I_UT_OTHER_SURFACE and  I_UT_REINF_AREA_SURFACE are excludingParent
                            if (li_tree_group.Group == SdxData.EGroup.I_VG_OTHER || li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_REINFORCEMENT)
                            {
                                // At measure level, only these two measures in these two groups
                                // are marked as excluding their parent.
                                if (j_tree_measure.Measure == SdxData.EMeasure.I_UT_OTHER_SURFACE || j_tree_measure.Measure == SdxData.EMeasure.I_UT_REINF_AREA_SURFACE)
                                    measureTree.IsExcludingParent = true;
                            }
                            measureTree.IsExpanded = false;
                            measureTree.IdMeasure = (int)j_tree_measure.Measure;
                            // The counter restarts at -1 for each measure and offsets only the
                            // user-named physicals. For example, two such physicals in the order
                            // OTHER_NODE then OTHER_BAR get the ids OTHER_NODE+0 and OTHER_BAR+1.
                            int id_count_group = -1;
                            foreach (SdxTreePhysical k_tree_physical in j_tree_measure)
                            {
                                DialogGridTreeResult localChildReult = null;
                                DialogGridTreeResult envelopeMax = null;
                                DialogGridTreeResult envelopeMin = null;
                                switch (k_tree_physical.Physical)
                                {
                                    case SdxData.EPhysical.I_RES_OTHER_NODE:
                                    case SdxData.EPhysical.I_RES_OTHER_BAR:
                                    case SdxData.EPhysical.I_RES_OTHER_SURF:
                                    case SdxData.EPhysical.I_RES_OTHER_SCALAR:
                                        // User-named results show their PhysicalName as display
                                        // text in place of a friendly enum name.
                                        localChildReult = new DialogGridTreeResult(k_tree_physical.PhysicalName, Array.Empty<DialogGridTreeResult>());
                                        localChildReult.PhysicalName = k_tree_physical.PhysicalName;
                                        id_count_group++;
                                        localChildReult.IdPhysical = (int)k_tree_physical.Physical + id_count_group;
                                        break;
                                    default:
                                        localChildReult = new DialogGridTreeResult(GetFriendlyName(k_tree_physical.Physical.ToString()), Array.Empty<DialogGridTreeResult>());
                                        // For envelopes and combinations, these measures turn the
                                        // physical node into a parent with MAX and MIN leaves.
                                        // That parent's IdPhysical is not assigned, and the block
                                        // further down that marks nodes selectable is skipped for
                                        // it.
                                        if (isEnvelopeOrCombination &&
                                            (j_tree_measure.Measure == SdxData.EMeasure.I_UT_FORCE ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_MOMENT ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_STRESS ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_DISPLACEMENT ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_ROTATION ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_LINEAR_FORCE ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_LINEAR_MOMENT ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_LINEAR_STRESS ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_REACTION_FORCE ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_REACTION_MOMENT ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_BAR_DISPLACEMENT ||
                                             j_tree_measure.Measure == SdxData.EMeasure.I_UT_SURFACE_NODE_DISPLACEMENT
                                            ))
                                        {
                                            localChildReult.Children = new List<DialogGridTreeResult>();
                                            envelopeMax = new DialogGridTreeResult(Resources.String_MAX, Array.Empty<DialogGridTreeResult>());
                                            envelopeMax.IsPhysical = true;
                                            envelopeMax.IsEnvelope = true;
                                            // For a physical with id P, MAX gets P+1 and MIN gets
                                            // P+2. Both look up their visualization with P again,
                                            // by subtracting 1 or 2, so both children share the
                                            // base physical's visualization.
                                            envelopeMax.IdPhysical = (int)k_tree_physical.Physical + 1;
                                            envelopeMax.IdMeasure = (int)j_tree_measure.Measure;
                                            envelopeMax.ScaleFactor = li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                                            envelopeMax.IdVisualization = (int)GetVisualization(envelopeMax.IdPhysical - 1);
                                            envelopeMax.Style = GetStyle(envelopeMax.IdVisualization, envelopeMax.IdMeasure);
                                            localChildReult.Children.Add(envelopeMax);
                                            envelopeMin = new DialogGridTreeResult(Resources.String_MIN, Array.Empty<DialogGridTreeResult>());
                                            envelopeMin.IsPhysical = true;
                                            envelopeMin.IsEnvelope = true;
                                            envelopeMin.IdPhysical = (int)k_tree_physical.Physical + 2;
                                            envelopeMin.IdMeasure = (int)j_tree_measure.Measure;
                                            envelopeMin.ScaleFactor = li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                                            envelopeMin.IdVisualization = (int)GetVisualization(envelopeMin.IdPhysical - 2);
                                            envelopeMin.Style = GetStyle(envelopeMin.IdVisualization, envelopeMin.IdMeasure);
                                            localChildReult.Children.Add(envelopeMin);
                                        }
                                        else
                                            localChildReult.IdPhysical = (int)k_tree_physical.Physical;
                                        break;
                                }

                                // For single load cases every physical node becomes selectable.
                                // For envelopes and combinations this block is skipped, so nodes
                                // that were not split keep only their name and any IdPhysical
                                // already set.
                                if (!isEnvelopeOrCombination)
                                {
                                    localChildReult.IsPhysical = true;
                                    // amgr shows absolute deformation for groups,vectors,nodal,surfaces...
                                    if (localChildReult.IdPhysical == 3005)
                                    {
                                        // Only this one physical id gets its measure replaced.
                                        // Every other node takes the measure of its parent measure
                                        // node.
                                        localChildReult.IdMeasure = 1011;
                                    }
                                    else
                                        localChildReult.IdMeasure = (int)j_tree_measure.Measure;
                                    // Results in the surface group get a scale factor of -1, and
                                    // all others get 1.
                                    localChildReult.ScaleFactor = li_tree_group.Group == SdxData.EGroup.I_VG_RESULT_SURFACE ? -1 : 1;
                                    localChildReult.IdVisualization = (int)GetVisualization(localChildReult.IdPhysical);
                                    localChildReult.Style = GetStyle(localChildReult.IdVisualization,
                                        localChildReult.IdMeasure);
                                }

                                measureTree.Children.Add(localChildReult);
                            }

                            deformationRoot.Children.Add(measureTree);
                        }

                        break;
                }

                // Reached only by groups that no continue skipped.
                dataView.Result.Add(deformationRoot);
            }

            // Returns true even when every group was skipped and the result list is empty.
            return true;
        }
        
        /// <summary>
        /// try to execute method in dialog UI thread
        /// </summary>
        /// <param name="method">reference to the method</param>
        /// <param name="args">arguments to invoke method</param>
        private bool Dialog_TryToInvoke(Delegate method, params object[] args)
        {
            try
            {
                // When the form is not visible, nothing is invoked and false is returned.
                // Control.Invoke runs the delegate on the form's UI thread and blocks the calling
                // thread until it returns.
                if (Dialog_IsVisible())
                {
                    // Chooses the Invoke overload without arguments when no arguments were passed.
                    if (args.IsNullOrEmpty())
                    {
                        Dialog_ResultsForm.Invoke(method);
                    }
                    else
                    {
                        Dialog_ResultsForm.Invoke(method, args);
                    }
                    return true;
                }
                return false;
            }
            catch
            {
                // Any exception, whether thrown by Invoke or by the delegate, is swallowed and
                // reported as false. Callers therefore cannot tell a hidden form from a failed
                // call.
                return false;
            }
        }

        #region Events

        /// <summary>
        /// The Revit handlers are static and reach the dialog through Instance. This one runs the
        /// document-opened handling directly and passes no arguments.
        /// </summary>
        internal static void OnEvent_Revit_DocumentOpened(object sender, DocumentOpenedEventArgs e)
        {
            if (Instance != null && Instance.isHandledApplicationEvents)
            {
                Instance.InternalEvent_OnOpenedDocument(null);
            }
        }

        internal static void OnEvent_Revit_ViewActivated(object sender, ViewActivatedEventArgs e)
        {
            if (Instance != null && Instance.isHandledApplicationEvents)
            {
                if (Instance.isDialogVerificationPanelInRun)
                {
                    // While the verification panel is running, verification continues only if the
                    // activated view belongs to a document with exactly the same path as the
                    // explorer's document. The comparison is ordinal and case-sensitive.
                    Instance.isContinueVerification = e.Document.PathName.Equals(Instance.RevitDocument.PathName);
                }

                // The dialog is refreshed on every view activation, whether or not verification is
                // running.
                Instance.Dialog_OnChangedDocumentView(e.Document, e.CurrentActiveView);
            }
        }

        internal static void OnEvent_Revit_SignedOut()
        {
            if (Instance != null && Instance.isHandledNotificationEvents)
            {
                // Sign-out is stored in the single critical slot and replaces any critical event
                // still pending there, instead of being queued.
                Instance.InternalEvent_SetCritical(new InternalEvent(HandleSignedOut));
            }
        }

        internal static void OnEvent_Revit_ProjectUpdate(string idProject)
        {
        }

        internal static void OnEvent_Revit_AnalysisSubmitted(string idProject, string idModel, string idAnalysis)
        {
        }

        /// <summary>
        /// Without a dialog instance, the analysis is added to the static cache under
        /// syncStaticEvent. With an instance, it is handled only while notification events are
        /// enabled; otherwise the notice is dropped.
        /// </summary>
        internal static void OnEvent_Revit_AnalysisCompleted(string idProject, string idModel, Guid idAnalysis, string idResult)
        {
            NitrogenId id = new NitrogenId
            {
                Project = idProject,
                Model = idModel,
                AnalysisGuid = idAnalysis,
                Result = idResult
            };
            if (Instance == null)
            {
                // This lock serializes changes to the static cache made from notification
                // callbacks.
                lock (ResultsExplorerClass.syncStaticEvent)
                {
                    Project_UpdateDialogData_AddAnalysis(id);
                }
            }
            else if (Instance.isHandledNotificationEvents)
            {
                Instance.Project_UpdateDialogData_AddAnalysis_Handle(id);
            }
        }

        internal static void OnEvent_Revit_AnalysisRemoved(Document doc, string idProject, string idModel, Guid idAnalysis)
        {
            // Same routing as AnalysisCompleted, except that the instance path also receives the
            // document.
            NitrogenId id = new NitrogenId
            {
                Project = idProject,
                Model = idModel,
                AnalysisGuid = idAnalysis
            };
            if (Instance == null)
            {
                lock (ResultsExplorerClass.syncStaticEvent)
                {
                    Project_UpdateDialogData_RemoveAnalysis(id);
                }
            }
            else if (Instance.isHandledNotificationEvents)
            {
                Instance.Project_UpdateDialogData_RemoveAnalysis_Handle(doc, id);
            }
        }

        internal static void OnEvent_Revit_AnalysisChanged(Guid guid)
        {
            // No flag is checked here; the instance method checks isHandledApplicationEvents
            // itself.
            if (Instance != null)
            {
                Instance.OnEvent_Handle_Revit_AnalysisChanged(guid);
            }
        }

        internal static void OnEvent_Revit_AnalysisModified(string idProject, string idModel, Guid idAnalysis, string analysisName)
        {
            NitrogenId id = new NitrogenId
            {
                Project = idProject,
                Model = idModel,
                AnalysisGuid = idAnalysis,
                AnalysisName = analysisName
            };
            // Unlike add and remove, a modified analysis has no cache path and is ignored when
            // there is no instance.
            if (Instance != null && Instance.isHandledNotificationEvents)
            {
                Instance.Project_UpdateDialogData_ModifiedAnalysis_Handle(id);
            }
        }

        internal static void OnEvent_Revit_ModelChanged(Document document)
        {
            // As with AnalysisChanged, the flag check happens inside the instance handler.
            if (Instance != null)
            {
                Instance.OnEvent_Handle_Revit_ModelChanged(document);
            }
        }

        internal static void OnEvent_Revit_LoadsCombinationAdded(Document document, ICollection<ElementId> loads)
        {
            // With an instance, the dialog handles the new combinations. Otherwise, the cached
            // project for this document path receives them in each analysis's load case
            // dictionary.
            if (Instance != null)
            {
                Instance.OnEvent_Dialog_LoadsCombinationAdded(document, loads);
            }
            else if (DataCacheProject != null && DataCacheProject.ContainsKey(document.PathName))
            {
                DialogDataProject dialogDataProject = DataCacheProject[document.PathName];
                // The keys are copied to an array first, so the loop does not enumerate the live
                // key collection.
                Guid[] array = dialogDataProject.DataLoadCase.Keys.ToArray();
                foreach (Guid guid in array)
                {
                    Dictionary<ElementId, string> dictionary = dialogDataProject.DataLoadCase[guid];
                    // A dictionary holding exactly one entry, keyed by element id -1, is left
                    // untouched.
                    if (dictionary.Count == 1 && dictionary.Keys.ElementAt(0).IntegerValue == -1)
                    {
                        continue;
                    }
                    foreach (ElementId item in loads)
                    {
                        Element element = document.GetElement(item);
                        // Each new id is stored with its element's current name. Dictionary.Add
                        // throws if the id is already a key, so every id passed in must be new to
                        // each dictionary it reaches.
                        dictionary.Add(item, element.Name);
                    }
                }
            }
        }

        internal static void OnEvent_Revit_LoadsCombinationDeleted(string pathName, ICollection<ElementId> loads)
        {
            // With an instance, the dialog removes the combinations. Otherwise they are removed
            // from every cached analysis of the project stored under this path.
            if (Instance != null)
            {
                Instance.OnEvent_Dialog_LoadsCombinationDeleted(loads);
            }
            else if (DataCacheProject != null && DataCacheProject.ContainsKey(pathName))
            {
                DialogDataProject dialogDataProject = DataCacheProject[pathName];
                Guid[] array = dialogDataProject.DataLoadCase.Keys.ToArray();
                foreach (Guid key in array)
                {
                    Dictionary<ElementId, string> dataLoadCase = dialogDataProject.DataLoadCase[key];
                    foreach (ElementId load in loads)
                    {
                        // Ids that a dictionary does not hold are skipped.
                        if (dataLoadCase.ContainsKey(load))
                            dataLoadCase.Remove(load);
                    }
                }
            }
        }

        internal static void OnEvent_Revit_DocumentSavedAs(object sender, DocumentSavedAsEventArgs e)
        {
            if (Instance != null && Instance.isHandledApplicationEvents)
            {
                // Refreshes the dialog with the saved document's active view.
                Instance.Dialog_OnChangedDocumentView(e.Document, e.Document.ActiveView);
            }
        }

        internal static void OnEvent_Revit_DocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            if (Instance != null && Instance.isHandledApplicationEvents)
            {
                // Closing is handled at once, using the path of the closing document.
                Instance.InternalEvent_Handle_OnClosingDocument(e.Document.PathName);
            }
        }

        internal static void OnEvent_Revit_DocumentClosed(object sender, DocumentClosedEventArgs e)
        {
            if (Instance != null && Instance.isHandledApplicationEvents)
            {
                // Closed-document handling is deferred to the high-priority queue instead of
                // running inside the Revit callback.
                Instance.InternalEvent_Enqueue(new InternalEvent
                (
                    Instance.InternalEvent_Handle_OnClosedAllDocuments
                ),
                true
                );
            }
        }
        #endregion

        #region Explorer_Dialog_Events

        protected virtual void OnEvent_Dialog_HelpClicked(object sender, EventArgs e)
        {
            // Help and Results Manager respond only while the form's callbacks are wired.
            if (isHandledDialogEvents)
            {
                this.RunHelp();
            }
        }

        protected virtual void OnEvent_Dialog_ApplyClicked(object sender, EventArgs e)
        {
            // Apply is not gated by isHandledDialogEvents.
            Visualizer_Apply();
        }

        protected virtual void OnEvent_Dialog_ResultsManagerClicked(object sender, EventArgs e)
        {
            if (isHandledDialogEvents)
            {
                this.ResultsManager_Execution();
            }
        }

        protected virtual void OnEvent_Handle_Revit_AnalysisChanged(Guid guid)
        {
            if (this.isHandledApplicationEvents)
            {
                // The analysis status flag passed to the form is true when there is no project or
                // the project is invalid. The call is marshalled to the form's thread.
                this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatusAnalysis),
                        new object[]
                        {
                        this.Dialog_DataSet.Project == null || !this.Dialog_DataSet.Project.IsValid()
                        });
            }
        }
        protected virtual void OnEvent_Handle_Revit_ModelChanged(Document document)
        {
            // isModelChanged acts as a latch: only the first model change updates the status. It
            // is reset when a document is opened, in InternalEvent_OnOpenedDocument.
            if (this.isHandledApplicationEvents && !this.isModelChanged)
            {
                this.isModelChanged = true;

                // The status is changed only when the change comes from a document whose path
                // equals the explorer's document path.
                if (this.RevitDocument.PathName == document.PathName)
                {
                    this.Dialog_TryToInvoke(new DelegateToSetBool(this.Dialog_ResultsForm.SetStatus),
                        new object[]
                        {
                        this.Dialog_DataSet.Project == null || !this.Dialog_DataSet.Project.IsValid()
                        });
                }
            }
        }

        protected virtual void OnEvent_Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Detaches from the results access and provider events first, so no package notice
            // reaches a closing form.
            ResultsAccess.PackagesStatusChanged -= this.ResultsAccess_PackagesStatusChanged;
            ResultsAccess.PackagesAdded -= this.ResultsAccess_PackagesAdded;
            ResultsAccess.PackagesDeleted -= this.ResultsAccess_PackagesDeleted;
            ResultsAccess.PackagesModified -= this.ResultsAccess_PackedModified;
            ResultsProvidersEventsManager.ProviderEvent -= this.ResultsProvidersEventsManager_ProviderEvent;
            RemoteResultsAccess.ResultsDescriptorsChanged -= this.RemoteResultsAccess_ResultsDescriptorsChanged;
            // Once Instance is cleared, the static handlers take their cache branches, and Create
            // builds a new explorer the next time it is called.
            ResultsExplorerClass.Instance = null;

            this.isHandledApplicationEvents = false;
            // Unwiring takes effect only while isHandledDialogEvents is true.
            this.OnEvent_SetResultsDialogEventsHandlers(false);

            if (this.externalEvent != null)
            {
                this.externalEvent.Dispose();
            }

            if (this.resultsBuilderExternalEvent != null)
            {
                this.resultsBuilderExternalEvent = null;
            }

            this.externalEvent = null;
            this.externalEventHandler = null;
        }

        protected virtual void OnEvent_Dialog_Shown(object sender, EventArgs e)
        {
            // Application events are handled only from this point on, so document and view events
            // raised before the form appears are ignored.
            this.isHandledApplicationEvents = true;
        }

        protected virtual DialogDataSet OnEvent_Dialog_ProvideDataSet()
        {
            // Only the reference is read under syncDialogDataSet; the returned data set itself is
            // used without the lock.
            lock (this.syncDialogDataSet)
            {
                return Dialog_DataSet;
            }
        }

        protected bool OnEvent_Dialog_ProvideModelCoherency(string idModel)
        {
            return true;
        }

        protected bool OnEvent_Dialog_ProvideAnalysisCoherency(Guid guid)
        {
            // The status starts at a fixed value. The package status is preferred; when there is
            // no package, the descriptor's status is used. When neither exists, the start value
            // remains and the method returns false. Any other status returns true.
            ResultsStatus resultsStatus = (ResultsStatus)2;
            // A new RemoteResultsAccess is created on each call, for the explorer's document.
            RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
            ResultsPackage resultsPackage = remoteResultsAccess.GetResultsPackage(guid);
            ResultsPackageDescriptor resultsPackageDescriptor = remoteResultsAccess.GetResultsPackageDescriptor(guid);
            if (resultsPackage == null)
            {
                if (resultsPackageDescriptor != null)
                    resultsStatus = resultsPackageDescriptor.ResultsStatus;
            }
            else
            {
                resultsStatus = resultsPackage.GetResultsStatus();
            }
            return resultsStatus != (ResultsStatus)2;
        }

        protected virtual void OnEvent_Dialog_ChangeAnalysis(string idModel, Guid idAnalysis)
        {
            Dialog_OnChangeAnalysis(idModel, idAnalysis);
        }

        protected virtual void OnEvent_Dialog_LoadsCombinationAdded(Document doc, ICollection<ElementId> loads)
        {
            Dialog_OnAddedLoadsCombination(doc, loads);
        }

        protected virtual void OnEvent_Dialog_LoadsCombinationDeleted(ICollection<ElementId> loads)
        {
            Dialog_OnDeletedLoadsCombination(loads);
        }

        protected virtual void OnEvent_Dialog_ChangeLoadCase(string idModel, Guid idAnalysis, ElementId idLoadCase)
        {
            // The first load case change clears the start flag.
            if (this.isStartDialog)
            {
                this.isStartDialog = false;
            }

            Dialog_OnChangeLoadCase(idModel, idAnalysis, idLoadCase);
        }
        protected virtual void OnEvent_SetResultsDialogEventsHandlers(bool set)
        {
            // Does nothing when there is no form. The isHandledDialogEvents guard keeps repeated
            // calls from adding the Shown and FormClosing handlers twice. The other callbacks are
            // single delegate properties, assigned rather than added.
            if (Dialog_ResultsForm != null)
            {
                if (set && !isHandledDialogEvents)
                {
                    Dialog_ResultsForm.Shown += OnEvent_Dialog_Shown;
                    Dialog_ResultsForm.FormClosing += OnEvent_Dialog_FormClosing;
                    Dialog_ResultsForm.DataSetProvider = OnEvent_Dialog_ProvideDataSet;
                    Dialog_ResultsForm.CheckModelCoherency = OnEvent_Dialog_ProvideModelCoherency;
                    Dialog_ResultsForm.CheckAnalysisCoherency = OnEvent_Dialog_ProvideAnalysisCoherency;
                    Dialog_ResultsForm.ChangeAnalysis = OnEvent_Dialog_ChangeAnalysis;
                    Dialog_ResultsForm.ChangeLoadCase = OnEvent_Dialog_ChangeLoadCase;
                    Dialog_ResultsForm.ApplyClicked = OnEvent_Dialog_ApplyClicked;
                    Dialog_ResultsForm.HelpClicked = OnEvent_Dialog_HelpClicked;
                    Dialog_ResultsForm.ResultsManagerClicked = OnEvent_Dialog_ResultsManagerClicked;
                    isHandledDialogEvents = true;
                }
                else if (!set && isHandledDialogEvents)
                {
                    Dialog_ResultsForm.Shown -= OnEvent_Dialog_Shown;
                    Dialog_ResultsForm.FormClosing -= OnEvent_Dialog_FormClosing;
                    Dialog_ResultsForm.ApplyClicked = null;
                    Dialog_ResultsForm.HelpClicked = null;
                    Dialog_ResultsForm.CheckModelCoherency = null;
                    Dialog_ResultsForm.ChangeAnalysis = null;
                    Dialog_ResultsForm.ChangeLoadCase = null;
                    Dialog_ResultsForm.DataSetProvider = null;
                    Dialog_ResultsForm.ResultsManagerClicked = null;
                    isHandledDialogEvents = false;
                }
            }
        }
        #endregion


        #region External event

        private void External_OnRaiseEvent(UIApplication app)
        {
            // Decides at the end whether the transaction commits or rolls back. Each case below
            // can set it to false.
            bool isCommitAction = true; // If it is false then a rollback should be made.
            Transaction transaction = null;

            try
            {
                // The early returns still pass through finally, so the action is reset and any
                // waiting caller is signalled.
                if (this.externalAction == ResultsExplorerClass.EActionExternal.Null)
                {
                    return;
                }

                if (app == null || app.ActiveUIDocument == null || app.ActiveUIDocument.Document == null)
                {
                    return;
                }

                // The transaction is opened on the active UI document, which may not be
                // RevitDocument. It is named after the action.
                transaction = new Transaction(app.ActiveUIDocument.Document);
                transaction.SetName(externalAction.ToString());
                transaction.Start();

                switch (externalAction)
                {
                    case EActionExternal.OnInitializeStyles:
                        SetStyles(app.ActiveUIDocument.Document);
                        break;

                    case EActionExternal.OnClearVisualization:
                        Visualization_Clear(app.ActiveUIDocument.Document, app.ActiveUIDocument.Document.ActiveView);
                        break;

                    case EActionExternal.OnExecuteAction:
                        // The arguments must be a ToHandleExternalAction delegate, and its result
                        // decides commit or rollback. Anything else, including null, leads to a
                        // rollback.
                        if (externalActionArgs != null && externalActionArgs is ToHandleExternalAction)
                        {
                            isCommitAction = ((ToHandleExternalAction)this.externalActionArgs)(app);
                        }
                        else
                        {
                            isCommitAction = false;
                        }

                        break;

                    case EActionExternal.OnCreateVisualization:
                        // A successful creation is committed in its own transaction. A second
                        // transaction then holds the legend placement, and the commit or rollback
                        // below applies only to it. If creation fails, the first transaction is
                        // rolled back.
                        if (isCommitAction = Visualizer_Create(app))
                        {
                            transaction.Commit();
                            transaction = new Transaction(app.ActiveUIDocument.Document);
                            transaction.SetName(externalAction.ToString());
                            transaction.Start();
                            isCommitAction = Visualizer_SetLegendPosition(app, GetSpatialFieldManager(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView));
                        }

                        break;

                    case EActionExternal.OnExecuteManager:
                        if (externalActionArgs != null && externalActionArgs is ToHandleExternalAction)
                        {
                            // ResultsManager_Run runs inside the still-open transaction, after the
                            // handler succeeds and before the commit. When the arguments are not a
                            // delegate, isCommitAction stays true and an empty transaction is
                            // committed.
                            isCommitAction = ((ToHandleExternalAction)externalActionArgs)(app);
                            if (isCommitAction)
                            {
                                ResultsManager_Run();
                            }
                        }
                        break;

                    // Actions not listed above commit an empty transaction.
                    default:
                        break;
                }

                if (isCommitAction)
                {
                    transaction.Commit();
                }
                else
                {
                    transaction.RollBack();
                }
            }
            catch
            {
                // Cancel all transactions and wait for the user commands.      
                if (transaction != null)
                {
                    // Any exception rolls back the transaction that is open at that moment and is
                    // swallowed. In the visualization case, a failure after the first commit rolls
                    // back only the legend transaction.
                    transaction.RollBack();
                }
            }
            finally
            {
                // Resets the pending action in every outcome. The finish signal is set once and
                // then dropped, so a later raise without a new signal sets nothing.
                this.externalAction = ResultsExplorerClass.EActionExternal.Null;
                this.externalActionArgs = null;
                if (externalActionSignalFinished != null)
                {
                    externalActionSignalFinished.Set();
                    externalActionSignalFinished = null;
                }
            }
        }

        #endregion

        #region Instance

        /// <summary>
        /// The single shared explorer. Its private setter means only this class assigns it, in
        /// Create and in FormClosing.
        /// </summary>
        internal static ResultsExplorerClass Instance
        {
            get
            {
                return ResultsExplorerClass.objInstance;
            }
            private set
            {
                ResultsExplorerClass.objInstance = value;
            }
        }

        /// <summary>
        /// Returns the existing explorer when there is one. Otherwise a new one is built under
        /// syncInstance and stored.
        /// </summary>
        internal static ResultsExplorerClass Create()
        {
            if (ResultsExplorerClass.Instance == null)
            {
                lock (ResultsExplorerClass.syncInstance)
                {
                    ResultsExplorerClass.Instance = new ResultsExplorerClass();
                }
            }

            return ResultsExplorerClass.Instance;
        }

        public static bool IsCreated()
        {
            return Instance != null;
        }

        #endregion
        #region Internal event


        /// <summary>
        /// Add new event to the queue
        /// </summary>
        /// <param name="newEvent">entity of the event</param>
        /// <param name="isHighPriority">status of the event in the queue</param>
        protected void InternalEvent_Enqueue(InternalEvent newEvent, bool isHighPriority)
        {
            // Both queues share one lock, so a high- and a low-priority enqueue never interleave.
            lock (this.syncInternalEvent)
            {
                if (isHighPriority)
                {
                    this.eventHighPriorityQueue.Enqueue(newEvent);
                }
                else
                {
                    this.eventLowPriorityQueue.Enqueue(newEvent);
                }
            }
        }

        /// <summary>
        /// Set new critical event
        /// </summary>
        /// <param name="newEvent">entity of the event</param>
        protected void InternalEvent_SetCritical(InternalEvent newEvent)
        {
            // The critical slot holds one event; a new one replaces any event still pending.
            lock (this.syncInternalEvent)
            {
                this.eventCritical = newEvent;
            }
        }

        /// <summary>
        /// Set new event when view is changed
        /// </summary>
        /// <param name="newEvent">entity of the event</param>
        protected void InternalEvent_SetViewChanged(InternalEvent newEvent)
        {
            lock (this.syncInternalEvent)
            {
                // Only the latest view change is kept, so quick successive view switches collapse
                // into one event.
                this.eventChangedView = newEvent;
            }
        }

        /// <summary>
        /// Set a signal about end of Internal Event
        /// </summary>
        protected void InternalEvent_SignalFinished()
        {
            // Releases a thread waiting on the internal event, if one is registered, then hides
            // the form's progress indicator.
            if (this.signalInternalEventFinished != null)
            {
                this.signalInternalEventFinished.Set();
            }

            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatusProgressVisible), new object[] { false });
        }

        /// <summary>
        /// Handle of Event of opening a document
        /// </summary>
        /// <param name="args"><see cref="object"/></param>
        protected virtual void InternalEvent_OnOpenedDocument(object args)
        {
            // Opening a document re-arms the model-changed latch and sets the form's status to
            // true.
            this.isModelChanged = false;
            this.isAnyDocumentOpened = true;
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatus), new object[] { true });

            InternalEvent_SignalFinished();
        }

        /// <summary>
        /// Handle of Event of changing view
        /// </summary>
        /// <param name="args"><see cref="object"/></param>
        protected virtual void InternalEvent_Handle_OnChangedDocumentView(object args)
        {
            // args must box a KeyValuePair of Document and View. Any other type makes the cast
            // throw.
            KeyValuePair<Document, Autodesk.Revit.DB.View> docView = (KeyValuePair<Document, Autodesk.Revit.DB.View>)args;

            // A missing document or view is reported through HandleError.
            if (docView.Key == null || docView.Value == null)
                this.HandleError(Resources.Exception_DataNotConsistent, true);

            // The dialog is refreshed only while the form is visible.
            if (this.Dialog_IsVisible())
            {
                Dialog_OnChangedDocumentView(docView.Key, docView.Value);
            }
        }
        #endregion Internal event
    }
}
