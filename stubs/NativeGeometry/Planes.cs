// Stand-in for the native geometry kernel: planes. Layout (doubles): the equation a, b, c, d (a x + b y + c z + d = 0,
// (a, b, c) the normal) at 0..3, then the origin at 4, the unit U axis at 7 and the unit V axis at 10.
using System;

internal static unsafe class Planes
{
	internal const int O = 4, U = 7, V = 10;

	internal static double* Normal(AstGeomPlane* plane) { return (double*)plane; }

	/// <summary>Signed distance from the plane, in units of length whatever the scale of (a, b, c).</summary>
	internal static double Signed(double* p, double* pt)
	{
		double l = Ge.Len3(p);
		return l == 0 ? 0 : (Ge.Dot3(p, pt) + p[3]) / l;
	}

	/// <summary>Sets the plane from its origin and normal, U and V by the arbitrary-axis rule unless u is given.</summary>
	internal static void From(double* p, double* origin, double* normal, double* u)
	{
		Ge.Copy(p, normal, 3);
		Ge.Normalize(p, 3, 0);
		Ge.Copy(p + O, origin, 3);
		p[3] = -Ge.Dot3(p, origin);
		if (u == null)
		{
			Ge.Perp(p, p + U);
		}
		else
		{
			Ge.Copy(p + U, u, 3);
			Ge.Normalize(p + U, 3, 0);
		}
		Ge.Cross3(p, p + U, p + V);
	}

	/// <summary>
	/// After the equation was written directly, moves the origin onto the plane (its nearest point) and renews U
	/// and V when they no longer lie in it.
	/// </summary>
	internal static void Sync(double* p)
	{
		double l = Ge.Len3(p);
		if (l == 0)
		{
			return;
		}
		double s = Signed(p, p + O);
		double* n = stackalloc double[3];
		double* o = stackalloc double[3];
		for (int i = 0; i < 3; i++)
		{
			n[i] = p[i] / l;
			o[i] = p[O + i] - s * n[i];
		}
		bool axesOk = Math.Abs(Ge.Dot3(n, p + U)) < 1e-12 && Math.Abs(Ge.Len3(p + U) - 1) < 1e-12;
		double a = p[0], b = p[1], c = p[2], d = p[3];
		if (axesOk)
		{
			Ge.Copy(p + O, o, 3);
		}
		else
		{
			From(p, o, n, null);
			Ge.Set(p, a, b, c);
			p[3] = d;
		}
	}
}

internal unsafe partial class Module1
{
	internal static void uo(AstGeomPlane* plane, AstGeomPlane* value) { Ge.Copy(plane, value, 13); }
	internal static double abv(AstGeomPlane* plane, AstGeomPoint3d* pt) { return Planes.Signed((double*)plane, (double*)pt); }
	internal static double* abt(AstGeomPlane* plane) { return (double*)plane; }
	internal static double* abs(AstGeomPlane* plane) { return (double*)plane + 1; }
	internal static double* abr(AstGeomPlane* plane) { return (double*)plane + 2; }
	internal static double* abq(AstGeomPlane* plane) { return (double*)plane + 3; }

	internal static void abu(AstGeomPlane* plane, AstGeomPoint3d* origin, AstGeomVector3d* u, AstGeomVector3d* v)
	{
		double* n = stackalloc double[3];
		Ge.Cross3((double*)u, (double*)v, n);
		Planes.From((double*)plane, (double*)origin, n, (double*)u);
	}

	internal static void abu(AstGeomPlane* plane, AstGeomPoint3d* ptU, AstGeomPoint3d* origin, AstGeomPoint3d* ptV)
	{
		double* u = stackalloc double[3];
		double* v = stackalloc double[3];
		for (int i = 0; i < 3; i++)
		{
			u[i] = ((double*)ptU)[i] - ((double*)origin)[i];
			v[i] = ((double*)ptV)[i] - ((double*)origin)[i];
		}
		abu(plane, origin, (AstGeomVector3d*)u, (AstGeomVector3d*)v);
	}

	internal static void abu(AstGeomPlane* plane, AstGeomPoint3d* origin, AstGeomVector3d* normal)
	{
		Planes.From((double*)plane, (double*)origin, (double*)normal, null);
	}

	internal static double abl(AstGeomPlane* plane, AstGeomPoint3d* pt) { return Math.Abs(abv(plane, pt)); }
	internal static bool abi(AstGeomPlane* plane, AstGeomPoint3d* pt, AstGeomTol* tol) { return abl(plane, pt) <= Ge.EqPt(tol); }

	internal static bool abi(AstGeomPlane* plane, AstGeomLine3d* line, AstGeomTol* tol)
	{
		double* l = (double*)line;
		return abi(plane, (AstGeomPoint3d*)(l + Crv.P), tol) && Ge.Perpendicular(l + Crv.Dir3, (double*)plane, 3, Ge.EqVec(tol));
	}

	internal static bool abh(AstGeomPlane* a, AstGeomPlane* b, AstGeomTol* tol) { return Ge.Parallel((double*)a, (double*)b, 3, Ge.EqVec(tol)); }

	internal static bool abg(AstGeomPlane* a, AstGeomPlane* b, AstGeomTol* tol)
	{
		Planes.Sync((double*)b);
		return abh(a, b, tol) && abi(a, (AstGeomPoint3d*)((double*)b + Planes.O), tol);
	}

	/// <summary>Coplanar with the same side facing up.</summary>
	internal static bool abf(AstGeomPlane* a, AstGeomPlane* b, AstGeomTol* tol)
	{
		return abg(a, b, tol) && Ge.Dot3((double*)a, (double*)b) > 0;
	}

	internal static void abe(AstGeomPlane* plane, AstGeomMatrix3d* mat)
	{
		double* p = (double*)plane;
		Planes.Sync(p);
		double* u = stackalloc double[3];
		double* v = stackalloc double[3];
		double* n = stackalloc double[3];
		Ge.Copy(u, p + Planes.U, 3);
		Ge.Copy(v, p + Planes.V, 3);
		adc((AstGeomPoint3d*)(p + Planes.O), mat);
		afu((AstGeomVector3d*)u, mat);
		afu((AstGeomVector3d*)v, mat);
		Ge.Cross3(u, v, n);
		Planes.From(p, p + Planes.O, n, u);
	}

	internal static AstGeomPoint3d* abw(AstGeomPlane* plane)
	{
		Planes.Sync((double*)plane);
		return (AstGeomPoint3d*)((double*)plane + Planes.O);
	}
}
