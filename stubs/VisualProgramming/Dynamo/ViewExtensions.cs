// Stand-in for the visual-programming host's editor side: its view model (the open workspace's nodes, saving the
// graph), the log, and view extensions. When the editor is shown, the host loads each view extension that a manifest
// "*_ViewExtensionDefinition.xml" beside this assembly names (<ViewExtensionDefinition><AssemblyPath>X.dll
// </AssemblyPath><TypeName>Ns.Class</TypeName></ViewExtensionDefinition>) and calls its Loaded; a panel added to the
// side bar is printed, as the stand-in has no window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Workspaces;
using Dynamo.Models;
using Dynamo.ViewModels;
using Dynamo.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Dynamo.ViewModels
{
    public class DynamoViewModel
    {
        public DynamoViewModel(DynamoModel model)
        {
            Model = model ?? throw new ArgumentNullException(nameof(model));
        }

        public DynamoModel Model { get; }

        public WorkspaceViewModel CurrentSpaceViewModel => new WorkspaceViewModel(Model.CurrentWorkspace);

        /// <summary>Writes the open workspace to a graph file, which becomes its file.</summary>
        public void SaveAs(string path)
        {
            var workspace = Model.CurrentWorkspace;
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                Formatting = Formatting.Indented,
                Culture = System.Globalization.CultureInfo.InvariantCulture,
                Converters = new List<JsonConverter> { new ConnectorConverter(null), new WorkspaceWriteConverter(null), new DummyNodeWriteConverter() },
                ReferenceResolverProvider = () => new IdReferenceResolver()
            };
            var json = JObject.Parse(JsonConvert.SerializeObject(workspace, settings));
            foreach (JObject node in json["Nodes"])
            {
                if (node["$type"] == null) continue;
                node["ConcreteType"] = node["$type"];
                node.Remove("$type");
            }
            File.WriteAllText(path, json.ToString());
            workspace.FileName = path;
            Model.OnWorkspaceSaved(workspace);
        }
    }

    public partial class WorkspaceViewModel
    {
        public WorkspaceViewModel(WorkspaceModel model)
        {
            Model = model;
        }

        public WorkspaceModel Model { get; }

        public IEnumerable<NodeViewModel> Nodes => Model.Nodes.Select(n => new NodeViewModel(n)).ToList();
    }

    public class NodeViewModel
    {
        public NodeViewModel(NodeModel model)
        {
            NodeModel = model;
        }

        public NodeModel NodeModel { get; }

        public bool IsSetAsInput => NodeModel.IsSetAsInput;
    }
}

namespace Dynamo.Wpf.Extensions
{
    /// <summary>
    /// This stub's interface has only Name, Loaded and Shutdown, while Dynamo's IViewExtension also
    /// declares UniqueId and Startup, and Dynamo calls Startup before Loaded.
    /// </summary>
    public interface IViewExtension : IDisposable
    {
        string Name { get; }

        void Loaded(ViewLoadedParams viewLoadedParams);

        void Shutdown();
    }

    public class ViewLoadedParams
    {
        public ViewLoadedParams(DynamoViewModel dynamoViewModel)
        {
            DynamoViewModel = dynamoViewModel;
        }

        public DynamoViewModel DynamoViewModel { get; }

        /// <summary>
        /// The content is ignored in this stub, and only a line naming the extension is printed,
        /// unlike Dynamo, which shows the content as a tab in the extensions side bar.
        /// </summary>
        public void AddToExtensionsSideBar(IViewExtension extension, object content)
        {
            Console.WriteLine("[visual programming] panel of " + extension.Name + " added");
        }
    }

    /// <summary>Loads the view extensions that the manifests beside the stand-in's assembly name.</summary>
    public static class ViewExtensionLoader
    {
        public static List<IViewExtension> LoadAll(DynamoViewModel viewModel)
        {
            var loaded = new List<IViewExtension>();
            string folder = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
            foreach (string manifest in Directory.GetFiles(folder, "*_ViewExtensionDefinition.xml").OrderBy(f => f))
            {
                IViewExtension extension = null;
                try
                {
                    var definition = XDocument.Load(manifest).Root;
                    var assembly = Assembly.LoadFrom(Path.Combine(folder, (string)definition.Element("AssemblyPath")));
                    extension = (IViewExtension)Activator.CreateInstance(assembly.GetType((string)definition.Element("TypeName"), true));
                    loaded.Add(extension);
                    extension.Loaded(new ViewLoadedParams(viewModel));
                    Console.WriteLine("[visual programming] view extension loaded: " + extension.Name);
                }
                catch (Exception e)
                {
                    Console.WriteLine("[visual programming] view extension " + (extension?.Name ?? Path.GetFileName(manifest)) + ": " + e.Message);
                }
            }
            return loaded;
        }
    }
}

namespace Dynamo.Logging
{
    /// <summary>The model's log: each entry is printed.</summary>
    public class DynamoLogger : ILogger
    {
        public void Log(string tag, string message)
        {
            Console.WriteLine("[visual programming] " + tag + ": " + message);
        }
    }
}
