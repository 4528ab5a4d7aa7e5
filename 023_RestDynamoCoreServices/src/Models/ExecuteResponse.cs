using System.Collections.Generic;
using System.Runtime.Serialization;

namespace IO.Swagger.Models
{
    /// <summary>What a graph run gives: the values of its output nodes and the geometry of the nodes that show it.</summary>
    [DataContract]
    public class ExecuteResponse
    {
        [DataMember(Name = "Outputs")]
        public List<InputOutputData> Outputs { get; set; }

        [DataMember(Name = "Geometry")]
        public List<RawGeometry> Geometry { get; set; }
    }

    /// <summary>A node's id (a GUID) and a value as text: an input's value to set, or an output's value.</summary>
    [DataContract]
    public class InputOutputData
    {
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        [DataMember(Name = "Value")]
        public string Value { get; set; }
    }

    /// <summary>The tessellated geometry of one node, one entry a geometry object.</summary>
    [DataContract]
    public class RawGeometry
    {
        [DataMember(Name = "Id")]
        public string Id { get; set; }

        [DataMember(Name = "GeometryEntries")]
        public List<RawGeometryEntry> GeometryEntries { get; set; }
    }

    /// <summary>
    /// One geometry object's render streams: vertices, normals and texture coordinates as 32-bit floats, colours as
    /// bytes (RGBA), line strip counts as 32-bit integers, all little-endian.
    /// </summary>
    [DataContract]
    public class RawGeometryEntry
    {
        [DataMember(Name = "PointVertices")]
        public byte[] PointVertices { get; set; }

        [DataMember(Name = "PointVertexColors")]
        public byte[] PointVertexColors { get; set; }

        [DataMember(Name = "LineStripVertices")]
        public byte[] LineStripVertices { get; set; }

        [DataMember(Name = "LineStripCounts")]
        public byte[] LineStripCounts { get; set; }

        [DataMember(Name = "LineStripColors")]
        public byte[] LineStripColors { get; set; }

        [DataMember(Name = "TriangleVertices")]
        public byte[] TriangleVertices { get; set; }

        [DataMember(Name = "TriangleNormals")]
        public byte[] TriangleNormals { get; set; }

        [DataMember(Name = "TriangleVertexColors")]
        public byte[] TriangleVertexColors { get; set; }

        [DataMember(Name = "TriangleTextureCoordinates")]
        public byte[] TriangleTextureCoordinates { get; set; }

        [DataMember(Name = "Colors")]
        public byte[] Colors { get; set; }

        [DataMember(Name = "ColorsStride")]
        public int ColorsStride { get; set; }

        [DataMember(Name = "RequiresPerVertexColoration")]
        public bool RequiresPerVertexColoration { get; set; }
    }
}
