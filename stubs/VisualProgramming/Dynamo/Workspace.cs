// Stand-in for the visual-programming host's workspaces: a graph file (JSON) opened as nodes and connectors,
// its input values set, and a run that lets the values flow along the connectors; and the JSON converters
// that write a workspace back out.
// Graph file: {"Name": ..., "Nodes": [{"ConcreteType": "CoreNodeModels.Input.DoubleInput, VisualProgramming",
//   "Id": GUID, "Name": ..., "IsSetAsInput": true, "Value": "2.5"}, ...],
//   "Connectors": [{"Start": node GUID, "End": node GUID}], "Inputs": [...], "Bindings": [...]}
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Dynamo.Core;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Nodes.CustomNodes;
using Dynamo.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace Dynamo.Graph.Workspaces
{
    public class RunSettings
    {
        public bool RunEnabled { get; set; } = true;
    }

    public class ConnectorModel
    {
        public Guid Id { get; set; } = Guid.NewGuid();

        public NodeModel Start { get; set; }

        public NodeModel End { get; set; }
    }

    public partial class WorkspaceModel : IWorkspaceModel
    {
        private readonly List<NodeModel> nodes = new List<NodeModel>();
        private readonly List<ConnectorModel> connectors = new List<ConnectorModel>();

        public string Name { get; set; } = "Home";

        public Guid Guid { get; set; } = Guid.NewGuid();

        public string FileName { get; set; } = "";

        public IEnumerable<NodeModel> Nodes => nodes;

        public IEnumerable<ConnectorModel> Connectors => connectors;

        protected void Add(NodeModel node) { nodes.Add(node); }

        protected void Connect(NodeModel start, NodeModel end) { connectors.Add(new ConnectorModel { Start = start, End = end }); }
    }

    public class HomeWorkspaceModel : WorkspaceModel
    {
        public RunSettings RunSettings { get; } = new RunSettings();

        /// <summary>Opens a graph file; a node of a type the stand-in lacks is kept as a dummy node.</summary>
        public static HomeWorkspaceModel Load(string path, CustomNodeManager customNodeManager)
        {
            return Load(JObject.Parse(File.ReadAllText(path)), path, customNodeManager);
        }

        /// <summary>Opens a graph given as JSON; path names it where the graph has no name.</summary>
        internal static HomeWorkspaceModel Load(JObject json, string path, CustomNodeManager customNodeManager)
        {
            var workspace = new HomeWorkspaceModel { FileName = path, Name = (string)json["Name"] ?? Path.GetFileNameWithoutExtension(path) };
            if (Guid.TryParse((string)json["Uuid"], out Guid uuid)) workspace.Guid = uuid;
            foreach (JObject item in (JArray)json["Nodes"] ?? new JArray())
            {
                Type type = FindNodeType((string)item["ConcreteType"]);
                NodeModel node = type != null ? (NodeModel)item.ToObject(type) : new DummyNode { OriginalNodeContent = item };
                if (type == null) node.GUID = Guid.Parse((string)item["Id"]);
                if (node is Function function) function.CustomNodeManager = customNodeManager;
                workspace.Add(node);
            }
            foreach (JObject item in (JArray)json["Connectors"] ?? new JArray())
            {
                NodeModel start = workspace.Find((string)item["Start"]), end = workspace.Find((string)item["End"]);
                if (start == null || end == null) throw new InvalidDataException("a connector of " + path + " names a missing node");
                workspace.Connect(start, end);
            }
            workspace.UpdateStates();
            return workspace;
        }

        private static Type FindNodeType(string concreteType)
        {
            if (string.IsNullOrEmpty(concreteType)) return null;
            string fullName = concreteType.Split(',')[0].Trim();
            return typeof(NodeModel).Assembly.GetTypes().FirstOrDefault(t => t.FullName == fullName && typeof(NodeModel).IsAssignableFrom(t) && !t.IsAbstract)
                ?? Type.GetType(concreteType, false);
        }

        private NodeModel Find(string id)
        {
            return Nodes.FirstOrDefault(n => n.GUID.ToString().Equals(id, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Sets an input node's value from its text; an unknown id is left alone.</summary>
        public void SetInputValue(string nodeId, string value)
        {
            NodeModel node = Find(nodeId ?? "");
            if (node == null || !node.IsInputNode) return;
            node.InputValue = value;
            UpdateStates();
        }

        /// <summary>An input node that lacks its value is in warning, as is a node of a type the stand-in lacks.</summary>
        private void UpdateStates()
        {
            foreach (NodeModel node in Nodes) node.State = node.HasValue ? ElementState.Active : ElementState.Warning;
        }

        public void Run()
        {
            Evaluate(new Dictionary<NodeModel, object>());
            EvaluationCompleted?.Invoke(this, EventArgs.Empty);
        }

        public event EventHandler EvaluationCompleted;

        /// <summary>Evaluates every node after the nodes connected into it; a node given a value takes it.</summary>
        internal void Evaluate(IDictionary<NodeModel, object> given)
        {
            UpdateStates();
            var done = new HashSet<NodeModel>();
            foreach (NodeModel node in Nodes) Evaluate(node, given, done, new HashSet<NodeModel>());
        }

        /// <summary>A node that fails, or (but a watch) has an input with no value, is left in warning with no value; the others still run.</summary>
        private object Evaluate(NodeModel node, IDictionary<NodeModel, object> given, HashSet<NodeModel> done, HashSet<NodeModel> path)
        {
            if (done.Contains(node)) return node.CachedValue;
            if (!path.Add(node)) throw new InvalidOperationException("the graph has a cycle through " + node.Name);
            var inputs = Connectors.Where(c => c.End == node).Select(c => Evaluate(c.Start, given, done, path)).ToList();
            if (given.TryGetValue(node, out object value))
            {
                node.State = ElementState.Active;
                node.CachedValue = value;
            }
            else
            {
                if (inputs.Contains(null) && !(node is CoreNodeModels.Watch)) node.State = ElementState.Warning;
                try { node.CachedValue = node.State == ElementState.Active ? node.Evaluate(inputs) : null; }
                catch (Exception) { node.State = ElementState.Warning; node.CachedValue = null; }
            }
            done.Add(node);
            return node.CachedValue;
        }
    }

    /// <summary>Writes a workspace: its nodes (with their types), connectors, published inputs and bindings.</summary>
    public class WorkspaceWriteConverter : JsonConverter
    {
        public WorkspaceWriteConverter(ILogger logger) { }

        public override bool CanConvert(Type objectType) => typeof(WorkspaceModel).IsAssignableFrom(objectType);

        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var workspace = (WorkspaceModel)value;
            writer.WriteStartObject();
            writer.WritePropertyName("Uuid");
            writer.WriteValue(workspace.Guid.ToString());
            writer.WritePropertyName("Name");
            writer.WriteValue(workspace.Name);
            writer.WritePropertyName("Nodes");
            writer.WriteStartArray();
            foreach (NodeModel node in workspace.Nodes) serializer.Serialize(writer, node, typeof(NodeModel));
            writer.WriteEndArray();
            writer.WritePropertyName("Connectors");
            serializer.Serialize(writer, workspace.Connectors.ToList());
            writer.WritePropertyName("Inputs");
            writer.WriteStartArray();
            foreach (NodeModel node in workspace.Nodes.Where(n => n.IsInputNode && n.IsSetAsInput))
            {
                serializer.Serialize(writer, new { Id = node.GUID.ToString(), node.Name, Type = node.GetType().Name, Value = node.InputValue });
            }
            writer.WriteEndArray();
            // The stand-in's nodes create no host elements, so there is nothing bound to them.
            writer.WritePropertyName("Bindings");
            writer.WriteStartArray();
            writer.WriteEndArray();
            writer.WriteEndObject();
        }
    }

    /// <summary>Writes a connector as the ids of the nodes it joins.</summary>
    public class ConnectorConverter : JsonConverter
    {
        public ConnectorConverter(ILogger logger) { }

        public override bool CanConvert(Type objectType) => objectType == typeof(ConnectorModel);

        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            var connector = (ConnectorModel)value;
            new JObject(new JProperty("Start", connector.Start.GUID.ToString()), new JProperty("End", connector.End.GUID.ToString()),
                new JProperty("Id", connector.Id.ToString())).WriteTo(writer);
        }
    }

    /// <summary>Writes a dummy node back as the file gave it.</summary>
    public class DummyNodeWriteConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => objectType == typeof(DummyNode);

        public override bool CanRead => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            ((DummyNode)value).OriginalNodeContent.WriteTo(writer);
        }
    }

    /// <summary>Writes typed function parameters; the stand-in's nodes have none, so it converts nothing.</summary>
    public class TypedParameterConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType) => false;

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}

namespace Dynamo.Logging
{
    /// <summary>The log that the workspace converters take; the player hands them none.</summary>
    public interface ILogger
    {
        void Log(string tag, string message);
    }
}

namespace Dynamo.Utilities
{
    /// <summary>Resolves JSON references by id: a node or workspace by its GUID, anything else by a new one.</summary>
    public class IdReferenceResolver : IReferenceResolver
    {
        private readonly Dictionary<string, object> models = new Dictionary<string, object>();

        public void AddReference(object context, string reference, object value) { models[reference] = value; }

        public string GetReference(object context, object value)
        {
            string id = value is NodeModel node ? node.GUID.ToString() : value is Dynamo.Graph.Workspaces.WorkspaceModel ws ? ws.Guid.ToString() : null;
            id = id ?? models.FirstOrDefault(m => ReferenceEquals(m.Value, value)).Key ?? Guid.NewGuid().ToString();
            models[id] = value;
            return id;
        }

        public bool IsReferenced(object context, object value) { return models.Values.Any(v => ReferenceEquals(v, value)); }

        public object ResolveReference(object context, string reference)
        {
            return models.TryGetValue(reference, out object value) ? value : null;
        }
    }
}
