/*
 * Handles a Revit command that opens the active 3D view in FormIt. Execute locates the FormIt
 * executable, checks its version, asks whether to send all visible or only selected elements,
 * exports the view to an AXM file in the temp folder and starts FormIt with that file. For a
 * selected-only export, unselected elements are hidden inside a transaction group that is rolled
 * back after the export, so the model is left as it was. Each started FormIt process gets a
 * CommunicationWebSocket stored per document, which the closing, rename and view-orientation
 * handlers reach through the static m_docCommunication map.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Threading;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Events;
using Autodesk.Revit.Attributes;
using Microsoft.Win32;
using System.Runtime.CompilerServices;
using RFAToAXMDotNetWrapper;
using Autodesk.Revit.UI.Selection;
using System.Collections.ObjectModel;
using System.Linq;
using Newtonsoft.Json;
using Autodesk.Revit.ApplicationServices;
using ATFWrapper;
using System.Collections.Concurrent;
using FormItConversionAnalytics;
using RFAToAXMAddon.Properties;

namespace LaunchFormIt
{
    [Transaction(TransactionMode.Manual)]
    public class LaunchFormItCommand
    {
        /// <summary>
        /// Choice from the launch dialog: every element visible in the active view, or only the
        /// selection plus its dependents.
        /// </summary>
        private enum ImportOption
        {
            AllVisible,
            SelectedOnly
        }

        /// <summary>
        /// When true, FindFormItExecutable returns a fixed local build path instead of reading the
        /// registry.
        /// </summary>
        private static bool useFormitDev = false;

        /// <summary>
        /// Returns FormIt.exe inside the InstallPath registry value, or an empty string when that
        /// value is empty; Execute checks the result with File.Exists.
        /// </summary>
        private static string FindFormItExecutable()
        {
            if (useFormitDev)
            {
                return "D:\\Development\\Repos\\FormIt360\\formItDesktopQt\\Win64_2019\\Debug\\FormIt.exe";
            }
            else
            {
                // Registry.GetValue returns the supplied default, an empty string here, when the
                // key exists but the value does not.
                string installPath = (string)Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Autodesk\\FormIt 360", "InstallPath", "");
                if (installPath != "")
                {
                    return installPath + "\\FormIt.exe";
                }
                return "";
            }
        }

        /// <summary>
        /// Each empty argument leaves that section of the dialog unset; arguments must not be null
        /// because their Length is read. TitleAutoPrefix is off so the title shows exactly as
        /// given.
        /// </summary>
        public static void ShowTaskDialog(string title, string instructions, string content, string footer)
        {
            TaskDialog dialog = new TaskDialog(title);
            dialog.TitleAutoPrefix = false;
            if(instructions.Length>0)
            {
                dialog.MainInstruction = instructions; // instruction messages are not restricted to web font
            }
            if (content.Length > 0)
            {
                dialog.MainContent = content; // instruction messages are not restricted to web font
            }
            if (footer.Length > 0)
            {
                dialog.FooterText = footer;
            }
            dialog.Show();
        }

        /// <summary>
        /// Shows the two-choice dialog; option is written only for the two command links, so Cancel
        /// or closing the dialog returns Cancelled and leaves option unchanged.
        /// </summary>
        private static Result GetImportOptionFromDialog(ref ImportOption option)
        {
            TaskDialog dialog = new TaskDialog(StringResources.LaunchFormItDlgTitle);
            dialog.Id = "TaskDialog_3DSketch";
            dialog.TitleAutoPrefix = false;
            dialog.MainInstruction = StringResources.LaunchFormItDlgInstruction;
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink1, StringResources.LaunchFormItDlgCmdLink1Main, StringResources.LaunchFormItDlgCmdLink1Support);
            dialog.AddCommandLink(TaskDialogCommandLinkId.CommandLink2, StringResources.LaunchFormItDlgCmdLink2Main, StringResources.LaunchFormItDlgCmdLink2Support);
            dialog.CommonButtons = TaskDialogCommonButtons.Cancel;
            dialog.FooterText = "<a href=\"#\">" + StringResources.LaunchFormItDlgFooter + "</a>";

            TaskDialogResult result = dialog.Show();

            if (result == TaskDialogResult.CommandLink1)
            {
                option = ImportOption.AllVisible;
            }
            else if (result == TaskDialogResult.CommandLink2)
            {
                option = ImportOption.SelectedOnly;
            }
            else
            {
                return Result.Cancelled;
            }
            return Result.Succeeded;
        }

        /// <summary>
        /// Exports the active view to ATFX in the temp folder, converts it, then writes
        /// RevitExport.axm there with the view's level names and elevations. Returns false as soon
        /// as a step fails; axmPath is non-empty only once conversion has succeeded and the
        /// generator is reached.
        /// </summary>
        private static bool ExportToAXM(UIDocument docUI, out string axmPath)
        {
            // Selects ATFX export; when false, the view goes out as SAT and the export file
            // extension changes with it.
            bool useATFX = true;
            bool success = true;

            // Path constants
            string tempFolder = Path.GetTempPath();
            // File names are fixed, so every launch reuses the same names in the temp folder.
            string nextBIMToolExportFilename = useATFX ? "RevitExport.atfx" : "RevitExport.sat";
            string nextBIMResultsFilename = "RevitExport.axm";

            axmPath = "";

            // Gather the list of levels so that we can write that also into the oja data.
            FilteredElementCollector collector = new FilteredElementCollector(docUI.Document, docUI.ActiveView.Id);
            // The collector is scoped to the active view, so only levels present in that view are
            // passed on, as name and elevation pairs.
            ICollection<Element> levels = collector.OfClass(typeof(Level)).ToElements();
            List<KeyValuePair<string, double>> levelInfo = new List<KeyValuePair<string, double>>();
            foreach (Level level in levels)
            {
                levelInfo.Add(new KeyValuePair<string, double>(level.Name, level.Elevation));
            }

            // exports the active view as a canonical solid based ATFX
            if (useATFX)
            {
                // ATFX
                ATFXMLExportOptions exportOptionsATFX = new ATFXMLExportOptions();
                exportOptionsATFX.ViewId = docUI.ActiveView.Id;
                // Export writes the file into tempFolder under the given name; a false result
                // skips both conversion and generation.
                success = docUI.Document.Export(tempFolder, nextBIMToolExportFilename, exportOptionsATFX);
            }
            else
            {
                // SAT SOLID based
                Collection<ElementId> viewIds = new Collection<ElementId>();
                viewIds.Add(docUI.ActiveView.Id);
                success = docUI.Document.Export(tempFolder, nextBIMToolExportFilename, viewIds, new SATExportOptions());
            }

            // export the ATF X to AXM
            if (success)
            {
                // Passed by ref, starting at UInt64.MaxValue; the converter may overwrite it, and
                // the resulting value is handed to Generate.
                UInt64 axmPostfixID = UInt64.MaxValue;
                string xmlPath = Path.Combine(tempFolder, nextBIMToolExportFilename);
                success = AXMConverter.ConvertXML2AXM(xmlPath, ref axmPostfixID);
                if (success)
                {
                    // fill in some additional attributes from the project itself, then create the oja
                    AXMGenerator axmGenerator = new AXMGenerator();

                    // Generate receives axmPath by ref and may change it; the path it leaves is
                    // the one FormIt is launched with.
                    axmPath = Path.Combine(tempFolder, nextBIMResultsFilename);

                    success = axmGenerator.Generate(axmPostfixID, ref axmPath, null, null, levelInfo);
                }
            }
            return success;
        }

        /// <summary>
        /// Maps the Revit UI language to FormIt's three-letter code and returns it as the -a
        /// option; languages without a case, US English included, give ENU. Example: German yields
        /// -a DEU.
        /// </summary>
        private static string GetFormItLanguageOption(Document document)
        {
            string languageOption = "ENU"; // the default
            switch (document.Application.Language) // FormIt only supports specific languages, if Revit is using another language we force to english
            {
                case LanguageType.English_GB:
                    languageOption = "ENG";
                    break;
                case LanguageType.German:
                    languageOption = "DEU";
                    break;
                case LanguageType.Spanish:
                    languageOption = "ESP";
                    break;
                case LanguageType.French:
                    languageOption = "FRA";
                    break;
                case LanguageType.Italian:
                    languageOption = "ITA";
                    break;
                case LanguageType.Chinese_Simplified:
                    languageOption = "CHS";
                    break;
                case LanguageType.Chinese_Traditional:
                    languageOption = "CHT";
                    break;
                case LanguageType.Japanese:
                    languageOption = "JPN";
                    break;
                case LanguageType.Korean:
                    languageOption = "KOR";
                    break;
                case LanguageType.Russian:
                    languageOption = "RUS";
                    break;
                case LanguageType.Czech:
                    languageOption = "CSY";
                    break;
                case LanguageType.Polish:
                    languageOption = "PLK";
                    break;
                case LanguageType.Brazilian_Portuguese:
                    languageOption = "PTB";
                    break;
            }

            return "-a " + languageOption;
        }

        /// <summary>
        /// Handler for the bound command. Cancel is set when FormIt is not found, is too old, the
        /// dialog is cancelled or the export fails; otherwise FormIt is started and a connection is
        /// stored for the document.
        /// </summary>
        public static void Execute(Object sender, ExecutedEventArgs e)
        {
            UIApplication application = sender as UIApplication;
            UIDocument docUI = application.ActiveUIDocument;

            string pathToFormIt = FindFormItExecutable();
            if (File.Exists(pathToFormIt))
            {
                FileVersionInfo versionInfo = FileVersionInfo.GetVersionInfo(pathToFormIt);
                // Major version 21 or higher is required at all; 22 or higher also receives the
                // language option ahead of the other arguments.
                bool isSupportSketchVersion = (versionInfo.FileMajorPart >= 21);
                bool isSupporFormItDocumentLaunch = (versionInfo.FileMajorPart >= 22);
                if (!isSupportSketchVersion)
                {
                    // Reports that the installed version is too old, with a download link in the
                    // footer, and cancels before any dialog or export.
                    ShowTaskDialog(StringResources.LaunchFormItMsgVersionTitle, StringResources.LaunchFormItMsgVersionInstruction, StringResources.LaunchFormItMsgVersionContent, "<a href=\"https://formit.autodesk.com/page/download\">" + StringResources.LaunchFormItMsgInstallFooter+"</a>");
                    e.Cancel = true;
                    return;
                }

                // ask the user if only ever the selected elements or the whole scene should be exported
                ImportOption importOption = ImportOption.AllVisible;
                // Any result other than Succeeded cancels before anything is exported or launched.
                if (GetImportOptionFromDialog(ref importOption) != Result.Succeeded)
                {
                    e.Cancel = true;
                    return;
                }

                int processID = 0;
                // Empty for version 21, so no -a option is added.
                string languageOption = isSupporFormItDocumentLaunch ? GetFormItLanguageOption(docUI.Document) : "";

                bool bExportSelection = (docUI.Selection.GetElementIds().Count > 0);
                if (importOption == ImportOption.SelectedOnly && !bExportSelection) // we have no elements then just launch form IT
                {
                    // will report a warning on FormIt side
                    string commandLine = "-v";
                    if(isSupporFormItDocumentLaunch)
                    {
                        commandLine = languageOption + " " + commandLine;
                    }
                    // FormIt starts with -v alone (or, for example, -a DEU -v); nothing is
                    // exported in this case.
                    processID = System.Diagnostics.Process.Start(pathToFormIt, commandLine).Id;
                }
                else
                {
                    bool success = false;
                    string axmPath;
                    if (importOption == ImportOption.SelectedOnly)
                    {
                        // temporary toggle visibility
                        using (TransactionGroup transGroup = new TransactionGroup(docUI.Document))
                        {
                            transGroup.Start("Hide non selected for export to FormIt"); // toggling visibility must be done in a transaction

                            // use a transaction to hide unselected stuff and still be able to work on it afterwards
                            using (Transaction trans = new Transaction(docUI.Document))
                            {
                                trans.Start("Hide non selected for export to FormIt"); // toggling visibility must be done in a transaction

                                // Collect all element ids in the active view
                                FilteredElementCollector collectorAllElements = new FilteredElementCollector(docUI.Document, docUI.ActiveView.Id);
                                // Every id in the active view, checked below to decide what to
                                // hide.
                                ICollection<ElementId> allElementIds = collectorAllElements.ToElementIds();

                                // traverse all elements to extend the selection include all child elements
                                var selectionIds = new HashSet<ElementId>(docUI.Selection.GetElementIds());
                                var otherIds = new List<ElementId>();
                                foreach (var id in selectionIds) {
                                    var element = docUI.Document.GetElement(id);
                                    if(element is Level == false) {
                                        otherIds.AddRange(element.GetDependentElements(null));
                                    }
                                }
                                selectionIds.UnionWith(otherIds);

                                // find the ids of the elements that need to be hidden, those that are not selected
                                ICollection<ElementId> toBeHidden = new List<ElementId>();
                                foreach (ElementId eId in allElementIds)
                                {
                                    Element element = docUI.Document.GetElement(eId);
                                    // Only elements outside the expanded selection that the view
                                    // allows to be hidden are hidden; the rest stay visible and
                                    // are exported.
                                    if (!selectionIds.Contains(eId) && element.CanBeHidden(docUI.ActiveView))
                                    {
                                        toBeHidden.Add(eId);
                                    }
                                }

                                // With nothing to hide, the transaction is left uncommitted and is
                                // discarded when disposed.
                                if (toBeHidden.Count > 0)
                                {
                                    docUI.ActiveView.HideElements(toBeHidden);
                                    trans.Commit();
                                }
                            }
                            // Exports while the hidden state is in effect; the group rollback
                            // right after undoes the hiding.
                            success = ExportToAXM(docUI, out axmPath);
                            transGroup.RollBack();
                        }
                    }
                    else
                    {
                        // All-visible mode exports the view as it is, without any transaction.
                        success = ExportToAXM(docUI, out axmPath);
                    }

                    if (success)
                    {
                        // An export path is passed quoted after -v so spaces survive; version 22
                        // or higher gets the language first, giving for example -a DEU -v followed
                        // by the quoted path.
                        string formitCommand = (axmPath == "") ? "-v" : "-v \"" + axmPath + "\"";
                        if(isSupporFormItDocumentLaunch)
                        {
                            formitCommand = languageOption + " " + formitCommand;
                        }
                        processID = System.Diagnostics.Process.Start(pathToFormIt, formitCommand).Id;
                    }
                    else
                    {
                        // report an error when we were not able to export the scene
                        ShowTaskDialog(StringResources.LaunchFormItMsgExportErrorTitle, StringResources.LaunchFormItMsgExportErrorInstruction, StringResources.LaunchFormItMsgExportErrorContent, "");
                        e.Cancel = true;
                        return;
                    }
                }

                // processID stays 0 unless one of the Process.Start calls above ran.
                if (!e.Cancel && processID != 0)
                {
                    // create a communication interface between Revit and this FormIt instance
                    CommunicationWebSocket comm = new CommunicationWebSocket(docUI, Dispatcher.CurrentDispatcher);
                    // Start receives the process id of the FormIt instance just launched.
                    comm.Start(processID);

                    // store communication to later stop all of them when the plugin shuts down
                    List<CommunicationWebSocket> commList;
                    // Several FormIt sessions for one document share a list, so closing that
                    // document stops all of them.
                    if (!m_docCommunication.TryGetValue(docUI.Document, out commList))
                    {
                        commList = new List<CommunicationWebSocket>();
                        m_docCommunication.Add(docUI.Document, commList);
                    }
                    commList.Add(comm);
                }
            }
            else
            {
                // report that FormIt could not be found
                ShowTaskDialog(StringResources.LaunchFormItMsgInstallTitle, StringResources.LaunchFormItMsgInstallInstruction, StringResources.LaunchFormItMsgInstallContent, "<a href=\"https://formit.autodesk.com/page/download\">" + StringResources.LaunchFormItMsgInstallFooter + "</a>");
                e.Cancel = true;
                return;
            }

            e.Cancel = false;
        }

        /// <summary>
        /// Enables the command only with an active document that has no open transaction
        /// (IsModifiable false) and an active 3D view.
        /// </summary>
        public static void CanExecute(Object sender, CanExecuteEventArgs e)
        {
            UIApplication application = sender as UIApplication;
            if (application == null)
            {
                e.CanExecute = false;
                return;
            }

            UIDocument doc = application.ActiveUIDocument;
            if (doc != null)
            {
                if (!doc.Document.IsModifiable && doc.ActiveView.ViewType == ViewType.ThreeD)
                    e.CanExecute = true;
                else
                    e.CanExecute = false;
            }
            else
            {
                e.CanExecute = false;
            }
        }

        /// <summary>
        /// Binds Execute and CanExecute to the Revit command found under this id, so invoking that
        /// command runs this class's handlers.
        /// </summary>
        public static void BindCommand(UIControlledApplication application)
        {
            // Event handlers
            RevitCommandId commandId = RevitCommandId.LookupCommandId("ID_LAUNCH_FORMIT");
            AddInCommandBinding fi360 = application.CreateAddInCommandBinding(commandId);
            fi360.Executed += Execute;
            fi360.CanExecute += CanExecute;
        }

        /// <summary>
        /// Stops every connection opened for the closing document, then drops its entry; Remove on
        /// a document with no entry does nothing.
        /// </summary>
        public static void OnDocumentClosing(Document doc)
        {
            List<CommunicationWebSocket> commList;
            if (m_docCommunication.TryGetValue(doc, out commList))
            {
                foreach( CommunicationWebSocket comm in commList )
                {
                    comm.Stop();
                }
            }
            m_docCommunication.Remove(doc);
        }

        /// <summary>
        /// Forwards the new title to each connection of that document; documents without
        /// connections are ignored.
        /// </summary>
        public static void OnDocumentNameChanged(Document doc)
        {
            List<CommunicationWebSocket> commList;
            if (m_docCommunication.TryGetValue(doc, out commList))
            {
                foreach (CommunicationWebSocket comm in commList)
                {
                    comm.OnDocumentNameChanged(doc.Title);
                }
            }
        }

        /// <summary>
        /// Sends the given orientation to every FormIt connection of the document; documents
        /// without connections are ignored.
        /// </summary>
        public static void UpdateViewOrientation3D(UIDocument docUI, ViewOrientation3D v3d)
        {
            List<CommunicationWebSocket> commList;
            if (m_docCommunication.TryGetValue(docUI.Document, out commList))
            {
                foreach (CommunicationWebSocket comm in commList)
                {
                    comm.UpdateViewOrientation3D(v3d);
                }
            }
        }

        /// <summary>
        /// Document to its open FormIt connections; filled by Execute and cleared per document in
        /// OnDocumentClosing.
        /// </summary>
        private static Dictionary<Document, List<CommunicationWebSocket>> m_docCommunication = new Dictionary<Document, List<CommunicationWebSocket>>();
    }
}
