// Stand-in for the native geometry kernel behind the wrapper family: native memory (new/delete on the process heap),
// the tolerance block and the vector arithmetic that the other kernel files share. Layouts (all doubles unless named):
// point/vector 2d: x, y; point/vector 3d: x, y, z; tolerance: equalPoint, equalVector; matrices: rows of 3 or 4.
using System;
using System.Runtime.InteropServices;

internal unsafe partial class Module1
{
	internal static void* @new(ulong size)
	{
		IntPtr p = Marshal.AllocHGlobal((IntPtr)(long)size);
		byte* b = (byte*)p;
		for (ulong i = 0; i < size; i++)
		{
			b[i] = 0;
		}
		return (void*)p;
	}

	internal static void delete(void* p, ulong size)
	{
		if (p != null)
		{
			Marshal.FreeHGlobal((IntPtr)p);
		}
	}

	internal static void delete(void* p)
	{
		delete(p, 0uL);
	}

	/// <summary>Frees the buffer held at the given location and clears the location.</summary>
	internal static void re(byte** pBuffer)
	{
		delete(*pBuffer);
		*pBuffer = null;
	}

	/// <summary>Releases the buffer that the block's first field (m_data) points to; the block itself stays.</summary>
	internal static void ka(NativeBuffer32* pThis)
	{
		re((byte**)pThis);
	}

	// Tolerance: equalPoint at 0, equalVector at 8.
	internal static double xp(AstGeomTol* tol) { return ((double*)tol)[0]; }
	internal static void xo(AstGeomTol* tol, double value) { ((double*)tol)[0] = value; }
	internal static double xn(AstGeomTol* tol) { return ((double*)tol)[1]; }
	internal static void xm(AstGeomTol* tol, double value) { ((double*)tol)[1] = value; }
	internal static void xl(AstGeomTol* tol, AstGeomTol* value) { Ge.Copy(tol, value, 2); }
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		internal static void* @new(ulong size)
		{
			return global::Module1.@new(size);
		}

		internal static void delete(void* p, ulong size)
		{
			global::Module1.delete(p, size);
		}
	}
}

internal static unsafe partial class ADUI
{
	/// <summary>Releases the implementation object that the block's first field (m_pImpObj) points to.</summary>
	internal static void NativeBlockDtor(NativeBlock* pBlock)
	{
		Module1.re((byte**)pBlock);
	}
}

/// <summary>The kernel's shared arithmetic on native blocks of doubles.</summary>
internal static unsafe class Ge
{
	/// <summary>The tolerance that operators without a tolerance argument compare with.</summary>
	internal const double DefaultTol = 1e-10;

	internal static double EqPt(void* tol) { return ((double*)tol)[0]; }
	internal static double EqVec(void* tol) { return ((double*)tol)[1]; }

	internal static void Copy(void* dst, void* src, int count)
	{
		double* d = (double*)dst, s = (double*)src;
		for (int i = 0; i < count; i++)
		{
			d[i] = s[i];
		}
	}

	internal static void Set(double* d, double x, double y) { d[0] = x; d[1] = y; }
	internal static void Set(double* d, double x, double y, double z) { d[0] = x; d[1] = y; d[2] = z; }

	internal static double Dot2(double* a, double* b) { return a[0] * b[0] + a[1] * b[1]; }
	internal static double Dot3(double* a, double* b) { return a[0] * b[0] + a[1] * b[1] + a[2] * b[2]; }
	internal static double Len2(double* a) { return Math.Sqrt(Dot2(a, a)); }
	internal static double Len3(double* a) { return Math.Sqrt(Dot3(a, a)); }
	internal static double Cross2(double* a, double* b) { return a[0] * b[1] - a[1] * b[0]; }

	internal static void Cross3(double* a, double* b, double* r)
	{
		double x = a[1] * b[2] - a[2] * b[1], y = a[2] * b[0] - a[0] * b[2], z = a[0] * b[1] - a[1] * b[0];
		r[0] = x; r[1] = y; r[2] = z;
	}

	internal static double Dist2(double* a, double* b)
	{
		double dx = a[0] - b[0], dy = a[1] - b[1];
		return Math.Sqrt(dx * dx + dy * dy);
	}

	internal static double Dist3(double* a, double* b)
	{
		double dx = a[0] - b[0], dy = a[1] - b[1], dz = a[2] - b[2];
		return Math.Sqrt(dx * dx + dy * dy + dz * dz);
	}

	internal static void Normalize(double* v, int n, double tol)
	{
		double l = n == 2 ? Len2(v) : Len3(v);
		if (l > tol)
		{
			for (int i = 0; i < n; i++)
			{
				v[i] /= l;
			}
		}
	}

	/// <summary>Sine of the angle between two vectors is within the vector tolerance; a zero vector is parallel to none.</summary>
	internal static bool Parallel(double* a, double* b, int n, double tol)
	{
		double la = n == 2 ? Len2(a) : Len3(a), lb = n == 2 ? Len2(b) : Len3(b);
		if (la <= tol || lb <= tol)
		{
			return false;
		}
		double s;
		if (n == 2)
		{
			s = Math.Abs(Cross2(a, b));
		}
		else
		{
			double* c = stackalloc double[3];
			Cross3(a, b, c);
			s = Len3(c);
		}
		return s / (la * lb) <= tol;
	}

	internal static bool Perpendicular(double* a, double* b, int n, double tol)
	{
		double la = n == 2 ? Len2(a) : Len3(a), lb = n == 2 ? Len2(b) : Len3(b);
		if (la <= tol || lb <= tol)
		{
			return false;
		}
		double d = n == 2 ? Dot2(a, b) : Dot3(a, b);
		return Math.Abs(d) / (la * lb) <= tol;
	}

	internal static bool VecEqual(double* a, double* b, int n, double tol)
	{
		double s = 0;
		for (int i = 0; i < n; i++)
		{
			s += (a[i] - b[i]) * (a[i] - b[i]);
		}
		return Math.Sqrt(s) <= tol;
	}

	/// <summary>Unit vector perpendicular to n (n need not be unit): the arbitrary-axis rule.</summary>
	internal static void Perp(double* n, double* r)
	{
		double* u = stackalloc double[3];
		Copy(u, n, 3);
		Normalize(u, 3, 0);
		double* a = stackalloc double[3];
		if (Math.Abs(u[0]) < 1.0 / 64 && Math.Abs(u[1]) < 1.0 / 64)
		{
			Set(a, 0, 1, 0);
		}
		else
		{
			Set(a, 0, 0, 1);
		}
		Cross3(a, u, r);
		Normalize(r, 3, 0);
	}

	/// <summary>Angle in [0, 2pi).</summary>
	internal static double Angle0To2Pi(double a)
	{
		double t = 2 * Math.PI;
		a %= t;
		return a < 0 ? a + t : a;
	}

	/// <summary>Rotates v (3 doubles) about a unit axis by angle (right-hand rule).</summary>
	internal static void Rotate(double* v, double angle, double* axis)
	{
		double* k = stackalloc double[3];
		Copy(k, axis, 3);
		Normalize(k, 3, 0);
		double c = Math.Cos(angle), s = Math.Sin(angle);
		double* kxv = stackalloc double[3];
		Cross3(k, v, kxv);
		double kv = Dot3(k, v);
		for (int i = 0; i < 3; i++)
		{
			v[i] = v[i] * c + kxv[i] * s + k[i] * kv * (1 - c);
		}
	}

	// Array blocks (32 bytes): int count at 0, int stride at 4, data pointer at 8.
	internal static void* ArrayElement(void* block, int i)
	{
		byte* b = (byte*)block;
		return *(byte**)(b + 8) + (long)i * *(int*)(b + 4);
	}
}
