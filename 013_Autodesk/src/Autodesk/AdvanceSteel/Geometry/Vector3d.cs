/*
 * Wraps a native 3D vector and forwards each operation on it to Module1, passing the Native
 * pointers of Matrix3d, Plane, Tol and other Vector3d arguments. Overloads without a Tol use
 * Tol.globalTol, either by calling the Tol overload or by fetching it inline as Normalize() and
 * IsZeroLength() do. Mutators such as Negate, RotateBy and Set return this so calls chain on one
 * instance, and Dispose ends in agd.
 */
using System;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;

namespace Autodesk.AdvanceSteel.Geometry;

public partial class Vector3d : IDisposable
{
	private unsafe AstGeomVector3d* m_pNative;

	public unsafe AstGeomVector3d* Native
	{
		get
		{
			return m_pNative;
		}
		set
		{
			// Both the old pointer and the new value go to Module1.si; m_pNative is not assigned
			// here.
			Module1.si(m_pNative, value);
			GC.KeepAlive((object)this);
		}
	}

	[HandleProcessCorruptedStateExceptions]
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both branches reach agd, since ReleaseNative only calls agd.
		if (disposing)
		{
			ReleaseNative();
		}
		else
		{
			agd();
		}
	}

	private void ReleaseNative()
	{
		agd();
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool operator ==(Vector3d vThis, Vector3d vOther)
	{
		// Same reference, including both null, is equal; one null side is unequal; only two
		// distinct non-null vectors reach afy.
		if (object.ReferenceEquals((object)vThis, (object)vOther))
		{
			return true;
		}
		if (!object.ReferenceEquals((object)vThis, (object)null) && !object.ReferenceEquals((object)vOther, (object)null))
		{
			AstGeomVector3d* native2 = vOther.Native;
			return Module1.afy(vThis.Native, native2);
		}
		return false;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe static bool operator !=(Vector3d vThis, Vector3d vOther)
	{
		// Mirrors ==, so v != null is true for any non-null v and null != null is false; afx
		// decides every other case.
		if (object.ReferenceEquals((object)vThis, (object)vOther))
		{
			return false;
		}
		if (!object.ReferenceEquals((object)vThis, (object)null) && !object.ReferenceEquals((object)vOther, (object)null))
		{
			AstGeomVector3d* native2 = vOther.Native;
			return Module1.afx(vThis.Native, native2);
		}
		return true;
	}

	public unsafe Vector3d TransformBy(Matrix3d matLeftSide)
	{
		// Returns this after the call, so chaining continues on the caller's own vector and no new
		// Vector3d is created.
		Module1.afu(m_pNative, matLeftSide.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe Vector3d RotateBy(double dAngle, Vector3d vAxis)
	{
		Module1.aft(m_pNative, dAngle, vAxis.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsEqualTo(Vector3d vOther)
	{
		return IsEqualTo(vOther, Tol.globalTol);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsEqualTo(Vector3d vOther, Tol tol)
	{
		bool result;
		AstGeomVector3d* native2 = vOther.Native;
		result = Module1.afr(m_pNative, native2, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	public unsafe uint GetLargestElement()
	{
		// The native int is cast unchecked to uint, so a negative result such as -1 would come
		// back as 4294967295.
		int result = Module1.afq(m_pNative);
		GC.KeepAlive((object)this);
		return (uint)result;
	}

	public unsafe Vector3d Negate()
	{
		Module1.afp(m_pNative);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe double GetAngleTo(Plane pPlane)
	{
		double result = Module1.afn(m_pNative, pPlane.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	public unsafe double GetAngleTo(Vector3d vOther, Vector3d vReference)
	{
		double num;
		AstGeomVector3d* native3;
		// The reference pointer is read first, but afn receives this, vOther, then vReference in
		// that order.
		AstGeomVector3d* native2 = vReference.Native;
		native3 = vOther.Native;
		num = Module1.afn(m_pNative, native3, native2);
		GC.KeepAlive((object)this);
		return num;
	}

	public unsafe double GetAngleTo(Vector3d vOther)
	{
		double num;
		AstGeomVector3d* native2 = vOther.Native;
		num = Module1.afn(m_pNative, native2);
		GC.KeepAlive((object)this);
		return num;
	}

	public unsafe double GetAngleOnPlane(Plane pPlane)
	{
		double result = Module1.afm(m_pNative, pPlane.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	public Vector3d GetNormal()
	{
		return GetNormal(Tol.globalTol);
	}

	public unsafe Vector3d Normalize()
	{
		// Fetches Tol.globalTol inline, so Normalize() makes the same afk call as
		// Normalize(Tol.globalTol).
		Tol globalTol = Tol.globalTol;
		Module1.afk(m_pNative, globalTol.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe Vector3d Normalize(Tol tol)
	{
		Module1.afk(m_pNative, tol.Native);
		GC.KeepAlive((object)this);
		return this;
	}

	public unsafe double GetLength()
	{
		double result = Module1.afj(m_pNative);
		GC.KeepAlive((object)this);
		return result;
	}

	public unsafe double GetLengthSqrd()
	{
		double result = Module1.afi(m_pNative);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsZeroLength()
	{
		bool result;
		// Like Normalize(), fetches Tol.globalTol inline rather than forwarding, giving the same
		// afh call as IsZeroLength(Tol.globalTol).
		Tol globalTol = Tol.globalTol;
		result = Module1.afh(m_pNative, globalTol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsZeroLength(Tol tol)
	{
		bool result = Module1.afh(m_pNative, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsParallelTo(Vector3d vOther)
	{
		return IsParallelTo(vOther, Tol.globalTol);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsParallelTo(Vector3d vOther, Tol tol)
	{
		bool result;
		AstGeomVector3d* native2 = vOther.Native;
		result = Module1.afg(m_pNative, native2, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsCodirectionalTo(Vector3d vOther)
	{
		return IsCodirectionalTo(vOther, Tol.globalTol);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsCodirectionalTo(Vector3d vOther, Tol tol)
	{
		bool result;
		AstGeomVector3d* native2 = vOther.Native;
		result = Module1.aff(m_pNative, native2, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool IsPerpendicularTo(Vector3d vOther)
	{
		return IsPerpendicularTo(vOther, Tol.globalTol);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsPerpendicularTo(Vector3d vOther, Tol tol)
	{
		bool result;
		AstGeomVector3d* native2 = vOther.Native;
		result = Module1.afe(m_pNative, native2, tol.Native);
		GC.KeepAlive((object)this);
		return result;
	}

	public unsafe double DotProduct(Vector3d vOther)
	{
		double num;
		// A null vOther throws NullReferenceException at vOther.Native before afd runs; the same
		// holds for every method here that reads an argument's Native.
		AstGeomVector3d* native2 = vOther.Native;
		num = Module1.afd(m_pNative, native2);
		GC.KeepAlive((object)this);
		return num;
	}

	public unsafe Vector3d Set(double x, double y, double z)
	{
		Module1.aez(m_pNative, x, y, z);
		GC.KeepAlive((object)this);
		return this;
	}

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize((object)this);
	}
}
