// Stand-in for the native geometry kernel: points and vectors in 2d (x, y) and 3d (x, y, z), worked out from the
// wrapper members that call each function.
using System;

internal static unsafe partial class ADUI
{
	internal static void Point2dSetCAD(AstGeomPoint2d* p, AstGeomPoint2d* value) { Ge.Copy(p, value, 2); }
	internal static bool Point2dAreEqual(AstGeomPoint2d* a, AstGeomPoint2d* b) { return Ge.Dist2((double*)a, (double*)b) <= Ge.DefaultTol; }
	internal static bool Point2dAreNotEqual(AstGeomPoint2d* a, AstGeomPoint2d* b) { return !Point2dAreEqual(a, b); }
	internal static double Point2dDistTo(AstGeomPoint2d* a, AstGeomPoint2d* b) { return Ge.Dist2((double*)a, (double*)b); }
	internal static bool Point2dIsEqualTo(AstGeomPoint2d* a, AstGeomPoint2d* b, AstGeomTol* tol) { return Ge.Dist2((double*)a, (double*)b) <= Ge.EqPt(tol); }
	internal static void Point2dSet(AstGeomPoint2d* p, double x, double y) { Ge.Set((double*)p, x, y); }

	internal static void Point2dSetToSum(AstGeomPoint2d* p, AstGeomPoint2d* pnt, AstGeomVector2d* vec)
	{
		double* a = (double*)pnt, v = (double*)vec;
		Ge.Set((double*)p, a[0] + v[0], a[1] + v[1]);
	}

	internal static void Point2dSetToProduct(AstGeomPoint2d* p, AstGeomMatrix2d* mat, AstGeomPoint2d* pnt)
	{
		double* m = (double*)mat, a = (double*)pnt;
		double x = a[0], y = a[1];
		Ge.Set((double*)p, m[0] * x + m[1] * y + m[2], m[3] * x + m[4] * y + m[5]);
	}

	internal static void Point2dTransformBy(AstGeomPoint2d* p, AstGeomMatrix2d* mat) { Point2dSetToProduct(p, mat, p); }

	internal static void Point2dRotateBy(AstGeomPoint2d* p, double angle, AstGeomPoint2d* center)
	{
		double* a = (double*)p, c = (double*)center;
		double dx = a[0] - c[0], dy = a[1] - c[1], cs = Math.Cos(angle), sn = Math.Sin(angle);
		Ge.Set(a, c[0] + dx * cs - dy * sn, c[1] + dx * sn + dy * cs);
	}

	internal static void Point2dScaleBy(AstGeomPoint2d* p, double factor, AstGeomPoint2d* center)
	{
		double* a = (double*)p, c = (double*)center;
		Ge.Set(a, c[0] + (a[0] - c[0]) * factor, c[1] + (a[1] - c[1]) * factor);
	}

	internal static void Vector2dSetCAD(AstGeomVector2d* v, AstGeomVector2d* value) { Ge.Copy(v, value, 2); }
	internal static bool Vector2dAreEqual(AstGeomVector2d* a, AstGeomVector2d* b) { return Ge.VecEqual((double*)a, (double*)b, 2, Ge.DefaultTol); }
	internal static bool Vector2dAreNotEqual(AstGeomVector2d* a, AstGeomVector2d* b) { return !Vector2dAreEqual(a, b); }

	internal static void Vector2dSetToProd(AstGeomVector2d* v, AstGeomVector2d* vec, double scale)
	{
		double* a = (double*)vec;
		Ge.Set((double*)v, a[0] * scale, a[1] * scale);
	}

	internal static void Vector2dSetToProduct(AstGeomVector2d* v, AstGeomMatrix2d* mat, AstGeomVector2d* vec)
	{
		double* m = (double*)mat, a = (double*)vec;
		double x = a[0], y = a[1];
		Ge.Set((double*)v, m[0] * x + m[1] * y, m[3] * x + m[4] * y);
	}

	internal static void Vector2dTransformBy(AstGeomVector2d* v, AstGeomMatrix2d* mat) { Vector2dSetToProduct(v, mat, v); }

	internal static void Vector2dRotateBy(AstGeomVector2d* v, double angle)
	{
		double* a = (double*)v;
		double cs = Math.Cos(angle), sn = Math.Sin(angle), x = a[0], y = a[1];
		Ge.Set(a, x * cs - y * sn, x * sn + y * cs);
	}

	/// <summary>Mirrors the vector about a line running along vLine.</summary>
	internal static void Vector2dMirror(AstGeomVector2d* v, AstGeomVector2d* vLine)
	{
		double* a = (double*)v;
		double* u = stackalloc double[2];
		Ge.Copy(u, vLine, 2);
		Ge.Normalize(u, 2, 0);
		double d = Ge.Dot2(a, u);
		Ge.Set(a, 2 * d * u[0] - a[0], 2 * d * u[1] - a[1]);
	}

	internal static bool Vector2dIsEqualTo(AstGeomVector2d* a, AstGeomVector2d* b, AstGeomTol* tol) { return Ge.VecEqual((double*)a, (double*)b, 2, Ge.EqVec(tol)); }

	internal static void Vector2dSetToSum(AstGeomVector2d* v, AstGeomVector2d* v1, AstGeomVector2d* v2)
	{
		double* a = (double*)v1, b = (double*)v2;
		Ge.Set((double*)v, a[0] + b[0], a[1] + b[1]);
	}

	internal static void Vector2dNegate(AstGeomVector2d* v)
	{
		double* a = (double*)v;
		Ge.Set(a, -a[0], -a[1]);
	}

	/// <summary>Angle from the X axis, counterclockwise, in [0, 2pi).</summary>
	internal static double Vector2dGetAngle(AstGeomVector2d* v)
	{
		double* a = (double*)v;
		return Ge.Angle0To2Pi(Math.Atan2(a[1], a[0]));
	}

	/// <summary>
	/// Angle from this vector to vec: counterclockwise in [0, 2pi) when bCounterClockwise, else the unsigned angle in
	/// [0, pi]; bSigned gives the counterclockwise angle in (-pi, pi].
	/// </summary>
	internal static double Vector2dGetAngleTo(AstGeomVector2d* v, AstGeomVector2d* vec, bool bCounterClockwise, bool bSigned)
	{
		double* a = (double*)v, b = (double*)vec;
		double ang = Math.Atan2(Ge.Cross2(a, b), Ge.Dot2(a, b));
		if (bSigned)
		{
			return ang;
		}
		return bCounterClockwise ? Ge.Angle0To2Pi(ang) : Math.Abs(ang);
	}

	internal static void Vector2dNormalize(AstGeomVector2d* v, AstGeomTol* tol) { Ge.Normalize((double*)v, 2, Ge.EqVec(tol)); }
	internal static double Vector2dGetLength(AstGeomVector2d* v) { return Ge.Len2((double*)v); }
	internal static double Vector2dGetLengthSqrd(AstGeomVector2d* v) { return Ge.Dot2((double*)v, (double*)v); }
	internal static bool Vector2dIsUnitLength(AstGeomVector2d* v, AstGeomTol* tol) { return Math.Abs(Ge.Len2((double*)v) - 1) <= Ge.EqVec(tol); }
	internal static bool Vector2dIsZeroLength(AstGeomVector2d* v, AstGeomTol* tol) { return Ge.Len2((double*)v) <= Ge.EqVec(tol); }
	internal static bool Vector2dIsParallelTo(AstGeomVector2d* a, AstGeomVector2d* b, AstGeomTol* tol) { return Ge.Parallel((double*)a, (double*)b, 2, Ge.EqVec(tol)); }
	internal static bool Vector2dIsCodirectionalTo(AstGeomVector2d* a, AstGeomVector2d* b, AstGeomTol* tol) { return Vector2dIsParallelTo(a, b, tol) && Ge.Dot2((double*)a, (double*)b) > 0; }
	internal static bool Vector2dIsPerpendicularTo(AstGeomVector2d* a, AstGeomVector2d* b, AstGeomTol* tol) { return Ge.Perpendicular((double*)a, (double*)b, 2, Ge.EqVec(tol)); }
	internal static double Vector2dDotProduct(AstGeomVector2d* a, AstGeomVector2d* b) { return Ge.Dot2((double*)a, (double*)b); }
	internal static void Vector2dSet(AstGeomVector2d* v, double x, double y) { Ge.Set((double*)v, x, y); }
}

internal unsafe partial class Module1
{
	// Point3d: constructed in place, returns the block.
	internal static AstGeomPoint3d* ps(AstGeomPoint3d* p) { Ge.Set((double*)p, 0, 0, 0); return p; }
	internal static AstGeomPoint3d* ps(AstGeomPoint3d* p, AstGeomPoint3d* src) { Ge.Copy(p, src, 3); return p; }
	internal static AstGeomPoint3d* ps(AstGeomPoint3d* p, double x, double y, double z) { Ge.Set((double*)p, x, y, z); return p; }
	internal static void ur(AstGeomPoint3d* p, AstGeomPoint3d* value) { Ge.Copy(p, value, 3); }
	internal static double ade(AstGeomPoint3d* p, AstGeomVector3d* v) { return Ge.Dot3((double*)p, (double*)v); }

	internal static void adc(AstGeomPoint3d* p, AstGeomMatrix3d* mat)
	{
		double* m = (double*)mat, a = (double*)p;
		double x = a[0], y = a[1], z = a[2];
		for (int i = 0; i < 3; i++)
		{
			a[i] = m[4 * i] * x + m[4 * i + 1] * y + m[4 * i + 2] * z + m[4 * i + 3];
		}
	}

	internal static void adb(AstGeomPoint3d* p, double angle, AstGeomVector3d* axis, AstGeomPoint3d* center)
	{
		double* a = (double*)p, c = (double*)center;
		for (int i = 0; i < 3; i++)
		{
			a[i] -= c[i];
		}
		Ge.Rotate(a, angle, (double*)axis);
		for (int i = 0; i < 3; i++)
		{
			a[i] += c[i];
		}
	}

	internal static void ada(AstGeomPoint3d* p, double factor, AstGeomPoint3d* center)
	{
		double* a = (double*)p, c = (double*)center;
		for (int i = 0; i < 3; i++)
		{
			a[i] = c[i] + (a[i] - c[i]) * factor;
		}
	}

	internal static double acs(AstGeomPoint3d* a, AstGeomPoint3d* b) { return Ge.Dist3((double*)a, (double*)b); }
	internal static bool acp(AstGeomPoint3d* a, AstGeomPoint3d* b, AstGeomTol* tol) { return Ge.Dist3((double*)a, (double*)b) <= Ge.EqPt(tol); }
	internal static void aco(AstGeomPoint3d* p, double x, double y, double z) { Ge.Set((double*)p, x, y, z); }

	internal static void acn(AstGeomPoint3d* p, AstGeomVector3d* v)
	{
		double* a = (double*)p, b = (double*)v;
		Ge.Set(a, a[0] + b[0], a[1] + b[1], a[2] + b[2]);
	}

	internal static bool acw(AstGeomPoint3d* a, AstGeomPoint3d* b) { return Ge.Dist3((double*)a, (double*)b) <= Ge.DefaultTol; }
	internal static bool acv(AstGeomPoint3d* a, AstGeomPoint3d* b) { return !acw(a, b); }

	// Vector3d
	internal static void si(AstGeomVector3d* v, AstGeomVector3d* value) { Ge.Copy(v, value, 3); }
	internal static bool afy(AstGeomVector3d* a, AstGeomVector3d* b) { return Ge.VecEqual((double*)a, (double*)b, 3, Ge.DefaultTol); }
	internal static bool afx(AstGeomVector3d* a, AstGeomVector3d* b) { return !afy(a, b); }

	internal static void afu(AstGeomVector3d* v, AstGeomMatrix3d* mat)
	{
		double* m = (double*)mat, a = (double*)v;
		double x = a[0], y = a[1], z = a[2];
		for (int i = 0; i < 3; i++)
		{
			a[i] = m[4 * i] * x + m[4 * i + 1] * y + m[4 * i + 2] * z;
		}
	}

	internal static void aft(AstGeomVector3d* v, double angle, AstGeomVector3d* axis) { Ge.Rotate((double*)v, angle, (double*)axis); }
	internal static bool afr(AstGeomVector3d* a, AstGeomVector3d* b, AstGeomTol* tol) { return Ge.VecEqual((double*)a, (double*)b, 3, Ge.EqVec(tol)); }

	/// <summary>Index (0, 1, 2) of the component with the largest magnitude.</summary>
	internal static int afq(AstGeomVector3d* v)
	{
		double* a = (double*)v;
		int k = 0;
		for (int i = 1; i < 3; i++)
		{
			if (Math.Abs(a[i]) > Math.Abs(a[k]))
			{
				k = i;
			}
		}
		return k;
	}

	internal static void afp(AstGeomVector3d* v)
	{
		double* a = (double*)v;
		Ge.Set(a, -a[0], -a[1], -a[2]);
	}

	/// <summary>Angle between the vector and the plane, in [0, pi/2].</summary>
	internal static double afn(AstGeomVector3d* v, AstGeomPlane* plane)
	{
		double* n = Planes.Normal(plane);
		return Math.Abs(Math.PI / 2 - afn(v, (AstGeomVector3d*)n));
	}

	/// <summary>Unsigned angle between two vectors, in [0, pi].</summary>
	internal static double afn(AstGeomVector3d* v, AstGeomVector3d* other)
	{
		double* c = stackalloc double[3];
		Ge.Cross3((double*)v, (double*)other, c);
		return Math.Atan2(Ge.Len3(c), Ge.Dot3((double*)v, (double*)other));
	}

	/// <summary>Angle from v to other, counterclockwise about the reference vector, in [0, 2pi).</summary>
	internal static double afn(AstGeomVector3d* v, AstGeomVector3d* other, AstGeomVector3d* reference)
	{
		double* c = stackalloc double[3];
		Ge.Cross3((double*)v, (double*)other, c);
		double ang = Math.Atan2(Ge.Len3(c), Ge.Dot3((double*)v, (double*)other));
		return Ge.Dot3(c, (double*)reference) < 0 ? Ge.Angle0To2Pi(-ang) : ang;
	}

	/// <summary>Angle of the vector's projection onto the plane, measured from the plane's U axis about its normal.</summary>
	internal static double afm(AstGeomVector3d* v, AstGeomPlane* plane)
	{
		double* d = (double*)plane;
		double u = Ge.Dot3((double*)v, d + Planes.U), w = Ge.Dot3((double*)v, d + Planes.V);
		return Ge.Angle0To2Pi(Math.Atan2(w, u));
	}

	internal static void afk(AstGeomVector3d* v, AstGeomTol* tol) { Ge.Normalize((double*)v, 3, Ge.EqVec(tol)); }
	internal static double afj(AstGeomVector3d* v) { return Ge.Len3((double*)v); }
	internal static double afi(AstGeomVector3d* v) { return Ge.Dot3((double*)v, (double*)v); }
	internal static bool afh(AstGeomVector3d* v, AstGeomTol* tol) { return Ge.Len3((double*)v) <= Ge.EqVec(tol); }
	internal static bool afg(AstGeomVector3d* a, AstGeomVector3d* b, AstGeomTol* tol) { return Ge.Parallel((double*)a, (double*)b, 3, Ge.EqVec(tol)); }
	internal static bool aff(AstGeomVector3d* a, AstGeomVector3d* b, AstGeomTol* tol) { return afg(a, b, tol) && Ge.Dot3((double*)a, (double*)b) > 0; }
	internal static bool afe(AstGeomVector3d* a, AstGeomVector3d* b, AstGeomTol* tol) { return Ge.Perpendicular((double*)a, (double*)b, 3, Ge.EqVec(tol)); }
	internal static double afd(AstGeomVector3d* a, AstGeomVector3d* b) { return Ge.Dot3((double*)a, (double*)b); }
	internal static void aez(AstGeomVector3d* v, double x, double y, double z) { Ge.Set((double*)v, x, y, z); }
}
