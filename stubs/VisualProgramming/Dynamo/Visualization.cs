// Stand-in for the visual-programming host's render packages: the geometry's tessellation as vertex streams.
// The stand-in's geometry adds points and line strips; it carries no colours, textures or meshes.
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Interfaces;

namespace Autodesk.DesignScript.Interfaces
{
    /// <summary>An object that can draw itself into a render package.</summary>
    public interface IGraphicItem
    {
        void Tessellate(IRenderPackage package, TessellationParameters parameters);
    }

    public class TessellationParameters
    {
        public int MaxTessellationDivisions { get; set; }
    }

    public interface IRenderPackage
    {
        void AddPointVertex(double x, double y, double z);

        void AddLineStripVertex(double x, double y, double z);

        void AddLineStripVertexCount(int count);

        IEnumerable<double> PointVertices { get; }
        IEnumerable<byte> PointVertexColors { get; }
        IEnumerable<double> LineStripVertices { get; }
        IEnumerable<int> LineStripVertexCounts { get; }
        IEnumerable<byte> LineStripVertexColors { get; }
        IEnumerable<double> MeshVertices { get; }
        IEnumerable<double> MeshNormals { get; }
        IEnumerable<byte> MeshVertexColors { get; }
        IEnumerable<double> MeshTextureCoordinates { get; }
        IEnumerable<byte> Colors { get; }
        int ColorsStride { get; }
        bool RequiresPerVertexColoration { get; }
    }
}

namespace Dynamo.Visualization
{
    public class DefaultRenderPackageFactory
    {
        public TessellationParameters TessellationParameters { get; } = new TessellationParameters();

        public IRenderPackage CreateRenderPackage()
        {
            return new RenderPackage();
        }
    }

    /// <summary>Vertex streams (x, y, z per vertex). Nothing here adds colours, so none is needed per vertex.</summary>
    public class RenderPackage : IRenderPackage
    {
        private readonly List<double> pointVertices = new List<double>();
        private readonly List<double> lineStripVertices = new List<double>();
        private readonly List<int> lineStripVertexCounts = new List<int>();

        public void AddPointVertex(double x, double y, double z) { pointVertices.AddRange(new[] { x, y, z }); }

        public void AddLineStripVertex(double x, double y, double z) { lineStripVertices.AddRange(new[] { x, y, z }); }

        public void AddLineStripVertexCount(int count) { lineStripVertexCounts.Add(count); }

        public IEnumerable<double> PointVertices => pointVertices;
        public IEnumerable<byte> PointVertexColors => Enumerable.Empty<byte>();
        public IEnumerable<double> LineStripVertices => lineStripVertices;
        public IEnumerable<int> LineStripVertexCounts => lineStripVertexCounts;
        public IEnumerable<byte> LineStripVertexColors => Enumerable.Empty<byte>();
        public IEnumerable<double> MeshVertices => Enumerable.Empty<double>();
        public IEnumerable<double> MeshNormals => Enumerable.Empty<double>();
        public IEnumerable<byte> MeshVertexColors => Enumerable.Empty<byte>();
        public IEnumerable<double> MeshTextureCoordinates => Enumerable.Empty<double>();

        /// <summary>The texture map's colours: no geometry here has one.</summary>
        public IEnumerable<byte> Colors => null;
        public int ColorsStride => 0;
        public bool RequiresPerVertexColoration => false;
    }
}
