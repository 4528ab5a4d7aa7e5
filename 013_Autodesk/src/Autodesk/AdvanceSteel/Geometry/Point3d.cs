/*
 * Wraps a native point whose 24-byte block is obtained in each constructor and then handed to
 * Module1 routines for every query and change. Geometry calls take the Native pointers of
 * Vector3d, Matrix3d, Tol or other Point3d arguments, tolerance checks default to Tol.globalTol,
 * and the mutators return this for chaining. Dispose ends in agb whichever path runs.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Geometry;

public partial class Point3d : IDisposable
{
	private unsafe AstGeomPoint3d* m_pNative;

	public unsafe AstGeomPoint3d* Native
	{
		get
		{
			return m_pNative;
		}
		set
		{
			// Like the other wrappers, the setter hands both the old pointer and the new value to
			// Module1.ur instead of assigning m_pNative.
			Module1.ur(m_pNative, value);
			GC.KeepAlive((object)this);
		}
	}

	public unsafe double x
	{
		get
		{
			// Reads the first double of the native block directly, with no native call and no
			// GC.KeepAlive; the setter writes the same eight bytes.
			return *(double*)m_pNative;
		}
		set
		{
			*(double*)(m_pNative) = value;
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both paths end in agb, since ReleaseNative only calls agb.
		if (disposing)
		{
			ReleaseNative();
		}
		else
		{
			agb();
		}
	}

	private void ReleaseNative()
	{
		agb();
	}

	public unsafe Point3d(AstGeomPoint3d* pt)
	{
		// The 24-byte size requested here is the same one passed to Module1.delete on failure; if
		// @new yields null, ps is skipped and m_pNative ends up null without an exception.
		AstGeomPoint3d* ptr = (AstGeomPoint3d*)Module1.@new(24uL);
		AstGeomPoint3d* ptr3;
		try
		{
			ptr3 = (ptr != null) ? Module1.ps(ptr, pt) : null;
		}
		catch
		{
			// Only an exception thrown inside the try reaches here; the block from @new goes back
			// to Module1.delete and the exception is rethrown unchanged.
			if (ptr != null)
			{
				Module1.delete(ptr, 24uL);
			}
			throw;
		}
		m_pNative = ptr3;
		GC.KeepAlive((object)this);
	}

	public unsafe Point3d(Point3d source)
	{
		AstGeomPoint3d* ptr = (AstGeomPoint3d*)Module1.@new(24uL);
		AstGeomPoint3d* ptr3;
		try
		{
			if (ptr != null)
			{
				// source.Native is read only after a non-null block, so a null source throws here,
				// after @new, and the catch passes that block to delete.
				AstGeomPoint3d* native = source.Native;
				ptr3 = Module1.ps(ptr, native);
			}
			else
			{
				ptr3 = null;
			}
		}
		catch
		{
			if (ptr != null)
			{
				Module1.delete(ptr, 24uL);
			}
			throw;
		}
		m_pNative = ptr3;
		GC.KeepAlive((object)this);
	}

	public unsafe Point3d(double x, double y, double z)
	{
		AstGeomPoint3d* ptr = (AstGeomPoint3d*)Module1.@new(24uL);
		AstGeomPoint3d* ptr3;
		try
		{
			ptr3 = (ptr != null) ? Module1.ps(ptr, x, y, z) : null;
		}
		catch
		{
			if (ptr != null)
			{
				Module1.delete(ptr, 24uL);
			}
			throw;
		}
		m_pNative = ptr3;
		GC.KeepAlive((object)this);
	}

	public unsafe Point3d()
	{
		AstGeomPoint3d* ptr = (AstGeomPoint3d*)Module1.@new(24uL);
		AstGeomPoint3d* ptr3;
		try
		{
			ptr3 = (ptr != null) ? Module1.ps(ptr) : null;
		}
		catch
		{
			if (ptr != null)
			{
				Module1.delete(ptr, 24uL);
			}
			throw;
		}
		m_pNative = ptr3;
		GC.KeepAlive((object)this);
	}

	public unsafe double DotProduct(Vector3d vector3d)
	{
		double num = Module1.ade(m_pNative, vector3d.Native);
		GC.KeepAlive((object)this);
		return num;
	}

	public unsafe Point3d TransformBy(Matrix3d matrix3d)
	{
		Module1.adc(m_pNative, matrix3d.Native);
		GC.KeepAlive((object)this);
		// Returns this, not a new Point3d, so p.TransformBy(m).Add(v) keeps working on p's own
		// native block.
		return this;
	}

	public unsafe Point3d RotateBy(double angle, Vector3d vRot, Point3d ptWrt)
	{
		AstGeomPoint3d* native = ptWrt.Native;
		Module1.adb(m_pNative, angle, vRot.Native, native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe Point3d ScaleBy(double dScaleFactor, Point3d ptWrt)
	{
		Module1.ada(m_pNative, dScaleFactor, ptWrt.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe double DistanceTo(Point3d ptOther)
	{
		double num;
		AstGeomPoint3d* native2 = ptOther.Native;
		num = Module1.acs(m_pNative, native2);
		GC.KeepAlive((object)this);
		return num;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsEqualTo(Point3d ptOther)
	{
		return IsEqualTo(ptOther, Tol.globalTol);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsEqualTo(Point3d ptOther, Tol tol)
	{
		bool result;
		AstGeomPoint3d* native2 = ptOther.Native;
		result = Module1.acp(m_pNative, native2, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	public unsafe Point3d Set(double x, double y, double z)
	{
		Module1.aco(m_pNative, x, y, z);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe Point3d Add(Vector3d addVector)
	{
		Module1.acn(m_pNative, addVector.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool operator ==(Point3d ptThis, Point3d ptOther)
	{
		// Same instance, including both null, gives true; exactly one null gives false; only two
		// distinct non-null points reach acw.
		if (object.ReferenceEquals((object)ptThis, (object)ptOther))
		{
			return true;
		}
		if (!object.ReferenceEquals((object)ptThis, (object)null) && !object.ReferenceEquals((object)ptOther, (object)null))
		{
			AstGeomPoint3d* native2 = ptOther.Native;
			return Module1.acw(ptThis.Native, native2);
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool operator !=(Point3d ptThis, Point3d ptOther)
	{
		// Mirrors ==: both null gives false and exactly one null gives true, e.g. p != null is
		// true for any non-null p.
		if (object.ReferenceEquals((object)ptThis, (object)ptOther))
		{
			return false;
		}
		if (!object.ReferenceEquals((object)ptThis, (object)null) && !object.ReferenceEquals((object)ptOther, (object)null))
		{
			AstGeomPoint3d* native2 = ptOther.Native;
			return Module1.acv(ptThis.Native, native2);
		}
		return true;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize((object)this);
	}
}
