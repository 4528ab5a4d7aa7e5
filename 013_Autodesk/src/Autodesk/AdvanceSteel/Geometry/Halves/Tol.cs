using System;

namespace Autodesk.AdvanceSteel.Geometry;

/// <summary>
/// The other half of Tol: construction, the shared global tolerance and the release of the native block.
/// </summary>
public partial class Tol
{
	/// <summary>
	/// The tolerance that every overload without a Tol argument uses.
	/// </summary>
	public static Tol globalTol = new Tol();

	public Tol()
		: this(1E-10, 1E-10)
	{
	}

	public unsafe Tol(double equalPoint, double equalVector)
	{
		m_pNative = (AstGeomTol*)Module1.@new(24uL);
		Module1.xo(m_pNative, equalPoint);
		Module1.xm(m_pNative, equalVector);
	}

	~Tol()
	{
		Dispose(false);
	}

	private unsafe void agp()
	{
		if (m_pNative != null)
		{
			Module1.delete(m_pNative, 24uL);
			m_pNative = null;
		}
	}
}
