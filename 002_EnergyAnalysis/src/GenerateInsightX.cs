/*
 * Submits the active Revit model for an annual energy simulation and opens the resulting dashboard
 * in a browser. sendToInsightX follows a fixed sequence: make sure a user is signed in, stop in
 * conceptual-mass mode when there are no mass elements, let the user keep, create or rebuild the
 * energy analysis model, show the first-run wizard and the location dialog, then export gbXML and
 * call InsightClient.Simulate. The dashboard path from the JSON reply is stored through
 * RevitApiHelper together with the run type, user id and model title. When all three stored values
 * already match, the export is skipped and the stored dashboard is offered instead. Cancelling a
 * dialog before submission ends the command with Result.Failed.
 */
using Autodesk.Revit;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.UI;
using EnergyAnalysis.Helpers;
using EnergyAnalysis.Dialogs;
using ProjectLocation = EnergyAnalysis.Dialogs.ProjectLocation;
using System;
using System.Net.Http;
using System.IO;
using System.Xml;
using System.Threading.Tasks;
using System.Web.Script.Serialization;
using System.Diagnostics;

namespace EnergyAnalysis
{
    public class GenerateInsightX
    {
        /// <summary>
        /// Created in sendToInsightX only after every dialog has passed. It shares m_log, and its
        /// Simulate call returns the JSON reply text.
        /// </summary>
        private InsightClient m_insightClient;
        /// <summary>
        /// Id of the signed-in user, read on each run. It is compared with the id stored by the
        /// last submission to decide whether to submit again.
        /// </summary>
        private string m_currentJalranixGuid;
        /// <summary>
        /// Assigned before the try block so that the generic catch can write the exception message
        /// and stack trace to it.
        /// </summary>
        private LogCommentToJournal m_log;

        /// <summary>
        /// A single shared serializer that parses the JSON text returned by Simulate.
        /// </summary>
        public static JavaScriptSerializer JsonConvert { get; } = new JavaScriptSerializer();

        /// <summary>
        /// Shows a task dialog without the application title prefix. The details text becomes the
        /// main content only when it is non-empty, so callers pass null to show just the
        /// instruction.
        /// </summary>
        private void displayError(string title, string errorMsg, string msgDetails)
        {
            var taskDialog = new TaskDialog(title)
            {
                MainInstruction = errorMsg,
                TitleAutoPrefix = false,
            };

            if (!string.IsNullOrEmpty(msgDetails))
            {
                taskDialog.MainContent = msgDetails;
            }

            taskDialog.Show();
        }

        public Result sendToInsightX(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;
            if (doc is null) return Result.Failed;

            // Shows the login UI when no user is signed in, because the user id and access token
            // are read later in the method.
            bool ADPLogin = AdWebServicesBase.GetInstance().IsLoggedIn();
            if (ADPLogin.Equals(false))
            {
                AdWebServicesBaseUI.GetInstance().Login();
            }

            //  Check if Massing exist.            
            AnalysisMode AEMan = Autodesk.Revit.DB.Analysis.EnergyDataSettings.GetFromDocument(doc).AnalysisType;      
            // Mass elements are required only in conceptual-mass analysis mode. With zero elements
            // in OST_Mass, the command shows a cancellation dialog and returns Result.Failed.
            if (AEMan == Autodesk.Revit.DB.Analysis.AnalysisMode.ConceptualMasses)
            {
                FilteredElementCollector filteredElems = new FilteredElementCollector(doc);
                filteredElems.WherePasses(new ElementCategoryFilter(BuiltInCategory.OST_Mass));
                if (filteredElems.GetElementCount() <= 0)
                {
                    var taskDialog = new TaskDialog(Properties.Resources.StringAnalysisCancelled);
                    taskDialog.Id = "TaskDialog_SystemsAnalysis_MissingMassElement"; 
                    taskDialog.MainInstruction = Properties.Resources.StringNoMassingElement;                    
                    taskDialog.FooterText = string.Format("<a href=\"#\">{0}</a>", Properties.Resources.StringMissingEAMHelpTxt);
                    taskDialog.TitleAutoPrefix = false;
                    taskDialog.Show();
                    return Result.Failed;
                }
            }            

            //  Check if EAM exist            
            bool createModel = false;
            // Returns null when the document has no main energy analysis model, and that decides
            // which of the two prompts follows.
            var eam = Autodesk.Revit.DB.Analysis.EnergyAnalysisDetailModel.GetMainEnergyAnalysisDetailModel(doc);
            bool hasEam = eam != null;
            if (hasEam == false)
            {
                string TaskDialogId = "TaskDialog_SystemsAnalysis_RequireEAM";
                var taskDialog = new TaskDialog(Properties.Resources.StringMissingEAMTitle);
                // The fixed Id identifies this dialog to Revit, which lets EnableDoNotShowAgain
                // remember the user's choice for it.
                taskDialog.Id = TaskDialogId;
                taskDialog.TitleAutoPrefix = false;
                taskDialog.MainInstruction = Properties.Resources.StringMissingEAMMainInstruction;
                taskDialog.CommonButtons = TaskDialogCommonButtons.Cancel;
                taskDialog.FooterText = string.Format("<a href=\"#\">{0}</a>", Properties.Resources.StringMissingEAMHelpTxt);
                taskDialog.EnableDoNotShowAgain(TaskDialogId, true, Properties.Resources.StringMissingEAMChkBoxTxt);
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Properties.Resources.StringMissingEAMOptionTxt);

                // Cancel stops the command. The command link requests a new model, which is
                // created below.
                TaskDialogResult tdResult = taskDialog.Show();
                if (tdResult == TaskDialogResult.Cancel)
                {
                    return Result.Failed;
                }
                else if (tdResult == TaskDialogResult.CommandLink1)
                {
                    createModel = true;
                }
            }
            else
            {
                string TaskDialogId = "TaskDialog_SystemsAnalysis_ExistingEAM";
                var taskDialog = new TaskDialog(Properties.Resources.StringExistingEAMTitle);
                taskDialog.Id = TaskDialogId;
                taskDialog.MainInstruction = Properties.Resources.StringExistingEAMMainInstruction;
                taskDialog.FooterText = string.Format("<a href=\"#\">{0}</a>", Properties.Resources.StringExistingEAMHelpTxt);
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Properties.Resources.StringInsightUseExistingEAM, Properties.Resources.StringInsightUseExistingEAMSupportingText);
                taskDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, Properties.Resources.StringInsightUpdateExistingEAM, Properties.Resources.StringInsightUpdateExistingEAMSupportingText);
                taskDialog.CommonButtons = TaskDialogCommonButtons.Cancel;
                taskDialog.TitleAutoPrefix = false;

                // CommandLink1 keeps the existing model and CommandLink2 rebuilds it. Cancel stops
                // the command.
                TaskDialogResult tdResult = taskDialog.Show();
                if (tdResult == TaskDialogResult.Cancel)
                {
                    return Result.Failed;
                }
                else if (tdResult == TaskDialogResult.CommandLink1)
                {
                    createModel = false;
                }
                else if (tdResult == TaskDialogResult.CommandLink2)
                {
                    createModel = true;
                }
            }

            if (createModel)
            {
                // Creating the model changes the document, so Revit requires an open transaction.
                // The model is built from building elements, and a commit that does not reach
                // Committed ends the command with Result.Failed.
                Transaction trans = new Transaction(doc, "Create Energy Analysis Model");
                trans.Start();

                var detailModelOptions = new EnergyAnalysisDetailModelOptions();
                detailModelOptions.EnergyModelType = Autodesk.Revit.DB.Analysis.EnergyModelType.BuildingElement;
                var energyModel = EnergyAnalysisDetailModel.Create(doc, detailModelOptions);
                if (trans.Commit() != TransactionStatus.Committed)
                {
                    return Result.Failed;
                }
                // After the model is created, the user confirms whether to continue. Cancel here
                // stops before any export and leaves the committed model in the document.
                string TaskDialogId = "TaskDialog_CompleteEAM";
                var taskDialog = new TaskDialog(Properties.Resources.StringCompleteEAMTitle);
                taskDialog.Id = TaskDialogId;
                taskDialog.TitleAutoPrefix = false;
                taskDialog.MainInstruction = Properties.Resources.StringCompleteEAMText;
                taskDialog.CommonButtons = TaskDialogCommonButtons.Cancel | TaskDialogCommonButtons.Ok;
                taskDialog.DefaultButton = TaskDialogResult.Ok;
                taskDialog.FooterText = string.Format("<a href=\"#\">{0}</a>", Properties.Resources.StringCompleteEAMHelpTxt);
                taskDialog.EnableDoNotShowAgain(TaskDialogId, true, Properties.Resources.StringCompleteEAMChkBoxTxt);                

                TaskDialogResult tdResult = taskDialog.Show();
                if (tdResult == TaskDialogResult.Cancel)
                {
                    return Result.Failed;
                }
            }

            // Show first experience dialog if user is using this add-in for the first time
            if (Properties.Settings.Default.FirstExperience)
            {
                var wizard = new InsightFirstExperienceDialog(doc);
                bool? result = wizard.ShowDialog();
                // ShowDialog returns bool?, and only an explicit false stops the command, so a
                // null result lets it continue.
                if (result == false)
                {
                    return Result.Failed;
                }
            }

            // Shown on every run that gets this far. A false result stops the command before
            // anything is exported.
            ProjectLocation ProjLocation = new ProjectLocation(doc);            
            bool? location_result = ProjLocation.ShowDialog();
            if (location_result == false)
            {
                return Result.Failed;
            }

            this.m_log = new LogCommentToJournal(uiApp);
            this.m_insightClient = new InsightClient(m_log);
            // Read after the login step above, so it reflects the user who is signed in now.
            this.m_currentJalranixGuid = AdWebServicesBase.GetInstance().GetUserId();
            string revitModelName = doc.Title;
            try
            {
                RevitApiHelper helper = new RevitApiHelper(uiApp);

                // An expired token is refreshed first, so the access token passed to Simulate is
                // current.
                if (AdWebServicesBase.GetInstance().IsTokenExpired())
                {
                    AdWebServicesBase.GetInstance().RefreshToken(true);
                }
                string oauthToken = AdWebServicesBase.GetInstance().GetOAuth2AccessToken();

                // The run type is fixed to Annual, and its integer value is what
                // GetLatestRunTypeSubmitted is compared against.
                Constants.InsightRunType runType = Constants.InsightRunType.Annual;
                // A new submission happens when any of the stored run type, user id or model title
                // differs from the current value. For example, renaming the document gives a new
                // title, so the model is exported and submitted again even for the same user.
                if (!helper.GetLatestRunTypeSubmitted().Equals((int)runType) || 
                    !this.m_currentJalranixGuid.Equals(helper.GetResultJalranixGuid()) || 
                    !revitModelName.Equals(helper.GetResultModelName()))
                {
                    string gbxmlPath = "";
                    // ExportGbxml writes the gbXML file and returns its path through the ref
                    // argument, which Simulate then reads.
                    XmlDocument pathRuleDoc = helper.ExportGbxml(uiApp, "Exporting GBXML", 
                        revitModelName, ref gbxmlPath);
                    // Simulate runs on the thread pool while the Revit thread blocks until it
                    // ends. Because the continuation runs on the pool, it does not need the
                    // blocked calling thread, and GetResult rethrows any failure unwrapped into
                    // the catch blocks below.
                    Task<string> insightJson = Task.Run(async () =>
                    {
                        string s = await this.m_insightClient.Simulate(gbxmlPath, runType, oauthToken);
                        return s;
                    });
                    insightJson.GetAwaiter().GetResult();

                    // The reply text is parsed into a dynamic object, and a dashboardPath entry
                    // marks a successful submission.
                    dynamic item = JsonConvert.Deserialize<dynamic>(insightJson.Result);
                    if (item != null)
                    {
                        string dashboardPath = item["dashboardPath"];
                        if (dashboardPath != null)
                        {
                            // Recording the run type, dashboard path, user id and model title here
                            // lets the next call with the same user and title skip the export and
                            // offer this dashboard.
                            helper.StoreResultPath(uiApp, runType, dashboardPath,
                                this.m_currentJalranixGuid, revitModelName);

                            var winDialog = new TaskDialog(Properties.Resources.StringGenerateInsights);
                            winDialog.MainContent = Properties.Resources.StringInsightSuccessfulSubmission;
                            winDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Properties.Resources.StringInsightViewStatusButtonText);
                            winDialog.CommonButtons = TaskDialogCommonButtons.Close;
                            winDialog.DefaultButton = Autodesk.Revit.UI.TaskDialogResult.Close;
                            winDialog.TitleAutoPrefix = false;
                            TaskDialogResult winResult = winDialog.Show();

                            if (((int)TaskDialogResult.CommandLink1 == (int)winResult))
                            {
                                string InsightURL = Config.instance.InsightXUrl;
                                // The dashboard path is appended to the base URL as is, with no
                                // separator added. The combined URL goes through AuthorizeUrl.Get
                                // with the SSO URL before the default browser opens it.
                                string DashURL = InsightURL + dashboardPath;
                                string redirectingUrl = AuthorizeUrl.Get(DashURL, Config.instance.SSOUrl);
                                Process.Start(redirectingUrl);
                            }
                        }
                    }
                    else
                    {
                        if (item.errorMessage != null)
                        {
                            m_log.LogException("InsightX Server Error Message: " + item.errorMessage);
                        }

                        // The failure dialog offers only Close. Nothing is stored on this path, so
                        // the next call submits again.
                        var winDialog = new TaskDialog(Properties.Resources.StringInsightFailedRetryTitle);
                        winDialog.MainInstruction = Properties.Resources.StringInsightFailedSubmission;
                        winDialog.MainContent = Properties.Resources.StringInsightFailedRetryText;
                        winDialog.CommonButtons = TaskDialogCommonButtons.Close;
                        winDialog.TitleAutoPrefix = false;
                        winDialog.Show();
                    }
                }
                else if (helper.GetLatestRunTypeSubmitted().Equals((int)runType)
                    && this.m_currentJalranixGuid.Equals(helper.GetResultJalranixGuid()))
                {
                    // Reached only when the stored run type, user id and title all matched, so the
                    // stored dashboard path is offered instead of a new run.
                    string dashPath = helper.GetResultPath();

                    //Following code opens existing results along with the prompt.
                    var winDialog = new TaskDialog(Properties.Resources.StringGenerateInsights);
                    winDialog.MainContent = Properties.Resources.StringInsightExistingRun;
                    winDialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, Properties.Resources.StringInsightViewStatusButtonText);
                    winDialog.CommonButtons = TaskDialogCommonButtons.Close;
                    winDialog.DefaultButton = Autodesk.Revit.UI.TaskDialogResult.Close;
                    winDialog.TitleAutoPrefix = false;
                    TaskDialogResult winResult = winDialog.Show();

                    if (((int)TaskDialogResult.CommandLink1 == (int)winResult))
                    {
                        string InsightURL = Config.instance.InsightXUrl;
                        string DashURL = InsightURL + dashPath;
                        string redirectingUrl = AuthorizeUrl.Get(DashURL, Config.instance.SSOUrl);
                        Process.Start(redirectingUrl);
                    }
                }
            }
            catch (Autodesk.Revit.Exceptions.ArgumentException argEx)
            {
                displayError(Properties.Resources.StringAnalysisCancelled, argEx.Message, null);
                return Result.Failed;
            }
            catch (Exception ex)
            {
                // Any other failure, including one rethrown from Simulate, is logged with its
                // stack trace and reported with the retry dialog.
                m_log.LogException(ex.Message);
                m_log.LogException(ex.StackTrace);
                var winDialog = new TaskDialog(Properties.Resources.StringInsightFailedRetryTitle);
                winDialog.MainInstruction = Properties.Resources.StringInsightFailedSubmission;
                winDialog.MainContent = Properties.Resources.StringInsightFailedRetryText;
                winDialog.CommonButtons = TaskDialogCommonButtons.Close;
                winDialog.TitleAutoPrefix = false;
                winDialog.Show();
            }

            // The generic catch falls through to here, so it also returns Succeeded. Only the
            // argument-exception path and the earlier cancellations return Failed.
            return Result.Succeeded;
        }
    }
}
