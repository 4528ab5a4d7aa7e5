using System;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// The other half of Polyline3d, as part 018 calls it: a vertex and its information read by index, and a vertex
	/// appended.
	/// </summary>
	public partial class Polyline3d
	{
		public unsafe int GetVertexAt(int index, out Point3d vertex)
		{
			vertex = new Point3d();
			int ret = Interoperability.Module1.GetVertexAt(m_pNative, index, vertex.Native);
			GC.KeepAlive(this);
			return ret;
		}

		public unsafe int GetVertexInfoAt(int index, out VertexInfo vInfo)
		{
			vInfo = new VertexInfo();
			int ret = Interoperability.Module1.GetVertexInfoAt(m_pNative, index, vInfo.Native);
			GC.KeepAlive(this);
			return ret;
		}

		/// <summary>
		/// Adds the vertex with its information after the last one; with bReinit the polyline's normal and validity
		/// are worked out again.
		/// </summary>
		public unsafe void Append(Point3d vertex, VertexInfo vInfo, bool bReinit)
		{
			Interoperability.Module1.AppendVertex(m_pNative, vertex.Native, vInfo != null ? vInfo.Native : null);
			if (bReinit)
				Reinitialize();
			GC.KeepAlive(this);
		}
	}

	/// <summary>
	/// The other half of VertexInfo, as part 018 calls it: an arc's vertex information from its radius, center and
	/// normal.
	/// </summary>
	public partial class VertexInfo
	{
		public VertexInfo(double radius, Point3d centerPoint, Vector3d normal)
			: this()
		{
			Set(centerPoint, normal, radius, 0.0);
		}
	}
}
