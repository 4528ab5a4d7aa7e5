/*
 * Draws the selected analysis results as Revit analysis visualizations in the active view.
 * Visualizer_CheckAndRun first checks that the active document and view are still the ones stored
 * in RevitDocument and RevitView. It then narrows the work to selected elements if asked, stores
 * the checked regular and envelope (complementary) results in instance fields, and starts any
 * asynchronous downloads. A timer set up with the download manager's IsEmpty check leads to
 * Visualizer_Run, which raises the external event with the OnCreateVisualization action.
 * Visualizer_Create reads the shared result lists (key 0 regular, key 1 complementary) and their
 * data dictionaries, builds per-element visualization data, sets span-direction category
 * visibility, and always ends in Visualizer_Finalize. Helpers draw the global axes and place the
 * legend.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using Microsoft.CSharp;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;

namespace ResultsExplorer.Explorer
{
    public partial class ResultsExplorerClass : Avf.AvfClient, IWin32Window, IDisposable
    {

        // Methods

        protected virtual bool Visualizer_CheckAndRun(UIApplication app)
        {
            // Every early exit in this method raises the finish signal before returning false, as
            // this one does when the user has moved to another document or view.
            if (!Visualizer_VerifyActiveDocument(app))
            {
                InternalEvent_SignalFinished();
                return false;
            }

            bool isDownload = false;

            // Both lookups use the analysis selected in the dialog. A descriptor with no package
            // sets isDownload, which only changes the status text shown once element ids are
            // found.
            Guid calculationSettingId = Dialog_DataSet.View.SelectedAnalysisId;
            RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.
                CreateRemoteResultsAccess(app.ActiveUIDocument.Document);

            ResultsPackage resultsPackage = remoteResultsAccess.
                GetResultsPackage(calculationSettingId);
            ResultsPackageDescriptor resultPackageDescriptor = remoteResultsAccess.
                GetResultsPackageDescriptor(calculationSettingId);

            if (resultsPackage == null && resultPackageDescriptor != null)
                isDownload = true;

            // This is cleared on every run, so a selection filter from a previous run can't carry
            // over when selection is off or resolves to no model elements.
            Visualizer_SelectedElementAnalyticalId = null;

            if (Visualizer_UseSelection)
            {
                List<int> selectedElementsId;

                // Two selection lookups are made. The int ids later feed
                // GetElementAnalyticalModelIds, while the ElementId list is matched against the
                // elements that carry results.
                if (RevitHelpers.GetSelectedModelElementId(
                    app.ActiveUIDocument.Document,
                    app.ActiveUIDocument.Selection.GetElementIds(),
                    out selectedElementsId
                    ))
                {
                    List<ElementId> selectedElementsElementId;
                    RevitHelpers.GetSelectedAnalAndPhyModelElementId(
                        app.ActiveUIDocument.Document,
                        app.ActiveUIDocument.Selection.GetElementIds(),
                        out selectedElementsElementId
                        );

                    if (!selectedElementsElementId.IsNullOrEmpty())
                    {
                        int elementCount = 0;

                        // Selected elements are counted against the loaded package if there is
                        // one, else against the descriptor. Example: three selected beams, none of
                        // which is in the package, give a count of 0, so a warning is shown and
                        // the run stops.
                        if (resultsPackage == null)
                        {
                            if (resultPackageDescriptor != null)
                                elementCount = resultPackageDescriptor.Elements.Where(e => selectedElementsElementId.Contains(e)).ToList().Count;
                        }
                        else
                        {
                            elementCount = resultsPackage.ElementIds.Where(e => selectedElementsElementId.Contains(e)).ToList().Count;
                        }

                        if (elementCount == 0)
                        {
                            HandleMessage(new KeyValuePair<string, string>(Properties.Resources.String_CaptionWarning, Properties.Resources.Dialog_Verification_NoResults_Selection));
                            InternalEvent_SignalFinished();
                            return false;
                        }
                        
                        // This is reached only when at least one selected element has results in
                        // the package or descriptor.
                        Visualizer_SelectedElementAnalyticalId = RevitHelpers.GetElementAnalyticalModelIds(app.ActiveUIDocument.Document, selectedElementsId);
                    }
                }
            }

            Visualizer_IsShowNoModelMessage = true;
            Visualizer_IsShowNoResultMessage = false;

            Dictionary<int, int> elementAnalyticalId;

            // The checked result ids are resolved to a map of element/analytical ids. A false
            // result goes to the clearing branch at the end instead of drawing anything.
            if (Visualizer_GetElementIds(app, Dialog_DataSet.View.GetCheckedResultIds(), out elementAnalyticalId))
            {
                Visualizer_ElementAnalyticalId = elementAnalyticalId;

                if (isDownload)
                    Dialog_ResultsForm.SetStatusText(Properties.Resources.Dialog_ResumeDownload);

                // Each run creates a new manager. The OnFinalize handler is attached before any
                // download is built or executed.
                Downloader_Manager = new DownloadCallbackManager();

                Downloader_Manager.OnFinalize += Downloader_DownloadManager_OnFinalize;

                List<Dialog.DialogGridTreeResult> initializedRegularResults;
                List<Dialog.DialogGridTreeResult> initializedComplementaryresults;

                // When this returns false, no download was set up, and the visualization is
                // requested at once through Visualizer_Run.
                if (Downloader_InitializeAsyncDownload(Downloader_Manager, out initializedRegularResults, out initializedComplementaryresults))
                {

                    // If the initializer produced no regular results, the results currently
                    // checked in the dialog are used instead.
                    if (initializedRegularResults.IsNullOrEmpty())
                        initializedRegularResults = Dialog_DataSet.View.GetCheckedResults();

                    Visualizer_ResultRegular = initializedRegularResults;

                    // The data dictionaries start empty, with capacity for one entry per result.
                    // They are keyed by physical id and read by Visualizer_Create.
                    if (Visualizer_ResultRegular != null && Visualizer_ResultRegular.Count > 0)
                        Visualizer_ResultRegularData = new Dictionary<int, Sdx.SdxPhysical>(Visualizer_ResultRegular.Count);
                    else
                        Visualizer_ResultRegularData = new Dictionary<int, Sdx.SdxPhysical>();

                    // Complementary results are derived here only for an envelope load case.
                    // Single throws if the selected load case id matches no entry or more than
                    // one.
                    if (initializedComplementaryresults.IsNullOrEmpty())
                    {
                        if (Project_Header.LoadCase.Count > 0)
                        {
                            Sdx.SdxLoadCase loadCase = Project_Header.LoadCase.Single(lc => lc.Id == Dialog_DataSet.View.SelectedLoadCaseId);

                            if(loadCase.IsEnvelope)
                                initializedComplementaryresults = Visualizer_GetComplementaryResults(NitrogenId.GetSelected(Dialog_DataSet.Project, Dialog_DataSet.View), Visualizer_ResultRegular);
                        }
                    }

                    Visualizer_ResultComplementary = initializedComplementaryresults;

                    if (Visualizer_ResultComplementary != null && Visualizer_ResultComplementary.Count > 0)
                        Visualizer_ResultComplementaryData = new Dictionary<int, Sdx.SdxPhysical>(Visualizer_ResultComplementary.Count);
                    else
                        Visualizer_ResultComplementaryData = new Dictionary<int, Sdx.SdxPhysical>();
                    
                    // The second argument is twice the download count, and Visualizer_ProgressStep
                    // is called once per download just before it executes. Example: 4 downloads
                    // give 8 and four steps here.
                    Dialog_ResultsForm.SetStatusProgressVisible(true);
                    Dialog_ResultsForm.SetStatusProgressData(0, 2 * Downloader_Manager.Downloads.Count, 0, 1);
                    foreach (DownloadCallbackManager.AsyncDownload item in Downloader_Manager.Downloads)
                    {
                        Visualizer_ProgressStep();
                        item.Execute();
                    }

                    // The timer gets IsEmpty as its check, Visualizer_Run as its call and app as
                    // its argument. This is why Visualizer_Run takes an object.
                    SafeTimer timer = new SafeTimer(500);         
                    
                    timer.CheckMethod = Downloader_Manager.IsEmpty;
                    timer.CallMethod = Visualizer_Run;
                    timer.CallMethodArgs = app;

                    timer.Start();
                }
                else
                {
                    Visualizer_Run(app);
                }
            }
            else
            {
                // With no mapped elements, the current visualization is cleared. The global axes
                // are redrawn if they are checked, the view state is cached, and the run is
                // signalled finished.
                Visualization_Clear(
                    app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView,
                    Dialog_DataSet.View.LocalSystem.IsChecked, Dialog_DataSet.View.SpanDirection.IsChecked, false
                    );

                if (Dialog_DataSet.View.GlobalSystem.IsChecked)
                {
                    Visualier_CreateGlobalSystem(app);
                }

                // ------ DataCache_UpdateView ------

                DataCache_UpdateView(
                    Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString(), Dialog_DataSet.View
                    );

                InternalEvent_SignalFinished();
            }

            return true;
        }

        /// <summary>
        /// Builds an envelope companion for each regular result whose header entry has HasEnvelope.
        /// Each copy gets an empty FileName and the max/min stored for the selected load case, when
        /// that case is in LoadCaseExtremes. Results without an envelope are left out, so the list
        /// can be shorter than the input. An exception for one result, such as a physical id
        /// missing from Project_Header.Result, goes to HandleException, and the loop continues with
        /// the next result.
        /// </summary>
        protected virtual List<Dialog.DialogGridTreeResult> Visualizer_GetComplementaryResults(NitrogenId id, List<Dialog.DialogGridTreeResult> results)
        {
            List<Dialog.DialogGridTreeResult> resultComplementaries = new List<Dialog.DialogGridTreeResult>(results.Count);
            ElementId resultComplementaryLoadCaseId = id.LoadCase;
            
            foreach (Dialog.DialogGridTreeResult result in results)
            {
                int idPhysical = result.IdPhysical;

                try
                {
                    if (Project_Header.Result[idPhysical].HasEnvelope)
                    {
                        Dialog.DialogGridTreeResult resultComplementary = new Dialog.DialogGridTreeResult(result);
                        resultComplementary.FileName = String.Empty;
                        if (Project_Header.Result[idPhysical].LoadCaseExtremes.Keys.Contains(resultComplementaryLoadCaseId))
                        {
                            resultComplementary.MaxValue = Project_Header.Result[idPhysical].LoadCaseExtremes[resultComplementaryLoadCaseId].Max;
                            resultComplementary.MinValue = Project_Header.Result[idPhysical].LoadCaseExtremes[resultComplementaryLoadCaseId].MinValue;
                        }
                        
                        // GetStyle is called with true here, while the global-system axes below
                        // call it with false.
                        resultComplementary.Style = GetStyle(resultComplementary.IdVisualization, resultComplementary.IdMeasure, true);
                        resultComplementaries.Add(resultComplementary);
                    }
                }
                catch (Exception exception)   
                {
                    HandleException(exception);
                }
            }

            return resultComplementaries;
        }

        /// <summary>
        /// Anything other than a UIApplication ends the run. Nothing is drawn here: the action is
        /// recorded and the external event is raised, because Revit runs external event handlers
        /// where model changes are allowed. If externalEvent is null, this method neither raises
        /// anything nor signals finished.
        /// </summary>
        protected virtual void Visualizer_Run(object args)
        {
            if (!(args is UIApplication))
            {
                InternalEvent_SignalFinished();
                return;
            }

            UIApplication app = (UIApplication)args;

            if (!Visualizer_VerifyActiveDocument(app))
            {
                InternalEvent_SignalFinished();
                return;
            }

            if (externalEvent != null)
            {
                externalAction = EActionExternal.OnCreateVisualization;
                externalActionArgs = null;
                externalEvent.Raise();
            }
        }

        /// <summary>
        /// Resets the status bar, hides the progress bar and signals finished. Visualizer_Create
        /// calls it from its finally block, so it runs after success, exceptions and early returns
        /// alike.
        /// </summary>
        protected virtual void Visualizer_Finalize()
        {
            Dialog_ResultsForm.SetStatusTextDefault();
            Dialog_ResultsForm.SetStatusTextDefault();
            Dialog_ResultsForm.SetStatusAnalysis();
            Dialog_ResultsForm.SetStatusProgressVisible(false);
            InternalEvent_SignalFinished();
        }

        /// <summary>
        /// A match needs both the same document path and the same active view UniqueId as the
        /// stored RevitDocument and RevitView. Any exception, for example when there is no active
        /// UI document, counts as a mismatch. The check is repeated throughout Visualizer_Create
        /// because the user can switch views while it runs.
        /// </summary>
        protected bool Visualizer_VerifyActiveDocument(UIApplication app)
        {
            try
            {
                return (
                    app.ActiveUIDocument.Document.PathName.Equals(RevitDocument.PathName) &&
                    app.ActiveUIDocument.ActiveView.UniqueId.Equals(RevitView.UniqueId)
                    );
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true when at least one Visualization_Create call succeeded. Any exception makes
        /// the result false, and the finally block finalizes the status in every case.
        /// </summary>
        protected virtual bool Visualizer_Create(UIApplication app)
        {
            bool isSuccess = false;

            try
            {
                if (!Visualizer_VerifyActiveDocument(app))
                    return false;

                SetMaxDiagramLength(app.ActiveUIDocument.Document);

                if (Project_Header.LoadCase.Count > 0)
                {
                    Sdx.SdxLoadCase loadCase = Project_Header.LoadCase.Single(lc => lc.Id == Dialog_DataSet.View.SelectedLoadCaseId);

                    // For a load case marked as having no results, zero-valued data is built, so
                    // elements still get a visualization.
                    if (!loadCase.IsNotEmpty)
                    {
                        Visualizer_SetEmptyResultsData(loadCase);
                    }
                }

                if (!Visualizer_ElementAnalyticalId.IsNullOrEmpty())
                {
                    SpatialFieldManager spatialFieldManager = null;

                    Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReferenceCollection;
                    Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReferenceCollectionVis;

                    // Two geometry maps come back. The plain one is indexed per element id, and
                    // the Vis one is used only for the entry with id 0, together with the node
                    // indices.
                    if (Visualizer_GetGeometry(app.ActiveUIDocument.Document, Visualizer_ElementAnalyticalId, out elementGeometryReferenceCollection, out elementGeometryReferenceCollectionVis))
                    {
                        // The document and view are checked again after each costly step, because
                        // the user may have changed them in the meantime.
                        if (!Visualizer_VerifyActiveDocument(app))
                            return false;

                        Dictionary<int, List<int>> elementPointIndicesCollection = null;
                        
                        // Node indices are computed only when the element map contains key 0,
                        // since only visualization data with Id 0 uses them.
                        if (Visualizer_ElementAnalyticalId.ContainsKey(0))
                        {
                            Visualizer_GetElementNodes(Visualizer_ElementAnalyticalId, elementGeometryReferenceCollection, out elementPointIndicesCollection);
                        }

                        Visualization_Clear(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView, false, false, false);

                        spatialFieldManager = Visualizer_GetSpatialFieldManager(app);

                        // Because the lists are sorted by key, regular results (0) are drawn
                        // before complementary results (1). The key also sets the complementary
                        // flag passed to Visualizer_SetElementResultData.
                        SortedList<int, List<Dialog.DialogGridTreeResult>> visualizerResult = new SortedList<int, List<Dialog.DialogGridTreeResult>>() {
                            { 0, Visualizer_ResultRegular },
                            { 1, Visualizer_ResultComplementary }
                        };

                        SortedList<int, Dictionary<int, Sdx.SdxPhysical>> visualizerResultData = new SortedList<int, Dictionary<int, Sdx.SdxPhysical>>() {
                            { 0, Visualizer_ResultRegularData },
                            { 1, Visualizer_ResultComplementaryData }
                        };

                        Dialog_TryToInvoke(
                            new DelegateToSetText(Dialog_ResultsForm.SetStatusText),
                            new Object[] { Properties.Resources.Dialog_CreateView }
                        );

                        foreach (int visualizerResultKey in visualizerResult.Keys)
                        {
                            // An empty list is skipped. For example, when the load case is not an
                            // envelope, the complementary list is usually empty.
                            if (visualizerResult[visualizerResultKey].IsNullOrEmpty())
                                continue;

                            if (!Visualizer_VerifyActiveDocument(app))
                                return false;

                            Dictionary<int, string> styleName;
                            Dictionary<int, string> fileName;
                            Dictionary<int, double> styleMax, userMax;
                            Dictionary<int, double> styleMin, userMin;

                            if (Visualizer_GetResultsData(visualizerResult[visualizerResultKey], out styleName, out fileName, out styleMax, out styleMin, out userMax, out userMin))
                            {
                                // An element is kept only if its header results contain at least
                                // one physical id from styleName. Example: styleName keys {5} keep
                                // an element with result keys {3, 5} and skip one with {3}. If an
                                // element key is missing from Project_Header.Element, the
                                // exception ends the whole method through the outer catch.
                                IEnumerable<KeyValuePair<int, int>> elementAnalyticalId = Visualizer_ElementAnalyticalId.Where(pair =>
                                    Project_Header.Element[pair.Key].Result.Keys.Any(phys => styleName.Keys.Contains(phys))
                                );

                                foreach (KeyValuePair<int, int> elementAnalyticalIdPair in elementAnalyticalId)
                                {
                                    if (!Visualizer_VerifyActiveDocument(app))
                                        return false;

                                    int elementAnalyticalIdKey = elementAnalyticalIdPair.Key;

                                    VisualizationData visualizationData = new VisualizationData(elementAnalyticalIdKey);

                                    // The three setters run in order and stop at the first false,
                                    // in which case nothing is drawn for this element.
                                    if (Visualizer_SetElementResultData(visualizationData, visualizerResultData[visualizerResultKey], styleName, fileName, styleMax, styleMin, userMax, userMin, visualizerResultKey == 1) && Visualizer_SetElementResultValues(visualizationData, visualizerResultData[visualizerResultKey]) && Visualizer_SetElementResultUnits(visualizationData, Dialog_DataSet.Project, Dialog_DataSet.View))
                                    {
                                        if (visualizationData.Id == 0)
                                        {
                                            visualizationData.ElementGeometryReferenceCollection = elementGeometryReferenceCollectionVis;
                                            visualizationData.ElementPointIndicesCollection = elementPointIndicesCollection;
                                        }
                                        else
                                        {
                                            // Elements other than 0 get a one-entry geometry map.
                                            // If their id has no geometry, the lookup throws and
                                            // the outer catch returns false.
                                            visualizationData.ElementGeometryReferenceCollection = new Dictionary<int, KeyValuePair<GeometryObject, Reference>>() { { visualizationData.Id,
                                                elementGeometryReferenceCollection[visualizationData.Id] } };
                                        }

                                        // Because of the OR, a single successful element is enough
                                        // for a true result.
                                        isSuccess |= Visualization_Create(spatialFieldManager, visualizationData);
                                    }
                                }
                            }
                        }
                    }

                    if (Dialog_DataSet.View.GlobalSystem.IsChecked)
                    {
                        // The manager used for the results is passed on. If geometry retrieval
                        // failed it is still null, and the overload then fetches its own.
                        Visualier_CreateGlobalSystem(app, spatialFieldManager);
                    }

                    // ------ DataCache_UpdateView ------

                    DataCache_UpdateView(
                        Dialog_DataSet.Project.Id, RevitView.UniqueId.ToString(), Dialog_DataSet.View
                        );
                }

                // This runs even when no elements were mapped. The planar, primary and secondary
                // span-direction categories follow the SpanDirection box, and their local variants
                // follow the LocalSystem box.
                Category category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_PLANAR];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.SpanDirection.IsChecked);

                category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_PRIMARY];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.SpanDirection.IsChecked);

                category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_SECONDARY];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.SpanDirection.IsChecked);

                category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_PLANAR_LOCAL];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked);

                category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_PRIMARY_LOCAL];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked);

                category = app.ActiveUIDocument.Document.Settings.Categories[BuiltInCategory.OBJECTS_SPAN_DIR_SECONDARY_LOCAL];
                category.set_Visible(app.ActiveUIDocument.ActiveView, Dialog_DataSet.View.LocalSystem.IsChecked);
            }
            catch (Exception) 
            {
                isSuccess = false;
            }
            finally
            {
                Visualizer_Finalize();
            }

            return isSuccess;
        }

        /// <summary>
        /// Replaces both result data dictionaries with zero values. For every result, each element
        /// whose header has that physical id gets a 0 at every node listed in Project_Structure for
        /// it. Example: one result and two such elements with 4 and 3 nodes give 7 zero values.
        /// </summary>
        private void Visualizer_SetEmptyResultsData(Sdx.SdxLoadCase loadCase)
        {
            if (loadCase == null || loadCase.IsNotEmpty)
                return;
            if (Project_Header == null || Project_Structure == null)
                return;

            // Pass 0 handles the regular list and pass 1 the complementary list. A list that is
            // empty or null keeps its existing data dictionary.
            for (int i = 0; i < 2; i++)
            {
                List<Dialog.DialogGridTreeResult> visualizerResult = (i == 0) ? Visualizer_ResultRegular : Visualizer_ResultComplementary;

                if (visualizerResult.IsNullOrEmpty())
                    continue;

                Dictionary<int, Sdx.SdxPhysical> visualizerResultData = new Dictionary<int, Sdx.SdxPhysical>(visualizerResult.Count);

                foreach (Dialog.DialogGridTreeResult dialogGridTreeResult in visualizerResult)
                {
                    Sdx.SdxData.EPhysical physical = (Sdx.SdxData.EPhysical)dialogGridTreeResult.IdPhysical;
                    int idPhysicalInt = dialogGridTreeResult.IdPhysical;

                    Sdx.SdxPhysical sdxPhysical = Sdx.SdxPhysical.Create();
                    sdxPhysical.Id = physical;
                    sdxPhysical.IdLoadCase = loadCase.Id;

                    IEnumerable<KeyValuePair<int, Sdx.SdxModelItem>> elementResult = Project_Header.Element.Where(pair => pair.Value.Result.ContainsKey(idPhysicalInt));

                    foreach (KeyValuePair<int, Sdx.SdxModelItem> elementResultPair in elementResult)
                    {
                        Sdx.SdxModelItem sdxModelItem = elementResultPair.Value;
                        SortedList<int, Sdx.SdxNode> node = Project_Structure.Element.Node[sdxModelItem.IdRevit];
                        
                        foreach (int nodeKey in node.Keys)
                        {
                            Sdx.SdxPhysicalValue sdxPhysicalValue = Sdx.SdxPhysicalValue.Create(sdxPhysical);
                            sdxPhysicalValue.IdRevit = sdxModelItem.IdRevit;
                            sdxPhysicalValue.IdNode = nodeKey;
                            sdxPhysicalValue.Value = 0;
                            sdxPhysical.Add(sdxPhysicalValue);
                        }
                    }

                    // Add throws if two results in the same list share an IdPhysical.
                    visualizerResultData.Add(dialogGridTreeResult.IdPhysical, sdxPhysical);
                }

                if (i == 0)
                {
                    Visualizer_ResultRegularData = visualizerResultData;
                }
                else
                {
                    Visualizer_ResultComplementaryData = visualizerResultData;
                }
            }
        }

        /// <summary>
        /// Places the legend beside the extent of the view's elements as seen in the view. Returns
        /// false when the view doesn't match, the position was already set, or there is no manager.
        /// It returns true otherwise, even when placement failed and the default position was
        /// restored.
        /// </summary>
        private bool Visualizer_SetLegendPosition(UIApplication app, SpatialFieldManager sfm)
        {

            if (!Visualizer_VerifyActiveDocument(app))
                return false;

            if (IsLegendPositionSet || sfm == null)
                return false;

            XYZ defaultLegendPosition = sfm.LegendPosition;

            double offsetRightScaleFactor = 0;
            double offsetUpScaleFactor = 0;

            try
            {
                // If either legend parameter can't be read, both offsets stay 0, and the right
                // offset later falls back to -20.
                Parameter offsetUp = sfm.get_Parameter(BuiltInParameter.ABD_LEGEND_OFFSET_UP);
                double offsetUpValue = offsetUp.AsDouble();

                Parameter outlineWidth = sfm.get_Parameter(BuiltInParameter.ABD_LEGEND_OUTLINE_WIDTH);
                double outlineWidthValue = outlineWidth.AsDouble();

                // Example: an outline width of 40 gives a right offset of -0.5 × 40 - 20 = -40,
                // which moves the legend left of the extent's corner.
                offsetRightScaleFactor = -0.5 * outlineWidthValue - 20;
                offsetUpScaleFactor = offsetUpValue;
            }
            catch
            {
            }

            try
            {
                AnalysisDisplayLegend analysisDisplayLegend = sfm.GetLegend();
                Autodesk.Revit.DB.View activeView = app.ActiveUIDocument.ActiveView;
                List<Element> viewElements = RevitHelpers.GetElements(app.ActiveUIDocument.Document, activeView);

                // The bounds start at +∞ and -∞ so that the first element box replaces them.
                Sdx.SdxXyz spanBasePt1 = Sdx.SdxXyz.Create(Double.PositiveInfinity, Double.PositiveInfinity, Double.PositiveInfinity);
                Sdx.SdxXyz spanBasePt2 = Sdx.SdxXyz.Create(Double.NegativeInfinity, Double.NegativeInfinity, Double.NegativeInfinity);

                foreach (Element viewElement in viewElements)
                {
                    BoundingBoxXYZ elementBox = viewElement.get_BoundingBox(activeView);
                    spanBasePt1 = Sdx.SdxXyz.Create(
                        Math.Min(spanBasePt1.X, elementBox.Min.X),
                        Math.Min(spanBasePt1.Y, elementBox.Min.Y),
                        Math.Min(spanBasePt1.Z, elementBox.Min.Z)
                        );
                    spanBasePt2 = Sdx.SdxXyz.Create(
                        Math.Max(spanBasePt2.X, elementBox.Max.X),
                        Math.Max(spanBasePt2.Y, elementBox.Max.Y),
                        Math.Max(spanBasePt2.Z, elementBox.Max.Z)
                        );
                }

                // The local frame uses the view's right direction as X, the view direction as Y
                // and the up direction as Z, with the origin at zero.
                REX.Common.Geometry.TransformREXxyz toLocal = new REX.Common.Geometry.TransformREXxyz();

                toLocal.BasisX = new REX.Common.Geometry.REXxyz(activeView.RightDirection.X, activeView.RightDirection.Y, activeView.RightDirection.Z);
                toLocal.BasisY = new REX.Common.Geometry.REXxyz(activeView.ViewDirection.X, activeView.ViewDirection.Y, activeView.ViewDirection.Z);
                toLocal.BasisZ = new REX.Common.Geometry.REXxyz(activeView.UpDirection.X, activeView.UpDirection.Y, activeView.UpDirection.Z);
                toLocal.Origin = new REX.Common.Geometry.REXxyz();

                // All eight corners of the world-aligned box are transformed, because the box is
                // not axis-aligned in the view frame. Its extent there must be taken from every
                // corner.
                List<REX.Common.Geometry.REXxyz> visElementPoints = new List<REX.Common.Geometry.REXxyz>() {
                    new REX.Common.Geometry.REXxyz(spanBasePt2.X, spanBasePt2.Y, spanBasePt2.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt2.X, spanBasePt1.Y, spanBasePt2.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt1.X, spanBasePt1.Y, spanBasePt2.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt1.X, spanBasePt2.Y, spanBasePt2.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt2.X, spanBasePt2.Y, spanBasePt1.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt2.X, spanBasePt1.Y, spanBasePt1.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt1.X, spanBasePt1.Y, spanBasePt1.Z),
                    new REX.Common.Geometry.REXxyz(spanBasePt1.X, spanBasePt2.Y, spanBasePt1.Z)
                };

                // The bounds are reset before the min/max is taken again in view-local
                // coordinates.
                spanBasePt1 = Sdx.SdxXyz.Create(Double.PositiveInfinity, Double.PositiveInfinity, Double.PositiveInfinity);
                spanBasePt2 = Sdx.SdxXyz.Create(Double.NegativeInfinity, Double.NegativeInfinity, Double.NegativeInfinity);

                visElementPoints = (List<REX.Common.Geometry.REXxyz>)REX.Common.Geometry.REXGeometry.TransformManyPt2Local(visElementPoints, toLocal);

                foreach (REX.Common.Geometry.REXxyz visElementPoint in visElementPoints)
                {
                    spanBasePt1 = Sdx.SdxXyz.Create(
                        Math.Min(spanBasePt1.X, visElementPoint.x),
                        Math.Min(spanBasePt1.Y, visElementPoint.y),
                        Math.Min(spanBasePt1.Z, visElementPoint.z)
                        );
                    spanBasePt2 = Sdx.SdxXyz.Create(
                        Math.Max(spanBasePt2.X, visElementPoint.x),
                        Math.Max(spanBasePt2.Y, visElementPoint.y),
                        Math.Max(spanBasePt2.Z, visElementPoint.z)
                        );
                }

                // Only the minimum corner in the view frame (least right, view and up) is mapped
                // back to global coordinates as the anchor point.
                REX.Common.Geometry.REXxyz p1 = REX.Common.Geometry.REXGeometry.TransformSinglePt2Global(new REX.Common.Geometry.REXxyz(spanBasePt1.X, spanBasePt1.Y, spanBasePt1.Z), toLocal);

                // A right offset near zero, for example when the parameters couldn't be read, is
                // replaced by -20.
                offsetRightScaleFactor = Math.Abs(offsetRightScaleFactor) < 0.001 ? -20 : offsetRightScaleFactor;

                sfm.LegendPosition = new XYZ(
                    p1.x, p1.y, p1.z
                ) + offsetRightScaleFactor * activeView.RightDirection + offsetUpScaleFactor * activeView.UpDirection;

                // The flag is set only after a successful placement, so later calls leave the
                // legend where the user or this method put it.
                IsLegendPositionSet = true;
            }
            catch
            {
                // On any failure, the position read at the start is restored.
                sfm.LegendPosition = defaultLegendPosition;
            }

            return true;
        }

        /// <summary>
        /// These single-argument overloads pass null, so the full overloads obtain what they need
        /// themselves.
        /// </summary>
        private void Visualizer_CreateSpanDirection(UIApplication app)
        {
            Visualizer_CreateSpanDirection(app, null, null);
        }

        private void Visualier_CreateLocalSystem(UIApplication app)
        {
            Visualier_CreateLocalSystem(app, null, null);
        }

        private void Visualier_CreateGlobalSystem(UIApplication app)
        {
            Visualier_CreateGlobalSystem(app, null);
        }

        /// <summary>
        /// Draws the three global axes as false results in X, Y, Z order, using styles
        /// GetStyle(10/11/12, 0, false). A manager is fetched when none is passed.
        /// </summary>
        private void Visualier_CreateGlobalSystem(UIApplication app, SpatialFieldManager sfm)
        { 
            if (sfm == null)
                sfm = Visualizer_GetSpatialFieldManager(app);

            string style = String.Empty;
            XYZ direction = new XYZ(1, 0, 0);
            XYZ direction1 = new XYZ(0, 1, 0);
            XYZ direction2 = new XYZ(0, 0, 1);

            style = GetStyle(10, 0, false);
            Visualization_CreateFalseResultVisualization(sfm, Sdx.SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_X, direction, style);
            style = GetStyle(11, 0, false);
            Visualization_CreateFalseResultVisualization(sfm, Sdx.SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_Y, direction1, style);
            style = GetStyle(12, 0, false);
            Visualization_CreateFalseResultVisualization(sfm, Sdx.SdxData.EFalsePhysical.I_FLS_GLOBAL_SYSTEM_DIR_Z, direction2, style);
        }

    }
}
