// Stand-in for the native geometry kernel: axis-aligned extents and bound blocks.
// Extents (doubles): min 0, max 3, valid flag 6. A bound block is the parallelogram (2d) or parallelepiped (3d)
// base + s1 dir1 + s2 dir2 (+ s3 dir3), every s in [0, 1]: base at 0, then the directions, dim doubles each.
using System;

internal static unsafe class Box
{
	internal static void Add(double* e, double* pt)
	{
		if (e[6] == 0)
		{
			Ge.Copy(e, pt, 3);
			Ge.Copy(e + 3, pt, 3);
			e[6] = 1;
			return;
		}
		for (int k = 0; k < 3; k++)
		{
			e[k] = Math.Min(e[k], pt[k]);
			e[3 + k] = Math.Max(e[3 + k], pt[k]);
		}
	}

	internal static void Corner(double* e, int i, double* r)
	{
		for (int k = 0; k < 3; k++)
		{
			r[k] = (i >> k & 1) != 0 ? e[3 + k] : e[k];
		}
	}

	/// <summary>Coordinates s of pt in the block's directions; false when the directions are degenerate.</summary>
	internal static bool Local(double* b, int dim, double* pt, double* s)
	{
		double* m = stackalloc double[9];
		for (int i = 0; i < dim; i++)
		{
			for (int j = 0; j < dim; j++)
			{
				m[i * dim + j] = b[dim * (1 + j) + i];
			}
		}
		if (Math.Abs(Mat.Det(m, dim)) < 1e-300)
		{
			return false;
		}
		Mat.Invert(m, dim);
		for (int i = 0; i < dim; i++)
		{
			s[i] = 0;
			for (int j = 0; j < dim; j++)
			{
				s[i] += m[i * dim + j] * (pt[j] - b[j]);
			}
		}
		return true;
	}

	/// <summary>Corner i of a block (bit k picks direction k).</summary>
	internal static void BlockCorner(double* b, int dim, int i, double* r)
	{
		for (int k = 0; k < dim; k++)
		{
			r[k] = b[k];
			for (int j = 0; j < dim; j++)
			{
				if ((i >> j & 1) != 0)
				{
					r[k] += b[dim * (1 + j) + k];
				}
			}
		}
	}

	/// <summary>The axis-aligned block with opposite corners p and q.</summary>
	internal static void Aligned(double* b, int dim, double* p, double* q)
	{
		for (int k = 0; k < dim; k++)
		{
			b[k] = Math.Min(p[k], q[k]);
			for (int j = 0; j < dim; j++)
			{
				b[dim * (1 + j) + k] = j == k ? Math.Abs(q[k] - p[k]) : 0;
			}
		}
	}

	internal static void BlockExtend(double* b, int dim, double* pt)
	{
		double* s = stackalloc double[3];
		if (Local(b, dim, pt, s))
		{
			for (int j = 0; j < dim; j++)
			{
				double lo = Math.Min(0, s[j]), hi = Math.Max(1, s[j]);
				for (int k = 0; k < dim; k++)
				{
					b[k] += lo * b[dim * (1 + j) + k];
				}
				for (int k = 0; k < dim; k++)
				{
					b[dim * (1 + j) + k] *= hi - lo;
				}
			}
			return;
		}
		double* min = stackalloc double[3];
		double* max = stackalloc double[3];
		double* c = stackalloc double[3];
		Ge.Copy(min, pt, dim);
		Ge.Copy(max, pt, dim);
		for (int i = 0; i < 1 << dim; i++)
		{
			BlockCorner(b, dim, i, c);
			for (int k = 0; k < dim; k++)
			{
				min[k] = Math.Min(min[k], c[k]);
				max[k] = Math.Max(max[k], c[k]);
			}
		}
		Aligned(b, dim, min, max);
	}

	/// <summary>Moves every side out by d along its direction (a zero direction counts as its axis).</summary>
	internal static void Swell(double* b, int dim, double d)
	{
		for (int j = 0; j < dim; j++)
		{
			double* v = b + dim * (1 + j);
			double l = dim == 2 ? Ge.Len2(v) : Ge.Len3(v);
			for (int k = 0; k < dim; k++)
			{
				double u = l > 0 ? v[k] / l : (k == j ? 1 : 0);
				b[k] -= d * u;
				v[k] += 2 * d * u;
			}
		}
	}

	internal static bool BlockContains(double* b, int dim, double* pt)
	{
		double* s = stackalloc double[3];
		if (Local(b, dim, pt, s))
		{
			for (int j = 0; j < dim; j++)
			{
				if (s[j] < -1e-10 || s[j] > 1 + 1e-10)
				{
					return false;
				}
			}
			return true;
		}
		double* c = stackalloc double[3];
		for (int k = 0; k < dim; k++)
		{
			double lo = double.MaxValue, hi = double.MinValue;
			for (int i = 0; i < 1 << dim; i++)
			{
				BlockCorner(b, dim, i, c);
				lo = Math.Min(lo, c[k]);
				hi = Math.Max(hi, c[k]);
			}
			if (pt[k] < lo - Ge.DefaultTol || pt[k] > hi + Ge.DefaultTol)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>Separating-axis test: the coordinate axes, the blocks' face normals and (3d) the edge cross products.</summary>
	internal static bool BlocksDisjoint(double* a, double* b, int dim)
	{
		double* axes = stackalloc double[3 * 24];
		int n = 0;
		for (int k = 0; k < dim; k++)
		{
			for (int i = 0; i < 3; i++)
			{
				axes[3 * n + i] = i == k ? 1 : 0;
			}
			n++;
		}
		for (int blk = 0; blk < 2; blk++)
		{
			double* x = blk == 0 ? a : b;
			for (int j = 0; j < dim; j++)
			{
				double* v = x + dim * (1 + j);
				if (dim == 2)
				{
					Ge.Set(axes + 3 * n, -v[1], v[0], 0);
					n++;
				}
				else
				{
					Ge.Cross3(v, x + dim * (1 + (j + 1) % 3), axes + 3 * n);
					n++;
				}
			}
		}
		if (dim == 3)
		{
			for (int i = 0; i < 3; i++)
			{
				for (int j = 0; j < 3; j++)
				{
					Ge.Cross3(a + 3 * (1 + i), b + 3 * (1 + j), axes + 3 * n);
					n++;
				}
			}
		}
		double* c = stackalloc double[3];
		c[2] = 0;
		for (int ax = 0; ax < n; ax++)
		{
			double* u = axes + 3 * ax;
			if (Ge.Len3(u) < 1e-12)
			{
				continue;
			}
			double aLo = double.MaxValue, aHi = double.MinValue, bLo = double.MaxValue, bHi = double.MinValue;
			for (int i = 0; i < 1 << dim; i++)
			{
				BlockCorner(a, dim, i, c);
				double pa = c[0] * u[0] + c[1] * u[1] + (dim == 3 ? c[2] * u[2] : 0);
				aLo = Math.Min(aLo, pa);
				aHi = Math.Max(aHi, pa);
				BlockCorner(b, dim, i, c);
				double pb = c[0] * u[0] + c[1] * u[1] + (dim == 3 ? c[2] * u[2] : 0);
				bLo = Math.Min(bLo, pb);
				bHi = Math.Max(bHi, pb);
			}
			double tol = Ge.DefaultTol * Ge.Len3(u);
			if (aHi < bLo - tol || bHi < aLo - tol)
			{
				return true;
			}
		}
		return false;
	}
}

internal unsafe partial class Module1
{
	// 2d bound blocks
	internal static void rw(AstGeomBoundBlock2d* b, AstGeomPoint2d* pBase, AstGeomVector2d* d1, AstGeomVector2d* d2)
	{
		double* d = (double*)b;
		Ge.Copy(d, pBase, 2);
		Ge.Copy(d + 2, d1, 2);
		Ge.Copy(d + 4, d2, 2);
	}

	internal static void rw(AstGeomBoundBlock2d* b, AstGeomPoint2d* p1, AstGeomPoint2d* p2) { Box.Aligned((double*)b, 2, (double*)p1, (double*)p2); }

	internal static void rv(AstGeomBoundBlock2d* b, AstGeomPoint2d* pt) { Box.BlockExtend((double*)b, 2, (double*)pt); }
	internal static void ru(AstGeomBoundBlock2d* b, double d) { Box.Swell((double*)b, 2, d); }
	internal static bool rt(AstGeomBoundBlock2d* b, AstGeomPoint2d* pt) { return Box.BlockContains((double*)b, 2, (double*)pt); }
	internal static bool rs(AstGeomBoundBlock2d* a, AstGeomBoundBlock2d* b) { return Box.BlocksDisjoint((double*)a, (double*)b, 2); }
	internal static void sc(AstGeomBoundBlock2d* b, AstGeomBoundBlock2d* value) { Ge.Copy(b, value, 6); }

	// 3d bound blocks
	internal static void pm(AstGeomBoundBlock3d* b, AstGeomPoint3d* pBase, AstGeomVector3d* d1, AstGeomVector3d* d2, AstGeomVector3d* d3)
	{
		double* d = (double*)b;
		Ge.Copy(d, pBase, 3);
		Ge.Copy(d + 3, d1, 3);
		Ge.Copy(d + 6, d2, 3);
		Ge.Copy(d + 9, d3, 3);
	}

	internal static void pm(AstGeomBoundBlock3d* b, AstGeomPoint3d* p1, AstGeomPoint3d* p2) { Box.Aligned((double*)b, 3, (double*)p1, (double*)p2); }

	internal static void pl(AstGeomBoundBlock3d* b, AstGeomPoint3d* pt) { Box.BlockExtend((double*)b, 3, (double*)pt); }
	internal static void pk(AstGeomBoundBlock3d* b, double d) { Box.Swell((double*)b, 3, d); }
	internal static bool pj(AstGeomBoundBlock3d* b, AstGeomPoint3d* pt) { return Box.BlockContains((double*)b, 3, (double*)pt); }
	internal static bool pi(AstGeomBoundBlock3d* a, AstGeomBoundBlock3d* b) { return Box.BlocksDisjoint((double*)a, (double*)b, 3); }
	internal static void pv(AstGeomBoundBlock3d* b, AstGeomBoundBlock3d* value) { Ge.Copy(b, value, 12); }
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		/// <summary>Adds the span from p1 to p2; for an arc, also the arc's extreme points along each axis.</summary>
		internal static void ul(AstGeomExtents* e, AstGeomVertexInfo* info, AstGeomPoint3d* p1, AstGeomPoint3d* p2)
		{
			double* d = (double*)e, vi = (double*)info;
			Box.Add(d, (double*)p1);
			Box.Add(d, (double*)p2);
			if (vi[0] == 0)
			{
				return;
			}
			double* a = stackalloc double[Poly.Rec];
			double* w = stackalloc double[3];
			double* q = stackalloc double[3];
			Ge.Copy(a, p1, 3);
			Ge.Copy(a + Poly.VI, vi, 9);
			double full = Poly.ArcAngle(a, (double*)p2);
			for (int k = 0; k < 6; k++)
			{
				double sign = k < 3 ? 1 : -1;
				for (int i = 0; i < 3; i++)
				{
					w[i] = (i == k % 3 ? sign : 0) - sign * vi[4 + k % 3] * vi[4 + i];
				}
				if (Ge.Len3(w) < 1e-12)
				{
					continue;
				}
				Ge.Normalize(w, 3, 0);
				for (int i = 0; i < 3; i++)
				{
					q[i] = vi[1 + i] + vi[7] * w[i];
				}
				if (Poly.ArcAngle(a, q) <= full)
				{
					Box.Add(d, q);
				}
			}
		}

		internal static void ul(AstGeomExtents* e, AstGeomExtents* other)
		{
			double* o = (double*)other;
			if (o[6] != 0)
			{
				Box.Add((double*)e, o);
				Box.Add((double*)e, o + 3);
			}
		}

		internal static void ul(AstGeomExtents* e, double x, double y, double z)
		{
			double* p = stackalloc double[3];
			Ge.Set(p, x, y, z);
			Box.Add((double*)e, p);
		}

		internal static void ul(AstGeomExtents* e, AstGeomPoint3d* pt) { Box.Add((double*)e, (double*)pt); }

		/// <summary>Grows the size along each axis by value, about the center.</summary>
		internal static void uk(AstGeomExtents* e, double value)
		{
			double* d = (double*)e;
			for (int k = 0; k < 3; k++)
			{
				d[k] -= value / 2;
				d[3 + k] += value / 2;
			}
		}

		internal static void uh(AstGeomExtents* e, AstGeomPoint3d* p1, AstGeomPoint3d* p2)
		{
			((double*)e)[6] = 0;
			Box.Add((double*)e, (double*)p1);
			Box.Add((double*)e, (double*)p2);
		}

		internal static void uh(AstGeomExtents* e, double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
		{
			double* d = (double*)e;
			Ge.Set(d, minX, minY, minZ);
			Ge.Set(d + 3, maxX, maxY, maxZ);
			d[6] = 1;
		}

		internal static void uh(AstGeomExtents* e, AstGeomPoint3d* pBase, AstGeomVector3d* d1, AstGeomVector3d* d2, AstGeomVector3d* d3)
		{
			double* b = stackalloc double[12];
			double* c = stackalloc double[3];
			global::Module1.pm((AstGeomBoundBlock3d*)b, pBase, d1, d2, d3);
			((double*)e)[6] = 0;
			for (int i = 0; i < 8; i++)
			{
				Box.BlockCorner(b, 3, i, c);
				Box.Add((double*)e, c);
			}
		}

		internal static int ug(AstGeomExtents* e, AstGeomPoint3d* pt)
		{
			double* d = (double*)e, p = (double*)pt;
			if (d[6] == 0)
			{
				return 0;
			}
			for (int k = 0; k < 3; k++)
			{
				if (p[k] < d[k] - Ge.DefaultTol || p[k] > d[3 + k] + Ge.DefaultTol)
				{
					return 0;
				}
			}
			return 1;
		}

		internal static int uf(AstGeomExtents* e, AstGeomExtents* other)
		{
			double* a = (double*)e, b = (double*)other;
			if (a[6] == 0 || b[6] == 0)
			{
				return 1;
			}
			for (int k = 0; k < 3; k++)
			{
				if (a[3 + k] < b[k] - Ge.DefaultTol || b[3 + k] < a[k] - Ge.DefaultTol)
				{
					return 1;
				}
			}
			return 0;
		}

		internal static int ue(AstGeomExtents* e, AstGeomExtents* other) { return uf(e, other) == 0 ? 1 : 0; }

		/// <summary>The extents of the transformed box's corners.</summary>
		internal static void uc(AstGeomExtents* e, AstGeomMatrix3d* mat)
		{
			double* d = (double*)e;
			if (d[6] == 0)
			{
				return;
			}
			double* corners = stackalloc double[24];
			for (int i = 0; i < 8; i++)
			{
				Box.Corner(d, i, corners + 3 * i);
				global::Module1.adc((AstGeomPoint3d*)(corners + 3 * i), mat);
			}
			d[6] = 0;
			for (int i = 0; i < 8; i++)
			{
				Box.Add(d, corners + 3 * i);
			}
		}

		internal static AstGeomPoint3d* ua(AstGeomExtents* e) { return (AstGeomPoint3d*)e; }
		internal static AstGeomPoint3d* tz(AstGeomExtents* e) { return (AstGeomPoint3d*)((double*)e + 3); }
		internal static int ty(AstGeomExtents* e) { return ((double*)e)[6] != 0 ? 1 : 0; }
		internal static void tw(AstGeomExtents* e, AstGeomExtents* value) { Ge.Copy(e, value, 7); }
	}
}

internal unsafe partial class Module1
{
	// Elements of the array blocks (Kernel.cs) that GeInteropServices copies into managed arrays.
	internal static int* akm(NativeBlock32I* b, int i) { return (int*)Ge.ArrayElement(b, i); }
	internal static double* kx(NativeBlock32H* b, int i) { return (double*)Ge.ArrayElement(b, i); }
	internal static AstGeomPoint3d* ky(NativeBlock32C* b, int i) { return (AstGeomPoint3d*)Ge.ArrayElement(b, i); }
	internal static AstGeomPoint2d* kz(NativeBlock32B* b, int i) { return (AstGeomPoint2d*)Ge.ArrayElement(b, i); }
	internal static AstGeomPlane* lh(NativeBlock32A* b, int i) { return (AstGeomPlane*)Ge.ArrayElement(b, i); }
	internal static AstGeomVector3d* lc(NativeBlock32F* b, int i) { return (AstGeomVector3d*)Ge.ArrayElement(b, i); }
	internal static AstGeomVector2d* lf(NativeBlock32E* b, int i) { return (AstGeomVector2d*)Ge.ArrayElement(b, i); }
	internal static AstGeomVertexInfo* lk(NativeBlock32G* b, int i) { return (AstGeomVertexInfo*)Ge.ArrayElement(b, i); }
	internal static AstGeomPolyline3d* ln(NativeBlock32D* b, int i) { return (AstGeomPolyline3d*)Ge.ArrayElement(b, i); }
}
