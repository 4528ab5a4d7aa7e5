/*
 * Runs playlist items from an external player against the Dynamo model hosted in Revit, then
 * reports what happened. ExecutePlayerItem first handles clear and save requests directly. For
 * other requests it either raises the start/restart event or builds journal data and runs a
 * DynamoRevit command. It moves each item's status from a request value to a completed value.
 * ComputePlayerItemExecutionResult relies on that completed status, so it must be called after
 * ExecutePlayerItem; it reads the current workspace to build the result code and the input-node
 * JSON. DynamoModelDocument remembers which Revit document the model last ran against, and
 * CanSchedulePlayerItem and SkipRevitInteractionEvent gate new work on the scheduler and model
 * state.
 */
using Autodesk.Revit.UI;
using Dynamo.Applications;
using Dynamo.Applications.Player;
using System;
using System.Security.Cryptography;

using Dynamo.Models;
using Dynamo.Graph.Workspaces;
using Dynamo.Utilities;
using System.Windows;
using System.Windows.Controls;
using Dynamo.Graph.Nodes;
using Dynamo.UI.Commands;
using CoreNodeModels.Input;
using Autodesk.Revit.DB.Events;
using Autodesk.Revit.Exceptions;
using Autodesk.Revit.DB;
using RevitServices.Persistence;
using RevitServices.Elements;
using System.Linq;

using Newtonsoft.Json;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.IO.Pipes;
using Dynamo.PackageManager;
using Dynamo.ViewModels;
using CoreNodeModels;
using Dynamo.Configuration;
using Dynamo.Interfaces;
using Dynamo.Wpf;
using Dynamo;
using Dynamo.Nodes;
using Autodesk.Revit.UI.Events;

namespace DynamoPlayerForRevit
{
    /// <summary>
    /// Its only own state is the remembered document and the start/restart event; the Dynamo model
    /// itself is reached through the static DynamoRevit members.
    /// </summary>
    internal class PlayerHostRevitDynamo
    {
        /// <summary>
        /// The startup object is cast with "as", so a null or non-Document argument leaves
        /// DynamoModelDocument null and logs an error. The host is still built, and
        /// DocumentContextRequiresModelRestart then reports true until a run stores a document.
        /// </summary>
        public PlayerHostRevitDynamo(DynamoStartOrRestartEvent dynamoStartOrRestartEvent, object startupDoc)
        {
            DynamoStartOrRestartEvent = dynamoStartOrRestartEvent;
            DynamoModelDocument = (startupDoc != null) ? (startupDoc as Autodesk.Revit.DB.Document) : null;
            if (DynamoModelDocument == null)
            {
                Logger.reportError("missing document on startup PlayerHost");
            }
        }

        /// <summary>
        /// Raising this event does not run the item: in the branches that raise it,
        /// ExecutePlayerItem returns without calling ExecuteScript.
        /// </summary>
        private DynamoStartOrRestartEvent DynamoStartOrRestartEvent { get; set; }
        /// <summary>
        /// Set to the active document just before each DynamoRevit command is issued, and cleared
        /// by ExecuteScript and by OnRevitDocumentClosing; a null value always makes
        /// DocumentContextRequiresModelRestart return true.
        /// </summary>
        private Autodesk.Revit.DB.Document DynamoModelDocument { get; set; }

        /// <summary>
        /// Clear and save requests are served before checkEnvironment is looked at, so they never
        /// wait for Dynamo to start. Every other request goes either straight to ExecuteScript or
        /// through the model-state switch below.
        /// </summary>
        public void ExecutePlayerItem(PlayerItemDescriptor item, UIApplication revitUIApp, bool checkEnvironment)
        {
            if (ExecutePlayerItemFast(item))
            {
                return;
            }

            if (checkEnvironment == false) //system is ready to run without any restrictions
            {
                ExecuteScript(item, revitUIApp);
                return;
            }

            // Example: in StartedUIless with a remembered document A while document B is active,
            // the event is raised and the script is not run in this call.
            switch (DynamoRevit.ModelState)
            {
                case DynamoRevit.RevitDynamoModelState.StartedUIless:

                    //there are two cases when we want to restart Dynamo:
                    //1) document context has changed
                    //2) open editor command
                    if (DocumentContextRequiresModelRestart(revitUIApp) || (item.Status == PlayerItemDescriptor.ProcessingStatus.OpenEditor))
                    {
                        DynamoStartOrRestartEvent.Raise();
                    }
                    else
                    {
                        ExecuteScript(item, revitUIApp);
                    }
                    break;

                // With no model yet there is nothing to run against, so only the start event is
                // raised.
                case DynamoRevit.RevitDynamoModelState.NotStarted:
                    DynamoStartOrRestartEvent.Raise();
                    break;

                // With the UI model running, the script runs even if the document changed.
                // ExecuteScript adds the shutdown flag to the journal data in that case.
                case DynamoRevit.RevitDynamoModelState.StartedUI:
                    ExecuteScript(item, revitUIApp);
                    break;

                default:
                    Logger.reportError("unknown dynamo model state");
                    break;
            }
        }

        /// <summary>
        /// Returns true only when it fully handled the item, which tells ExecutePlayerItem to stop.
        /// The status it sets (CommandCleared or CommandSaved) is what
        /// ComputePlayerItemExecutionResult maps to "cleanok" or to ProcessingResult.
        /// </summary>
        private bool ExecutePlayerItemFast(PlayerItemDescriptor item)
        {
            //we want to process some commands quickly without waiting for Dynamo to start-up

            if (item.Status == PlayerItemDescriptor.ProcessingStatus.CommandToClear)
            {
                // Only an offscreen model is wiped. In any other state nothing is cleared, but the
                // item is still marked CommandCleared.
                if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.StartedUIless)
                {
                    //fast path: if we already have a Dynamo model offscreen we'll have that one wiped out
                    DynamoRevit.RevitDynamoModel.ClearCurrentWorkspace();
                }

                item.Status = PlayerItemDescriptor.ProcessingStatus.CommandCleared;
                return true;
            }

            if (item.Status == PlayerItemDescriptor.ProcessingStatus.CommandToSave)
            {
                // ProcessingResult starts as "saveok" and is overwritten only if SaveScript fails.
                // With saveOnDisk set to true, the out string is never filled.
                item.Status = PlayerItemDescriptor.ProcessingStatus.CommandSaved;

                item.ProcessingResult = "saveok";
                string tmp = "";
                if(!SaveScript(item.Path, true, out tmp))
                {
                    item.ProcessingResult = "savefailed";
                }
                return true;
            }

            return false;
        }

        /// <summary>
        /// Serializes the live workspace and copies its Nodes, Inputs and Bindings into the .dyn
        /// file at path, keeping the file's other top-level properties. It then either overwrites
        /// the file or returns the merged JSON. Any exception, including an unreadable file or a
        /// null model, makes it return false with resultGraph still null.
        /// </summary>
        private static bool SaveScript(string path, bool saveOnDisk, out string resultGraph)
        {
            bool opResult = true;
            resultGraph = null;
            try
            {
                var settings = new JsonSerializerSettings
                {
                    Error = (sender, args) =>
                    {
                        // Marking each error handled makes the serializer skip the failing member
                        // and log it to the console instead of aborting the whole workspace.
                        args.ErrorContext.Handled = true;
                        Console.WriteLine(args.ErrorContext.Error);
                    },
                    ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                    TypeNameHandling = TypeNameHandling.Auto,
                    Formatting = Formatting.Indented,
                    Culture = System.Globalization.CultureInfo.InvariantCulture,
                    Converters = new List<JsonConverter>
                        {
                            new ConnectorConverter(null),
                            new Dynamo.Graph.Workspaces.WorkspaceWriteConverter(null),
                            new DummyNodeWriteConverter(),
                            new TypedParameterConverter()
                        },
                    ReferenceResolverProvider = () => new IdReferenceResolver()
                };

                string workspaceContent = JsonConvert.SerializeObject(DynamoRevit.RevitDynamoModel.CurrentWorkspace, settings);
                // The live serializer writes "$type" keys, while the saved .dyn uses
                // "ConcreteType", so the keys are renamed before the sections are copied.
                workspaceContent = ReplaceTypeDeclarations(workspaceContent);
                JObject ws = JObject.Parse(workspaceContent);

                var nodes = ws.GetValue("Nodes");
                var inputs = ws.GetValue("Inputs");
                var bindings = ws.GetValue("Bindings");

                // Load the selected script file content and modify the computed model
                var text = File.ReadAllText(path);
                JObject script = JObject.Parse(text);

                // JObject.Add throws when the key already exists, so each section is removed
                // first. As a side effect, the replaced keys move to the end of the object.
                script.Remove(@"Nodes");
                script.Add(@"Nodes", nodes);
                script.Remove(@"Inputs");
                script.Add(@"Inputs", inputs);
                script.Remove(@"Bindings");
                script.Add(@"Bindings", bindings);

                //Store the modified .dyn
                if (saveOnDisk == true)
                {
                    File.WriteAllText(path, script.ToString());
                }
                else
                {
                    resultGraph = script.ToString();
                }
            }
            catch (Exception)
            {
                opResult = false;
            }
            return opResult;
        }

        /// <summary>
        /// With fromServer false, every "$type" in the text becomes "ConcreteType"; with true, the
        /// reverse. Example: {"$type":"X"} becomes {"ConcreteType":"X"}. The replacement is plain
        /// text over the whole string, not limited to property names.
        /// </summary>
        private static string ReplaceTypeDeclarations(string json, bool fromServer = false)
        {
            var replaced = json;

            if (fromServer)
            {
                var re = new System.Text.RegularExpressions.Regex("ConcreteType");
                replaced = re.Replace(replaced, "$type");
            }
            else
            {
                // The dollar sign is escaped because an unescaped $ is an end-of-input anchor in a
                // regular expression.
                var re = new System.Text.RegularExpressions.Regex(@"\$type");
                replaced = re.Replace(replaced, "ConcreteType");
            }

            return replaced;
        }

        /// <summary>
        /// Loads packages from &lt;dependencyPath&gt;\Packages and custom node definitions from
        /// &lt;dependencyPath&gt;\Definitions, but only while the model runs offscreen. In any
        /// other state, or with an empty path, it returns true without loading. The two try blocks
        /// are independent, so a package failure does not stop definitions loading; either failure
        /// makes the result false.
        /// </summary>
        private bool LoadDependencies(string dependencyPath)
        {
            var opResult = true;

            if (DynamoRevit.ModelState != DynamoRevit.RevitDynamoModelState.StartedUIless)
            {
                return opResult;
            }

            if (dependencyPath.Length == 0)
            {
                return opResult;
            }

            try
            {
                Logger.reportStatus("Loading dependencies");
                // If no package manager extension is registered, the loader is null. The load call
                // below then throws when the Packages folder exists, and the catch turns that into
                // a false result.
                var loader = GetPackageLoader();
                var packagesDirectory = Path.Combine(dependencyPath, "Packages");
                //Load pkgs
                if (Directory.Exists(packagesDirectory))
                {
                    // A fresh settings object is used, and the dependency Packages folder is the
                    // only folder this code adds to it.
                    var preferences = new PreferenceSettings();
                    preferences.CustomPackageFolders.Add(packagesDirectory);
                    var pkgParams = new LoadPackageParams
                    {
                        PathManager = DynamoRevit.RevitDynamoModel.PathManager,
                        Preferences = preferences,

                    };
                    loader.LoadCustomNodesAndPackages(pkgParams, DynamoRevit.RevitDynamoModel.CustomNodeManager);
                }
            }
            catch (Exception)
            {
                opResult = false;
            }
            //Load Definitions
            try
            {
                var libsDirectory = Path.Combine(dependencyPath, "Definitions");
                if (Directory.Exists(libsDirectory))
                {
                    {
                        // Definitions are registered uninitialized, so they are only registered
                        // from the folder here, not built.
                        DynamoRevit.RevitDynamoModel.CustomNodeManager.AddUninitializedCustomNodesInPath(libsDirectory,
                                             isTestMode: true, isDesignScriptFile: false);
                    }
                }
            }
            catch (Exception)
            {
                opResult = false;
            }

            return opResult;
        }

        /// <summary>
        /// Returns the loader of the first PackageManagerExtension, or null when there is none. The
        /// array check lets an existing array be reused instead of enumerating the sequence twice.
        /// </summary>
        private PackageLoader GetPackageLoader()
        {
            var extensions = DynamoRevit.RevitDynamoModel.ExtensionManager.Extensions.OfType<PackageManagerExtension>();
            var packageManagerExtensions = extensions as PackageManagerExtension[] ?? extensions.ToArray();
            if (packageManagerExtensions.Any())
                return packageManagerExtensions.First().PackageLoader;

            return null;
        }

        /// <summary>
        /// Builds the journal dictionary that drives a new DynamoRevit command. The path, forced
        /// manual run and path-existence check are added for every item. The item status decides
        /// whether the graph executes and whether the UI shows. The command is issued only when
        /// Revit has an active document.
        /// </summary>
        private void ExecuteScript(PlayerItemDescriptor item, UIApplication revitUIApp)
        {
            var commandData = new DynamoRevitCommandData();

            commandData.Application = revitUIApp;

            commandData.JournalData = new Dictionary<string, string>();
            commandData.JournalData.Add(DynamoRevit.dynPath, item.Path);
            commandData.JournalData.Add(DynamoRevit.dynForceManualRun, "true");

            // Choice lists are dropped before re-serializing, so only node ids and values reach
            // the journal. If parsing fails, the error is logged and the item runs without node
            // info.
            if (!String.IsNullOrEmpty(item.NodeDetails))
            {
                try
                {
                    List<PlayerItemNode> updatedNodeDetails = JsonConvert.DeserializeObject<List<PlayerItemNode>>(item.NodeDetails);
                    updatedNodeDetails.ForEach(xx => xx.ChoiceList = null);
                    commandData.JournalData.Add(DynamoRevit.dynModelNodesInfo, JsonConvert.SerializeObject(updatedNodeDetails));
                }
                catch (Exception exc)
                {
                    Logger.reportError("Exception parsing NodeDetails: " + exc.Message);
                }
            }

            // This is checked before DynamoModelDocument is reset below, so it compares against
            // the document of the previous run.
            if (DocumentContextRequiresModelRestart(revitUIApp))
            {
                commandData.JournalData.Add(DynamoRevit.dynModelShutDown, "true");
            }

            commandData.JournalData.Add(DynamoRevit.dynPathCheckExisting, "true");

            switch (item.Status)
            {
                // A reprocess request loads the file without executing it and leaves the status at
                // Run. Otherwise the status becomes RunCompleted and inputs are checked before
                // executing.
                case PlayerItemDescriptor.ProcessingStatus.Run:
                    if(item.ReprocessNeeded)
                    {
                        // NodeDetails was already copied into the journal data above, so clearing
                        // it here only affects later handling of this item.
                        item.NodeDetails = null;
                        item.ReprocessNeeded = false;

                        commandData.JournalData.Add(DynamoRevit.dynPathExecute, "false");
                        // The existing-path check is removed for an offscreen model, so the file
                        // is loaded without it.
                        if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.StartedUIless)
                        {
                            commandData.JournalData.Remove(DynamoRevit.dynPathCheckExisting); //on startup path check is forbidden
                        }
                        commandData.JournalData.Add(DynamoRevit.dynShowUI, "false");
                            break;
                    }

                    item.Status = PlayerItemDescriptor.ProcessingStatus.RunCompleted;
                    // This is the workspace currently loaded, before this command opens item.Path.
                    // It is null when no model exists, and ComputePlayerScriptStatus then returns
                    // Warnings rather than InputsNeeded, so the run goes ahead.
                    var workspace = DynamoRevit.RevitDynamoModel.CurrentWorkspace as HomeWorkspaceModel;
                    var statusRun = ComputePlayerScriptStatus(workspace, item.IgnoreInputs);
                    // Returning here skips the command and also leaves DynamoModelDocument
                    // unchanged, while the item is already marked RunCompleted.
                    if (statusRun == ScriptStatus.InputsNeeded)
                        return;

                    commandData.JournalData.Add(DynamoRevit.dynPathExecute, "true");
                    commandData.JournalData.Add(DynamoRevit.dynShowUI, "false");
                    break;

                // Only the UI flag is set; no execute flag is added for the editor.
                case PlayerItemDescriptor.ProcessingStatus.OpenEditor:
                    item.Status = PlayerItemDescriptor.ProcessingStatus.EditorOpened;

                    commandData.JournalData.Add(DynamoRevit.dynShowUI, "true");
                    break;

                // Loads the graph without executing it, so its input nodes can be read afterwards
                // by ComputePlayerItemExecutionResult.
                case PlayerItemDescriptor.ProcessingStatus.CommandToExtractNodeInfo:
                    item.Status = PlayerItemDescriptor.ProcessingStatus.CommandExtractNodeInfo;

                    commandData.JournalData.Add(DynamoRevit.dynShowUI, "false");
                    commandData.JournalData.Add(DynamoRevit.dynPathExecute, "false");
                    if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.StartedUIless)
                    {
                        commandData.JournalData.Remove(DynamoRevit.dynPathCheckExisting); //on startup path check is forbidden
                    }
                    break;

                // The node itself is triggered later, in ComputePlayerItemExecutionResult through
                // ExecuteNode; this command only loads without executing.
                case PlayerItemDescriptor.ProcessingStatus.CommandToExecuteNode:
                    item.Status = PlayerItemDescriptor.ProcessingStatus.CommandExecutedNode;

                    commandData.JournalData.Add(DynamoRevit.dynShowUI, "false");
                    commandData.JournalData.Add(DynamoRevit.dynPathExecute, "false");
                    break;

                // Unknown statuses issue no command and leave the remembered document untouched.
                default:
                    Logger.reportError("Invalid play-list item status" + item.Id + item.Status);
                    return;
            }
            // Cleared before the active-document check, so a call with no active document leaves
            // it null. The next restart check then returns true.
            DynamoModelDocument = null;
            if (revitUIApp.ActiveUIDocument != null && revitUIApp.ActiveUIDocument.Document != null)
            {
                // Dependencies are loaded before the command so that custom nodes exist when the
                // graph opens. LoadDependencies does nothing unless the model runs offscreen.
                if (item.DependencyPath != null)
                {
                    if (!LoadDependencies(item.DependencyPath))
                    {
                        Logger.reportError("load dependencies failed");
                    }
                }
                DynamoModelDocument = revitUIApp.ActiveUIDocument.Document;
                var cmd = new DynamoRevit();
                if(cmd.ExecuteCommand(commandData) != Autodesk.Revit.UI.Result.Succeeded)
                {
                    Logger.reportError("dynamo command execution failed");
                }
            }
        }

        /// <summary>
        /// Returns true when no document is remembered, Revit has no active document, or the active
        /// document differs from the remembered one. Example: remembered A and active A gives
        /// false; remembered A and active B gives true.
        /// </summary>
        private bool DocumentContextRequiresModelRestart(UIApplication revitUIApp)
        {
            if (DynamoModelDocument == null 
                || revitUIApp.ActiveUIDocument == null 
                || revitUIApp.ActiveUIDocument.Document == null
                || !DynamoModelDocument.Equals(revitUIApp.ActiveUIDocument.Document))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Finds the first node whose GUID matches nodeGUID (case-insensitive) among nodes that are
        /// inputs and set as input, then starts its interactive selection. For element-selection
        /// nodes, the result is also pushed into Revit's selection. The method returns after the
        /// first match; a node matching neither handler ends the loop with no action.
        /// </summary>
        private void ExecuteNode(HomeWorkspaceModel workspace, string nodeGUID, UIApplication revitUIApp)
        {
            foreach (NodeModel node in workspace.Nodes)
            {
                if (node.IsInputNode == false || node.IsSetAsInput == false) continue;
                if (node.GUID.ToString().Equals(nodeGUID, StringComparison.OrdinalIgnoreCase))
                {
                    ElementSelection<Element> elementSelectionHandler = node as ElementSelection<Element>;
                    if (elementSelectionHandler != null)
                    {
                        try
                        {
                            // A failure during interactive selection is only logged, and the
                            // existing SelectionResults are still read below.
                            elementSelectionHandler.Select(null);
                        }
                        catch (Exception) { Logger.reportError("error during node interactive selection"); }

                        IEnumerable<Element> elements = elementSelectionHandler.SelectionResults;
                        if (elements == null) break;
                        ICollection<ElementId> ids = new List<ElementId>();
                        foreach (Element element in elements)
                        {
                            if (element != null)
                            {
                                ids.Add(element.Id);
                            }
                        }
                        // Replaces Revit's current selection with the ids of the non-null selected
                        // elements.
                        revitUIApp.ActiveUIDocument.Selection.SetElementIds(ids);
                    }
                    else // any other kind of selection node
                    {
                        var selectionBaseNodeHandler = SelectionBaseNodeHandler.Cast(node);
                        if (selectionBaseNodeHandler == null) break;
                        try
                        {
                            selectionBaseNodeHandler.Select(null);
                        }
                        catch (Exception) { Logger.reportError("error during node interactive selection"); }
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true and appends the node only when it is a SliderBase&lt;T&gt;. The caller
        /// tries int, long, then double, and the first match wins. Values use the current culture's
        /// ToString, unlike the length branch, which forces invariant culture. IsInt is true for
        /// the int and long variants.
        /// </summary>
        private static bool handleSliderNode<T>(NodeModel node, PlayerItemNode newNode, List<PlayerItemNode> inputNodes) where T: IComparable<T>
        {
            var sn = node as SliderBase<T>;
            if (sn == null) return false;
            newNode.Type = "slider";
            newNode.Value = sn.Value.ToString();
            newNode.Min = sn.Min.ToString();
            newNode.Max = sn.Max.ToString();
            newNode.Step = sn.Step.ToString();
            newNode.IsInt = typeof(T) == typeof(int) || typeof(T) == typeof(long);
            inputNodes.Add(newNode);
            return true;
        }

        /// <summary>
        /// When we don't need the input nodes list, we pass null into nodeId, which will tell the method to get ALL the nodes
        /// When we need only one node in return for query, we pass the node id and function will stop looking at the rest of the
        /// nodes after that given node is computed and present in list
        /// If node is `not present`, we also return it back with IsValid set to `false`
        /// If node is `registered` and `invalid`, we will return it back in the list with Type of `unsupported`
        /// </summary>
        private string StringifyInputNodes(HomeWorkspaceModel workspace, string nodeId = null)
        {
            if (workspace == null)
            {
                Logger.reportError("null workspace when stringifying inputs");
                return null;
            }
            var inputNodes = new List<PlayerItemNode>();

            // Watch nodes are included even though they are not inputs, unless they still carry
            // the default name.
            foreach (NodeModel node in workspace.Nodes)
            {
                //Check if node is of type Watch
                bool isWatchNode = node is Watch;
                if (isWatchNode)
                {
                    //If the type is watch and the node still has the default name watch, skip that node
                    if (node.Name.Equals("watch", StringComparison.OrdinalIgnoreCase))
                        continue;
                }
                else
                {
                    //If the type is not watch, and the node is not input node, continue the loop, else process the node
                    if (!node.IsInputNode) continue;

                    //If its a input node but it is not set as input, skip it
                    if (!node.IsSetAsInput) continue;
                }

                //If the node id is registered and it is found, return the list with 1 node info in it
                if (nodeId != null)
                {
                    // When one node was requested, the loop stops as soon as that node has been
                    // added, so the list holds at most one entry.
                    if (inputNodes.Count > 0)
                        break;
                    if (!node.GUID.ToString().Equals(nodeId, StringComparison.OrdinalIgnoreCase))
                        continue;
                }
               
                var pn = new PlayerItemNode();
                pn.Id = node.GUID.ToString();
                pn.NickName = node.Name;
                // Every entry gets the fixed Name "Value"; the node's own name travels in
                // NickName.
                pn.Name = "Value";

                //If the node we are processing is a supported node, add it to the list
                //Else set the the Type to `unsupported` and add it to the list
                var dnb = node as DoubleInput;
                // Numeric inputs are reported as text. An empty value is flagged ActionNeeded,
                // which asks the player to supply one.
                if (dnb != null)
                {
                    pn.Type = "edit";
                    pn.Value = dnb.Value;
                    if (String.IsNullOrEmpty(pn.Value))
                    {
                        pn.ActionNeeded = true;
                    }
                    inputNodes.Add(pn);
                    continue;
                }

                var dul = node as UnitsUI.LengthFromString;
                if (dul != null)
                {
                    DynamoUnits.Length length = dul.Measure as DynamoUnits.Length;
                    // A length node whose Measure is not a Length is skipped without adding
                    // anything, not even an "unsupported" entry. If it was the requested node, the
                    // result falls through to IsValid = false.
                    if (length != null)
                    {
                        pn.Type = "length";
                        pn.Value = length.UnitValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        if (String.IsNullOrEmpty(pn.Value))
                        {
                            pn.ActionNeeded = true;
                        }
                        inputNodes.Add(pn);
                    }
                    continue;
                }

                var dst = node as StringInput;
                if (dst != null)
                {
                    // An empty string is accepted as a value, so string inputs are never flagged
                    // ActionNeeded.
                    pn.Type = "string";
                    pn.Value = dst.Value;
                    inputNodes.Add(pn);
                    continue;
                }

                var dbs = node as BoolSelector;
                if (dbs != null)
                {
                    pn.Type = "bool";
                    // Booleans are sent as bool.ToString(), "True" or "False".
                    pn.Value = dbs.Value.ToString();
                    inputNodes.Add(pn);
                    continue;
                }

                var dsb = node as FileSystemBrowser;
                if (dsb != null)
                {
                    // A Filename subclass is reported as "filename"; any other file-system browser
                    // is reported as "directory".
                    pn.Type = (dsb as Filename) != null ? "filename" : "directory";
                    if (BasicNodesHandlers.isEmptyFileOrDir(dsb))
                    {
                        pn.Value = "";
                        pn.ActionNeeded = true;
                    }
                    else
                    {
                        pn.Value = dsb.Value;
                    }
                    inputNodes.Add(pn);
                    continue;
                }

                if (handleSliderNode<int>(node, pn, inputNodes)
                    || handleSliderNode<long>(node, pn, inputNodes)
                    || handleSliderNode<double>(node, pn, inputNodes))
                    continue;

                var selectionBaseNodeHandler = SelectionBaseNodeHandler.Cast(node);
                if (selectionBaseNodeHandler != null)
                {
                    pn.Type = "selector";
                    pn.InfoText = selectionBaseNodeHandler.Text;
                    pn.Value = BasicNodesHandlers.getSelectionNodeValue(node);

                    int count = selectionBaseNodeHandler.Selection.Count();
                    // An empty selection needs user action; the count is also sent in
                    // ExtraInfoText.
                    if (count == 0) pn.ActionNeeded = true;

                    pn.ExtraInfoText = count.ToString();  // this is needed so we can see if there were more selection stuff removed
                    inputNodes.Add(pn);
                    continue;
                }

                var dsd = node as DSDropDownBase;
                if (dsd != null)
                {
                    {
                        pn.Type = "dropdown";
                        pn.ChoiceList = BasicNodesHandlers.getDropdownNodeChoiceList(dsd);
                        // The selected index is used directly as a position in the choice list
                        // built by getDropdownNodeChoiceList. A negative index means nothing is
                        // chosen and marks the entry ActionNeeded.
                        if (dsd.SelectedIndex >= 0) pn.Value = pn.ChoiceList[dsd.SelectedIndex];
                        else pn.ActionNeeded = true;

                        inputNodes.Add(pn);
                        continue;
                    }
                }

                var watch = node as Watch;
                if (watch != null)
                {
                    pn.Type = "watch";
                    pn.Value = WatchNodeHandler.getWatchNodeValue(watch);
                    inputNodes.Add(pn);
                    continue;
                }

                //If this node is never caught in any of the above blocks, the node is not supported
                pn.Type = "unsupported";
                inputNodes.Add(pn);
            }

            // An empty list means different things. With a requested id, it returns one entry
            // carrying that id and IsValid = false. With no id, it returns null, and the JSON
            // field stays null.
            if (inputNodes.Count == 0)
            {
                //If we reached the end of the loop, and at least one id was provided, then the node id provided is wrong, it does not match any node.
                //In this case send the response back as `IsValid = false` and NodeId should be equal to the id provided by you
                if (nodeId != null)
                {
                    var pn = new PlayerItemNode();
                    pn.Id = nodeId;
                    pn.IsValid = false;
                    inputNodes.Add(pn);
                }
                else //Else if there are no input nodes, return null so that the caller handles it accordingly
                {
                    return null;
                }
            }

            return JsonConvert.SerializeObject(inputNodes);
        }

        /// <summary>
        /// Forgetting the document when it closes makes the next item trigger a restart instead of
        /// running against a closed document.
        /// </summary>
        public void OnRevitDocumentClosing(object sender, DocumentClosingEventArgs e)
        {
            if (DynamoModelDocument != null && DynamoModelDocument.Equals(e.Document))
            {
                DynamoModelDocument = null;
            }
        }

        /// <summary>
        /// The result is read only through equality checks, so the numeric values carry no meaning
        /// of their own here.
        /// </summary>
        private enum ScriptStatus
        {
            Ok = 0,
            Warnings = 1,
            InputsNeeded = 2
        }

        /// <summary>
        /// Scans every node. The first missing required input returns InputsNeeded at once;
        /// otherwise any problem node yields Warnings, and a clean graph yields Ok. A null
        /// workspace yields Warnings. Example: an Active node plus a non-input node in Warning
        /// gives Warnings. An input selection node in Warning with an empty selection gives
        /// InputsNeeded, unless ignoreMissingInputs is set.
        /// </summary>
        private ScriptStatus ComputePlayerScriptStatus(HomeWorkspaceModel workspaceModel, bool ignoreMissingInputs)
        {
            if (workspaceModel == null)
            {
                Logger.reportError("null workspace when computing script status");
                return ScriptStatus.Warnings;
            }

            ScriptStatus scriptStatus = ScriptStatus.Ok;

            foreach (var node in workspaceModel.Nodes)
            {
                // File and directory nodes never count towards warnings; they only matter when set
                // as input, left empty, and inputs are not ignored.
                var fs = node as FileSystemBrowser;
                if (fs != null)
                {
                    if (!ignoreMissingInputs && node.IsSetAsInput && BasicNodesHandlers.isEmptyFileOrDir(fs))
                    {
                        return ScriptStatus.InputsNeeded;
                    }
                    else
                    {
                        continue;
                    }
                }

                if (node.State == ElementState.Active ||
                    node.State == ElementState.Dead)
                {
                    //If state is Active/Dead, its ok
                    continue;
                }

                if (node.State == ElementState.Warning)
                {
                    // Warnings on ordinary nodes are recorded, but scanning continues so that a
                    // later missing input can still return InputsNeeded.
                    if (!(node.IsInputNode && node.IsSetAsInput))
                    {
                        scriptStatus = ScriptStatus.Warnings;
                        continue;
                    }

                    //input nodes which intentionally don't have inputs will still have a warning 
                    //state on the node, so ignore them
                    var ssbHandler = SelectionBaseNodeHandler.Cast(node);
                    if (ssbHandler != null)
                    {
                        if (!ignoreMissingInputs)
                        {
                            if (ssbHandler.Selection.Any())
                            {
                                continue;
                            }
                            else
                            {
                                return ScriptStatus.InputsNeeded;
                            }
                        }
                        else
                        {
                            continue;
                        }
                    }

                    var ddn = node as DSDropDownBase;
                    if (ddn != null)
                    {
                        // dropdown node is in warning state only if selectedIndex=-1. Do not run in play mode
                        if (ignoreMissingInputs == false && ddn.SelectedIndex < 0)
                        {
                            return ScriptStatus.InputsNeeded;
                        }
                        continue;
                    }

                    // Any other input node in Warning state is treated as fine.
                    continue;
                }

                // Any state other than Active, Dead or Warning marks the script as having
                // warnings.
                scriptStatus = ScriptStatus.Warnings;
            }
            return scriptStatus;
        }
        
        /// <summary>
        /// Translates the item's completed status into a result code, plus JSON describing the
        /// input nodes where relevant. When requested, the merged graph is attached first for every
        /// status, including clear and save. The workspace must be loaded from item.Path, compared
        /// case-insensitively; otherwise the result is "errors" for a completed run or
        /// "workspaceerror" for anything else.
        /// </summary>
        public PlayerItemExecutionResult ComputePlayerItemExecutionResult(PlayerItemDescriptor item, UIApplication revitUIApp)
        {
            var result = new PlayerItemExecutionResult();
            if(item.IncludeGraphInResult)
            {
                string fullGraph = "";
                if(SaveScript(item.Path, false, out fullGraph))
                {
                    result.ResultGraph = fullGraph;
                }
            }

            if (item.Status == PlayerItemDescriptor.ProcessingStatus.CommandCleared)
            {
                result.Result = "cleanok";
                return result;
            }

            if (item.Status == PlayerItemDescriptor.ProcessingStatus.CommandSaved)
            {
                result.Result = item.ProcessingResult;
                return result;
            }

            var workspace = DynamoRevit.RevitDynamoModel != null ? DynamoRevit.RevitDynamoModel.CurrentWorkspace as HomeWorkspaceModel : null;

            // A null model, a null workspace, or a workspace opened from another file all fail
            // this check.
            if(workspace == null || !workspace.FileName.Equals(item.Path, StringComparison.OrdinalIgnoreCase)) 
            {
                Logger.reportError("invalid workspace while computing script result");
                if (item.Status == PlayerItemDescriptor.ProcessingStatus.RunCompleted)
                    result.Result = "errors";
                else
                    result.Result = "workspaceerror";
                return result;
            }

            var status = ScriptStatus.Ok;
            // Node commands skip the early status check because their own case recomputes it after
            // the node work is done.
            if (item.Status != PlayerItemDescriptor.ProcessingStatus.CommandExecutedNode &&
                item.Status != PlayerItemDescriptor.ProcessingStatus.CommandExtractNodeInfo)
                status = ComputePlayerScriptStatus(workspace, item.IgnoreInputs);

            switch (item.Status)
            {
                case PlayerItemDescriptor.ProcessingStatus.RunCompleted:
                    result.ResultDetails = StringifyInputNodes(workspace);
                    // Only a fully clean graph counts as success; Warnings and InputsNeeded both
                    // report "errors".
                    if (status == ScriptStatus.Ok)
                    {
                        result.Result = "success";
                    }
                    else
                    {
                        result.Result = "errors";
                    }
                    break;

                case PlayerItemDescriptor.ProcessingStatus.EditorOpened:
                    result.Result = "editcompleted";
                    break;

                case PlayerItemDescriptor.ProcessingStatus.CommandExtractNodeInfo:
                    result.ResultDetails = StringifyInputNodes(workspace);
                    result.Result = "nodeinfocompleted";
                    status = ComputePlayerScriptStatus(workspace, item.IgnoreInputs);
                    break;

                case PlayerItemDescriptor.ProcessingStatus.CommandExecutedNode:
                    // The node's selection runs before the inputs are stringified, so the returned
                    // JSON for that node reflects the new selection.
                    ExecuteNode(workspace, item.NodeToExecuteId, revitUIApp);
                    result.ResultDetails = StringifyInputNodes(workspace, item.NodeToExecuteId);
                    result.Result = "nodeexecuted";
                    status = ComputePlayerScriptStatus(workspace, item.IgnoreInputs);
                    break;

                default:
                    Logger.reportError("Invalid play-list item status" + item.Id + item.Status);
                    result.Result = "errors";
                    break;
            }
            return result;
        }

        /// <summary>
        /// Returns true while a started model still has scheduled tasks pending; with no model, it
        /// always returns false. This assumes RevitDynamoModel is set whenever the state is not
        /// NotStarted.
        /// </summary>
        public bool SkipRevitInteractionEvent()
        {
            if (DynamoRevit.ModelState != DynamoRevit.RevitDynamoModelState.NotStarted)
            {
                if (DynamoRevit.RevitDynamoModel.Scheduler.HasPendingTasks)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true when the item can be scheduled now; rejectionResult is written only on
        /// rejection. The codes are "closehost", "busy" and "reviewinputs". OpenEditor and
        /// reprocess checks are not specially handled, so they follow the general busy rules.
        /// </summary>
        public bool CanSchedulePlayerItem(PlayerItemDescriptor newItem, ref string rejectionResult)
        {
            //handle playbackexception (accepted exception when running in DB model mode)
            if (newItem.DbModeOnly && DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.StartedUI)
            {                
                // Only these four request kinds trigger "closehost"; any other DbModeOnly request
                // continues to the checks below.
                if (newItem.Status == PlayerItemDescriptor.ProcessingStatus.Run
                    || newItem.Status == PlayerItemDescriptor.ProcessingStatus.CommandToExtractNodeInfo
                    || newItem.Status == PlayerItemDescriptor.ProcessingStatus.CommandToExecuteNode
                    || newItem.Status == PlayerItemDescriptor.ProcessingStatus.CommandToClear)
                {
                    rejectionResult = "closehost";
                    return false;
                }
            }
            //the model is not running anything so we are good
            if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.NotStarted)
            {
                return true; 
            }

            //there are situations when we consider INSISTENT all the scheduled opeartions that require the context,
            //for example if running is disabled or during a run
            bool doBlockInsistentOperation = false;
            bool canScheduleOperation = true;

            // Pending work on the model's scheduler blocks every kind of request with "busy".
            if (DynamoRevit.RevitDynamoModel.Scheduler.HasPendingTasks)
            {
                canScheduleOperation = false;
            }
            else if (DynamoRevit.ModelState == DynamoRevit.RevitDynamoModelState.StartedUI)
            {
                var canModifyGraph = DynamoRevit.RevitDynamoModel.CurrentWorkspace as HomeWorkspaceModel;

                // A null workspace makes this comparison false, and the file check below false
                // too, so the item is accepted.
                if (canModifyGraph?.RunSettings.RunEnabled == false)
                {
                    canScheduleOperation = false;
                }
                else if ((canModifyGraph?.FileName.Equals(newItem.Path, StringComparison.OrdinalIgnoreCase) ?? false)
                    && !String.IsNullOrEmpty(newItem.NodeDetails))
                {
                    try
                    {
                        List<PlayerItemNode> updatedNodeDetails = JsonConvert.DeserializeObject<List<PlayerItemNode>>(newItem.NodeDetails);
                        foreach (PlayerItemNode itemNode in updatedNodeDetails)
                        {
                            // A null node id throws inside the try block and is treated like a
                            // parse failure: logged, and the item is accepted.
                            bool nodeIdExists = canModifyGraph.Nodes.FirstOrDefault(currentNode => itemNode.Id.Equals(currentNode.GUID.ToString(), StringComparison.OrdinalIgnoreCase)) != null;
                            if (!nodeIdExists)
                            {
                                canScheduleOperation = false;
                                doBlockInsistentOperation = true;
                                break;
                            }

                        }
                    }
                    catch (Exception exc)
                    {
                        Logger.reportError("Exception parsing NodeDetails: " + exc.Message);
                    }
                }
            }
            if (!canScheduleOperation)
            {
                rejectionResult = "busy"; 
                // A missing node id outranks a plain busy rejection, so the player is told to
                // review its inputs.
                if (doBlockInsistentOperation)
                    rejectionResult = "reviewinputs";          
            }
            return canScheduleOperation;
        }    
    }
}
