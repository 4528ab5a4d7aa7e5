// Stand-in for the visual-programming host's custom nodes: a node that stands for a definition (*.dyf) by the
// definition's name, the workspace a definition is edited in, and what registering a definition tells (its name).
// A definition is a graph in the graph file's JSON format: its nodes set as input take an instance's inputs in
// order, and its node set as output gives the instance's value.
using System.Collections.Generic;
using System.Linq;
using Dynamo.Core;
using Dynamo.Graph.Nodes;
using Dynamo.Graph.Workspaces;
using Newtonsoft.Json;

namespace Dynamo.Graph.Workspaces
{
    public interface IWorkspaceModel
    {
    }

    /// <summary>The workspace of a custom node definition opened for editing.</summary>
    public class CustomNodeWorkspaceModel : WorkspaceModel
    {
    }
}

namespace Dynamo.Graph.Nodes.CustomNodes
{
    /// <summary>An instance of a custom node definition: it runs the definition registered under its name.</summary>
    public class Function : NodeModel
    {
        /// <summary>The definition's name (its file name without extension).</summary>
        [JsonProperty]
        public string Definition { get; set; }

        /// <summary>The definitions known to the model whose graph holds this instance.</summary>
        internal CustomNodeManager CustomNodeManager { get; set; }

        /// <summary>A definition that is not registered leaves the instance without a value.</summary>
        internal override bool HasValue => Definition != null && CustomNodeManager != null && CustomNodeManager.Definitions.ContainsKey(Definition);

        internal override object Evaluate(IList<object> inputs)
        {
            var definition = HomeWorkspaceModel.Load(CustomNodeManager.Definitions[Definition], CustomNodeManager);
            var given = definition.Nodes.Where(n => n.IsInputNode && n.IsSetAsInput).Zip(inputs, (n, v) => new { n, v }).ToDictionary(p => p.n, p => p.v);
            definition.Evaluate(given);
            return definition.Nodes.FirstOrDefault(n => n.IsSetAsOutput)?.CachedValue;
        }
    }
}

namespace Dynamo.Core
{
    public class CustomNodeInfo
    {
        public CustomNodeInfo(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Dynamo.Graph.Notes
{
    /// <summary>Part 015 imports this namespace and calls nothing in it; the marker lets the import resolve.</summary>
    internal static class NamespaceMarker
    {
    }
}
