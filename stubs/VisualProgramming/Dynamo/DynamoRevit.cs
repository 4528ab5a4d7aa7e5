// Stand-in for the visual-programming host's add-in inside the CAD host: its application (which keeps the
// host's UI application for the player add-ins), and the command that starts, restarts and drives its model
// from journal keys (open a graph file, set input values, run it, show or hide the editor).
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.UI;
using Dynamo.Applications.Models;
using Dynamo.Graph.Workspaces;
using Dynamo.ViewModels;
using Dynamo.Wpf.Extensions;
using Newtonsoft.Json.Linq;
using RevitServices.Persistence;

namespace Dynamo.Applications
{
    /// <summary>The visual-programming add-in; the host starts it from its manifest before the player add-ins.</summary>
    public class DynamoRevitApp : IExternalApplication
    {
        public static UIControlledApplication UIControlledApplication { get; private set; }

        public Result OnStartup(UIControlledApplication application)
        {
            UIControlledApplication = application;
            return Result.Succeeded;
        }

        public Result OnShutdown(UIControlledApplication application)
        {
            DynamoRevit.ShutDownModel();
            return Result.Succeeded;
        }
    }

    public class DynamoRevitCommandData
    {
        public UIApplication Application { get; set; }

        public IDictionary<string, string> JournalData { get; set; }
    }

    public class DynamoRevit
    {
        public enum RevitDynamoModelState { NotStarted, StartedUIless, StartedUI }

        // Journal keys: the graph file, run it or not, manual run mode (the stand-in runs a graph only when asked,
        // so it is always manual), show the editor, shut the model down first, keep an already open graph of the
        // same path, and the input values (player nodes as JSON).
        public const string dynPath = "dynPath";
        public const string dynPathExecute = "dynPathExecute";
        public const string dynForceManualRun = "dynForceManualRun";
        public const string dynShowUI = "dynShowUI";
        public const string dynModelShutDown = "dynModelShutDown";
        public const string dynPathCheckExisting = "dynPathCheckExisting";
        public const string dynModelNodesInfo = "dynModelNodesInfo";

        public static RevitDynamoModelState ModelState { get; private set; } = RevitDynamoModelState.NotStarted;

        public static RevitDynamoModel RevitDynamoModel { get; private set; }

        /// <summary>The editor's view extensions, there while the editor is shown.</summary>
        public static List<IViewExtension> ViewExtensions { get; private set; } = new List<IViewExtension>();

        internal static void ShutDownModel()
        {
            foreach (var extension in ViewExtensions) { extension.Shutdown(); extension.Dispose(); }
            ViewExtensions = new List<IViewExtension>();
            RevitDynamoModel = null;
            ModelState = RevitDynamoModelState.NotStarted;
        }

        public Result ExecuteCommand(DynamoRevitCommandData commandData)
        {
            var journal = commandData.JournalData ?? new Dictionary<string, string>();
            DocumentManager.Instance.CurrentUIApplication = commandData.Application;

            if (IsSet(journal, dynModelShutDown)) ShutDownModel();
            bool showUI = IsSet(journal, dynShowUI);
            if (RevitDynamoModel == null)
            {
                RevitDynamoModel = new RevitDynamoModel();
                ModelState = RevitDynamoModelState.StartedUIless;
            }
            if (showUI && ModelState != RevitDynamoModelState.StartedUI)
            {
                ModelState = RevitDynamoModelState.StartedUI;
                Console.WriteLine("[visual programming] editor shown");
                ViewExtensions = ViewExtensionLoader.LoadAll(new DynamoViewModel(RevitDynamoModel));
            }

            try
            {
                if (journal.TryGetValue(dynPath, out string path) && !string.IsNullOrEmpty(path))
                {
                    var current = RevitDynamoModel.CurrentWorkspace as HomeWorkspaceModel;
                    if (!(IsSet(journal, dynPathCheckExisting) && current != null && string.Equals(current.FileName, path, StringComparison.OrdinalIgnoreCase)))
                        RevitDynamoModel.OpenFileFromPath(path);
                }
                var workspace = RevitDynamoModel.CurrentWorkspace as HomeWorkspaceModel;
                if (journal.TryGetValue(dynModelNodesInfo, out string nodesInfo) && !string.IsNullOrEmpty(nodesInfo))
                    foreach (JObject node in JArray.Parse(nodesInfo))
                        workspace.SetInputValue((string)node["Id"], (string)node["Value"]);
                if (IsSet(journal, dynPathExecute)) workspace.Run();
            }
            catch (Exception e)
            {
                Console.WriteLine("[visual programming] " + e.Message);
                return Result.Failed;
            }
            return Result.Succeeded;
        }

        private static bool IsSet(IDictionary<string, string> journal, string key)
        {
            return journal.TryGetValue(key, out string value) && bool.TryParse(value, out bool on) && on;
        }
    }
}

namespace RevitServices.Persistence
{
    /// <summary>The host session that the visual-programming model works in.</summary>
    public class DocumentManager
    {
        public static DocumentManager Instance { get; } = new DocumentManager();

        public UIApplication CurrentUIApplication { get; set; }

        public UIDocument CurrentUIDocument => CurrentUIApplication?.ActiveUIDocument;
    }
}

namespace RevitServices.Elements
{
    /// <summary>Part 016 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
    }
}
