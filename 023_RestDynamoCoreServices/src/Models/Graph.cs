using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace IO.Swagger.Models
{
    /// <summary>
    /// A graph to run: the graph file's content (its nodes and connectors as the file holds them), the values of
    /// its inputs, the nodes whose values are wanted, and its view (whether each node shows its geometry).
    /// </summary>
    [DataContract]
    public class Graph
    {
        [DataMember(Name = "Uuid")]
        public string Uuid { get; set; }

        [DataMember(Name = "Name")]
        public string Name { get; set; }

        [DataMember(Name = "Nodes")]
        public List<object> Nodes { get; set; }

        [DataMember(Name = "Connectors")]
        public List<object> Connectors { get; set; }

        [DataMember(Name = "Inputs")]
        public List<InputOutputData> Inputs { get; set; }

        [DataMember(Name = "Outputs")]
        public List<InputOutputData> Outputs { get; set; }

        [DataMember(Name = "View")]
        public View View { get; set; }

        /// <summary>The graph as a graph file's JSON.</summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }

    [DataContract]
    public class View
    {
        [DataMember(Name = "NodeViews")]
        public List<NodeView> NodeViews { get; set; }
    }

    [DataContract]
    public class NodeView
    {
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        [DataMember(Name = "ShowGeometry")]
        public bool? ShowGeometry { get; set; }

        [DataMember(Name = "Excluded")]
        public bool? Excluded { get; set; }
    }
}
