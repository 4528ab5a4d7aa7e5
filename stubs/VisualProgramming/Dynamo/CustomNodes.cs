// Stand-in for the visual-programming host's custom nodes: a node that stands for a definition (*.dyf) by the
// definition's name, the workspace a definition is edited in, and what registering a definition tells (its name).
using System.Collections.Generic;
using System.Linq;
using Dynamo.Graph.Nodes;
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
    /// <summary>An instance of a custom node definition; the stand-in passes its first input on.</summary>
    public class Function : NodeModel
    {
        /// <summary>The definition's name (its file name without extension).</summary>
        [JsonProperty]
        public string Definition { get; set; }

        internal override object Evaluate(IList<object> inputs) => inputs.FirstOrDefault();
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
