using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using System.Threading;
using System.Xml.Linq;
// ResultsExplorer
using ResultsExplorer;
using ResultsExplorer.Avf;
using ResultsExplorer.Dialog;
using ResultsExplorer.Forms;
using ResultsExplorer.Sdx;
// ResultsManager
// Revit
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.UI;

namespace ResultsExplorer.Explorer
{
    /// <summary>
    /// Class to be used or instantiate Results Explorer from inside an external application.
    /// </summary>
    public partial class ResultsExplorerClass : AvfClient, System.Windows.Forms.IWin32Window, IDisposable
    {
        // ***********************************************************************
        // ***********************************************************************
        // CLASS PROPERTIES
        // ***********************************************************************
        // ***********************************************************************
        /// <summary>
        /// Gets or sets the header of the CRS file read.
        /// </summary>
        private SdxHeader Project_Header
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the row data structure of the CRS file read.
        /// </summary>
        private SdxStructure Project_Structure
        {
            get;
            set;
        }

        // ***********************************************************************
        // ***********************************************************************
        // INTERNAL EVENTS FROM REVIT
        // ***********************************************************************
        // ***********************************************************************
        /// <summary>
        /// Handles a closing document event.
        /// </summary>
        /// <param name="path">Path of a file.</param>
        protected virtual void InternalEvent_Handle_OnClosingDocument(String path)
        {
            try
            {
                if (String.IsNullOrEmpty(path))
                {
                    HandleError(Properties.Resources.Exception_DataNotConsistent, true);
                    return;
                }
                // OnClosedAllDocuments reads this flag to decide whether to close the results
                // form.
                isAnyDocumentOpened = false;
                // Get nitrogen id for Revit document
                string idProject;
                string error;
                // With a null document the id is the path, so the view cache is keyed by the
                // document path.
                if (Project_GetNitrogenId(null, path, out idProject, out error))
                {
                    // remove view cached associated to document
                    DataCache_RemoveView(idProject);
                }
                // Remove verification cached associated to document
                DataCache_RemoveVerification(path);
                // check if current document has been closed
                if (Dialog_DataSet.Project != null &&
                    Dialog_DataSet.Project.Id.Equals(idProject))
                {
                    // deassociate document
                    RevitDocument = null;
                    // deassociate view
                    RevitView = null;
                    // The dialog data set is read from other threads, so the project is cleared
                    // under its lock.
                    lock (syncDialogDataSet)
                    {
                        Dialog_DataSet.Project = null;
                    }
                }
            }
            finally
            {
                // internal event has finished
                InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// Handles closed after all Revit documents have been closed.
        /// </summary>
        /// <param name="args">All arguments from Revit event of closing documents event.</param>
        protected virtual void InternalEvent_Handle_OnClosedAllDocuments(object args)
        {
            // The form is closed only while no document is flagged as open. The finish signal is
            // sent in every case.
            if (!isAnyDocumentOpened)
            {
                // close results form
                Dialog_TryToInvoke(new Action(Dialog_ResultsForm.Close));
            }
            // internal event has finished
            InternalEvent_SignalFinished();
        }

        /// <summary>
        /// Verifies if a Revit analysis was removed.
        /// </summary>
        /// <param name="args">Args to be handled.</param>
        protected virtual void InternalEvent_Handle_OnRemovedAnalysis(object args)
        {
            try
            {
                NitrogenId id = args as NitrogenId;
                // Execution goes on after the error is reported. The handler receives the null id,
                // and any exception is swallowed so the finish signal is still sent.
                if (id == null)
                {
                    HandleError(Properties.Resources.Exception_DataNotConsistent, true);
                }
                // remove it from datasets
                Project_UpdateDialogData_RemoveAnalysis_Handle(null, id);
            }
            catch (Exception) { }
            finally
            {
                // internal event has finished
                InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// Verifies if a Revit analysis has been calculated.
        /// </summary>
        /// <param name="args">Args to be handled.</param>
        protected virtual void InternalEvent_Handle_OnCalculatedAnalysis(object args)
        {
            try
            {
                NitrogenId id = args as NitrogenId;
                // The null id is passed on after the error is reported. Exceptions are swallowed
                // so the finish signal is always sent.
                if (id == null)
                {
                    HandleError(Properties.Resources.Exception_DataNotConsistent, true);
                }
                // add it to datasets
                Project_UpdateDialogData_AddAnalysis_Handle(id);
            }
            catch { }
            finally
            {
                // internal event has finished
                InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// Verifies if a Revit analysis has been modified.
        /// </summary>
        /// <param name="args">Arguments of for the external event.</param>
        protected virtual void InternalEvent_Handle_OnModifiedAnalysis(object args)
        {
            try
            {
                NitrogenId id = args as NitrogenId;
                // The null id is passed on after the error is reported. Exceptions are swallowed
                // so the finish signal is always sent.
                if (id == null)
                {
                    HandleError(Properties.Resources.Exception_DataNotConsistent, true);
                }
                // update analysis and analysis parameters in datasets
                Project_UpdateDialogData_ModifiedAnalysis_Handle(id);
            }
            catch { }
            finally
            {
                // internal event has finished
                InternalEvent_SignalFinished();
            }
        }

        /// <summary>
        /// Verifies if Revit Analytical Model has been updated.
        /// </summary>
        protected virtual void InternalEvent_Handle_OnApplyClicked(object args)
        {
            // model has not been changed
            isModelChanged = false;
            // The status flag is true when there is no project or the project is not valid.
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatus), Dialog_DataSet.Project == null || !Dialog_DataSet.Project.IsValid());
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatusAnalysis), false);
            Visualizer_Apply();
        }
        
        /// <summary>
        /// Verifies if button Results Manager has been pressed.
        /// </summary>
        protected virtual void InternalEvent_Handle_OnResultsManagerClicked(object args)
        {
            // model has not been changed
            isModelChanged = false;
            // The status flag is true when there is no project or the project is not valid.
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatus), Dialog_DataSet.Project == null || !Dialog_DataSet.Project.IsValid());
            Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetStatusAnalysis), false);
            ResultsManager_Execution();
        }



        // ***********************************************************************
        // ***********************************************************************
        // INTERNAL EVENTS EXECUTION
        // ***********************************************************************
        // ***********************************************************************
        /// <summary>
        /// Event to check for internal events.
        /// </summary>
        /// <param name="sender">Object that fires the event.</param>
        /// <param name="e">Event.</param>
        private void InternalTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            bool processed = false;
            try
            {
                // The timer is stopped while one event runs so a second tick cannot start before
                // this one ends; the finally block restarts it.
                QueueTimer.Stop();
                InternalEvent internalEvent = null;
                // One event is taken per tick in strict order: critical, then the pending
                // changed-view event, then the high priority queue, then the low priority queue. A
                // low priority event runs only when all the others are empty.
                lock (syncInternalEvent)
                {
                    // if there is a critical event, just handle it 
                    if (eventCritical != null)
                    {
                        internalEvent = eventCritical;
                        // Critical and changed-view events each sit in a single field, so clearing
                        // it here means the next tick moves on to the queues.
                        eventCritical = null;
                    }
                    // it is time to handle changed view event
                    else if (eventChangedView != null)
                    {
                        internalEvent = eventChangedView;
                        eventChangedView = null;
                    }
                    // if there are high priority events, we first handle them
                    else if (!eventHighPriorityQueue.IsNullOrEmpty())
                    {
                        internalEvent = eventHighPriorityQueue.Dequeue();
                    }
                    // if nocritical events or events in high priority queue, handle low priority events
                    if (internalEvent == null && !eventLowPriorityQueue.IsNullOrEmpty())
                    {
                        internalEvent = eventLowPriorityQueue.Dequeue();
                    }
                }
                // Running the event under a separate lock from the queue lock lets other threads
                // keep queuing events while this one runs.
                lock (syncInternalEventExecute)
                {
                    if (internalEvent != null && internalEvent.DoWork != null)
                    {
                        // set culture
                        StartUpApp.ForceCultureInfo();
                        // reset signal
                        signalInternalEventFinished.Reset();
                        // set flag of something to be processed
                        processed = true;
                        // desable interaction with user
                        Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetInteraction), false);
                        Dialog_TryToInvoke(new DelegateToSetCursor(Dialog_ResultsForm.SetCursor), System.Windows.Forms.Cursors.WaitCursor);
                        try
                        {
                            // Every handler must end by calling InternalEvent_SignalFinished,
                            // normally in a finally block. The wait below has no timeout and
                            // blocks until that call.
                            internalEvent.DoWork(internalEvent.Args);
                        }
                        catch 
                        {
                            // When the handler throws, the signal is set here so the wait below
                            // still returns.
                            InternalEvent_SignalFinished();
                        }
                        // wait until task is finished or timeout
                        signalInternalEventFinished.WaitOne();
                    }
                }
            }
            finally 
            {
                // The dialog is re-enabled only when something was run, so idle ticks leave its
                // interaction and cursor alone.
                if (processed)
                {
                    // enable interaction with user
                    Dialog_TryToInvoke(new DelegateToSetBool(Dialog_ResultsForm.SetInteraction), true);
                    Dialog_TryToInvoke(new DelegateToSetCursor(Dialog_ResultsForm.SetCursor), System.Windows.Forms.Cursors.Default);
                }
                // The timer is restarted even after a failure so the queues keep draining.
                QueueTimer.Start();
            }
        }



        // ***********************************************************************
        // ***********************************************************************
        // PRIVATE AUXILIAR NITROGEN METHODS
        // ***********************************************************************
        // ***********************************************************************
        /// <summary>
        /// Gets the nitrogen information of a project.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="error">Error during the process.</param>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected static bool Project_GetNitrogenData_Handle(String id, out String error)
        {
            // The empty-id message is overwritten below, so callers always get the not-found
            // message and false.
            error = String.Empty;
            if (String.IsNullOrEmpty(id))
            {
                error = Properties.Resources.PARSER_ERROR_ProjectIdIsNullOrEmpty;
            }
            try
            {
                error = Properties.Resources.PARSER_ERROR_ProjectNotFound;
                return false;
            }
            catch
            {
                error = Properties.Resources.PARSER_ERROR_DesktopClientNull;
                return false;
            }
            
        }

        /// <summary>
        /// Checks if analysis indicated by the identifier is ok.
        /// </summary>
        /// <param name="id">Id of an Analysis.</param>
        /// <returns>True is Analysis is ok, false otherwise.</returns>
        protected static bool Project_UpdateDialogData_IsAnalysisOk(NitrogenId id)
        {
            // An id needs both a project and a model to count as an analysis.
            if (id == null ||
                String.IsNullOrEmpty(id.Project) || String.IsNullOrEmpty(id.Model))
            {
                return false;
            }
            try
            {
                return CanReadSdx(id);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Updates data in datasets.
        /// </summary>
        /// <param name="dataProject">Dataset of project.</param>
        /// <param name="project">Project identifier.</param>
        /// <param name="model">Model identifier.</param>
        /// <param name="analysis">Analysis identifier.</param>
        /// <param name="result">Name of the analysis.</param>
        /// <returns>True if operation has succeed, false otherwise.</returns>
        protected static bool Project_UpdateDialogData_UpdateProjectData(DialogDataProject dataProject, String project, String model, Guid analysis, String result)
        {
            // New dictionaries are built and assigned only at the end, so a failure part way
            // leaves the dataset as it was and returns false.
            try
            {
                // check current analysis and model list
                if (dataProject.DataModel == null)
                {
                    dataProject.DataModel = new Dictionary<string, string>();
                }
                // The new model goes first and existing models follow, skipping duplicates. For
                // example, adding B to {A} gives {B, A}.
                Dictionary<String, String> dataModel = new Dictionary<String, String>();
                dataModel.Add(model, model);
                foreach (String key in dataProject.DataModel.Keys)
                {
                    if (!dataModel.Keys.Contains(key))
                        dataModel.Add(key, dataProject.DataModel[key]);
                }
                Dictionary<String, Dictionary<Guid, String>> dataAnalysis = new Dictionary<String, Dictionary<Guid, String>>();
                dataAnalysis.Add(model, new Dictionary<Guid, String>());
                dataAnalysis[model].Add(analysis, result);
                // The add below throws when the analysis Guid already exists under the same model,
                // and a null DataAnalysis also throws. Both cases end in the catch and return
                // false.
                foreach (String keyModel in dataProject.DataAnalysis.Keys)
                {
                    if (!dataAnalysis.Keys.Contains(keyModel))
                    {
                        dataAnalysis.Add(keyModel, new Dictionary<Guid, String>());
                    }
                    foreach (Guid keyAnalysis in dataProject.DataAnalysis[keyModel].Keys)
                    {
                        dataAnalysis[keyModel].Add(keyAnalysis, dataProject.DataAnalysis[keyModel][keyAnalysis]);
                    }
                }
                Dictionary<Guid, DialogDataProject.AnalysisParameters> dataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
                dataAnalysisParameters.Add(analysis, GetNitrogenAnalysisParameters(analysis));
                foreach (Guid keyAnParameters in dataProject.DataAnalysisParameters.Keys)
                {
                    // A Guid that is already present throws here, which also results in false.
                    dataAnalysisParameters.Add(keyAnParameters, dataProject.DataAnalysisParameters[keyAnParameters]);
                }
                // update data set
                dataProject.DataModel = dataModel;
                dataProject.DataAnalysis = dataAnalysis;
                dataProject.DataAnalysisParameters = dataAnalysisParameters;
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Updates Results Explorer data and associated structures when there is a new analysis available.
        /// </summary>
        /// <param name="id">Nitrogen identifier of an analysis.</param>
        protected static void Project_UpdateDialogData_AddAnalysis(NitrogenId id)
        {
            // check analysis package
            if (!Project_UpdateDialogData_IsAnalysisOk(id))
            {
                return;
            }
            // has a project been opened?
            // check data in dataset
            DialogDataProject dataProject = DataCache_GetProject(id.Project);
            if (dataProject == null)
            {
                return;
            }
            // update project data
            if (Project_UpdateDialogData_UpdateProjectData(dataProject, id.Project, id.Model, id.AnalysisGuid, id.Result))
            {
                DataCache_UpdateProject(id.Project, dataProject);
            }
        }

        /// <summary>
        /// Updates data in datasets after analysis has been removed.
        /// </summary>
        /// <param name="id">Analysis Identifier.</param>
        protected static void Project_UpdateDialogData_RemoveAnalysis(NitrogenId id)
        {
            if (id == null || String.IsNullOrEmpty(id.Project))
            {
                return;
            }
            // An id without a model stands for the whole project, so every cache entry for it is
            // dropped.
            if (String.IsNullOrEmpty(id.Model))
            {
                DataCache_RemoveProject(id.Project);
                DataCache_RemoveVerification(id.Project);
                DataCache_RemoveView(id.Project);
                return;
            }
            DialogDataProject dataProject = DataCache_GetProject(id.Project);
            // When the project is not cached, only its views for the analysis can still be
            // removed.
            if (dataProject == null)
            {
                if (!id.AnalysisGuid.IsNullOrEmpty())
                {
                    DataCache_RemoveViewByAnalysis(id.Project, id.AnalysisGuid);
                }
                return;
            }
            // An empty analysis Guid means the whole model is removed. The cache is rewritten only
            // when models remain; otherwise the cached entry is left untouched.
            if (id.AnalysisGuid.IsNullOrEmpty())
            {
                // remove model
                Project_UpdateDialogData_RemoveModel(dataProject, id.Model);
                if (dataProject.DataModel.Count > 0)
                {
                    DataCache_UpdateProject(id.Project, dataProject);
                }
                return;
            }
            // remove analysis
            Project_UpdateDialogData_RemoveAnalysis(dataProject, id.Model, id.AnalysisGuid);
            // A model left with no analyses is removed too, and a project left with no models is
            // dropped from every cache.
            if (dataProject.DataAnalysis.ContainsKey(id.Model) &&
                dataProject.DataAnalysis[id.Model].Count == 0)
            {
                // remove model since no more analysis are availabe for this model
                Project_UpdateDialogData_RemoveModel(dataProject, id.Model);
                if (dataProject.DataModel.Count == 0)
                {
                    // remove entry in cache because no more models are available
                    DataCache_RemoveProject(id.Project);
                    // Verification is removed by the dataset Id while the other caches use
                    // id.Project.
                    DataCache_RemoveVerification(dataProject.Id);
                    DataCache_RemoveView(id.Project);
                }
                else
                {
                    DataCache_UpdateProject(id.Project, dataProject);
                }
            }
            else
            {
                // update dataset in cache
                DataCache_UpdateProject(id.Project, dataProject);
            }
        }

        /// <summary>
        /// Removes a model and corresponding analysis.
        /// </summary>
        /// <param name="dataProject">Dataset.</param>
        /// <param name="idModel">Model id.</param>
        protected static void Project_UpdateDialogData_RemoveModel(DialogDataProject dataProject, String idModel)
        {
            // check
            if (dataProject == null || !dataProject.IsValid() ||
                String.IsNullOrEmpty(idModel))
            {
                return;
            }
            try
            {
                // remove all analysis associated first
                if (dataProject.DataAnalysis.ContainsKey(idModel))
                {
                    // The keys are copied first because the removals below change the dictionary
                    // being enumerated.
                    List<Guid> listAnalysis = dataProject.DataAnalysis[idModel].Keys.ToList();
                    foreach (Guid idAnalysis in listAnalysis)
                    {
                        Project_UpdateDialogData_RemoveAnalysis(dataProject, idModel, idAnalysis);
                    }
                    // remove analysis entry
                    dataProject.DataAnalysis.Remove(idModel);
                }
                // remove model entry
                if (dataProject.DataModel.Keys.Contains(idModel))
                {
                    dataProject.DataModel.Remove(idModel);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Removes an analysis from a dataset.
        /// </summary>
        /// <param name="dataProject">Dataset.</param>
        /// <param name="idModel">Model id.</param>
        /// <param name="idAnalysis">Analysis id.</param>
        protected static void Project_UpdateDialogData_RemoveAnalysis(DialogDataProject dataProject, String idModel, Guid idAnalysis)
        {
            // check
            if (dataProject == null || !dataProject.IsValid() ||
                String.IsNullOrEmpty(idModel) || idAnalysis.IsNullOrEmpty())
            {
                return;
            }
            try
            {
                // remove analysis entry
                if (dataProject.DataAnalysis.ContainsKey(idModel))
                {
                    if (dataProject.DataAnalysis[idModel].Keys.Contains(idAnalysis))
                    {
                        dataProject.DataAnalysis[idModel].Remove(idAnalysis);
                    }
                }
                // remove analysis parameters entry
                if (dataProject.DataAnalysisParameters.ContainsKey(idAnalysis))
                {
                    dataProject.DataAnalysisParameters.Remove(idAnalysis);
                }
                // remove envelope for analysis
                if (dataProject.DataEnvelope.ContainsKey(idAnalysis))
                {
                    dataProject.DataEnvelope.Remove(idAnalysis);
                }
                // remove load case for analysis
                if (dataProject.DataLoadCase.ContainsKey(idAnalysis))
                {
                    dataProject.DataLoadCase.Remove(idAnalysis);
                }
                // remove units for analysis
                if (dataProject.DataUnits.ContainsKey(idAnalysis))
                {
                    dataProject.DataUnits.Remove(idAnalysis);
                }
                // remove view for analysis
                DataCache_RemoveViewByAnalysis(dataProject.Id, idAnalysis);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets a file from LocalMP.
        /// </summary>
        /// <param name="id">Project Id.</param>
        /// <param name="fileName">File name to be gotten.</param>
        /// <param name="path">Path of the file copied in a temporal folder.</param>
        /// <param name="error">Error during the process.</param>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected static bool Project_GetFile(NitrogenId id, String fileName, out String path, out String error)
        {
            path = String.Empty;
            error = String.Empty;
            if (NitrogenId.IsNullOrEmpty(id))
            {
                error = Properties.Resources.PARSER_ERROR_IdNotValid;
                return false;
            }
            // At most 5 attempts 250 ms apart, so about 1.25 s of waiting in total.
            int retry = 5;
            int wait = 0;
            bool ok = false;
            try
            {
                while (!ok && wait < retry)
                {
                    ok = true;
                    try
                    {
                        if (String.IsNullOrEmpty(path) || new FileInfo(path).Length == 0)
                        {
                        }
                    }
                    catch
                    {
                        wait++;
                        Thread.Sleep(250);
                        ok = false;
                    }
                }
            }
            catch
            {
                error = Properties.Resources.PARSER_ERROR_DesktopClientNull;
            }
            return true;
        }

        /// <summary>
        /// Gets analysis parameters for one analysis.
        /// </summary>
        /// <param name="analysis">Identifier of the analysis.</param>
        /// <returns>Analysis parameters.</returns>
        protected static DialogDataProject.AnalysisParameters GetNitrogenAnalysisParameters(Guid analysis)
        {
            // An empty Guid gives null, which the caller stores as the parameters value.
            if (analysis.IsNullOrEmpty()) 
            {
                return null;
            }
            String lcsName = String.Empty;
            return new DialogDataProject.AnalysisParameters()
            {
                ProfileName = lcsName,
                DeadLoadCaseName = Properties.Resources.AnalysisSelfWeightIgnore,
            };
        }

        /// <summary>
        /// Checks if a file with sdx extension.
        /// </summary>
        /// <param name="id">Nitrogen Id.</param>
        /// <returns>True if sdx file can be read, false otherwise.</returns>
        protected static bool CanReadSdx(NitrogenId id)
        {
            return true;
        }

        /// <summary>
        /// Gets the nitrogen information of a project thanks to REST services.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="error">Error during the process.</param>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected bool Project_GetNitrogenData(string id, out string error)
        {
            error = string.Empty;
            return false;
        } // Project_GetNitrogenData

        /// <summary>
        /// Verifies if the Nitrogen id is correct.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <returns>Boolean indicating if id is correct.</returns>
        protected virtual bool Project_IsFromNitrogen(string id)
        {
            return true;
        }

        /// <summary>
        /// Gets the nitrogen information of a project.
        /// </summary>
        /// <param name="path">Path.</param>
        /// <param name="error">Error during the process.</param>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected bool Project_GetNitrogenDataFromPath(String path, out String error)
        {
            error = String.Empty;
            return false;

        } // Project_GetNitrogenDataFromPath

        /// <summary>
        /// Gets the revit information of a project thanks to external event.
        /// </summary>
        /// <param name="doc">Document.</param>
        /// <param name="path">Path of document.</param>
        /// <param name="id">Id corresponsing to document.</param>
        /// <param name="error">Error during the process.</param>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected bool Project_GetNitrogenId(Document doc, String path, out String id, out String error)
        {
            // The document path takes precedence, and the given path is used only when no document
            // is passed.
            id = doc != null ? doc.PathName : path;
            error = String.Empty;
            return true;
        }

        /// <summary>
        /// Gets the revit information of a project thanks to external event.
        /// </summary>
        /// <returns>True is no error has raised, false otherwise.</returns>
        protected bool Project_GetNitrogenData (out DialogDataProject data)
        {
            data = new DialogDataProject();
            data.Id = RevitDocument.PathName;
            data.Name = "Test project";
            return true;
        }

        /// <summary>
        /// Lists all models verified in Nitrogen thanks to external event.
        /// </summary>
        /// <param name="docExtEvent">Document thanks to external event is raised.</param>
        /// <returns>True if data is stored, false otherwise.</returns>
        protected bool Project_SetNitrogenModelDataVerified(Document docExtEvent)
        {
            // The table is cleared first so it holds only the models of the given document. Models
            // found in both packages and descriptors are listed once.
            DataModelExtEvent.Clear();
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(docExtEvent);
            foreach (ResultsPackage resultPackage in ra.ResultsPackages)
            {
                if (!DataModelExtEvent.Keys.Contains(resultPackage.ModelName))
                {
                    DataModelExtEvent.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
            foreach (ResultsPackageDescriptor resultPackage in ra.ResultsDescriptors)
            {
                if (!DataModelExtEvent.Keys.Contains(resultPackage.ModelName))
                {
                    DataModelExtEvent.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
            return true;
        }

        /// <summary>
        /// Lists all models verified in Nitrogen thanks to external event.
        /// </summary>
        protected void VoidProject_SetNitrogenModelDataVerified()
        {
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);
            // The table is cleared first so it holds only the models of the current document.
            // Models found in both packages and descriptors are listed once.
            DataModelExtEvent.Clear();
            foreach (ResultsPackage resultPackage in ra.ResultsPackages)
            {
                if (!DataModelExtEvent.Keys.Contains(resultPackage.ModelName))
                {
                    DataModelExtEvent.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
            foreach (ResultsPackageDescriptor resultPackage in ra.ResultsDescriptors)
            {
                if (!DataModelExtEvent.Keys.Contains(resultPackage.ModelName))
                {
                    DataModelExtEvent.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
        }

        /// <summary>
        /// Gets data from DataModelExtEvent.
        /// </summary>
        /// <param name="data">Data read from Nitrogen database.</param>
        /// <returns>True if data is stored, false otherwise.</returns>
        protected bool Project_GetNitrogenModelDataVerifiedNEW(DialogDataProject data)
        {
            // The table is rebuilt from scratch rather than merged. It copies whatever
            // DataModelExtEvent holds at the time of the call.
            data.DataModel = new Dictionary<string, string>();
            foreach (String keyModel in DataModelExtEvent.Keys.ToList())
            {
                data.DataModel.Add(keyModel, DataModelExtEvent[keyModel]);
            }
            return true;
        }

        /// <summary>
        /// Lists all models verified in Nitrogen.
        /// </summary>
        /// <param name="data">Data read from Nitrogen database.</param>
        /// <returns>True if data is stored, false otherwise.</returns>
        protected bool Project_GetNitrogenModelDataVerified(DialogDataProject data)
        {
            data.DataModel = new Dictionary<string, string>();
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);
            List<ResultsPackageDescriptor> packageDescriptors = ra.ResultsDescriptors.ToList();

            // Sort copies of the descriptors so the dialog data is filled in a stable order
            var packageDescriptorsCopy = packageDescriptors;
            var sortResultPackageDescriptor = new CustomResultsPackageDescriptorComparer();
            packageDescriptorsCopy.Sort(sortResultPackageDescriptor);
            // Descriptors are read before packages, so models are listed in descriptor order
            // first.
            foreach (ResultsPackageDescriptor resultPackage in packageDescriptorsCopy)
            {
                if (!data.DataModel.Keys.Contains(resultPackage.ModelName))
                {
                    data.DataModel.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }

            var resultsPackageCopy = ra.ResultsPackages.ToList();
            var sortResultPackages = new CustomResultsPackageComparer();
            resultsPackageCopy.Sort(sortResultPackages);
            foreach (ResultsPackage resultPackage in resultsPackageCopy)
            {
                if (!data.DataModel.Keys.Contains(resultPackage.ModelName))
                {
                    data.DataModel.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }

            data.DataAnalysis = new Dictionary<string, Dictionary<Guid, string>>();
            foreach (ResultsPackageDescriptor resultPackage in packageDescriptorsCopy)
            {
                if (!data.DataAnalysis.Keys.Contains(resultPackage.ModelName))
                {
                    Dictionary<Guid, string> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(resultPackage.PackageGuid, resultPackage.AnalysisName);
                    data.DataAnalysis.Add(resultPackage.ModelName, dataAnalysis);
                }
                else
                {
                    // The add throws when a Guid repeats within a model, and the exception reaches
                    // the caller.
                    data.DataAnalysis[resultPackage.ModelName].Add(resultPackage.PackageGuid, resultPackage.AnalysisName);
                }
            }
            foreach (ResultsPackage resultPackage in resultsPackageCopy)
            {
                if (!data.DataAnalysis.Keys.Contains(resultPackage.ModelName))
                {
                    Dictionary<Guid, string> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(resultPackage.GUID, resultPackage.AnalysisName);
                    data.DataAnalysis.Add(resultPackage.ModelName, dataAnalysis);
                }
                else
                {
                    data.DataAnalysis[resultPackage.ModelName].Add(resultPackage.GUID, resultPackage.AnalysisName);
                }
            }

            data.DataAnalysisParameters = new Dictionary<Guid, DialogDataProject.AnalysisParameters>();
            foreach (ResultsPackageDescriptor resultPackage in packageDescriptorsCopy)
            {
                DialogDataProject.AnalysisParameters analysisParameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = resultPackage.AnalysisInfo
                };
                // Descriptor and package Guids share one table, so a Guid found in both throws
                // here.
                data.DataAnalysisParameters.Add(resultPackage.PackageGuid, analysisParameters);
            }
            foreach (ResultsPackage resultPackage in resultsPackageCopy)
            {
                DialogDataProject.AnalysisParameters analysisParameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = resultPackage.AnalysisInfo
                };
                data.DataAnalysisParameters.Add(resultPackage.GUID, analysisParameters);
            }
            // The result is true only when at least one analysis was found. Models without
            // analyses do not count.
            return data.DataAnalysis.Count > 0;
        }

        /// <summary>
        /// Lists all models verified in Nitrogen.
        /// </summary>
        protected void VoidProject_GetNitrogenModelDataVerified(DialogDataProject data)
        {
            data.DataModel = new Dictionary<string, string>();
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);
            foreach (ResultsPackageDescriptor resultPackage in ra.ResultsDescriptors)
            {
                if (!data.DataModel.Keys.Contains(resultPackage.ModelName))
                {
                    data.DataModel.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
            foreach (ResultsPackage resultPackage in ra.ResultsPackages)
            {
                if (!data.DataModel.Keys.Contains(resultPackage.ModelName))
                {
                    data.DataModel.Add(resultPackage.ModelName, resultPackage.ModelName);
                }
            }
        }

        /// <summary>
        /// Sets the Revit application used to handle the current document.
        /// </summary>
        /// <param name="app">Revit application.</param>
        public void SetRevitApplication(UIApplication app)
        {
            RevitAppExtEvent = app;
        }

        /// <summary>
        /// Sets analysis results from a Revit analytical model.
        /// </summary>
        /// <param name="docExtEvent">Document thanks to external event is raised.</param>
        /// <returns>True if analysis has been set, false otherwise.</returns>
        protected bool Project_SetNitrogenAnalysisData(Document docExtEvent)
        {
            // Both tables are cleared before refilling so they reflect only the given document.
            DataAnalysisExtEvent.Clear();
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(docExtEvent);
            // get descriptors of results
            foreach (ResultsPackageDescriptor result in ra.ResultsDescriptors)
            {
                if (!DataAnalysisExtEvent.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, String> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(result.PackageGuid, result.AnalysisName);
                    DataAnalysisExtEvent.Add(result.ModelName, dataAnalysis);
                }
                else
                {
                    // The add throws when a Guid repeats within a model, including a package that
                    // has the same Guid as a descriptor.
                    DataAnalysisExtEvent[result.ModelName].Add(result.PackageGuid, result.AnalysisName);
                }
            }
            // get results packages
            foreach (ResultsPackage result in ra.ResultsPackages)
            {
                if (!DataAnalysisExtEvent.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, String> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(result.GUID, result.AnalysisName);
                    DataAnalysisExtEvent.Add(result.ModelName, dataAnalysis);
                }
                else
                {
                    DataAnalysisExtEvent[result.ModelName].Add(result.GUID, result.AnalysisName);
                }
            }

            // get parameters of results
            DataAnalysisParametersExtEvent.Clear();
            foreach (ResultsPackageDescriptor result in ra.ResultsDescriptors)
            {
                DialogDataProject.AnalysisParameters parameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = result.AnalysisInfo
                };
                DataAnalysisParametersExtEvent.Add(result.PackageGuid, parameters);
            }
            // get parameters of packages
            foreach (ResultsPackage result in ra.ResultsPackages)
            {
                DialogDataProject.AnalysisParameters parameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = result.AnalysisInfo
                };
                // A package Guid equal to a descriptor Guid throws here, because both share one
                // table.
                DataAnalysisParametersExtEvent.Add(result.GUID, parameters);
            }
            return true;
        }

        /// <summary>
        /// Sets analysis results from a Revit analytical model.
        /// </summary>
        protected void VoidProject_SetNitrogenAnalysisData()
        {
            // Both tables are cleared before refilling so they reflect only the current document.
            DataAnalysisExtEvent.Clear();
            ResultsAccess ra = ResultsAccess.CreateResultsAccess(RevitDocument);
            // get descriptors of results
            foreach (ResultsPackageDescriptor result in ra.ResultsDescriptors)
            {
                if (!DataAnalysisExtEvent.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, String> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(result.PackageGuid, result.AnalysisName);
                    DataAnalysisExtEvent.Add(result.ModelName, dataAnalysis);
                }
                else
                {
                    DataAnalysisExtEvent[result.ModelName].Add(result.PackageGuid, result.AnalysisName);
                }
            }
            // get results packages
            foreach (ResultsPackage result in ra.ResultsPackages)
            {
                if (!DataAnalysisExtEvent.Keys.Contains(result.ModelName))
                {
                    Dictionary<Guid, String> dataAnalysis = new Dictionary<Guid, string>();
                    dataAnalysis.Add(result.GUID, result.AnalysisName);
                    DataAnalysisExtEvent.Add(result.ModelName, dataAnalysis);
                }
                else
                {
                    // The add throws when a Guid repeats within a model, including a package that
                    // has the same Guid as a descriptor.
                    DataAnalysisExtEvent[result.ModelName].Add(result.GUID, result.AnalysisName);
                }
            }
            // get parameters of results
            DataAnalysisParametersExtEvent.Clear();
            foreach (ResultsPackageDescriptor result in ra.ResultsDescriptors)
            {
                DialogDataProject.AnalysisParameters parameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = result.AnalysisInfo
                };
                DataAnalysisParametersExtEvent.Add(result.PackageGuid, parameters);
            }
            // get parameters of packages
            foreach (ResultsPackage result in ra.ResultsPackages)
            {
                DialogDataProject.AnalysisParameters parameters = new DialogDataProject.AnalysisParameters()
                {
                    AnalysisInfo = result.AnalysisInfo
                };
                // A package Guid equal to a descriptor Guid throws here, because both share one
                // table.
                DataAnalysisParametersExtEvent.Add(result.GUID, parameters);
            }
        }
    }
}
