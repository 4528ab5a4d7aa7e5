/*
 * Wraps a native bound block held through m_pNative and forwards each operation to a Module1
 * routine, passing the Native pointers of the Point3d, Vector3d or other BoundBlock3d arguments.
 * Set, Extend and Swell return this so calls can be chained on one instance, and Dispose always
 * ends in agf.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Geometry;

public partial class BoundBlock3d : IDisposable
{
	private unsafe AstGeomBoundBlock3d* m_pNative;

	public unsafe AstGeomBoundBlock3d* Native
	{
		get
		{
			return m_pNative;
		}
		set
		{
			// The setter does not assign m_pNative itself; both the current pointer and the new
			// value go to Module1.pv.
			Module1.pv(m_pNative, value);
			// Keeps this wrapper reachable until the native call has returned, a step repeated
			// after every native call in these classes.
			GC.KeepAlive((object)this);
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches call agf, so the disposing flag does not change what runs.
		if (disposing)
		{
			agf();
		}
		else
		{
			agf();
		}
	}

	private void ReleaseNative()
	{
		agf();
	}

	public unsafe BoundBlock3d Set(Point3d ptBase, Vector3d vDir1, Vector3d vDir2, Vector3d vDir3)
	{
		Module1.pm(m_pNative, ptBase.Native, vDir1.Native, vDir2.Native, vDir3.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe BoundBlock3d Set(Point3d ptPoint1, Point3d ptPoint2)
	{
		Module1.pm(m_pNative, ptPoint1.Native, ptPoint2.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe BoundBlock3d Extend(Point3d ptToPoint)
	{
		Module1.pl(m_pNative, ptToPoint.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe BoundBlock3d Swell(double dDistance)
	{
		Module1.pk(m_pNative, dDistance);
		GC.KeepAlive((object)this);
		return this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool Contains(Point3d ptToCheck)
	{
		bool result = Module1.pj(m_pNative, ptToCheck.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsDisjoint(BoundBlock3d bbOther)
	{
		bool result;
		// A null bbOther throws NullReferenceException here, before any native call is made.
		AstGeomBoundBlock3d* native2 = bbOther.Native;
		result = Module1.pi(m_pNative, native2);
		GC.KeepAlive((object)this);
		return result;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize((object)this);
	}
}
