using System;

namespace Autodesk.AdvanceSteel.Geometry;

/// <summary>
/// The other half of Point3d: the origin, the difference of two points and the release of the native block.
/// </summary>
public partial class Point3d
{
	public static Point3d kOrigin
	{
		get
		{
			return new Point3d();
		}
	}

	/// <summary>
	/// The vector from ptOther to this point.
	/// </summary>
	public unsafe Vector3d Subtract(Point3d ptOther)
	{
		double* a = (double*)m_pNative;
		double* b = (double*)ptOther.Native;
		Vector3d result = new Vector3d(a[0] - b[0], a[1] - b[1], a[2] - b[2]);
		GC.KeepAlive(this);
		return result;
	}

	~Point3d()
	{
		Dispose(false);
	}

	private unsafe void agb()
	{
		if (m_pNative != null)
		{
			Module1.delete(m_pNative, 24uL);
			m_pNative = null;
		}
	}
}
