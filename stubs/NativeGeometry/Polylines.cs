// Stand-in for the native geometry kernel: vertex information and 3d polylines.
// Vertex information (9 doubles): arc flag (1 arc, 0 none) at 0, center 1, unit normal 4, radius 7, absolute error 8;
// an arc runs counterclockwise about its normal from its vertex to the next one.
// Polyline (bytes): int count 0, int capacity 4, vertex records 8 (each: point, 3 doubles, then its vertex
// information, 9 doubles), int closed 16, int cached validity 20 (0 unknown), cached normal 24 (zero: unknown),
// deviation 48, a scratch curve 56, the points block 216 and the vertex-information block 248 (array blocks, Kernel.cs).
using System;

/// <summary>
/// Keeps a polyline in a native block: a count, a capacity and a heap array of 12-double records,
/// each a point followed by its vertex information. Most Module1 wrappers that change vertices then
/// call Forget, which zeroes the cached validity and normal so that vb and vd rebuild them on
/// demand (EnsureNormal by Newell's method, then ComputeValidity). Edge i runs from vertex i to the
/// next, wrapping to vertex 0 only when the closed flag is set, and an arc edge takes its center,
/// normal and radius from its starting vertex. xc and xb refill their array blocks on each call to
/// view that record array.
/// </summary>
internal static unsafe class Poly
{
	internal const ulong Size = 280;
	internal const int Rec = 12, VI = 3;
	internal const int Ok = 0, Bad = 1, Degenerated = 2;

	internal static int* Count(void* p) { return (int*)p; }
	internal static int* Capacity(void* p) { return (int*)p + 1; }
	internal static double** Verts(void* p) { return (double**)((byte*)p + 8); }
	internal static int* Closed(void* p) { return (int*)((byte*)p + 16); }
	internal static int* Validity(void* p) { return (int*)((byte*)p + 20); }
	internal static double* Normal(void* p) { return (double*)((byte*)p + 24); }
	internal static double* Deviation(void* p) { return (double*)((byte*)p + 48); }
	internal static double* Scratch(void* p) { return (double*)((byte*)p + 56); }
	internal static void* PointsBlock(void* p) { return (byte*)p + 216; }
	internal static void* InfoBlock(void* p) { return (byte*)p + 248; }
	internal static double* V(void* p, int i) { return *Verts(p) + (long)i * Rec; }

	internal static int Edges(void* p)
	{
		int n = *Count(p);
		return n < 2 ? 0 : (*Closed(p) != 0 ? n : n - 1);
	}

	internal static void Forget(void* p)
	{
		*Validity(p) = 0;
		Ge.Set(Normal(p), 0, 0, 0);
	}

	internal static void Reserve(void* p, int n)
	{
		if (n <= *Capacity(p))
		{
			return;
		}
		int cap = Math.Max(n, 2 * *Capacity(p) + 4);
		double* nv = (double*)Module1.@new((ulong)cap * Rec * 8);
		Ge.Copy(nv, *Verts(p), *Count(p) * Rec);
		Module1.delete(*Verts(p));
		*Verts(p) = nv;
		*Capacity(p) = cap;
	}

	internal static void Append(void* p, double* pt, double* info)
	{
		Reserve(p, *Count(p) + 1);
		double* v = V(p, *Count(p));
		Ge.Copy(v, pt, 3);
		if (info != null)
		{
			Ge.Copy(v + VI, info, 9);
		}
		else
		{
			Ge.Set(v + VI, 0, 0, 0);
			for (int i = 3; i < 9; i++)
			{
				v[VI + i] = 0;
			}
		}
		(*Count(p))++;
		Forget(p);
	}

	internal static void Remove(void* p, int i)
	{
		int n = *Count(p);
		Ge.Copy(V(p, i), V(p, i + 1), (n - i - 1) * Rec);
		*Count(p) = n - 1;
	}

	/// <summary>The normal by Newell's method, its length twice the enclosed (chord) area.</summary>
	internal static void Newell(void* p, double* r)
	{
		Ge.Set(r, 0, 0, 0);
		int n = *Count(p);
		for (int i = 0; i < n; i++)
		{
			double* a = V(p, i), b = V(p, (i + 1) % n);
			r[0] += (a[1] - b[1]) * (a[2] + b[2]);
			r[1] += (a[2] - b[2]) * (a[0] + b[0]);
			r[2] += (a[0] - b[0]) * (a[1] + b[1]);
		}
	}

	/// <summary>Included angle of the arc on edge i, counterclockwise about its normal, in (0, 2pi].</summary>
	internal static double ArcAngle(double* a, double* b)
	{
		double* info = a + VI;
		double* u = stackalloc double[3];
		double* w = stackalloc double[3];
		double* c = stackalloc double[3];
		for (int k = 0; k < 3; k++)
		{
			u[k] = a[k] - info[1 + k];
			w[k] = b[k] - info[1 + k];
		}
		Ge.Cross3(u, w, c);
		double ang = Ge.Angle0To2Pi(Math.Atan2(Ge.Dot3(c, info + 4), Ge.Dot3(u, w)));
		return ang == 0 ? 2 * Math.PI : ang;
	}

	internal static bool IsArc(double* v) { return v[VI] != 0; }

	internal static double EdgeLength(void* p, int i)
	{
		double* a = V(p, i), b = V(p, (i + 1) % *Count(p));
		return IsArc(a) ? a[VI + 7] * ArcAngle(a, b) : Ge.Dist3(a, b);
	}

	internal static double Area(void* p)
	{
		double* nw = stackalloc double[3];
		Newell(p, nw);
		double area = Ge.Len3(nw) / 2;
		// Without a chord area the first arc's normal tells which way is up.
		for (int i = 0; i < Edges(p) && area == 0; i++)
		{
			if (IsArc(V(p, i)))
			{
				Ge.Copy(nw, V(p, i) + VI + 4, 3);
				break;
			}
		}
		for (int i = 0; i < Edges(p); i++)
		{
			double* a = V(p, i), b = V(p, (i + 1) % *Count(p));
			if (IsArc(a))
			{
				double t = ArcAngle(a, b), r = a[VI + 7];
				double seg = r * r / 2 * (t - Math.Sin(t));
				area += Ge.Dot3(a + VI + 4, nw) >= 0 ? seg : -seg;
			}
		}
		return Math.Abs(area);
	}

	/// <summary>Distance from q to edge i.</summary>
	internal static double EdgeDistance(void* p, int i, double* q)
	{
		double* a = V(p, i), b = V(p, (i + 1) % *Count(p));
		if (IsArc(a))
		{
			double* info = a + VI;
			double* v = stackalloc double[3];
			for (int k = 0; k < 3; k++)
			{
				v[k] = q[k] - info[1 + k];
			}
			double h = Ge.Dot3(v, info + 4);
			for (int k = 0; k < 3; k++)
			{
				v[k] -= h * info[4 + k];
			}
			double* end = stackalloc double[3];
			for (int k = 0; k < 3; k++)
			{
				end[k] = info[1 + k] + v[k];
			}
			double* tmp = stackalloc double[Rec];
			Ge.Copy(tmp, a, Rec);
			double full = ArcAngle(a, b), part = Ge.Len3(v) == 0 ? 0 : ArcAngle(tmp, end);
			if (Ge.Len3(v) > 0 && part <= full)
			{
				double dr = Ge.Len3(v) - info[7];
				return Math.Sqrt(dr * dr + h * h);
			}
			return Math.Min(Ge.Dist3(q, a), Ge.Dist3(q, b));
		}
		double* d = stackalloc double[3];
		double* w = stackalloc double[3];
		for (int k = 0; k < 3; k++)
		{
			d[k] = b[k] - a[k];
			w[k] = q[k] - a[k];
		}
		double dd = Ge.Dot3(d, d), t = dd == 0 ? 0 : Math.Max(0, Math.Min(1, Ge.Dot3(w, d) / dd));
		for (int k = 0; k < 3; k++)
		{
			w[k] = a[k] + t * d[k];
		}
		return Ge.Dist3(w, q);
	}

	/// <summary>Whether any two edges that are not neighbours cross, in the plane of the normal.</summary>
	internal static bool SelfIntersecting(void* p, double* n)
	{
		double* u = stackalloc double[3];
		double* w = stackalloc double[3];
		Ge.Perp(n, u);
		Ge.Cross3(n, u, w);
		int e = Edges(p), cnt = *Count(p);
		for (int i = 0; i < e; i++)
		{
			for (int j = i + 2; j < e; j++)
			{
				if (i == 0 && j == e - 1 && *Closed(p) != 0)
				{
					continue;
				}
				double* a = V(p, i), b = V(p, (i + 1) % cnt), c = V(p, j), d = V(p, (j + 1) % cnt);
				double ax = Ge.Dot3(a, u), ay = Ge.Dot3(a, w), bx = Ge.Dot3(b, u), by = Ge.Dot3(b, w);
				double cx = Ge.Dot3(c, u), cy = Ge.Dot3(c, w), dx = Ge.Dot3(d, u), dy = Ge.Dot3(d, w);
				double d1 = (bx - ax) * (cy - ay) - (by - ay) * (cx - ax), d2 = (bx - ax) * (dy - ay) - (by - ay) * (dx - ax);
				double d3 = (dx - cx) * (ay - cy) - (dy - cy) * (ax - cx), d4 = (dx - cx) * (by - cy) - (dy - cy) * (bx - cx);
				if (d1 * d2 < 0 && d3 * d4 < 0)
				{
					return true;
				}
			}
		}
		return false;
	}

	internal static int ComputeValidity(void* p)
	{
		int v = 0;
		double* n = Normal(p);
		if (Ge.Len3(n) > 0)
		{
			v |= 1;
		}
		if (*Count(p) < (*Closed(p) != 0 ? 3 : 2))
		{
			return v | 8;
		}
		if (Ge.Len3(n) > 0 && SelfIntersecting(p, n))
		{
			return v | 4;
		}
		return v | 2;
	}

	internal static void EnsureNormal(void* p)
	{
		double* n = Normal(p);
		if (Ge.Len3(n) == 0)
		{
			Newell(p, n);
			Ge.Normalize(n, 3, 1e-12);
			if (Ge.Len3(n) < 0.5)
			{
				Ge.Set(n, 0, 0, 0);
			}
		}
	}

	internal static void Reverse(void* p)
	{
		int n = *Count(p);
		if (n < 2)
		{
			return;
		}
		double* old = (double*)Module1.@new((ulong)n * Rec * 8);
		Ge.Copy(old, *Verts(p), n * Rec);
		for (int j = 0; j < n; j++)
		{
			double* v = V(p, j);
			Ge.Copy(v, old + (n - 1 - j) * Rec, 3);
			// New edge j runs backwards along old edge n - 2 - j (the closing edge for the last vertex).
			int oldEdge = j < n - 1 ? n - 2 - j : n - 1;
			Ge.Copy(v + VI, old + oldEdge * Rec + VI, 9);
			for (int k = 4; k < 7; k++)
			{
				v[VI + k] = -v[VI + k];
			}
		}
		Module1.delete(old);
		double* nm = Normal(p);
		Ge.Set(nm, -nm[0], -nm[1], -nm[2]);
		*Validity(p) = 0;
	}
}

internal unsafe partial class Module1
{
	// Vertex information
	internal static void adw(AstGeomVertexInfo* vi, AstGeomPoint3d* center, AstGeomVector3d* normal, double radius, double absError, void* reserved)
	{
		double* d = (double*)vi;
		d[0] = 1;
		Ge.Copy(d + 1, center, 3);
		Ge.Copy(d + 4, normal, 3);
		Ge.Normalize(d + 4, 3, 0);
		d[7] = radius;
		d[8] = absError;
	}

	internal static void adu(AstGeomVertexInfo* vi)
	{
		double* d = (double*)vi;
		Ge.Set(d + 4, -d[4], -d[5], -d[6]);
	}

	internal static int adt(AstGeomVertexInfo* vi, AstGeomMatrix3d* mat)
	{
		double* d = (double*)vi;
		adc((AstGeomPoint3d*)(d + 1), mat);
		afu((AstGeomVector3d*)(d + 4), mat);
		double s = Ge.Len3(d + 4);
		Ge.Normalize(d + 4, 3, 0);
		if (Mat.LinearDet((double*)mat, 4) < 0)
		{
			adu(vi);
		}
		d[7] *= Autodesk.AdvanceSteel.Interoperability.Module1.zv(mat);
		return s == 0 ? Poly.Degenerated : Poly.Ok;
	}

	/// <summary>Moves the center onto the plane along the direction and takes the plane's normal (sense kept).</summary>
	internal static int ads(AstGeomVertexInfo* vi, AstGeomPlane* plane, AstGeomVector3d* direction)
	{
		double* d = (double*)vi, n = (double*)plane, dir = (double*)direction;
		double den = Ge.Dot3(n, dir);
		if (Math.Abs(den) < 1e-12)
		{
			return Poly.Bad;
		}
		double t = -(Ge.Dot3(n, d + 1) + n[3]) / den;
		for (int k = 0; k < 3; k++)
		{
			d[1 + k] += t * dir[k];
		}
		double sense = Ge.Dot3(d + 4, n) < 0 ? -1 : 1;
		Ge.Copy(d + 4, n, 3);
		Ge.Normalize(d + 4, 3, 0);
		Ge.Set(d + 4, sense * d[4], sense * d[5], sense * d[6]);
		return Poly.Ok;
	}

	internal static double adr(AstGeomVertexInfo* vi) { return ((double*)vi)[7]; }
	internal static void adq(AstGeomVertexInfo* vi, double value) { ((double*)vi)[7] = value; }
	internal static double adp(AstGeomVertexInfo* vi) { return ((double*)vi)[8]; }
	internal static void ado(AstGeomVertexInfo* vi, double value) { ((double*)vi)[8] = value; }
	internal static AstGeomPoint3d* adn(AstGeomVertexInfo* vi) { return (AstGeomPoint3d*)((double*)vi + 1); }
	internal static void adm(AstGeomVertexInfo* vi, AstGeomPoint3d* value) { Ge.Copy((double*)vi + 1, value, 3); }
	internal static AstGeomVector3d* adl(AstGeomVertexInfo* vi) { return (AstGeomVector3d*)((double*)vi + 4); }

	/// <summary>0 for an arc, -1 for no processing.</summary>
	internal static int adk(AstGeomVertexInfo* vi) { return ((double*)vi)[0] != 0 ? 0 : -1; }
	internal static void un(AstGeomVertexInfo* vi, AstGeomVertexInfo* value) { Ge.Copy(vi, value, 9); }
}

public partial struct AstGeomPolyline3d
{
	public enum eValidity
	{
		Unknown = 0,
		NormalOk = 1,
		Valid = 2,
		Ok = 3,
		SelfIntersecting = 4,
		LessVertices = 8
	}
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		/// <summary>A copy of the polyline, with its own vertex records.</summary>
		internal static void um(AstGeomPolyline3d* p, AstGeomPolyline3d* value)
		{
			if (p == value)
			{
				return;
			}
			double* mine = *Poly.Verts(p);
			int cap = *Poly.Capacity(p);
			Ge.Copy(p, value, 7);
			*Poly.Verts(p) = mine;
			*Poly.Capacity(p) = cap;
			*Poly.Count(p) = 0;
			Poly.Reserve(p, *Poly.Count(value));
			*Poly.Count(p) = *Poly.Count(value);
			Ge.Copy(*Poly.Verts(p), *Poly.Verts(value), *Poly.Count(value) * Poly.Rec);
		}

		/// <summary>Edge index as a curve: a segment, or an arc from its vertex information; null past the last edge.</summary>
		internal static AstGeomCurve3d* xh(AstGeomPolyline3d* p, int index)
		{
			if (index < 0 || index >= Poly.Edges(p))
			{
				return null;
			}
			double* a = Poly.V(p, index), b = Poly.V(p, (index + 1) % *Poly.Count(p)), c = Poly.Scratch(p);
			for (int i = 0; i < (int)(Crv.Size / 8); i++)
			{
				c[i] = 0;
			}
			if (Poly.IsArc(a))
			{
				*(long*)c = (long)CurveKind.CircArc;
				Ge.Copy(c + Crv.C, a + Poly.VI + 1, 3);
				Ge.Copy(c + Crv.N3, a + Poly.VI + 4, 3);
				for (int k = 0; k < 3; k++)
				{
					c[Crv.Ref3 + k] = a[k] - a[Poly.VI + 1 + k];
				}
				Ge.Normalize(c + Crv.Ref3, 3, 0);
				c[Crv.R3] = a[Poly.VI + 7];
				c[Crv.A13] = Poly.ArcAngle(a, b);
			}
			else
			{
				*(long*)c = (long)CurveKind.LineSeg;
				Crv.SetLinear(c, a, b, true, 3);
			}
			return (AstGeomCurve3d*)c;
		}

		/// <summary>Adds the edge pt1 to pt2 with the vertex information, after the last vertex when that is pt1.</summary>
		internal static void xa(AstGeomPolyline3d* p, AstGeomPoint3d* pt1, AstGeomPoint3d* pt2, AstGeomVertexInfo* info, void* reserved)
		{
			int n = *Poly.Count(p);
			if (n > 0 && Ge.Dist3(Poly.V(p, n - 1), (double*)pt1) <= Ge.DefaultTol)
			{
				Ge.Copy(Poly.V(p, n - 1) + Poly.VI, info, 9);
			}
			else
			{
				Poly.Append(p, (double*)pt1, (double*)info);
			}
			Poly.Append(p, (double*)pt2, null);
		}

		internal static void wy(AstGeomPolyline3d* p)
		{
			*Poly.Count(p) = 0;
			Poly.Forget(p);
		}

		internal static void wx(AstGeomPolyline3d* p, AstGeomMatrix3d* mat)
		{
			for (int i = 0; i < *Poly.Count(p); i++)
			{
				double* v = Poly.V(p, i);
				global::Module1.adc((AstGeomPoint3d*)v, mat);
				if (Poly.IsArc(v))
				{
					global::Module1.adt((AstGeomVertexInfo*)(v + Poly.VI), mat);
				}
			}
			Poly.Forget(p);
		}

		/// <summary>Moves every vertex (and arc center) onto the plane along the direction.</summary>
		internal static void wv(AstGeomPolyline3d* p, AstGeomPlane* plane, AstGeomVector3d* direction)
		{
			double* n = (double*)plane, dir = (double*)direction;
			double den = Ge.Dot3(n, dir);
			if (Math.Abs(den) < 1e-12)
			{
				return;
			}
			for (int i = 0; i < *Poly.Count(p); i++)
			{
				double* v = Poly.V(p, i);
				double t = -(Ge.Dot3(n, v) + n[3]) / den;
				for (int k = 0; k < 3; k++)
				{
					v[k] += t * dir[k];
				}
				if (Poly.IsArc(v))
				{
					global::Module1.ads((AstGeomVertexInfo*)(v + Poly.VI), plane, direction);
					v[Poly.VI + 7] = Ge.Dist3(v, v + Poly.VI + 1);
				}
			}
			Poly.Forget(p);
		}

		/// <summary>
		/// Projects the vertices onto the plane and makes every arc an arc about the center (projected) with the
		/// normal, turning the way whose midpoint lies nearer to the location hint.
		/// </summary>
		internal static void wu(AstGeomPolyline3d* p, AstGeomPlane* plane, AstGeomPoint3d* center, AstGeomVector3d* normal, AstGeomPoint3d* hint, AstGeomTol* tol)
		{
			double* pl = (double*)plane;
			double* pn = stackalloc double[3];
			Ge.Copy(pn, pl, 3);
			Ge.Normalize(pn, 3, 0);
			wv(p, plane, (AstGeomVector3d*)pn);
			double* c = stackalloc double[3];
			Ge.Copy(c, center, 3);
			double s = Planes.Signed(pl, c);
			for (int k = 0; k < 3; k++)
			{
				c[k] -= s * pn[k];
			}
			int cnt = *Poly.Count(p);
			double* trial = stackalloc double[Poly.Rec];
			double* mid = stackalloc double[3];
			for (int i = 0; i < Poly.Edges(p); i++)
			{
				double* a = Poly.V(p, i), b = Poly.V(p, (i + 1) % cnt);
				if (!Poly.IsArc(a))
				{
					continue;
				}
				double* info = a + Poly.VI;
				double best = double.MaxValue;
				for (int sense = -1; sense <= 1; sense += 2)
				{
					Ge.Copy(trial, a, Poly.Rec);
					Ge.Copy(trial + Poly.VI + 1, c, 3);
					Ge.Copy(trial + Poly.VI + 4, normal, 3);
					Ge.Normalize(trial + Poly.VI + 4, 3, 0);
					Ge.Set(trial + Poly.VI + 4, sense * trial[Poly.VI + 4], sense * trial[Poly.VI + 5], sense * trial[Poly.VI + 6]);
					trial[Poly.VI + 7] = Ge.Dist3(a, c);
					for (int k = 0; k < 3; k++)
					{
						mid[k] = a[k] - c[k];
					}
					Ge.Rotate(mid, Poly.ArcAngle(trial, b) / 2, trial + Poly.VI + 4);
					for (int k = 0; k < 3; k++)
					{
						mid[k] += c[k];
					}
					double d = Ge.Dist3(mid, (double*)hint);
					if (d < best)
					{
						best = d;
						Ge.Copy(info, trial + Poly.VI, 9);
					}
				}
			}
			Poly.Forget(p);
		}

		internal static void ws(AstGeomPolyline3d* p) { Poly.Reverse(p); }

		/// <summary>Forgets the cached state; when vertices may change, drops repeated neighbours and a repeated start.</summary>
		internal static void wr(AstGeomPolyline3d* p, int changeVertexAllowed, void* reserved)
		{
			if (changeVertexAllowed != 0)
			{
				for (int i = *Poly.Count(p) - 1; i > 0; i--)
				{
					if (Ge.Dist3(Poly.V(p, i), Poly.V(p, i - 1)) <= Ge.DefaultTol)
					{
						Poly.Remove(p, i);
					}
				}
				int n = *Poly.Count(p);
				if (*Poly.Closed(p) != 0 && n > 1 && Ge.Dist3(Poly.V(p, n - 1), Poly.V(p, 0)) <= Ge.DefaultTol)
				{
					Poly.Remove(p, n - 1);
				}
			}
			Poly.Forget(p);
		}

		internal static void ux(AstGeomPolyline3d* p, bool bReinit)
		{
			if (*Poly.Count(p) > 0)
			{
				(*Poly.Count(p))--;
			}
			if (bReinit)
			{
				Poly.Forget(p);
			}
		}

		internal static int wo(AstGeomPolyline3d* p, int index, AstGeomPoint3d* pt)
		{
			if (index < 0 || index >= *Poly.Count(p))
			{
				return 0;
			}
			Ge.Copy(Poly.V(p, index), pt, 3);
			Poly.Forget(p);
			return 1;
		}

		internal static int wm(AstGeomPolyline3d* p, int index, AstGeomVertexInfo* info)
		{
			if (index < 0 || index >= *Poly.Count(p))
			{
				return 0;
			}
			Ge.Copy(Poly.V(p, index) + Poly.VI, info, 9);
			Poly.Forget(p);
			return 1;
		}

		/// <summary>
		/// Moves every edge of the closed polygon outwards by gap (inwards for a negative gap), each vertex to the
		/// crossing of its two moved edges; arcs keep their centers and change their radii. 1 for fewer than three
		/// vertices, 2 for a polygon without area.
		/// </summary>
		internal static int wk(AstGeomPolyline3d* p, double gap)
		{
			int n = *Poly.Count(p);
			if (n < 3)
			{
				return Poly.Bad;
			}
			double* nw = stackalloc double[3];
			Poly.Newell(p, nw);
			if (Ge.Len3(nw) <= Ge.DefaultTol)
			{
				return Poly.Degenerated;
			}
			Ge.Normalize(nw, 3, 0);
			double* outward = (double*)global::Module1.@new((ulong)(9 * n * 8));
			double* dirs = outward + 3 * n;
			for (int i = 0; i < n; i++)
			{
				double* a = Poly.V(p, i), b = Poly.V(p, (i + 1) % n);
				for (int k = 0; k < 3; k++)
				{
					dirs[3 * i + k] = b[k] - a[k];
				}
				Ge.Normalize(dirs + 3 * i, 3, 0);
				Ge.Cross3(dirs + 3 * i, nw, outward + 3 * i);
			}
			double* moved = outward + 6 * n;
			double* sum = stackalloc double[3];
			for (int i = 0; i < n; i++)
			{
				int prev = (i + n - 1) % n;
				double* v = Poly.V(p, i), o1 = outward + 3 * prev, o2 = outward + 3 * i;
				for (int k = 0; k < 3; k++)
				{
					sum[k] = o1[k] + o2[k];
				}
				double den = 1 + Ge.Dot3(o1, o2);
				for (int k = 0; k < 3; k++)
				{
					moved[3 * i + k] = v[k] + (den < 1e-12 ? o2[k] * gap : sum[k] * gap / den);
				}
			}
			for (int i = 0; i < n; i++)
			{
				double* v = Poly.V(p, i);
				Ge.Copy(v, moved + 3 * i, 3);
				if (Poly.IsArc(v))
				{
					v[Poly.VI + 7] = Ge.Dist3(v, v + Poly.VI + 1);
				}
			}
			global::Module1.delete(outward);
			Poly.Forget(p);
			return Poly.Ok;
		}

		/// <summary>Reverses the vertices when they turn clockwise about the desired normal: 1 when reversed, else 0.</summary>
		internal static int wh(AstGeomPolyline3d* p, AstGeomVector3d* desiredNormal, bool reserved)
		{
			double* nw = stackalloc double[3];
			Poly.Newell(p, nw);
			if (Ge.Dot3(nw, (double*)desiredNormal) < 0)
			{
				Poly.Reverse(p);
				return 1;
			}
			return 0;
		}

		internal static bool vz(AstGeomPolyline3d* p, AstGeomPolyline3d* other, AstGeomTol* tol)
		{
			int n = *Poly.Count(p);
			if (n != *Poly.Count(other) || (*Poly.Closed(p) != 0) != (*Poly.Closed(other) != 0))
			{
				return false;
			}
			for (int i = 0; i < n; i++)
			{
				double* a = Poly.V(p, i), b = Poly.V(other, i);
				if (Ge.Dist3(a, b) > Ge.EqPt(tol) || Poly.IsArc(a) != Poly.IsArc(b))
				{
					return false;
				}
				if (Poly.IsArc(a) && (Ge.Dist3(a + Poly.VI + 1, b + Poly.VI + 1) > Ge.EqPt(tol) || Math.Abs(a[Poly.VI + 7] - b[Poly.VI + 7]) > Ge.EqPt(tol) || !Ge.VecEqual(a + Poly.VI + 4, b + Poly.VI + 4, 3, Ge.EqVec(tol))))
				{
					return false;
				}
			}
			return true;
		}

		internal static double vv(AstGeomPolyline3d* p, AstGeomPoint3d* pt)
		{
			if (*Poly.Count(p) == 1)
			{
				return Ge.Dist3(Poly.V(p, 0), (double*)pt);
			}
			double d = double.MaxValue;
			for (int i = 0; i < Poly.Edges(p); i++)
			{
				d = Math.Min(d, Poly.EdgeDistance(p, i, (double*)pt));
			}
			return d;
		}

		internal static void vr(AstGeomPolyline3d* p) { *Poly.Validity(p) = 0; }
		internal static void vq(AstGeomPolyline3d* p) { Ge.Set(Poly.Normal(p), 0, 0, 0); }

		/// <summary>When the ends are apart by no more than tolerance, adds the start again at the end.</summary>
		internal static void uw(AstGeomPolyline3d* p, double tolerance)
		{
			int n = *Poly.Count(p);
			if (n < 2)
			{
				return;
			}
			double d = Ge.Dist3(Poly.V(p, 0), Poly.V(p, n - 1));
			if (d > Ge.DefaultTol && d <= tolerance)
			{
				double* first = stackalloc double[3];
				Ge.Copy(first, Poly.V(p, 0), 3);
				Poly.Append(p, first, null);
			}
		}

		internal static bool vp(AstGeomPolyline3d* p) { return *Poly.Closed(p) != 0; }

		internal static void vo(AstGeomPolyline3d* p, bool value)
		{
			*Poly.Closed(p) = value ? 1 : 0;
			*Poly.Validity(p) = 0;
		}

		internal static bool vn(AstGeomPolyline3d* p) { return ((int)vb(p) & 2) != 0; }

		/// <summary>Convex: every corner turns the same way about the normal.</summary>
		internal static bool vl(AstGeomPolyline3d* p)
		{
			int n = *Poly.Count(p);
			double* nw = stackalloc double[3];
			double* e1 = stackalloc double[3];
			double* e2 = stackalloc double[3];
			double* c = stackalloc double[3];
			Poly.Newell(p, nw);
			for (int i = 0; i < n; i++)
			{
				double* a = Poly.V(p, (i + n - 1) % n), b = Poly.V(p, i), d = Poly.V(p, (i + 1) % n);
				for (int k = 0; k < 3; k++)
				{
					e1[k] = b[k] - a[k];
					e2[k] = d[k] - b[k];
				}
				Ge.Cross3(e1, e2, c);
				if (Ge.Dot3(c, nw) < -Ge.DefaultTol)
				{
					return false;
				}
			}
			return true;
		}

		internal static double vj(AstGeomPolyline3d* p) { return Poly.Area(p); }

		internal static double vi(AstGeomPolyline3d* p)
		{
			double l = 0;
			for (int i = 0; i < Poly.Edges(p); i++)
			{
				l += Poly.EdgeLength(p, i);
			}
			return l;
		}

		internal static void vh(AstGeomPolyline3d* p, double value) { *Poly.Deviation(p) = value; }

		internal static AstGeomVector3d* vd(AstGeomPolyline3d* p)
		{
			Poly.EnsureNormal(p);
			return (AstGeomVector3d*)Poly.Normal(p);
		}

		internal static void vc(AstGeomPolyline3d* p, AstGeomVector3d* value)
		{
			Ge.Copy(Poly.Normal(p), value, 3);
			*Poly.Validity(p) = 0;
		}

		internal static AstGeomPolyline3d.eValidity vb(AstGeomPolyline3d* p)
		{
			if (*Poly.Validity(p) == 0)
			{
				Poly.EnsureNormal(p);
				*Poly.Validity(p) = Poly.ComputeValidity(p);
			}
			return (AstGeomPolyline3d.eValidity)(*Poly.Validity(p));
		}

		internal static void va(AstGeomPolyline3d* p, AstGeomPolyline3d.eValidity value) { *Poly.Validity(p) = (int)value; }
		internal static int xi(AstGeomPolyline3d* p) { return *Poly.Count(p); }

		/// <summary>The polyline's points block, over its vertex records.</summary>
		internal static NativeBlock32C* xc(AstGeomPolyline3d* p)
		{
			byte* b = (byte*)Poly.PointsBlock(p);
			*(int*)b = *Poly.Count(p);
			*(int*)(b + 4) = Poly.Rec * 8;
			*(double**)(b + 8) = *Poly.Verts(p);
			return (NativeBlock32C*)b;
		}

		internal static NativeBlock32G* xb(AstGeomPolyline3d* p)
		{
			byte* b = (byte*)Poly.InfoBlock(p);
			*(int*)b = *Poly.Count(p);
			*(int*)(b + 4) = Poly.Rec * 8;
			*(double**)(b + 8) = *Poly.Verts(p) + Poly.VI;
			return (NativeBlock32G*)b;
		}
	}
}
