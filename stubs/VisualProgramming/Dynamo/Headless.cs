// Stand-in for the visual-programming host's model run without a UI (as a service runs it): its start
// configuration, the run command and its completion event, shut-down, opening a graph from its JSON text,
// the engine's mirrors of the values that the nodes gave, and the node views' extra information.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Dynamo.Configuration;
using Dynamo.Engine;
using Dynamo.Extensions;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Workspaces;
using Dynamo.Interfaces;
using Dynamo.Scheduler;
using Newtonsoft.Json.Linq;
using ProtoCore.AST.AssociativeAST;
using ProtoCore.Mirror;

namespace Dynamo.Models
{
    public partial class DynamoModel
    {
        /// <summary>How a model is started; the stand-in runs every graph at once on the calling thread.</summary>
        public struct DefaultStartConfiguration
        {
            public string GeometryFactoryPath { get; set; }
            public TaskProcessMode ProcessMode { get; set; }
            /// <summary>The stand-in has no update manager.</summary>
            public object UpdateManager { get; set; }
            public bool StartInTestMode { get; set; }
            public bool IsHeadless { get; set; }
            public IPathResolver PathResolver { get; set; }
            public IEnumerable<IExtension> Extensions { get; set; }
            public PreferenceSettings Preferences { get; set; }
        }

        /// <summary>Starts a model: its extensions added, the custom nodes of the resolver's node folders known.</summary>
        public static DynamoModel Start(DefaultStartConfiguration configuration)
        {
            var model = new DynamoModel { PreferenceSettings = configuration.Preferences ?? new PreferenceSettings() };
            foreach (IExtension extension in configuration.Extensions ?? Enumerable.Empty<IExtension>())
                if (extension != null) model.ExtensionManager.Add(extension);
            foreach (string folder in configuration.PathResolver?.AdditionalNodeDirectories ?? Enumerable.Empty<string>())
                model.CustomNodeManager.AddUninitializedCustomNodesInPath(folder, configuration.StartInTestMode);
            return model;
        }

        public PreferenceSettings PreferenceSettings { get; private set; } = new PreferenceSettings();

        public EngineController EngineController => new EngineController(this);

        public event EventHandler<EvaluationCompletedEventArgs> EvaluationCompleted;

        public void ExecuteCommand(RunCancelCommand command)
        {
            if (command.CancelRun) return;
            try
            {
                ((HomeWorkspaceModel)CurrentWorkspace).Run();
            }
            catch (Exception)
            {
                EvaluationCompleted?.Invoke(this, new EvaluationCompletedEventArgs(false));
                return;
            }
            EvaluationCompleted?.Invoke(this, new EvaluationCompletedEventArgs(true));
        }

        /// <summary>Closes the open graph; the model is not used after this.</summary>
        public void ShutDown(bool shutdownHost)
        {
            CurrentWorkspace = new HomeWorkspaceModel();
        }

        /// <summary>Opens a graph from its JSON text as the current workspace.</summary>
        private void OpenJsonFileFromPath(string fileContents, string filePath, bool forceManualExecutionMode)
        {
            CurrentWorkspace = HomeWorkspaceModel.Load(JObject.Parse(fileContents), filePath, CustomNodeManager);
        }

        /// <summary>Runs the current graph, or cancels a run (nothing here runs long enough to cancel).</summary>
        public class RunCancelCommand
        {
            public RunCancelCommand(bool showErrors, bool cancelRun)
            {
                CancelRun = cancelRun;
            }

            public bool CancelRun { get; }
        }
    }

    public class EvaluationCompletedEventArgs : EventArgs
    {
        public EvaluationCompletedEventArgs(bool evaluationSucceeded)
        {
            EvaluationSucceeded = evaluationSucceeded;
        }

        public bool EvaluationSucceeded { get; }
    }
}

namespace Dynamo.Scheduler
{
    public enum TaskProcessMode { Synchronous }
}

namespace Dynamo.Interfaces
{
    /// <summary>The folders a started model takes its libraries and custom nodes from.</summary>
    public interface IPathResolver
    {
        IEnumerable<string> AdditionalNodeDirectories { get; }
    }
}

namespace Dynamo.Graph.Nodes
{
    /// <summary>One output port of a node.</summary>
    public class PortModel
    {
    }

    public partial class NodeModel
    {
        /// <summary>Every node here gives one value, through one port.</summary>
        public IList<PortModel> OutPorts { get; } = new List<PortModel> { new PortModel() };

        /// <summary>Whether the node's geometry is shown (its node view's ShowGeometry).</summary>
        public bool ShouldDisplayPreview { get; internal set; } = true;

        /// <summary>The engine's name for the value of an output port.</summary>
        public IdentifierNode GetAstIdentifierForOutputIndex(int outputIndex)
        {
            return outputIndex >= 0 && outputIndex < OutPorts.Count ? new IdentifierNode("var_" + GUID.ToString("N") + "_" + outputIndex) : null;
        }
    }
}

namespace Dynamo.Graph.Nodes.CustomNodes
{
    /// <summary>Part 023 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Dynamo.Graph.Workspaces
{
    /// <summary>What a graph file's "View" section tells of its nodes.</summary>
    public class ExtraWorkspaceViewInfo
    {
        public List<ExtraNodeViewInfo> NodeViews { get; } = new List<ExtraNodeViewInfo>();
    }

    public class ExtraNodeViewInfo
    {
        public string Id { get; set; }

        public bool ShowGeometry { get; set; }
    }

    public partial class WorkspaceModel
    {
        public void UpdateWithExtraWorkspaceViewInfo(ExtraWorkspaceViewInfo workspaceViewInfo)
        {
            foreach (ExtraNodeViewInfo view in workspaceViewInfo.NodeViews)
            {
                NodeModel node = Nodes.FirstOrDefault(n => Guid.TryParse(view.Id, out Guid id) && n.GUID == id);
                if (node != null) node.ShouldDisplayPreview = view.ShowGeometry;
            }
        }
    }
}

namespace Dynamo.ViewModels
{
    public partial class WorkspaceViewModel
    {
        /// <summary>Reads the node views of a graph file's "View" section; a view that does not say shows its geometry.</summary>
        public static ExtraWorkspaceViewInfo ExtraWorkspaceViewInfoFromJson(string json)
        {
            var info = new ExtraWorkspaceViewInfo();
            foreach (JToken view in JObject.Parse(json)["View"]?["NodeViews"] ?? new JArray())
                info.NodeViews.Add(new ExtraNodeViewInfo { Id = (string)view["Id"], ShowGeometry = (bool?)view["ShowGeometry"] ?? true });
            return info;
        }
    }
}

namespace Dynamo.Engine
{
    /// <summary>The engine behind a model: the values its nodes gave in the last run, by their engine names.</summary>
    public class EngineController
    {
        private readonly Dynamo.Models.DynamoModel model;

        public EngineController(Dynamo.Models.DynamoModel model)
        {
            this.model = model;
        }

        /// <summary>The mirror of a named value; null when no node of the graph gives it.</summary>
        public RuntimeMirror GetMirror(string variableName)
        {
            NodeModel node = model.CurrentWorkspace.Nodes.FirstOrDefault(n => Enumerable.Range(0, n.OutPorts.Count)
                .Any(i => n.GetAstIdentifierForOutputIndex(i).ToString() == variableName));
            return node == null ? null : new RuntimeMirror(node.CachedValue);
        }
    }
}

namespace ProtoCore.AST.AssociativeAST
{
    public class IdentifierNode
    {
        public IdentifierNode(string value)
        {
            Value = value;
        }

        public string Value { get; }

        public override string ToString() => Value;
    }
}

namespace ProtoCore.Mirror
{
    public class RuntimeMirror
    {
        private readonly object value;

        public RuntimeMirror(object value)
        {
            this.value = value;
        }

        public MirrorData GetData() => new MirrorData(value);
    }

    /// <summary>A value of the engine: a single object, or a collection of values.</summary>
    public class MirrorData
    {
        public MirrorData(object data)
        {
            Data = data;
        }

        public object Data { get; }

        public bool IsNull => Data == null;

        public bool IsCollection => Data is IEnumerable && !(Data is string);

        public IEnumerable<MirrorData> GetElements() => ((IEnumerable)Data).Cast<object>().Select(d => new MirrorData(d)).ToList();

        /// <summary>The value as text: numbers in invariant form, a collection as its elements in braces.</summary>
        public string StringData => IsNull ? "null" : IsCollection
            ? "{" + string.Join(",", GetElements().Select(e => e.StringData)) + "}"
            : Convert.ToString(Data, System.Globalization.CultureInfo.InvariantCulture);
    }
}
