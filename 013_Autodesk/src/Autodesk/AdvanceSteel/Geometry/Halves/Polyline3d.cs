using System;

namespace Autodesk.AdvanceSteel.Geometry
{
	/// <summary>
	/// The other half of Polyline3d: construction (empty, or a copy of a native polyline) and the release of the
	/// native block.
	/// </summary>
	public partial class Polyline3d
	{
		public unsafe Polyline3d()
		{
			m_pNative = (AstGeomPolyline3d*)Interoperability.Module1.@new(280);
		}

		public unsafe Polyline3d(AstGeomPolyline3d* polyline)
			: this()
		{
			Interoperability.Module1.um(m_pNative, polyline);
		}

		private unsafe void ReleaseNative()
		{
			if (m_pNative != null)
			{
				// The vertex records live in their own block, at offset 8.
				Module1.re((byte**)((byte*)m_pNative + 8));
				Interoperability.Module1.delete(m_pNative, 280);
				m_pNative = null;
			}
		}
	}

	/// <summary>
	/// The other half of VertexInfo: construction (no processing, or a copy of a native one) and the release of the
	/// native block.
	/// </summary>
	public partial class VertexInfo
	{
		public unsafe VertexInfo()
		{
			m_pNative = (AstGeomVertexInfo*)Module1.@new(72ul);
		}

		public unsafe VertexInfo(AstGeomVertexInfo* info)
			: this()
		{
			Module1.un(m_pNative, info);
		}

		~VertexInfo()
		{
			Dispose(false);
		}

		unsafe private void ReleaseNative()
		{
			if (m_pNative != null)
			{
				Module1.delete(m_pNative, 72ul);
				m_pNative = null;
			}
		}
	}

	/// <summary>
	/// The other half of Extents: construction, empty (not valid) until something is added.
	/// </summary>
	public partial class Extents
	{
		public unsafe Extents()
		{
			m_pNative = (AstGeomExtents*)Interoperability.Module1.@new(56);
		}
	}

	/// <summary>
	/// The other half of BoundBlock2d: construction and the release of the native block.
	/// </summary>
	public partial class BoundBlock2d
	{
		public unsafe BoundBlock2d()
		{
			m_pNative = (AstGeomBoundBlock2d*)Module1.@new(80ul);
		}

		~BoundBlock2d()
		{
			Dispose(false);
		}

		unsafe private void ReleaseNative()
		{
			if (m_pNative != null)
			{
				Module1.delete(m_pNative, 80ul);
				m_pNative = null;
			}
		}
	}

	/// <summary>
	/// The other half of BoundBlock3d: construction and the release of the native block.
	/// </summary>
	public partial class BoundBlock3d
	{
		public unsafe BoundBlock3d()
		{
			m_pNative = (AstGeomBoundBlock3d*)Module1.@new(128ul);
		}

		~BoundBlock3d()
		{
			Dispose(false);
		}

		private unsafe void agf()
		{
			if (m_pNative != null)
			{
				Module1.delete(m_pNative, 128ul);
				m_pNative = null;
			}
		}
	}
}
