/*
 * Wraps a native tolerance object; EqualPoint and EqualVector are read and written through Module1
 * accessors on m_pNative with no managed copy, and Point3d and Vector3d pass Native into their
 * comparisons. Dispose ends in agp on either path.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Geometry;

public partial class Tol : IDisposable
{
	private unsafe AstGeomTol* m_pNative;

	public unsafe double EqualPoint
	{
		get
		{
			double result = Module1.xp(m_pNative);
			GC.KeepAlive((object)this);
			return result;
		}
		set
		{
			Module1.xo(m_pNative, value);
			GC.KeepAlive((object)this);
		}
	}

	public unsafe double EqualVector
	{
		get
		{
			double result = Module1.xn(m_pNative);
			GC.KeepAlive((object)this);
			return result;
		}
		set
		{
			Module1.xm(m_pNative, value);
			GC.KeepAlive((object)this);
		}
	}

	public unsafe AstGeomTol* Native
	{
		get
		{
			return m_pNative;
		}
		set
		{
			// The setter passes both the current and the new pointer to Module1.xl rather than
			// assigning m_pNative.
			Module1.xl(m_pNative, value);
			GC.KeepAlive((object)this);
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		if (disposing)
		{
			ReleaseNative();
		}
		else
		{
			agp();
		}
	}

	private void ReleaseNative()
	{
		agp();
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize((object)this);
	}
}
