// Stand-in for the native geometry kernel: 2d and 3d curves. Every curve block starts with its kind (the numbers of
// Curve2d.EntityType) and is allocated at the largest curve size, so any curve can be copied into any block.
// Layouts (doubles after the kind): line, ray and segment: point at 1, direction at 3 (2d) / 4 (3d), a segment's end at
// 5 / 7, the curve being point + t direction (a segment's direction is end - start, t in [0, 1]);
// 2d arc: center 1, radius 3, start and end angles 4, 5, reference vector 6, clockwise flag 8;
// 3d arc: center 1, normal 4, start vector 7, radius 10, start and end angles 11, 12 (about the normal);
// 2d elliptical arc: center 1, unit major axis 3, radii 5, 6, angles 7, 8, clockwise 9, start vector 10;
// 3d elliptical arc: center 1, unit major axis 4, unit minor axis 7, radii 10, 11, angles 12, 13, start vector 14;
// composite: the count at 1, the pointer to its array of curve pointers at 2.
using System;

/// <summary>
/// Curves are kept as blocks of doubles that are all allocated at one size, so Crv.Copy can
/// overwrite any curve with any other. When the target is a composite, its pieces are freed first.
/// When the source is a composite, its piece array and every piece are copied into new blocks, so
/// each composite owns its pieces and Delete frees them recursively. Interval2 and
/// Composite.Interval give each kind its parameter range. A composite's range runs from 0 to the
/// sum of its pieces' range lengths, and Eval2 and LocalToGlobal walk the pieces in order by those
/// lengths. ClosestParam2 projects onto lines and arcs directly and samples other kinds, and
/// Closest2 alternates such projections between two curves. The ADUI and Module1 wrappers cast
/// their handles to these blocks and hand the work to Crv and Composite.
/// </summary>
internal enum CurveKind
{
	Line = 0,
	LineSeg = 1,
	CircArc = 2,
	EllipArc = 3,
	Ray = 4,
	CompCurve = 5
}

public partial struct AstGeomCircArc2d
{
	public enum arcType
	{
		FullCircle = 0,
		SimpleArc = 1,
		BadArc = 2
	}
}

public partial struct AstGeomCircArc3d
{
	public enum arcType
	{
		FullCircle = 0,
		SimpleArc = 1,
		BadArc = 2
	}
}

internal static unsafe class Crv
{
	internal const ulong Size = 160;
	internal const int P = 1, Dir = 3, End = 5, Dir3 = 4, End3 = 7;
	internal const int C = 1, R = 3, A0 = 4, A1 = 5, Ref = 6, CW = 8;
	internal const int N3 = 4, Ref3 = 7, R3 = 10, A03 = 11, A13 = 12;
	internal const int EMaj = 3, ERa = 5, ERb = 6, EA0 = 7, EA1 = 8, ECW = 9, ESV = 10;
	internal const int EMaj3 = 4, EMin3 = 7, ERa3 = 10, ERb3 = 11, EA03 = 12, EA13 = 13, ESV3 = 14;

	internal static CurveKind Kind(void* c) { return (CurveKind)(*(long*)c); }

	internal static void* New(CurveKind kind)
	{
		void* c = Module1.@new(Size);
		*(long*)c = (long)kind;
		return c;
	}

	internal static void Delete(void* c)
	{
		if (Kind(c) == CurveKind.CompCurve)
		{
			double* d = (double*)c;
			void** items = *(void***)(d + 2);
			for (long i = 0; i < *(long*)(d + 1); i++)
			{
				Delete(items[i]);
			}
			Module1.delete(items);
		}
		Module1.delete(c, Size);
	}

	/// <summary>Copies a curve into another block; a composite's pieces are copied too.</summary>
	internal static void Copy(void* dst, void* src)
	{
		if (dst == src)
		{
			return;
		}
		if (Kind(dst) == CurveKind.CompCurve)
		{
			*(long*)dst = (long)CurveKind.Line;
			void** old = *(void***)((double*)dst + 2);
			for (long i = 0; i < *(long*)((double*)dst + 1); i++)
			{
				Delete(old[i]);
			}
			Module1.delete(old);
		}
		Ge.Copy(dst, src, (int)(Size / 8));
		if (Kind(src) == CurveKind.CompCurve)
		{
			long n = *(long*)((double*)src + 1);
			void** from = *(void***)((double*)src + 2);
			void** items = (void**)Module1.@new((ulong)Math.Max(1, n) * 8);
			for (long i = 0; i < n; i++)
			{
				items[i] = New(CurveKind.Line);
				Copy(items[i], from[i]);
			}
			*(void***)((double*)dst + 2) = items;
		}
	}

	internal static void SetLinear(double* c, double* p, double* q, bool qIsPoint, int dim)
	{
		int dir = dim == 2 ? Dir : Dir3, end = dim == 2 ? End : End3;
		for (int i = 0; i < dim; i++)
		{
			c[P + i] = p[i];
			c[dir + i] = qIsPoint ? q[i] - p[i] : q[i];
			c[end + i] = p[i] + c[dir + i];
		}
	}

	/// <summary>The unit vector at angle t of a 2d arc, in its own sense of rotation.</summary>
	internal static void ArcDir2(double* c, double t, double* r)
	{
		double* rf = c + Ref;
		double s = c[CW] != 0 ? -1 : 1;
		double ct = Math.Cos(t), st = Math.Sin(t) * s;
		Ge.Set(r, rf[0] * ct - rf[1] * st, rf[1] * ct + rf[0] * st);
	}

	/// <summary>Angle of the direction v in a 2d arc's own system, in [0, 2pi).</summary>
	internal static double ArcAngle2(double* c, double* v)
	{
		double* rf = c + Ref;
		double a = Math.Atan2(Ge.Cross2(rf, v), Ge.Dot2(rf, v));
		return Ge.Angle0To2Pi(c[CW] != 0 ? -a : a);
	}

	internal static double Included(double a0, double a1)
	{
		double inc = a1 - a0;
		if (inc > 2 * Math.PI || Math.Abs(inc - 2 * Math.PI) < 1e-12)
		{
			return 2 * Math.PI;
		}
		inc = Ge.Angle0To2Pi(inc);
		return inc == 0 && a1 != a0 ? 2 * Math.PI : inc;
	}

	internal static int ArcType(double radius, double included)
	{
		if (!(radius > 0))
		{
			return 2;
		}
		return Math.Abs(included - 2 * Math.PI) < 1e-12 ? 0 : 1;
	}

	/// <summary>Parameter interval of a 2d curve.</summary>
	internal static void Interval2(double* c, out double t0, out double t1)
	{
		switch (Kind(c))
		{
			case CurveKind.Line:
				t0 = double.NegativeInfinity; t1 = double.PositiveInfinity; return;
			case CurveKind.Ray:
				t0 = 0; t1 = double.PositiveInfinity; return;
			case CurveKind.LineSeg:
				t0 = 0; t1 = 1; return;
			case CurveKind.CircArc:
				t0 = c[A0]; t1 = c[A0] + Included(c[A0], c[A1]); return;
			case CurveKind.EllipArc:
				t0 = c[EA0]; t1 = c[EA0] + Included(c[EA0], c[EA1]); return;
			default:
				t0 = 0; t1 = 0;
				for (long i = 0; i < *(long*)(c + 1); i++)
				{
					double a, b;
					Interval2((double*)(*(void***)(c + 2))[i], out a, out b);
					t1 += b - a;
				}
				return;
		}
	}

	/// <summary>The point at parameter t of a 2d curve.</summary>
	internal static void Eval2(double* c, double t, double* r)
	{
		double* u = stackalloc double[2];
		switch (Kind(c))
		{
			case CurveKind.CircArc:
				ArcDir2(c, t, u);
				Ge.Set(r, c[C] + c[R] * u[0], c[C + 1] + c[R] * u[1]);
				return;
			case CurveKind.EllipArc:
			{
				double s = c[ECW] != 0 ? -1 : 1;
				double* m = c + EMaj;
				double ca = c[ERa] * Math.Cos(t), sb = c[ERb] * Math.Sin(t) * s;
				Ge.Set(r, c[C] + ca * m[0] - sb * m[1], c[C + 1] + ca * m[1] + sb * m[0]);
				return;
			}
			case CurveKind.CompCurve:
			{
				long n = *(long*)(c + 1);
				void** items = *(void***)(c + 2);
				for (long i = 0; i < n; i++)
				{
					double a, b;
					Interval2((double*)items[i], out a, out b);
					if (t <= b - a || i == n - 1)
					{
						Eval2((double*)items[i], a + t, r);
						return;
					}
					t -= b - a;
				}
				Ge.Set(r, 0, 0);
				return;
			}
			default:
				Ge.Set(r, c[P] + t * c[Dir], c[P + 1] + t * c[Dir + 1]);
				return;
		}
	}

	/// <summary>Parameter of the point of a 2d curve nearest to pt.</summary>
	internal static double ClosestParam2(double* c, double* pt)
	{
		double t0, t1;
		Interval2(c, out t0, out t1);
		switch (Kind(c))
		{
			case CurveKind.Line:
			case CurveKind.Ray:
			case CurveKind.LineSeg:
			{
				double* d = c + Dir;
				double dd = Ge.Dot2(d, d);
				double t = dd == 0 ? 0 : ((pt[0] - c[P]) * d[0] + (pt[1] - c[P + 1]) * d[1]) / dd;
				return Math.Max(t0, Math.Min(t1, t));
			}
			case CurveKind.CircArc:
			{
				double* v = stackalloc double[2];
				Ge.Set(v, pt[0] - c[C], pt[1] - c[C + 1]);
				double a = ArcAngle2(c, v);
				while (a < t0)
				{
					a += 2 * Math.PI;
				}
				if (a <= t1)
				{
					return a;
				}
				return Nearer2(c, pt, t0, t1);
			}
			default:
				return Numeric2(c, pt, t0, t1);
		}
	}

	private static double Nearer2(double* c, double* pt, double ta, double tb)
	{
		double* a = stackalloc double[2];
		double* b = stackalloc double[2];
		Eval2(c, ta, a);
		Eval2(c, tb, b);
		return Ge.Dist2(a, pt) <= Ge.Dist2(b, pt) ? ta : tb;
	}

	/// <summary>Sampling, then golden-section refinement around the best sample.</summary>
	private static double Numeric2(double* c, double* pt, double t0, double t1)
	{
		const int n = 256;
		double* q = stackalloc double[2];
		double best = t0, bestD = double.MaxValue, h = (t1 - t0) / n;
		for (int i = 0; i <= n; i++)
		{
			Eval2(c, t0 + i * h, q);
			double dd = Ge.Dist2(q, pt);
			if (dd < bestD)
			{
				bestD = dd;
				best = t0 + i * h;
			}
		}
		double lo = Math.Max(t0, best - h), hi = Math.Min(t1, best + h), g = (Math.Sqrt(5) - 1) / 2;
		for (int k = 0; k < 100; k++)
		{
			double m1 = hi - g * (hi - lo), m2 = lo + g * (hi - lo);
			Eval2(c, m1, q);
			double d1 = Ge.Dist2(q, pt);
			Eval2(c, m2, q);
			double d2 = Ge.Dist2(q, pt);
			if (d1 < d2)
			{
				hi = m2;
			}
			else
			{
				lo = m1;
			}
		}
		return (lo + hi) / 2;
	}

	private static bool Linear(double* c)
	{
		CurveKind k = Kind(c);
		return k == CurveKind.Line || k == CurveKind.Ray || k == CurveKind.LineSeg;
	}

	/// <summary>
	/// The nearest points of two 2d curves (ra on a, rb on b): the crossing of two non-parallel linear curves within
	/// their intervals, else alternating projection from the ends and samples of a.
	/// </summary>
	internal static void Closest2(double* a, double* b, double* ra, double* rb)
	{
		double* q = stackalloc double[2];
		double* s = stackalloc double[2];
		if (Linear(a) && Linear(b))
		{
			double den = Ge.Cross2(a + Dir, b + Dir);
			if (den != 0)
			{
				Ge.Set(q, b[P] - a[P], b[P + 1] - a[P + 1]);
				double ta = Ge.Cross2(q, b + Dir) / den, tb = Ge.Cross2(q, a + Dir) / den;
				double a0, a1, b0, b1;
				Interval2(a, out a0, out a1);
				Interval2(b, out b0, out b1);
				if (ta >= a0 && ta <= a1 && tb >= b0 && tb <= b1)
				{
					Eval2(a, ta, ra);
					Eval2(b, tb, rb);
					return;
				}
			}
		}
		double t0, t1, bestD = double.MaxValue;
		Interval2(a, out t0, out t1);
		double f0 = double.IsInfinity(t0) ? -1e6 : t0, f1 = double.IsInfinity(t1) ? 1e6 : t1;
		const int n = 64;
		for (int i = 0; i <= n + 2; i++)
		{
			// The ends of b projected on a first, then samples of a.
			double t;
			if (i > n)
			{
				double b0, b1;
				Interval2(b, out b0, out b1);
				double tb = i == n + 1 ? b0 : b1;
				if (double.IsInfinity(tb))
				{
					continue;
				}
				Eval2(b, tb, s);
				t = ClosestParam2(a, s);
			}
			else
			{
				t = f0 + (f1 - f0) * i / n;
			}
			for (int k = 0; k < 50; k++)
			{
				Eval2(a, t, q);
				Eval2(b, ClosestParam2(b, q), s);
				t = ClosestParam2(a, s);
			}
			Eval2(a, t, q);
			Eval2(b, ClosestParam2(b, q), s);
			double d = Ge.Dist2(q, s);
			if (d < bestD)
			{
				bestD = d;
				Ge.Copy(ra, q, 2);
				Ge.Copy(rb, s, 2);
			}
		}
	}
}

internal static unsafe partial class ADUI
{
	internal static AstGeomCurve2d* Curve2dNew(int kind) { return (AstGeomCurve2d*)Crv.New((CurveKind)kind); }
	internal static void Curve2dDelete(AstGeomCurve2d* c) { Crv.Delete(c); }
	internal static AstGeomCurve3d* Curve3dNew(int kind) { return (AstGeomCurve3d*)Crv.New((CurveKind)kind); }
	internal static void Curve3dDelete(AstGeomCurve3d* c) { Crv.Delete(c); }
	internal static int Curve3dKind(AstGeomCurve3d* c) { return (int)Crv.Kind(c); }
	internal static void CurveSetNative(AstGeomCurve2d* c, AstGeomCurve2d* value) { Crv.Copy(c, value); }
	internal static void Curve3dSetNative(AstGeomCurve3d* c, AstGeomCurve3d* value) { Crv.Copy(c, value); }

	internal static double Curve2dDistToPoint(AstGeomCurve2d* c, AstGeomPoint2d* pt, AstGeomTol* tol)
	{
		double* q = stackalloc double[2];
		Crv.Eval2((double*)c, Crv.ClosestParam2((double*)c, (double*)pt), q);
		return Ge.Dist2(q, (double*)pt);
	}

	internal static double Curve2dDistTo(AstGeomCurve2d* c, AstGeomCurve2d* other, AstGeomTol* tol)
	{
		double* a = stackalloc double[2];
		double* b = stackalloc double[2];
		Crv.Closest2((double*)c, (double*)other, a, b);
		double d = Ge.Dist2(a, b);
		return d <= Ge.EqPt(tol) ? 0 : d;
	}

	internal static void Curve2dGetClosestPointTo(AstGeomCurve2d* c, AstGeomCurve2d* other, AstGeomPoint2d* onThis, AstGeomPoint2d* onOther, AstGeomTol* tol)
	{
		Crv.Closest2((double*)c, (double*)other, (double*)onThis, (double*)onOther);
	}

	internal static double Curve2dGetParamOf(AstGeomCurve2d* c, AstGeomPoint2d* pt, AstGeomTol* tol)
	{
		return Crv.ClosestParam2((double*)c, (double*)pt);
	}

	// Lines
	internal static void Line2dSetByTwoPoints(AstGeomLine2d* l, AstGeomPoint2d* p1, AstGeomPoint2d* p2) { Crv.SetLinear((double*)l, (double*)p1, (double*)p2, true, 2); }
	internal static void Line2dSetByPointAndDir(AstGeomLine2d* l, AstGeomPoint2d* p, AstGeomVector2d* dir) { Crv.SetLinear((double*)l, (double*)p, (double*)dir, false, 2); }
	internal static AstGeomPoint2d* Line2dGetPointOn(AstGeomLine2d* l) { return (AstGeomPoint2d*)((double*)l + Crv.P); }
	internal static AstGeomVector2d* Line2dGetDir(AstGeomLine2d* l) { return (AstGeomVector2d*)((double*)l + Crv.Dir); }
	internal static void Line2dSetCAD(AstGeomLine2d* l, AstGeomLine2d* value) { Crv.Copy(l, value); }

	/// <summary>Both lie on one infinite line: parallel, and the other's point on this line.</summary>
	internal static bool Line2dIsColinearTo(AstGeomLine2d* l, AstGeomLine2d* other, AstGeomTol* tol)
	{
		double* a = (double*)l, b = (double*)other;
		if (!Ge.Parallel(a + Crv.Dir, b + Crv.Dir, 2, Ge.EqVec(tol)))
		{
			return false;
		}
		double* v = stackalloc double[2];
		Ge.Set(v, b[Crv.P] - a[Crv.P], b[Crv.P + 1] - a[Crv.P + 1]);
		return Math.Abs(Ge.Cross2(v, a + Crv.Dir)) / Ge.Len2(a + Crv.Dir) <= Ge.EqPt(tol);
	}

	internal static void Line3dSetByTwoPoints(AstGeomLine3d* l, AstGeomPoint3d* p1, AstGeomPoint3d* p2) { Crv.SetLinear((double*)l, (double*)p1, (double*)p2, true, 3); }
	internal static void Line3dSetByPointAndDir(AstGeomLine3d* l, AstGeomPoint3d* p, AstGeomVector3d* dir) { Crv.SetLinear((double*)l, (double*)p, (double*)dir, false, 3); }
	internal static AstGeomPoint3d* Line3dGetPointOn(AstGeomLine3d* l) { return (AstGeomPoint3d*)((double*)l + Crv.P); }
	internal static AstGeomVector3d* Line3dGetDir(AstGeomLine3d* l) { return (AstGeomVector3d*)((double*)l + Crv.Dir3); }
	internal static void Line3dSetCAD(AstGeomLine3d* l, AstGeomLine3d* value) { Crv.Copy(l, value); }

	// 2d arcs
	internal static void CircArc2dSetByCenterRadiusAngles(AstGeomCircArc2d* a, AstGeomPoint2d* center, double radius, double ang1, double ang2, AstGeomVector2d* reference, bool clockwise)
	{
		double* c = (double*)a;
		Ge.Copy(c + Crv.C, center, 2);
		c[Crv.R] = radius;
		c[Crv.A0] = ang1;
		c[Crv.A1] = ang2;
		Ge.Copy(c + Crv.Ref, reference, 2);
		Ge.Normalize(c + Crv.Ref, 2, 0);
		c[Crv.CW] = clockwise ? 1 : 0;
	}

	/// <summary>The circle through three points, running from ptStart through ptOnArc to ptEnd.</summary>
	internal static void CircArc2dSetByThreePoints(AstGeomCircArc2d* a, AstGeomPoint2d* ptStart, AstGeomPoint2d* ptOnArc, AstGeomPoint2d* ptEnd)
	{
		double* s = (double*)ptStart, m = (double*)ptOnArc, e = (double*)ptEnd, c = (double*)a;
		double bx = m[0] - s[0], by = m[1] - s[1], cx = e[0] - s[0], cy = e[1] - s[1];
		double den = 2 * (bx * cy - by * cx);
		double ux = (cy * (bx * bx + by * by) - by * (cx * cx + cy * cy)) / den;
		double uy = (bx * (cx * cx + cy * cy) - cx * (bx * bx + by * by)) / den;
		double* center = stackalloc double[2];
		double* x = stackalloc double[2];
		Ge.Set(center, s[0] + ux, s[1] + uy);
		Ge.Set(x, 1, 0);
		CircArc2dSetByCenterRadiusAngles(a, (AstGeomPoint2d*)center, Math.Sqrt(ux * ux + uy * uy), 0, 0, (AstGeomVector2d*)x, den < 0);
		double* v = stackalloc double[2];
		Ge.Set(v, s[0] - center[0], s[1] - center[1]);
		c[Crv.A0] = Crv.ArcAngle2(c, v);
		Ge.Set(v, e[0] - center[0], e[1] - center[1]);
		double a1 = Crv.ArcAngle2(c, v);
		c[Crv.A1] = a1 < c[Crv.A0] ? a1 + 2 * Math.PI : a1;
	}

	/// <summary>
	/// The arc from ptStart to ptEnd. With bBulgeFlag the value is the bulge, tan(included angle / 4), positive for a
	/// counterclockwise arc; without it the value is the radius, positive for the counterclockwise minor arc.
	/// </summary>
	internal static void CircArc2dSetByBulge(AstGeomCircArc2d* a, AstGeomPoint2d* ptStart, AstGeomPoint2d* ptEnd, double value, bool bBulgeFlag)
	{
		double* s = (double*)ptStart, e = (double*)ptEnd;
		double dx = e[0] - s[0], dy = e[1] - s[1], chord = Math.Sqrt(dx * dx + dy * dy);
		double b = value;
		if (!bBulgeFlag)
		{
			double half = Math.Min(1, chord / (2 * Math.Abs(value)));
			b = Math.Sign(value) * Math.Tan(Math.Asin(half) / 2);
		}
		double off = (1 - b * b) / (2 * b) / 2;
		double* center = stackalloc double[2];
		double* x = stackalloc double[2];
		Ge.Set(center, (s[0] + e[0]) / 2 - dy * off, (s[1] + e[1]) / 2 + dx * off);
		Ge.Set(x, 1, 0);
		double r = chord / 2 * (1 + b * b) / (2 * Math.Abs(b));
		CircArc2dSetByCenterRadiusAngles(a, (AstGeomPoint2d*)center, r, 0, 0, (AstGeomVector2d*)x, b < 0);
		double* c = (double*)a;
		double* v = stackalloc double[2];
		Ge.Set(v, s[0] - center[0], s[1] - center[1]);
		c[Crv.A0] = Crv.ArcAngle2(c, v);
		c[Crv.A1] = c[Crv.A0] + 4 * Math.Atan(Math.Abs(b));
	}

	internal static AstGeomPoint2d* CircArc2dGetCenter(AstGeomCircArc2d* a) { return (AstGeomPoint2d*)((double*)a + Crv.C); }
	internal static double CircArc2dGetRadius(AstGeomCircArc2d* a) { return ((double*)a)[Crv.R]; }
	internal static void CircArc2dSetRadius(AstGeomCircArc2d* a, double r) { ((double*)a)[Crv.R] = r; }
	internal static double CircArc2dGetStartAngle(AstGeomCircArc2d* a) { return ((double*)a)[Crv.A0]; }
	internal static double CircArc2dGetEndAngle(AstGeomCircArc2d* a) { return ((double*)a)[Crv.A1]; }
	internal static double CircArc2dGetIncludedAngle(AstGeomCircArc2d* a) { return Crv.Included(((double*)a)[Crv.A0], ((double*)a)[Crv.A1]); }
	internal static bool CircArc2dIsClockWise(AstGeomCircArc2d* a) { return ((double*)a)[Crv.CW] != 0; }

	/// <summary>The reference vector that the angles are measured from.</summary>
	internal static AstGeomVector2d* CircArc2dGetStartVector(AstGeomCircArc2d* a) { return (AstGeomVector2d*)((double*)a + Crv.Ref); }

	internal static AstGeomCircArc2d.arcType CircArc2dGetType(AstGeomCircArc2d* a)
	{
		return (AstGeomCircArc2d.arcType)Crv.ArcType(CircArc2dGetRadius(a), CircArc2dGetIncludedAngle(a));
	}

	internal static void CircArc2dSetCAD(AstGeomCircArc2d* a, AstGeomCircArc2d* value) { Crv.Copy(a, value); }

	// 3d arcs
	internal static void CircArc3dSetByCenterNormalRadius(AstGeomCircArc3d* a, AstGeomPoint3d* center, AstGeomVector3d* normal, double radius)
	{
		double* c = (double*)a;
		Ge.Copy(c + Crv.C, center, 3);
		Ge.Copy(c + Crv.N3, normal, 3);
		Ge.Normalize(c + Crv.N3, 3, 0);
		Ge.Perp(c + Crv.N3, c + Crv.Ref3);
		c[Crv.R3] = radius;
		c[Crv.A03] = 0;
		c[Crv.A13] = 2 * Math.PI;
	}

	internal static AstGeomPoint3d* CircArc3dGetCenter(AstGeomCircArc3d* a) { return (AstGeomPoint3d*)((double*)a + Crv.C); }
	internal static double CircArc3dGetRadius(AstGeomCircArc3d* a) { return ((double*)a)[Crv.R3]; }
	internal static void CircArc3dSetRadius(AstGeomCircArc3d* a, double r) { ((double*)a)[Crv.R3] = r; }
	internal static AstGeomVector3d* CircArc3dGetStartVector(AstGeomCircArc3d* a) { return (AstGeomVector3d*)((double*)a + Crv.Ref3); }

	/// <summary>Sets the start direction: the vector's part in the arc's plane, unit length.</summary>
	internal static void CircArc3dSetStartVector(AstGeomCircArc3d* a, AstGeomVector3d* v)
	{
		double* c = (double*)a, n = c + Crv.N3, r = c + Crv.Ref3, w = (double*)v;
		double d = Ge.Dot3(w, n);
		Ge.Set(r, w[0] - d * n[0], w[1] - d * n[1], w[2] - d * n[2]);
		Ge.Normalize(r, 3, 0);
	}

	internal static AstGeomVector3d* CircArc3dGetNormal(AstGeomCircArc3d* a) { return (AstGeomVector3d*)((double*)a + Crv.N3); }
	internal static double CircArc3dGetIncludedAngle(AstGeomCircArc3d* a) { return Crv.Included(((double*)a)[Crv.A03], ((double*)a)[Crv.A13]); }

	internal static AstGeomCircArc3d.arcType CircArc3dGetType(AstGeomCircArc3d* a)
	{
		return (AstGeomCircArc3d.arcType)Crv.ArcType(CircArc3dGetRadius(a), CircArc3dGetIncludedAngle(a));
	}

	internal static void CircArc3dSetCAD(AstGeomCircArc3d* a, AstGeomCircArc3d* value) { Crv.Copy(a, value); }
}

internal unsafe partial class Module1
{
	internal static void adf(AstGeomRay2d* r, AstGeomPoint2d* p, AstGeomPoint2d* q) { Crv.SetLinear((double*)r, (double*)p, (double*)q, true, 2); }
	internal static void adf(AstGeomRay2d* r, AstGeomPoint2d* p, AstGeomVector2d* dir) { Crv.SetLinear((double*)r, (double*)p, (double*)dir, false, 2); }
	internal static void adh(AstGeomRay2d* r, AstGeomRay2d* value) { Crv.Copy(r, value); }
	internal static void xz(AstGeomLine3d* l, AstGeomPoint3d* p, AstGeomPoint3d* q) { Crv.SetLinear((double*)l, (double*)p, (double*)q, true, 3); }
	internal static void xz(AstGeomLine3d* l, AstGeomPoint3d* p, AstGeomVector3d* dir) { Crv.SetLinear((double*)l, (double*)p, (double*)dir, false, 3); }
	internal static void adi(AstGeomRay3d* r, AstGeomRay3d* value) { Crv.Copy(r, value); }

	// Composite curves: the global parameter runs through the pieces' intervals one after the other.
	internal static double rh(AstGeomCompositeCurve2d* c, double dParam, int nNumCurves) { return Composite.LocalToGlobal((double*)c, dParam, nNumCurves, 2); }
	internal static void rg(AstGeomCompositeCurve2d* c, AstGeomCompositeCurve2d* value) { Crv.Copy(c, value); }
	internal static double rn(AstGeomCompositeCurve3d* c, double dParam, int nNumCurves) { return Composite.LocalToGlobal((double*)c, dParam, nNumCurves, 3); }
	internal static void rm(AstGeomCompositeCurve3d* c, AstGeomCompositeCurve3d* value) { Crv.Copy(c, value); }
}

internal static unsafe class Composite
{
	/// <summary>The pieces before piece n add up their interval lengths; the local parameter counts from piece n's start.</summary>
	internal static double LocalToGlobal(double* c, double local, int n, int dim)
	{
		void** items = *(void***)(c + 2);
		double g = 0, t0 = 0, t1 = 0;
		for (int i = 0; i <= n && i < *(long*)(c + 1); i++)
		{
			Interval((double*)items[i], dim, out t0, out t1);
			if (i < n)
			{
				g += t1 - t0;
			}
		}
		return g + local - t0;
	}

	internal static void Interval(double* c, int dim, out double t0, out double t1)
	{
		if (dim == 2)
		{
			Crv.Interval2(c, out t0, out t1);
			return;
		}
		switch (Crv.Kind(c))
		{
			case CurveKind.CircArc:
				t0 = c[Crv.A03]; t1 = t0 + Crv.Included(c[Crv.A03], c[Crv.A13]); return;
			case CurveKind.EllipArc:
				t0 = c[Crv.EA03]; t1 = t0 + Crv.Included(c[Crv.EA03], c[Crv.EA13]); return;
			case CurveKind.LineSeg:
				t0 = 0; t1 = 1; return;
			case CurveKind.CompCurve:
				t0 = 0; t1 = 0;
				for (long i = 0; i < *(long*)(c + 1); i++)
				{
					double a, b;
					Interval((double*)(*(void***)(c + 2))[i], 3, out a, out b);
					t1 += b - a;
				}
				return;
			case CurveKind.Ray:
				t0 = 0; t1 = double.PositiveInfinity; return;
			default:
				t0 = double.NegativeInfinity; t1 = double.PositiveInfinity; return;
		}
	}
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		// 2d and 3d line segments
		internal static void ye(AstGeomLineSeg2d* s, AstGeomPoint2d* p, AstGeomPoint2d* q) { Crv.SetLinear((double*)s, (double*)p, (double*)q, true, 2); }
		internal static void ye(AstGeomLineSeg2d* s, AstGeomPoint2d* p, AstGeomVector2d* dir) { Crv.SetLinear((double*)s, (double*)p, (double*)dir, false, 2); }
		internal static AstGeomPoint2d* yd(AstGeomLineSeg2d* s) { return (AstGeomPoint2d*)((double*)s + Crv.P); }
		internal static AstGeomPoint2d* yb(AstGeomLineSeg2d* s) { return (AstGeomPoint2d*)((double*)s + Crv.End); }
		internal static void yg(AstGeomLineSeg2d* s, AstGeomLineSeg2d* value) { Crv.Copy(s, value); }
		internal static void yl(AstGeomLineSeg3d* s, AstGeomPoint3d* p, AstGeomPoint3d* q) { Crv.SetLinear((double*)s, (double*)p, (double*)q, true, 3); }
		internal static void yl(AstGeomLineSeg3d* s, AstGeomPoint3d* p, AstGeomVector3d* dir) { Crv.SetLinear((double*)s, (double*)p, (double*)dir, false, 3); }
		internal static AstGeomPoint3d* yk(AstGeomLineSeg3d* s) { return (AstGeomPoint3d*)((double*)s + Crv.P); }
		internal static AstGeomPoint3d* yi(AstGeomLineSeg3d* s) { return (AstGeomPoint3d*)((double*)s + Crv.End3); }
		internal static void yh(AstGeomLineSeg3d* s, AstGeomLineSeg3d* value) { Crv.Copy(s, value); }
	}
}
