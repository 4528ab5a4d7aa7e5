using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Forms;
using ResultsExplorer.Sdx;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// The core of the results explorer: its fields, its start and end, the dialog it opens and the data the
    /// dialog shows, the caches kept per document and view, the internal events it queues and the external
    /// actions it runs in the host's API context, and what it draws.
    /// </summary>
    public partial class ResultsExplorerClass : AvfClient, IWin32Window, IDisposable
    {
        #region Nested types

        /// <summary>
        /// Work handed to the internal queue: a handler and the argument it is called with.
        /// </summary>
        protected class InternalEvent
        {
            public InternalEvent(Action<object> doWork, object args = null)
            {
                DoWork = doWork;
                Args = args;
            }

            public Action<object> DoWork { get; private set; }

            public object Args { get; private set; }
        }

        /// <summary>
        /// The action that the external event runs next.
        /// </summary>
        protected enum EActionExternal
        {
            Null,
            OnInitializeStyles,
            OnClearVisualization,
            OnExecuteAction,
            OnCreateVisualization,
            OnExecuteManager
        }

        protected delegate bool ToHandleExternalAction(UIApplication app);

        protected delegate void DelegateToSetBool(bool value);

        protected delegate void DelegateToSetCursor(Cursor cursor);

        protected delegate void DelegateToSetText(string text);

        #endregion

        #region Fields

        /// <summary>How often (ms) the internal queue is looked at.</summary>
        private const double QueueInterval = 100;

        private static ResultsExplorerClass objInstance;
        private static readonly object syncInstance = new object();
        private static readonly object syncStaticEvent = new object();

        /// <summary>The data of each project (by document path) read so far.</summary>
        private static Dictionary<string, DialogDataProject> DataCacheProject = new Dictionary<string, DialogDataProject>();

        /// <summary>What each view (by project, then by view unique id) showed last.</summary>
        private static Dictionary<string, Dictionary<string, DialogDataView>> DataCacheView = new Dictionary<string, Dictionary<string, DialogDataView>>();

        /// <summary>The verification panel's data of each project.</summary>
        private static Dictionary<string, Controls.VerificationTablePanel.VerificationData> DataCacheVerification = new Dictionary<string, Controls.VerificationTablePanel.VerificationData>();

        /// <summary>The package last chosen in the results manager (its Explore).</summary>
        private static Guid managerSelectedResults;

        private readonly object syncInternalEvent = new object();
        private readonly object syncInternalEventExecute = new object();
        private readonly object syncDialogDataSet = new object();
        private readonly object syncVisualizerRegularData = new object();
        private readonly object syncVisualizerComplementaryData = new object();
        private readonly Queue<InternalEvent> eventHighPriorityQueue = new Queue<InternalEvent>();
        private readonly Queue<InternalEvent> eventLowPriorityQueue = new Queue<InternalEvent>();
        private InternalEvent eventCritical;
        private InternalEvent eventChangedView;
        private readonly ManualResetEvent signalInternalEventFinished = new ManualResetEvent(true);

        private ExternalEvent externalEvent;
        private IExternalEventHandler externalEventHandler;
        private ResultsBuilderExternalEvent resultsBuilderExternalEvent;
        private EActionExternal externalAction = EActionExternal.Null;
        private object externalActionArgs;
        private ManualResetEvent externalActionSignalFinished;

        private bool isHandledApplicationEvents;
        private bool isHandledNotificationEvents;
        private bool isHandledDialogEvents;
        private bool isModelChanged;
        private bool isAnyDocumentOpened;
        private bool isDialogVerificationPanelInRun;
        private bool isContinueVerification;

        /// <summary>
        /// True while the dialog fills its lists for the first time: its selections are then handled at once,
        /// afterwards they are queued to the host's API context.
        /// </summary>
        internal bool isStartDialog;

        #endregion

        #region Properties

        internal ResultsBuilderExternalEvent ResultsBuilderExternalEvent
        {
            get { return resultsBuilderExternalEvent; }
        }

        private AvfSelectResultForm Dialog_ResultsForm { get; set; }

        private DialogDataSet Dialog_DataSet { get; set; }

        private UIApplication RevitAppExtEvent { get; set; }

        private Document RevitDocument { get; set; }

        private Autodesk.Revit.DB.View RevitView { get; set; }

        private Dictionary<string, string> DataModelExtEvent { get; set; }

        private Dictionary<string, Dictionary<Guid, string>> DataAnalysisExtEvent { get; set; }

        private Dictionary<Guid, DialogDataProject.AnalysisParameters> DataAnalysisParametersExtEvent { get; set; }

        private DownloadCallbackManager Downloader_Manager { get; set; }

        private bool Visualizer_UseSelection { get; set; }

        private bool Visualizer_IsShowNoModelMessage { get; set; }

        private bool Visualizer_IsShowNoResultMessage { get; set; }

        /// <summary>The selected elements (element id to analytical id) when only the selection is drawn.</summary>
        private Dictionary<int, int> Visualizer_SelectedElementAnalyticalId { get; set; }

        /// <summary>The elements (element id to analytical id) drawn.</summary>
        private Dictionary<int, int> Visualizer_ElementAnalyticalId { get; set; }

        private List<DialogGridTreeResult> Visualizer_ResultRegular { get; set; }

        private List<DialogGridTreeResult> Visualizer_ResultComplementary { get; set; }

        private Dictionary<int, SdxPhysical> Visualizer_ResultRegularData { get; set; }

        private Dictionary<int, SdxPhysical> Visualizer_ResultComplementaryData { get; set; }

        /// <summary>The window handle of the dialog (none while it is closed).</summary>
        public IntPtr Handle
        {
            get { return Dialog_ResultsForm != null && Dialog_ResultsForm.IsHandleCreated ? Dialog_ResultsForm.Handle : IntPtr.Zero; }
        }

        #endregion

        #region Construction

        private ResultsExplorerClass()
        {
            Dialog_DataSet = new DialogDataSet();
            DataModelExtEvent = new Dictionary<string, string>();
            DataAnalysisExtEvent = new Dictionary<string, Dictionary<Guid, string>>();
            DataAnalysisParametersExtEvent = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();

            QueueTimer = new System.Timers.Timer(QueueInterval);
            QueueTimer.AutoReset = false;
            QueueTimer.Elapsed += InternalTimer_Elapsed;
            QueueTimer.Start();
        }

        /// <summary>
        /// Stops the internal queue and the external event, and closes the dialog.
        /// </summary>
        public void Dispose()
        {
            if (QueueTimer != null)
            {
                QueueTimer.Stop();
                QueueTimer.Dispose();
                QueueTimer = null;
            }
            if (externalEvent != null)
            {
                externalEvent.Dispose();
                externalEvent = null;
            }
            if (Dialog_IsVisible())
            {
                Dialog_ResultsForm.Close();
            }
        }

        #endregion

        #region Dialog

        protected bool Dialog_IsVisible()
        {
            return Dialog_ResultsForm != null && !Dialog_ResultsForm.IsDisposed && Dialog_ResultsForm.Visible;
        }

        /// <summary>
        /// Opens the dialog on the active document and view of the application set (brings it to the front when
        /// it is open): follows the packages' events, reads the project's packages and shows them.
        /// </summary>
        internal void Dialog_Show()
        {
            StartUpApp.ForceCultureInfo();
            if (Dialog_IsVisible())
            {
                Dialog_ResultsForm.Activate();
                return;
            }

            RevitDocument = RevitAppExtEvent.ActiveUIDocument.Document;
            RevitView = RevitDocument.ActiveView;
            isAnyDocumentOpened = true;

            externalEventHandler = new ExternalEventHandler(External_OnRaiseEvent);
            externalEvent = ExternalEvent.Create(externalEventHandler);
            resultsBuilderExternalEvent = new ResultsBuilderExternalEvent();

            ResultsAccess.PackagesStatusChanged += ResultsAccess_PackagesStatusChanged;
            ResultsAccess.PackagesAdded += ResultsAccess_PackagesAdded;
            ResultsAccess.PackagesDeleted += ResultsAccess_PackagesDeleted;
            ResultsAccess.PackagesModified += ResultsAccess_PackedModified;
            ResultsProvidersEventsManager.ProviderEvent += ResultsProvidersEventsManager_ProviderEvent;
            RemoteResultsAccess.ResultsDescriptorsChanged += RemoteResultsAccess_ResultsDescriptorsChanged;
            isHandledNotificationEvents = true;

            Dialog_SetDataSet();

            isStartDialog = true;
            Dialog_ResultsForm = new AvfSelectResultForm();
            Dialog_ResultsForm.RevitDocument = RevitDocument;
            OnEvent_SetResultsDialogEventsHandlers(true);
            Dialog_ResultsForm.SetGridPanelVisible(true);
            Dialog_ResultsForm.Show();
            Dialog_ResultsForm.ShowProject();
        }

        /// <summary>
        /// Sets the data the dialog shows for the document and view: the project (read once, with the explorer's
        /// styles created in the document) with the packages the document has now, and what the view showed last.
        /// </summary>
        private void Dialog_SetDataSet()
        {
            DialogDataProject dataProject = DataCache_GetProject(RevitDocument.PathName);
            if (dataProject == null)
            {
                Project_GetNitrogenData(out dataProject);
                Transaction transaction = new Transaction(RevitDocument);
                transaction.SetName("Results Explorer styles");
                transaction.Start();
                Dialog_SetResultsDataStyle(dataProject);
                transaction.Commit();
                DataCache_UpdateProject(dataProject.Id, dataProject);
            }
            Project_GetNitrogenModelDataVerified(dataProject);

            DialogDataView dataView = DataCache_GetView(dataProject.Id, RevitView.UniqueId) ?? new DialogDataView();
            Dialog_SelectAvailableAnalysis(dataProject, dataView);

            lock (syncDialogDataSet)
            {
                Dialog_DataSet.Project = dataProject;
                Dialog_DataSet.View = dataView;
            }
        }

        /// <summary>
        /// Keeps the view's model and analysis when the project has them, else selects its first ones (none when
        /// it has no package).
        /// </summary>
        private static void Dialog_SelectAvailableAnalysis(DialogDataProject dataProject, DialogDataView dataView)
        {
            if (dataView.SelectedModelId != null && dataProject.DataAnalysis.ContainsKey(dataView.SelectedModelId) &&
                dataProject.DataAnalysis[dataView.SelectedModelId].ContainsKey(dataView.SelectedAnalysisId))
                return;
            dataView.SelectedModelId = dataProject.DataModel.Keys.FirstOrDefault();
            dataView.SelectedAnalysisId = dataView.SelectedModelId != null ? dataProject.DataAnalysis[dataView.SelectedModelId].Keys.First() : Guid.Empty;
        }

        /// <summary>
        /// Reads the description of the analysis's results: from its package stored in the document, else from
        /// the descriptor of a package that a provider offers.
        /// </summary>
        private bool Project_ReadHeader(Guid idAnalysis, out string error)
        {
            error = string.Empty;
            RemoteResultsAccess remoteResultsAccess = RemoteResultsAccess.CreateRemoteResultsAccess(RevitDocument);
            ResultsPackage package = remoteResultsAccess.GetResultsPackage(idAnalysis);
            SdxHeader header = SdxHeader.Create();
            if (package != null)
            {
                header.ReadResultsBuilder(package, RevitDocument);
            }
            else
            {
                ResultsPackageDescriptor descriptor = remoteResultsAccess.GetResultsPackageDescriptor(idAnalysis);
                if (descriptor == null)
                {
                    error = Properties.Resources.Info_CanNotReadHeader;
                    return false;
                }
                header.ReadResultsFromCloud(descriptor, RevitDocument);
            }
            Project_Header = header;
            Project_Structure = new SdxStructure(header, "structure");
            return true;
        }

        /// <summary>
        /// The dialog's analysis changed: reads its results' description, its load cases and units, and shows
        /// its load cases.
        /// </summary>
        protected virtual void Dialog_OnChangeAnalysis(string idModel, Guid idAnalysis)
        {
            string error;
            lock (syncDialogDataSet)
            {
                Dialog_DataSet.View.SelectedModelId = idModel;
                Dialog_DataSet.View.SelectedAnalysisId = idAnalysis;
            }
            if (!Project_ReadHeader(idAnalysis, out error) ||
                !Dialog_SetResultsDataLoadCase(Dialog_DataSet.Project, Project_Header, idAnalysis, out error) ||
                !Dialog_SetResultsDataUnits(Dialog_DataSet.Project, Project_Header, idAnalysis, out error))
            {
                HandleError(error);
                return;
            }
            Dialog_ResultsForm.ShowAnalysis();
        }

        /// <summary>
        /// The dialog's load case changed: fills the result tree with the load case's results and shows it.
        /// </summary>
        protected virtual void Dialog_OnChangeLoadCase(string idModel, Guid idAnalysis, ElementId idLoadCase)
        {
            string error;
            lock (syncDialogDataSet)
            {
                Dialog_DataSet.View.SelectedLoadCaseId = idLoadCase;
                if (!Dialog_SetResultsDataPhysical(Dialog_DataSet.Project, Dialog_DataSet.View, Project_Header, idLoadCase, out error))
                {
                    HandleError(error);
                }
            }
            Dialog_ResultsForm.ShowLoadCase();
            DataCache_UpdateView(Dialog_DataSet.Project.Id, RevitView.UniqueId, Dialog_DataSet.View);
        }

        /// <summary>
        /// Another document or view became the active one: the view's data is kept and the dialog shows the
        /// data of the new one.
        /// </summary>
        protected virtual void Dialog_OnChangedDocumentView(Document document, Autodesk.Revit.DB.View view)
        {
            if (document == null || view == null || !Dialog_IsVisible())
                return;
            if (RevitView != null && Dialog_DataSet.Project != null && Dialog_DataSet.View != null)
            {
                DataCache_UpdateView(Dialog_DataSet.Project.Id, RevitView.UniqueId, Dialog_DataSet.View);
            }
            RevitDocument = document;
            RevitView = view;
            Dialog_ResultsForm.RevitDocument = document;
            Dialog_SetDataSet();
            isStartDialog = true;
            Dialog_ResultsForm.ShowProject();
        }

        /// <summary>
        /// Load combinations were added to the document: each analysis's load cases list them (but a list
        /// standing for no load case, id -1, stays as it is).
        /// </summary>
        protected virtual void Dialog_OnAddedLoadsCombination(Document document, ICollection<ElementId> loads)
        {
            if (Dialog_DataSet.Project == null || document.PathName != RevitDocument.PathName)
                return;
            lock (syncDialogDataSet)
            {
                foreach (Dictionary<ElementId, string> loadCases in Dialog_DataSet.Project.DataLoadCase.Values)
                {
                    if (loadCases.Count == 1 && loadCases.Keys.ElementAt(0).IntegerValue == -1)
                        continue;
                    foreach (ElementId load in loads)
                    {
                        if (!loadCases.ContainsKey(load))
                            loadCases.Add(load, document.GetElement(load).Name);
                    }
                }
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.ShowAnalysis));
        }

        /// <summary>
        /// Load combinations were deleted: they leave each analysis's load cases.
        /// </summary>
        protected virtual void Dialog_OnDeletedLoadsCombination(ICollection<ElementId> loads)
        {
            if (Dialog_DataSet.Project == null)
                return;
            lock (syncDialogDataSet)
            {
                foreach (Dictionary<ElementId, string> loadCases in Dialog_DataSet.Project.DataLoadCase.Values)
                {
                    foreach (ElementId load in loads)
                        loadCases.Remove(load);
                }
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.ShowAnalysis));
        }

        /// <summary>
        /// A package was chosen in the results manager (its Explore): the open dialog shows it (a closed one, once
        /// the manager's action has opened it).
        /// </summary>
        internal static void OnEvent_ResultsManager_SelectedResults(object sender, ResultsManager.SelectedResultsEventArgs e)
        {
            managerSelectedResults = e.SelectedResultsGuid;
            if (Instance == null || !Instance.Dialog_IsVisible() || Instance.Dialog_DataSet.Project == null)
                return;
            string idModel = Instance.Dialog_DataSet.Project.DataAnalysis.Where(m => m.Value.ContainsKey(e.SelectedResultsGuid)).Select(m => m.Key).FirstOrDefault();
            if (idModel != null)
                Instance.Dialog_ResultsForm.SelectResults(idModel, e.SelectedResultsGuid);
        }

        /// <summary>
        /// The results manager's action before its Explore, run in the host's API context: opens the dialog on the
        /// manager's document as the command does, and selects the package chosen there.
        /// </summary>
        internal static void OnEvent_ResultsManager_ResultsExplorer()
        {
            ResultsExplorerClass explorer = Create();
            explorer.SetRevitApplication(ResultsManager.Executor.Instance.UIApp);
            explorer.Dialog_Show();
            OnEvent_ResultsManager_SelectedResults(null, new ResultsManager.SelectedResultsEventArgs(managerSelectedResults));
        }

        #endregion

        #region Data cache

        protected static DialogDataProject DataCache_GetProject(string idProject)
        {
            lock (syncStaticEvent)
            {
                DialogDataProject dataProject;
                return idProject != null && DataCacheProject.TryGetValue(idProject, out dataProject) ? dataProject : null;
            }
        }

        protected static void DataCache_UpdateProject(string idProject, DialogDataProject dataProject)
        {
            lock (syncStaticEvent)
            {
                DataCacheProject[idProject] = dataProject;
            }
        }

        protected static void DataCache_RemoveProject(string idProject)
        {
            lock (syncStaticEvent)
            {
                DataCacheProject.Remove(idProject);
            }
        }

        protected static DialogDataView DataCache_GetView(string idProject, string idView)
        {
            lock (syncStaticEvent)
            {
                Dictionary<string, DialogDataView> views;
                DialogDataView dataView;
                return DataCacheView.TryGetValue(idProject, out views) && views.TryGetValue(idView, out dataView) ? dataView : null;
            }
        }

        protected static void DataCache_UpdateView(string idProject, string idView, DialogDataView dataView)
        {
            lock (syncStaticEvent)
            {
                if (!DataCacheView.ContainsKey(idProject))
                    DataCacheView.Add(idProject, new Dictionary<string, DialogDataView>());
                DataCacheView[idProject][idView] = dataView;
            }
        }

        protected static void DataCache_RemoveView(string idProject)
        {
            lock (syncStaticEvent)
            {
                DataCacheView.Remove(idProject);
            }
        }

        /// <summary>
        /// Forgets what the project's views showed of the analysis.
        /// </summary>
        protected static void DataCache_RemoveViewByAnalysis(string idProject, Guid idAnalysis)
        {
            lock (syncStaticEvent)
            {
                Dictionary<string, DialogDataView> views;
                if (!DataCacheView.TryGetValue(idProject, out views))
                    return;
                foreach (string idView in views.Where(v => v.Value.SelectedAnalysisId == idAnalysis).Select(v => v.Key).ToList())
                    views.Remove(idView);
            }
        }

        protected static void DataCache_RemoveVerification(string idProject)
        {
            lock (syncStaticEvent)
            {
                DataCacheVerification.Remove(idProject);
            }
        }

        #endregion

        #region Project events

        protected virtual void Project_UpdateDialogData_AddAnalysis_Handle(NitrogenId id)
        {
            lock (syncStaticEvent)
            {
                Project_UpdateDialogData_AddAnalysis(id);
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.UpdateComboModel));
        }

        protected virtual void Project_UpdateDialogData_RemoveAnalysis_Handle(Document document, NitrogenId id)
        {
            lock (syncStaticEvent)
            {
                Project_UpdateDialogData_RemoveAnalysis(id);
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.UpdateComboModel));
        }

        /// <summary>
        /// An analysis was renamed: the project's lists show its new name.
        /// </summary>
        protected virtual void Project_UpdateDialogData_ModifiedAnalysis_Handle(NitrogenId id)
        {
            DialogDataProject dataProject = DataCache_GetProject(id.Project);
            if (dataProject == null || !dataProject.DataAnalysis.ContainsKey(id.Model) || !dataProject.DataAnalysis[id.Model].ContainsKey(id.AnalysisGuid))
                return;
            lock (syncDialogDataSet)
            {
                dataProject.DataAnalysis[id.Model][id.AnalysisGuid] = id.AnalysisName;
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.UpdateComboAnalysis));
        }

        /// <summary>
        /// Packages were added to, deleted from or changed in a document: the document's project is read again
        /// and, when the dialog shows it, its lists show the packages it has now.
        /// </summary>
        private void Project_Reload(Document document)
        {
            if (document == null || RevitDocument == null || document.PathName != RevitDocument.PathName || Dialog_DataSet.Project == null)
                return;
            lock (syncDialogDataSet)
            {
                Project_GetNitrogenModelDataVerified(Dialog_DataSet.Project);
                Dialog_SelectAvailableAnalysis(Dialog_DataSet.Project, Dialog_DataSet.View);
            }
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.UpdateComboModel));
        }

        private void ResultsAccess_PackagesAdded(object sender, PackagesAddedEventArgs e)
        {
            if (isHandledNotificationEvents)
                Project_Reload(e.Document);
        }

        private void ResultsAccess_PackagesDeleted(object sender, PackagesDeletedEventArgs e)
        {
            if (isHandledNotificationEvents)
                Project_Reload(e.Document);
        }

        private void ResultsAccess_PackedModified(object sender, PackagesModifiedEventArgs e)
        {
            OnEvent_Handle_Revit_AnalysisChanged(Guid.Empty);
        }

        private void ResultsAccess_PackagesStatusChanged(object sender, PackagesStatusChangedEventArgs e)
        {
            if (e.ChangedPackages != null && Dialog_DataSet.View != null && e.ChangedPackages.Contains(Dialog_DataSet.View.SelectedAnalysisId))
                OnEvent_Handle_Revit_AnalysisChanged(Guid.Empty);
        }

        private void RemoteResultsAccess_ResultsDescriptorsChanged(object sender, ResultsDescriptorsChangedEventArgs e)
        {
            if (isHandledNotificationEvents)
                Project_Reload(e.Document ?? RevitDocument);
        }

        /// <summary>
        /// A provider's background work ended: the dialog's status shows whether the selected analysis still
        /// matches its results. (The synchronous queries, which the status's own check makes, are not followed.)
        /// </summary>
        private void ResultsProvidersEventsManager_ProviderEvent(object sender, ResultsProviderEventArgs e)
        {
            if (e.ControlType == ControlType.Async)
                OnEvent_Handle_Revit_AnalysisChanged(Guid.Empty);
        }

        #endregion

        #region Handle

        /// <summary>
        /// Tells the user of an error; a critical one also closes the dialog.
        /// </summary>
        protected void HandleError(string message, bool isCritical = false)
        {
            TaskDialog.Show(Properties.Resources.String_CaptionWarning, message);
            if (isCritical)
                Dialog_TryToInvoke(new Action(Dialog_ResultsForm.Close));
        }

        protected void HandleException(Exception exception)
        {
            HandleError(exception.Message);
        }

        /// <summary>
        /// Shows a message: its caption (key) and text (value).
        /// </summary>
        protected void HandleMessage(KeyValuePair<string, string> message)
        {
            TaskDialog.Show(message.Key, message.Value);
        }

        /// <summary>
        /// The user signed out: the dialog closes.
        /// </summary>
        protected static void HandleSignedOut(object args)
        {
            if (Instance == null)
                return;
            Instance.Dialog_TryToInvoke(new Action(Instance.Dialog_ResultsForm.Close));
            Instance.InternalEvent_SignalFinished();
        }

        /// <summary>
        /// Opens the help topic of the dialog.
        /// </summary>
        protected void RunHelp()
        {
            new ContextualHelp(ContextualHelpType.ContextId, "RESULTS_EXPLORER_DIALOG").Launch();
        }

        #endregion

        #region Results manager

        /// <summary>
        /// Asks for the results manager: it opens in the host's API context, on the dialog's document.
        /// </summary>
        protected virtual void ResultsManager_Execution()
        {
            if (externalEvent == null)
                return;
            externalAction = EActionExternal.OnExecuteManager;
            externalActionArgs = new ToHandleExternalAction(app => app.ActiveUIDocument != null && RevitDocument != null);
            externalEvent.Raise();
        }

        /// <summary>
        /// Opens the results manager on the dialog's document with the dialog's analysis selected.
        /// </summary>
        protected virtual void ResultsManager_Run()
        {
            ResultsManager.Command.Run(RevitDocument, Dialog_DataSet.View.SelectedAnalysisId);
        }

        #endregion

        #region Visualizer

        /// <summary>
        /// Draws the checked results: the work is handed to the host's API context.
        /// </summary>
        protected virtual void Visualizer_Apply()
        {
            if (externalEvent == null || !Dialog_IsVisible())
            {
                InternalEvent_SignalFinished();
                return;
            }
            externalAction = EActionExternal.OnExecuteAction;
            externalActionArgs = new ToHandleExternalAction(Visualizer_CheckAndRun);
            externalEvent.Raise();
        }

        private void Visualizer_ProgressStep()
        {
            Dialog_TryToInvoke(new Action(Dialog_ResultsForm.PerformStatusProgressStep));
        }

        private SpatialFieldManager Visualizer_GetSpatialFieldManager(UIApplication app)
        {
            return GetSpatialFieldManager(app.ActiveUIDocument.Document, app.ActiveUIDocument.ActiveView);
        }

        /// <summary>
        /// The elements (element id to analytical id) that carry any of the checked results: the selected ones
        /// when only the selection is drawn; the element 0 stands for the results on nodes.
        /// </summary>
        protected virtual bool Visualizer_GetElementIds(UIApplication app, List<int> checkedResultIds, out Dictionary<int, int> elementAnalyticalId)
        {
            elementAnalyticalId = new Dictionary<int, int>();
            if (Project_Header == null || checkedResultIds.IsNullOrEmpty())
                return false;
            List<int> elementIds = Project_Header.Element.Keys.Where(id => Project_Header.Element[id].Result.Keys.Any(checkedResultIds.Contains)).ToList();
            Dictionary<int, int> analyticalIds = RevitHelpers.GetElementAnalyticalModelIds(app.ActiveUIDocument.Document, elementIds);
            foreach (KeyValuePair<int, int> pair in analyticalIds)
            {
                if (pair.Value == -1)
                    continue;
                if (Visualizer_SelectedElementAnalyticalId != null && pair.Key != 0 && !Visualizer_SelectedElementAnalyticalId.ContainsKey(pair.Key))
                    continue;
                elementAnalyticalId.Add(pair.Key, pair.Value);
            }
            return elementAnalyticalId.Count > 0;
        }

        /// <summary>
        /// The geometry of each element drawn, with its reference: its analytical curve, or the face of its
        /// analytical surface. The second
        /// collection holds all of them, for the results on nodes, which are drawn over the elements they stand on.
        /// </summary>
        protected virtual bool Visualizer_GetGeometry(Document document, Dictionary<int, int> elementAnalyticalId,
            out Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReference,
            out Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReferenceVis)
        {
            elementGeometryReference = new Dictionary<int, KeyValuePair<GeometryObject, Reference>>();
            elementGeometryReferenceVis = new Dictionary<int, KeyValuePair<GeometryObject, Reference>>();
            Options options = new Options();
            options.ComputeReferences = true;
            foreach (KeyValuePair<int, int> pair in elementAnalyticalId)
            {
                Element analytical = pair.Value == 0 ? null : document.GetElement(new ElementId(pair.Value));
                AnalyticalModel model = analytical as AnalyticalModel;
                GeometryObject geometry = null;
                Reference reference = null;
                if (model != null && model.IsSingleCurve())
                {
                    Curve curve = model.GetCurve();
                    geometry = curve;
                    reference = model.GetReference(new AnalyticalModelSelector(curve));
                }
                else if (analytical != null && analytical.get_Geometry(options) != null)
                {
                    foreach (GeometryObject geometryObject in analytical.get_Geometry(options))
                    {
                        Face face = geometryObject is Solid && (geometryObject as Solid).Faces.Size > 0 ? (geometryObject as Solid).Faces[0] : geometryObject as Face;
                        if (face != null)
                        {
                            geometry = face;
                            reference = face.Reference;
                            break;
                        }
                    }
                }
                if (geometry == null)
                    continue;
                KeyValuePair<GeometryObject, Reference> geometryReference = new KeyValuePair<GeometryObject, Reference>(geometry, reference);
                elementGeometryReference.Add(pair.Key, geometryReference);
                elementGeometryReferenceVis.Add(pair.Key, geometryReference);
            }
            return elementGeometryReference.Count > 0;
        }

        /// <summary>
        /// For the results on nodes: the indices, in the nodes' point array, of the nodes that stand on each
        /// element whose geometry is known.
        /// </summary>
        protected virtual void Visualizer_GetElementNodes(Dictionary<int, int> elementAnalyticalId,
            Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReference,
            out Dictionary<int, List<int>> elementPointIndices)
        {
            elementPointIndices = new Dictionary<int, List<int>>();
            SortedList<int, SdxNode> nodes;
            if (!Project_Header.Node.TryGetValue(0, out nodes))
                return;
            for (int i = 0; i < nodes.Count; i++)
            {
                int idElement = nodes.Values[i].IdRelative;
                if (!elementGeometryReference.ContainsKey(idElement))
                    continue;
                if (!elementPointIndices.ContainsKey(idElement))
                    elementPointIndices.Add(idElement, new List<int>());
                elementPointIndices[idElement].Add(i);
            }
        }

        /// <summary>
        /// The style, result file and ranges of each result to draw, by its physical id: the style's range is
        /// its measure's over the load case, the user's the result's own.
        /// </summary>
        protected virtual bool Visualizer_GetResultsData(List<DialogGridTreeResult> results, out Dictionary<int, string> styleName, out Dictionary<int, string> fileName,
            out Dictionary<int, double> styleMax, out Dictionary<int, double> styleMin, out Dictionary<int, double> userMax, out Dictionary<int, double> userMin)
        {
            styleName = new Dictionary<int, string>();
            fileName = new Dictionary<int, string>();
            styleMax = new Dictionary<int, double>();
            styleMin = new Dictionary<int, double>();
            userMax = new Dictionary<int, double>();
            userMin = new Dictionary<int, double>();
            foreach (DialogGridTreeResult result in results)
            {
                if (styleName.ContainsKey(result.IdPhysical))
                    continue;
                styleName.Add(result.IdPhysical, result.Style);
                fileName.Add(result.IdPhysical, result.FileName);
                SdxMeasureUnits measure = Project_Header.Measure.Keys.Contains(result.IdMeasure) ? Project_Header.Measure[result.IdMeasure] : null;
                bool hasRange = measure != null && measure.MinValue <= measure.MaxValue;
                styleMax.Add(result.IdPhysical, hasRange ? measure.MaxValue : result.MaxValue);
                styleMin.Add(result.IdPhysical, hasRange ? measure.MinValue : result.MinValue);
                userMax.Add(result.IdPhysical, result.MaxValue);
                userMin.Add(result.IdPhysical, result.MinValue);
            }
            return styleName.Count > 0;
        }

        /// <summary>
        /// Adds a measure to the element's data for each result to draw that the element carries and that has
        /// values: how it is displayed, in which direction, its style and ranges.
        /// </summary>
        protected virtual bool Visualizer_SetElementResultData(VisualizationData visualizationData, Dictionary<int, SdxPhysical> resultData,
            Dictionary<int, string> styleName, Dictionary<int, string> fileName, Dictionary<int, double> styleMax, Dictionary<int, double> styleMin,
            Dictionary<int, double> userMax, Dictionary<int, double> userMin, bool isComplementary)
        {
            SdxModelItem element = Project_Header.Element[visualizationData.Id];
            foreach (int idPhysical in styleName.Keys)
            {
                if (!element.Result.Keys.Contains(idPhysical) || !resultData.ContainsKey(idPhysical))
                    continue;
                SdxResultItemInfo info = element.Result[idPhysical];
                DialogGridTreeResult result = (isComplementary ? Visualizer_ResultComplementary : Visualizer_ResultRegular).First(r => r.IdPhysical == idPhysical);
                visualizationData.Measures.Add(new VisualizationData.Measure
                {
                    IdPhysical = idPhysical,
                    Name = isComplementary ? result.Text + " " + Properties.Resources.String_MIN : result.Text,
                    StyleName = styleName[idPhysical],
                    Display = info.DisplayType,
                    IsVector = info.IsVector,
                    Vector = Visualizer_ToXyz(info.Direction),
                    StyleMax = styleMax[idPhysical],
                    StyleMin = styleMin[idPhysical],
                    UserMax = userMax[idPhysical],
                    UserMin = userMin[idPhysical],
                    ScaleFactor = result.ScaleFactor
                });
            }
            return visualizationData.Measures.Count > 0;
        }

        /// <summary>
        /// Gives each measure of the element its points and values: the element's values (for the results on
        /// nodes, the values of all nodes, in the nodes' order).
        /// </summary>
        protected virtual bool Visualizer_SetElementResultValues(VisualizationData visualizationData, Dictionary<int, SdxPhysical> resultData)
        {
            foreach (VisualizationData.Measure measure in visualizationData.Measures)
            {
                IEnumerable<SdxPhysicalValue> values = resultData[measure.IdPhysical].Where(v => v.IdRevit == visualizationData.Id);
                foreach (SdxPhysicalValue value in values)
                {
                    if (value.Point == null)
                        continue;
                    measure.Points.Add(value.Point);
                    measure.Deformations.Add(value.ValueXYZ ?? XYZ.Zero);
                    measure.Values.Add(new[] { value.Value });
                }
            }
            return visualizationData.Measures.Any(m => m.Points.Count > 0);
        }

        /// <summary>
        /// Gives each measure of the element its unit: the result's unit, among the units of its measure.
        /// </summary>
        protected virtual bool Visualizer_SetElementResultUnits(VisualizationData visualizationData, DialogDataProject dataProject, DialogDataView dataView)
        {
            Dictionary<int, List<KeyValuePair<string, double>>> units;
            dataProject.DataUnits.TryGetValue(dataView.SelectedAnalysisId, out units);
            foreach (VisualizationData.Measure measure in visualizationData.Measures)
            {
                DialogGridTreeResult result = Visualizer_ResultRegular.Concat(Visualizer_ResultComplementary ?? new List<DialogGridTreeResult>()).First(r => r.IdPhysical == measure.IdPhysical);
                List<KeyValuePair<string, double>> list;
                measure.UnitName = result.Unit;
                measure.Units = units != null && units.TryGetValue(result.IdMeasure, out list)
                    ? list
                    : new List<KeyValuePair<string, double>> { new KeyValuePair<string, double>(result.Unit, result.UnitMultiplier) };
            }
            return true;
        }

        /// <summary>
        /// Draws the span direction of each surface drawn (its local X axis) on the surface; with no manager
        /// or geometry given, the active view's manager and the drawn elements' geometry.
        /// </summary>
        private void Visualizer_CreateSpanDirection(UIApplication app, SpatialFieldManager sfm, Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReference)
        {
            if (!Visualizer_GetLocalSystemData(app, ref sfm, ref elementGeometryReference))
                return;
            foreach (KeyValuePair<int, KeyValuePair<GeometryObject, Reference>> pair in elementGeometryReference)
            {
                Face face = pair.Value.Key as Face;
                if (face != null && Project_Header.Element.Keys.Contains(pair.Key) && Project_Header.Element[pair.Key].Lcs != null)
                    Visualization_CreateFalseResultVisualization(sfm, SdxData.EFalsePhysical.I_FLS_SPAN_DIRECTION, face, pair.Value.Value, Visualizer_ToXyz(Project_Header.Element[pair.Key].Lcs.BasisX));
            }
        }

        /// <summary>
        /// Draws the local axes (X, Y, Z) of each element drawn; with no manager or geometry given, the active
        /// view's manager and the drawn elements' geometry.
        /// </summary>
        private void Visualier_CreateLocalSystem(UIApplication app, SpatialFieldManager sfm, Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReference)
        {
            if (!Visualizer_GetLocalSystemData(app, ref sfm, ref elementGeometryReference))
                return;
            foreach (KeyValuePair<int, KeyValuePair<GeometryObject, Reference>> pair in elementGeometryReference)
            {
                if (!Project_Header.Element.Keys.Contains(pair.Key) || Project_Header.Element[pair.Key].Lcs == null)
                    continue;
                SdxLcs lcs = Project_Header.Element[pair.Key].Lcs;
                SdxData.EFalsePhysical[] axes = { SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_X, SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_Y, SdxData.EFalsePhysical.I_FLS_LOCAL_SYSTEM_DIR_Z };
                SdxXyz[] directions = { lcs.BasisX, lcs.BasisY, lcs.BasisZ };
                for (int i = 0; i < axes.Length; i++)
                {
                    if (pair.Value.Key is Curve)
                        Visualization_CreateFalseResultVisualization(sfm, axes[i], (Curve)pair.Value.Key, pair.Value.Value, Visualizer_ToXyz(directions[i]));
                    else if (pair.Value.Key is Face)
                        Visualization_CreateFalseResultVisualization(sfm, axes[i], (Face)pair.Value.Key, pair.Value.Value, Visualizer_ToXyz(directions[i]));
                }
            }
        }

        private bool Visualizer_GetLocalSystemData(UIApplication app, ref SpatialFieldManager sfm, ref Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReference)
        {
            if (sfm == null)
                sfm = Visualizer_GetSpatialFieldManager(app);
            if (elementGeometryReference == null)
            {
                Dictionary<int, KeyValuePair<GeometryObject, Reference>> elementGeometryReferenceVis;
                if (Visualizer_ElementAnalyticalId == null ||
                    !Visualizer_GetGeometry(app.ActiveUIDocument.Document, Visualizer_ElementAnalyticalId, out elementGeometryReference, out elementGeometryReferenceVis))
                    return false;
            }
            return sfm != null && Project_Header != null;
        }

        private static XYZ Visualizer_ToXyz(SdxXyz xyz)
        {
            return new XYZ(xyz.X, xyz.Y, xyz.Z);
        }

        #endregion

        #region Downloader

        /// <summary>
        /// Prepares a download of each checked result of the dialog: its progress shows in its row, and once
        /// complete its values are read from the package (for an envelope, also its complementary values).
        /// </summary>
        protected virtual bool Downloader_InitializeAsyncDownload(DownloadCallbackManager manager, out List<DialogGridTreeResult> regularResults, out List<DialogGridTreeResult> complementaryResults)
        {
            regularResults = new List<DialogGridTreeResult>();
            complementaryResults = new List<DialogGridTreeResult>();
            NitrogenId id = NitrogenId.GetSelected(Dialog_DataSet.Project, Dialog_DataSet.View);
            bool isEnvelope = Project_Header.LoadCase.Any(lc => lc.Id == id.LoadCase && lc.IsEnvelope);
            DialogProgressCallbackManager progressManager = new DialogProgressCallbackManager();
            Dictionary<DialogGridTreeResult, DialogProgressCallbackManager.Callback> callbacks = Dialog_ResultsForm.GetGridSelectedResultCallback(progressManager);
            foreach (KeyValuePair<DialogGridTreeResult, DialogProgressCallbackManager.Callback> pair in callbacks)
            {
                DialogGridTreeResult result = pair.Key;
                regularResults.Add(result);
                pair.Value.OnCompleting += Downloader_OnCompleting_ResultRegular;
                if (isEnvelope && Project_Header.Result.Keys.Contains(result.IdPhysical) && Project_Header.Result[result.IdPhysical].HasEnvelope)
                    pair.Value.OnCompleting += Downloader_OnCompleting_ResultComplementary;
                manager.Add(pair.Value, id.AnalysisGuid, id.LoadCase, result.IdPhysical, result.PhysicalName ?? result.Text);
            }
            return manager.Downloads.Count > 0;
        }

        private void Downloader_DownloadManager_OnFinalize(object sender, EventArgs e)
        {
            Dialog_TryToInvoke(new DelegateToSetText(Dialog_ResultsForm.SetStatusText), Properties.Resources.Dialog_CreateView);
        }

        #endregion

        #region Converters

        /// <summary>
        /// Converts a bar result identifier to the linear result type of the package (none for node results).
        /// </summary>
        private LinearResultType ConvertBarTypeResultsSdxToResBuilder(int id)
        {
            LinearResultType resultType;
            if (ConvertBarNodeTypeResultsSdxToResBuilder(id) == LinearResultType.Unknown &&
                SdxData.PhysicalTooLinearResult.TryGetValue((SdxData.EPhysical)id, out resultType))
                return resultType;
            return LinearResultType.Unknown;
        }

        /// <summary>
        /// Converts a reaction identifier to the linear result type of the bars' node results.
        /// </summary>
        private LinearResultType ConvertBarNodeTypeResultsSdxToResBuilder(int id)
        {
            switch ((SdxData.EPhysical)id)
            {
                case SdxData.EPhysical.I_EVT_REACTION_FX:
                case SdxData.EPhysical.I_EVT_REACTION_FY:
                case SdxData.EPhysical.I_EVT_REACTION_FZ:
                case SdxData.EPhysical.I_EVT_REACTION_MX:
                case SdxData.EPhysical.I_EVT_REACTION_MY:
                case SdxData.EPhysical.I_EVT_REACTION_MZ:
                    return SdxData.PhysicalTooLinearResult[(SdxData.EPhysical)id];
                default:
                    return LinearResultType.Unknown;
            }
        }

        /// <summary>
        /// Converts an envelope reaction identifier (bottom or top) to the linear result type of the bars' node
        /// results (none is the enum's default, I_NoLinearResult).
        /// </summary>
        private LinearResultType ConvertBarNodeTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            return ConvertBarNodeTypeResultsSdxToResBuilder((int)SdxData.GetResultFromIdEnvelope(id));
        }

        /// <summary>
        /// Converts a reaction identifier to the surface result type of the surfaces' node results.
        /// </summary>
        private SurfaceResultType ConvertSurfNodeTypeResultsSdxToResBuilder(int id)
        {
            if (ConvertBarNodeTypeResultsSdxToResBuilder(id) == LinearResultType.Unknown)
                return SurfaceResultType.Unknown;
            SurfaceResultType resultType;
            return SdxData.PhysicalToSurfaceResult.TryGetValue((SdxData.EPhysical)id, out resultType) ? resultType : SurfaceResultType.Unknown;
        }

        /// <summary>
        /// Converts an envelope reaction identifier (bottom or top) to the surface result type of the surfaces'
        /// node results (none is the enum's default, I_NoSurfaceResult).
        /// </summary>
        private SurfaceResultType ConvertSurfNodeTypeResultsEnvelopeSdxToResBuilder(int id)
        {
            return ConvertSurfNodeTypeResultsSdxToResBuilder((int)SdxData.GetResultFromIdEnvelope(id));
        }

        #endregion
    }
}
