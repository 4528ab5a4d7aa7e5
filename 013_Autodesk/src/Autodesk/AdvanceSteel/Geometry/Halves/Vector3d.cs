using System;

namespace Autodesk.AdvanceSteel.Geometry;

/// <summary>
/// The other half of Vector3d: construction, the X axis, the unit copy and the release of the native block.
/// </summary>
public partial class Vector3d
{
	public unsafe Vector3d(double x, double y, double z)
	{
		m_pNative = (AstGeomVector3d*)Module1.@new(32uL);
		Module1.aez(m_pNative, x, y, z);
	}

	public unsafe Vector3d(AstGeomVector3d* vector)
	{
		m_pNative = (AstGeomVector3d*)Module1.@new(32uL);
		Module1.si(m_pNative, vector);
	}

	public static Vector3d kXAxis
	{
		get
		{
			return new Vector3d(1.0, 0.0, 0.0);
		}
	}

	/// <summary>
	/// A unit copy of this vector; this vector is left as it is.
	/// </summary>
	public unsafe Vector3d GetNormal(Tol tol)
	{
		Vector3d result = new Vector3d(m_pNative);
		GC.KeepAlive(this);
		return result.Normalize(tol);
	}

	~Vector3d()
	{
		Dispose(false);
	}

	private unsafe void agd()
	{
		if (m_pNative != null)
		{
			Module1.delete(m_pNative, 32uL);
			m_pNative = null;
		}
	}
}
