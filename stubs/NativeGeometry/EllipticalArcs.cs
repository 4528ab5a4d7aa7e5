// Stand-in for the native geometry kernel: elliptical arcs in 2d and 3d (layouts in Curves.cs). Angles are the
// ellipse parameter measured from the major axis, in the arc's own sense of rotation.
using System;

internal static unsafe class Ellip
{
	/// <summary>Perimeter of the full ellipse (Simpson's rule on the arc-length integrand).</summary>
	internal static double FullLength(double a, double b)
	{
		const int n = 2000;
		double h = 2 * Math.PI / n, s = 0;
		for (int i = 0; i <= n; i++)
		{
			double t = i * h, f = Math.Sqrt(a * a * Math.Sin(t) * Math.Sin(t) + b * b * Math.Cos(t) * Math.Cos(t));
			s += f * (i == 0 || i == n ? 1 : (i % 2 == 1 ? 4 : 2));
		}
		return s * h / 3;
	}

	/// <summary>Whether the parameter angle lies in [a0, a0 + included], within tol (angle).</summary>
	internal static bool InInterval(double ang, double a0, double included, double tol)
	{
		double rel = Ge.Angle0To2Pi(ang - a0);
		return rel <= included + tol || rel >= 2 * Math.PI - tol;
	}

	/// <summary>Parameter angle of the direction (u, w), given in major/minor axis coordinates.</summary>
	internal static double Param(double u, double w, double a, double b)
	{
		return Ge.Angle0To2Pi(Math.Atan2(w / b, u / a));
	}

	internal static int Type(double a, double b, double included)
	{
		if (!(a > 0) || !(b > 0))
		{
			return 2;
		}
		return Math.Abs(included - 2 * Math.PI) < 1e-12 ? 0 : 1;
	}

	// 2d: major/minor coordinates of a vector.
	internal static void Local2(double* c, double* v, out double u, out double w)
	{
		double* m = c + Crv.EMaj;
		double s = c[Crv.ECW] != 0 ? -1 : 1;
		u = Ge.Dot2(v, m);
		w = s * Ge.Cross2(m, v);
	}

	internal static void Local3(double* c, double* v, out double u, out double w)
	{
		u = Ge.Dot3(v, c + Crv.EMaj3);
		w = Ge.Dot3(v, c + Crv.EMin3);
	}

	/// <summary>Whether the direction v from the center lies within the arc's sweep, within tol (angle); dim is 2 or 3.</summary>
	internal static bool InSweep(double* c, double* v, int dim, double tol)
	{
		double u, w;
		if (dim == 2)
		{
			Local2(c, v, out u, out w);
		}
		else
		{
			Local3(c, v, out u, out w);
		}
		int ra = dim == 2 ? Crv.ERa : Crv.ERa3, a0 = dim == 2 ? Crv.EA0 : Crv.EA03;
		return InInterval(Param(u, w, c[ra], c[ra + 1]), c[a0], Crv.Included(c[a0], c[a0 + 1]), tol);
	}

	/// <summary>The same for the direction from the center to the point p.</summary>
	internal static bool InSweepAt(double* c, double* p, int dim, double tol)
	{
		double* v = stackalloc double[3];
		for (int i = 0; i < dim; i++)
		{
			v[i] = p[i] - c[Crv.C + i];
		}
		return InSweep(c, v, dim, tol);
	}
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		internal static bool td(AstGeomEllipArc2d* e, AstGeomPoint2d* pt, AstGeomTol* tol)
		{
			double* c = (double*)e, p = (double*)pt;
			double* v = stackalloc double[2];
			Ge.Set(v, p[0] - c[Crv.C], p[1] - c[Crv.C + 1]);
			double u, w;
			Ellip.Local2(c, v, out u, out w);
			double a = c[Crv.ERa] + Ge.EqPt(tol), b = c[Crv.ERb] + Ge.EqPt(tol);
			return u * u / (a * a) + w * w / (b * b) <= 1;
		}

		internal static bool tc(AstGeomEllipArc2d* e, AstGeomVector2d* vec, AstGeomTol* tol) { return Ellip.InSweep((double*)e, (double*)vec, 2, Ge.EqVec(tol)); }
		internal static bool tc(AstGeomEllipArc2d* e, AstGeomPoint2d* pt, AstGeomTol* tol) { return Ellip.InSweepAt((double*)e, (double*)pt, 2, Ge.EqVec(tol)); }

		internal static AstGeomPoint2d* sz(AstGeomEllipArc2d* e) { return (AstGeomPoint2d*)((double*)e + Crv.C); }
		internal static double sy(AstGeomEllipArc2d* e) { return ((double*)e)[Crv.ERa]; }
		internal static double sx(AstGeomEllipArc2d* e) { return ((double*)e)[Crv.ERb]; }
		internal static double sw(AstGeomEllipArc2d* e) { return Crv.Included(((double*)e)[Crv.EA0], ((double*)e)[Crv.EA1]); }
		internal static double sv(AstGeomEllipArc2d* e) { return Ellip.FullLength(sy(e), sx(e)); }

		/// <summary>The vector from the center to the start point.</summary>
		internal static AstGeomVector2d* ss(AstGeomEllipArc2d* e)
		{
			double* c = (double*)e, r = c + Crv.ESV;
			Crv.Eval2(c, c[Crv.EA0], r);
			Ge.Set(r, r[0] - c[Crv.C], r[1] - c[Crv.C + 1]);
			return (AstGeomVector2d*)r;
		}

		internal static AstGeomVector2d* sq(AstGeomEllipArc2d* e) { return (AstGeomVector2d*)((double*)e + Crv.EMaj); }
		internal static bool so(AstGeomEllipArc2d* e) { return ((double*)e)[Crv.ECW] != 0; }
		internal static int sn(AstGeomEllipArc2d* e) { return Ellip.Type(sy(e), sx(e), sw(e)); }
		internal static void sm(AstGeomEllipArc2d* e, AstGeomEllipArc2d* value) { Crv.Copy(e, value); }
	}
}

internal unsafe partial class Module1
{
	internal static bool tu(AstGeomEllipArc3d* e, AstGeomPoint3d* pt, AstGeomTol* tol)
	{
		double* c = (double*)e, p = (double*)pt;
		double* v = stackalloc double[3];
		double* n = stackalloc double[3];
		Ge.Set(v, p[0] - c[Crv.C], p[1] - c[Crv.C + 1], p[2] - c[Crv.C + 2]);
		Ge.Cross3(c + Crv.EMaj3, c + Crv.EMin3, n);
		if (Math.Abs(Ge.Dot3(v, n)) > Ge.EqPt(tol))
		{
			return false;
		}
		double u, w;
		Ellip.Local3(c, v, out u, out w);
		double a = c[Crv.ERa3] + Ge.EqPt(tol), b = c[Crv.ERb3] + Ge.EqPt(tol);
		return u * u / (a * a) + w * w / (b * b) <= 1;
	}

	internal static bool tt(AstGeomEllipArc3d* e, AstGeomVector3d* vec, AstGeomTol* tol) { return Ellip.InSweep((double*)e, (double*)vec, 3, Ge.EqVec(tol)); }
	internal static bool tt(AstGeomEllipArc3d* e, AstGeomPoint3d* pt, AstGeomTol* tol) { return Ellip.InSweepAt((double*)e, (double*)pt, 3, Ge.EqVec(tol)); }

	internal static AstGeomPoint3d* tr(AstGeomEllipArc3d* e) { return (AstGeomPoint3d*)((double*)e + Crv.C); }
	internal static double tq(AstGeomEllipArc3d* e) { return ((double*)e)[Crv.ERa3]; }
	internal static double tp(AstGeomEllipArc3d* e) { return ((double*)e)[Crv.ERb3]; }
	internal static double to(AstGeomEllipArc3d* e) { return Crv.Included(((double*)e)[Crv.EA03], ((double*)e)[Crv.EA13]); }
	internal static double tn(AstGeomEllipArc3d* e) { return Ellip.FullLength(tq(e), tp(e)); }

	/// <summary>The vector from the center to the start point.</summary>
	internal static AstGeomVector3d* tk(AstGeomEllipArc3d* e)
	{
		double* c = (double*)e, r = c + Crv.ESV3;
		double t = c[Crv.EA03], ca = c[Crv.ERa3] * Math.Cos(t), sb = c[Crv.ERb3] * Math.Sin(t);
		for (int i = 0; i < 3; i++)
		{
			r[i] = ca * c[Crv.EMaj3 + i] + sb * c[Crv.EMin3 + i];
		}
		return (AstGeomVector3d*)r;
	}

	internal static AstGeomVector3d* ti(AstGeomEllipArc3d* e) { return (AstGeomVector3d*)((double*)e + Crv.EMaj3); }
	internal static int tg(AstGeomEllipArc3d* e) { return Ellip.Type(tq(e), tp(e), to(e)); }
	internal static void tf(AstGeomEllipArc3d* e, AstGeomEllipArc3d* value) { Crv.Copy(e, value); }
}
