// Stand-in for the native geometry kernel: 2d matrices (3x3) and 3d matrices (4x4), rows of doubles, acting on column
// points: p' = M p, the translation in the last column.
using System;

internal static unsafe class Mat
{
	internal static void Identity(double* m, int n)
	{
		for (int i = 0; i < n * n; i++)
		{
			m[i] = i % (n + 1) == 0 ? 1 : 0;
		}
	}

	/// <summary>r = a * b; r may be a or b.</summary>
	internal static void Mul(double* r, double* a, double* b, int n)
	{
		double* t = stackalloc double[16];
		for (int i = 0; i < n; i++)
		{
			for (int j = 0; j < n; j++)
			{
				double s = 0;
				for (int k = 0; k < n; k++)
				{
					s += a[i * n + k] * b[k * n + j];
				}
				t[i * n + j] = s;
			}
		}
		Ge.Copy(r, t, n * n);
	}

	internal static double Det(double* m, int n)
	{
		double* t = stackalloc double[16];
		Ge.Copy(t, m, n * n);
		double det = 1;
		for (int c = 0; c < n; c++)
		{
			int p = c;
			for (int r = c + 1; r < n; r++)
			{
				if (Math.Abs(t[r * n + c]) > Math.Abs(t[p * n + c]))
				{
					p = r;
				}
			}
			if (t[p * n + c] == 0)
			{
				return 0;
			}
			if (p != c)
			{
				for (int k = 0; k < n; k++)
				{
					double s = t[c * n + k]; t[c * n + k] = t[p * n + k]; t[p * n + k] = s;
				}
				det = -det;
			}
			det *= t[c * n + c];
			for (int r = c + 1; r < n; r++)
			{
				double f = t[r * n + c] / t[c * n + c];
				for (int k = c; k < n; k++)
				{
					t[r * n + k] -= f * t[c * n + k];
				}
			}
		}
		return det;
	}

	/// <summary>Inverts in place by Gauss-Jordan; a singular matrix is left unchanged.</summary>
	internal static void Invert(double* m, int n)
	{
		double* a = stackalloc double[16];
		double* inv = stackalloc double[16];
		Ge.Copy(a, m, n * n);
		Identity(inv, n);
		for (int c = 0; c < n; c++)
		{
			int p = c;
			for (int r = c + 1; r < n; r++)
			{
				if (Math.Abs(a[r * n + c]) > Math.Abs(a[p * n + c]))
				{
					p = r;
				}
			}
			if (Math.Abs(a[p * n + c]) < 1e-300)
			{
				return;
			}
			for (int k = 0; k < n; k++)
			{
				double s = a[c * n + k]; a[c * n + k] = a[p * n + k]; a[p * n + k] = s;
				s = inv[c * n + k]; inv[c * n + k] = inv[p * n + k]; inv[p * n + k] = s;
			}
			double d = a[c * n + c];
			for (int k = 0; k < n; k++)
			{
				a[c * n + k] /= d;
				inv[c * n + k] /= d;
			}
			for (int r = 0; r < n; r++)
			{
				if (r != c)
				{
					double f = a[r * n + c];
					for (int k = 0; k < n; k++)
					{
						a[r * n + k] -= f * a[c * n + k];
						inv[r * n + k] -= f * inv[c * n + k];
					}
				}
			}
		}
		Ge.Copy(m, inv, n * n);
	}

	internal static void Transpose(double* m, int n)
	{
		for (int i = 0; i < n; i++)
		{
			for (int j = i + 1; j < n; j++)
			{
				double s = m[i * n + j]; m[i * n + j] = m[j * n + i]; m[j * n + i] = s;
			}
		}
	}

	internal static bool Equal(double* a, double* b, int n, double tol)
	{
		for (int i = 0; i < n * n; i++)
		{
			if (Math.Abs(a[i] - b[i]) > tol)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>Length of linear column j (of the n-1 axis columns).</summary>
	internal static double ColLen(double* m, int n, int j)
	{
		double s = 0;
		for (int i = 0; i < n - 1; i++)
		{
			s += m[i * n + j] * m[i * n + j];
		}
		return Math.Sqrt(s);
	}

	/// <summary>The axis columns are mutually perpendicular and not zero; uniform also asks for equal lengths.</summary>
	internal static bool ScaledOrtho(double* m, int n, double tol, bool uniform)
	{
		int k = n - 1;
		for (int j = 0; j < k; j++)
		{
			if (ColLen(m, n, j) <= tol)
			{
				return false;
			}
			for (int l = j + 1; l < k; l++)
			{
				double d = 0;
				for (int i = 0; i < k; i++)
				{
					d += m[i * n + j] * m[i * n + l];
				}
				if (Math.Abs(d) / (ColLen(m, n, j) * ColLen(m, n, l)) > tol)
				{
					return false;
				}
			}
			if (uniform && Math.Abs(ColLen(m, n, j) - ColLen(m, n, 0)) > tol * ColLen(m, n, 0))
			{
				return false;
			}
		}
		return true;
	}

	internal static double Scale(double* m, int n)
	{
		double s = 0;
		for (int j = 0; j < n - 1; j++)
		{
			s = Math.Max(s, ColLen(m, n, j));
		}
		return s;
	}

	/// <summary>The linear part (upper-left (n-1)x(n-1)) determinant.</summary>
	internal static double LinearDet(double* m, int n)
	{
		double* t = stackalloc double[9];
		int k = n - 1;
		for (int i = 0; i < k; i++)
		{
			for (int j = 0; j < k; j++)
			{
				t[i * k + j] = m[i * n + j];
			}
		}
		return Det(t, k);
	}

	/// <summary>4x4 with the axis columns x, y, z and the origin column o.</summary>
	internal static void CoordSys3(double* m, double* o, double* x, double* y, double* z)
	{
		Identity(m, 4);
		for (int i = 0; i < 3; i++)
		{
			m[i * 4] = x[i];
			m[i * 4 + 1] = y[i];
			m[i * 4 + 2] = z[i];
			m[i * 4 + 3] = o[i];
		}
	}

	internal static void CoordSys2(double* m, double* o, double* x, double* y)
	{
		Identity(m, 3);
		for (int i = 0; i < 2; i++)
		{
			m[i * 3] = x[i];
			m[i * 3 + 1] = y[i];
			m[i * 3 + 2] = o[i];
		}
	}

	/// <summary>Rotation by angle about an axis through center (right-hand rule).</summary>
	internal static void Rotation3(double* m, double angle, double* axis, double* center)
	{
		Identity(m, 4);
		double* col = stackalloc double[3];
		for (int j = 0; j < 3; j++)
		{
			Ge.Set(col, j == 0 ? 1 : 0, j == 1 ? 1 : 0, j == 2 ? 1 : 0);
			Ge.Rotate(col, angle, axis);
			for (int i = 0; i < 3; i++)
			{
				m[i * 4 + j] = col[i];
			}
		}
		for (int i = 0; i < 3; i++)
		{
			m[i * 4 + 3] = center[i] - (m[i * 4] * center[0] + m[i * 4 + 1] * center[1] + m[i * 4 + 2] * center[2]);
		}
	}

	/// <summary>Uniform scaling about center (n = 3 for 2d, 4 for 3d).</summary>
	internal static void Scaling(double* m, int n, double s, double* center)
	{
		Identity(m, n);
		for (int i = 0; i < n - 1; i++)
		{
			m[i * n + i] = s;
			m[i * n + n - 1] = center[i] * (1 - s);
		}
	}

	/// <summary>Reflection across the hyperplane through p with unit normal u: x' = x - 2((x - p).u)u.</summary>
	internal static void Reflection(double* m, int n, double* p, double* u)
	{
		Identity(m, n);
		int k = n - 1;
		double pu = 0;
		for (int i = 0; i < k; i++)
		{
			pu += p[i] * u[i];
		}
		for (int i = 0; i < k; i++)
		{
			for (int j = 0; j < k; j++)
			{
				m[i * n + j] -= 2 * u[i] * u[j];
			}
			m[i * n + k] = 2 * pu * u[i];
		}
	}
}

internal unsafe partial class Module1
{
	internal static AstGeomMatrix2d* zt(AstGeomMatrix2d* m) { Mat.Identity((double*)m, 3); return m; }
	internal static AstGeomMatrix2d* zt(AstGeomMatrix2d* m, AstGeomMatrix2d* src) { Ge.Copy(m, src, 9); return m; }
	internal static void zs(AstGeomMatrix2d* m, AstGeomMatrix2d* value) { Ge.Copy(m, value, 9); }
	internal static double* zr(AstGeomMatrix2d* m, int row, int col) { return (double*)m + row * 3 + col; }
	internal static void zq(AstGeomMatrix2d* m) { Mat.Identity((double*)m, 3); }
	internal static void zo(AstGeomMatrix2d* m, AstGeomMatrix2d* left) { Mat.Mul((double*)m, (double*)left, (double*)m, 3); }
	internal static void zn(AstGeomMatrix2d* m, AstGeomMatrix2d* right) { Mat.Mul((double*)m, (double*)m, (double*)right, 3); }
	internal static void zm(AstGeomMatrix2d* m, AstGeomMatrix2d* m1, AstGeomMatrix2d* m2) { Mat.Mul((double*)m, (double*)m1, (double*)m2, 3); }
	internal static void zl(AstGeomMatrix2d* m) { Mat.Invert((double*)m, 3); }
	internal static bool zj(AstGeomMatrix2d* m, AstGeomTol* tol) { return Math.Abs(Mat.Det((double*)m, 3)) <= Ge.EqVec(tol); }
	internal static void zi(AstGeomMatrix2d* m) { Mat.Transpose((double*)m, 3); }
	internal static bool zg(AstGeomMatrix2d* a, AstGeomMatrix2d* b) { return Mat.Equal((double*)a, (double*)b, 3, Ge.DefaultTol); }
	internal static bool zf(AstGeomMatrix2d* a, AstGeomMatrix2d* b) { return !zg(a, b); }
	internal static bool ze(AstGeomMatrix2d* a, AstGeomMatrix2d* b, AstGeomTol* tol) { return Mat.Equal((double*)a, (double*)b, 3, Ge.EqVec(tol)); }
	internal static bool zd(AstGeomMatrix2d* m, AstGeomTol* tol) { return Mat.ScaledOrtho((double*)m, 3, Ge.EqVec(tol), true); }
	internal static double zc(AstGeomMatrix2d* m) { return Mat.Scale((double*)m, 3); }
	internal static double zb(AstGeomMatrix2d* m) { return Mat.Det((double*)m, 3); }

	internal static void za(AstGeomMatrix2d* m, AstGeomVector2d* v)
	{
		double* d = (double*)m, t = (double*)v;
		d[2] = t[0];
		d[5] = t[1];
	}

	internal static void yy(AstGeomMatrix2d* m, AstGeomPoint2d* origin, AstGeomVector2d* e0, AstGeomVector2d* e1)
	{
		Mat.CoordSys2((double*)m, (double*)origin, (double*)e0, (double*)e1);
	}

	internal static void yw(AstGeomMatrix2d* m, AstGeomVector2d* v)
	{
		Mat.Identity((double*)m, 3);
		za(m, v);
	}

	internal static void yv(AstGeomMatrix2d* m, double angle, AstGeomPoint2d* center)
	{
		double* d = (double*)m, c = (double*)center;
		double cs = Math.Cos(angle), sn = Math.Sin(angle);
		Mat.Identity(d, 3);
		d[0] = cs; d[1] = -sn; d[3] = sn; d[4] = cs;
		d[2] = c[0] - (cs * c[0] - sn * c[1]);
		d[5] = c[1] - (sn * c[0] + cs * c[1]);
	}

	internal static void yu(AstGeomMatrix2d* m, double s, AstGeomPoint2d* center) { Mat.Scaling((double*)m, 3, s, (double*)center); }

	/// <summary>Reflection across the line.</summary>
	internal static void yt(AstGeomMatrix2d* m, AstGeomLine2d* line)
	{
		double* l = (double*)line;
		double* u = stackalloc double[2];
		Ge.Set(u, -l[Crv.Dir + 1], l[Crv.Dir]);
		Ge.Normalize(u, 2, 0);
		Mat.Reflection((double*)m, 3, l + Crv.P, u);
	}

	/// <summary>Point reflection: scaling by -1 about the point.</summary>
	internal static void yt(AstGeomMatrix2d* m, AstGeomPoint2d* pt) { Mat.Scaling((double*)m, 3, -1, (double*)pt); }

	/// <summary>Maps the "from" coordinate system onto the "to" one.</summary>
	internal static void ys(AstGeomMatrix2d* m, AstGeomPoint2d* fromO, AstGeomVector2d* fromE0, AstGeomVector2d* fromE1, AstGeomPoint2d* toO, AstGeomVector2d* toE0, AstGeomVector2d* toE1)
	{
		double* from = stackalloc double[9];
		Mat.CoordSys2(from, (double*)fromO, (double*)fromE0, (double*)fromE1);
		Mat.Invert(from, 3);
		Mat.CoordSys2((double*)m, (double*)toO, (double*)toE0, (double*)toE1);
		Mat.Mul((double*)m, (double*)m, from, 3);
	}
}

namespace Autodesk.AdvanceSteel.Interoperability
{
	internal unsafe partial class Module1
	{
		internal static AstGeomMatrix3d* abd(AstGeomMatrix3d* m) { Mat.Identity((double*)m, 4); return m; }
		internal static AstGeomMatrix3d* abd(AstGeomMatrix3d* m, AstGeomMatrix3d* src) { Ge.Copy(m, src, 16); return m; }
		internal static void zu(AstGeomMatrix3d* m, AstGeomMatrix3d* value) { Ge.Copy(m, value, 16); }
		internal static double* abc(AstGeomMatrix3d* m, int row, int col) { return (double*)m + row * 4 + col; }
		internal static void abb(AstGeomMatrix3d* m) { Mat.Identity((double*)m, 4); }
		internal static void aaz(AstGeomMatrix3d* m, AstGeomMatrix3d* left) { Mat.Mul((double*)m, (double*)left, (double*)m, 4); }
		internal static void aay(AstGeomMatrix3d* m, AstGeomMatrix3d* right) { Mat.Mul((double*)m, (double*)m, (double*)right, 4); }
		internal static void aax(AstGeomMatrix3d* m) { Mat.Invert((double*)m, 4); }
		internal static bool aav(AstGeomMatrix3d* m, AstGeomTol* tol) { return Math.Abs(Mat.Det((double*)m, 4)) <= Ge.EqVec(tol); }
		internal static bool aau(AstGeomMatrix3d* m, AstGeomTol* tol) { return Mat.LinearDet((double*)m, 4) < -Ge.EqVec(tol); }
		internal static void aat(AstGeomMatrix3d* m) { Mat.Transpose((double*)m, 4); }
		internal static bool aar(AstGeomMatrix3d* a, AstGeomMatrix3d* b) { return Mat.Equal((double*)a, (double*)b, 4, Ge.DefaultTol); }
		internal static bool aaq(AstGeomMatrix3d* a, AstGeomMatrix3d* b) { return !aar(a, b); }
		internal static bool aap(AstGeomMatrix3d* a, AstGeomMatrix3d* b, AstGeomTol* tol) { return Mat.Equal((double*)a, (double*)b, 4, Ge.EqVec(tol)); }
		internal static bool aao(AstGeomMatrix3d* m, AstGeomTol* tol) { return Mat.ScaledOrtho((double*)m, 4, Ge.EqVec(tol), true); }
		internal static bool aan(AstGeomMatrix3d* m, AstGeomTol* tol) { return Mat.ScaledOrtho((double*)m, 4, Ge.EqVec(tol), false); }
		internal static double aam(AstGeomMatrix3d* m) { return Mat.Det((double*)m, 4); }
		internal static double zv(AstGeomMatrix3d* m) { return Mat.Scale((double*)m, 4); }

		internal static void aal(AstGeomMatrix3d* m, AstGeomVector3d* v)
		{
			double* d = (double*)m, t = (double*)v;
			d[3] = t[0];
			d[7] = t[1];
			d[11] = t[2];
		}

		internal static void aaj(AstGeomMatrix3d* m, AstGeomPoint3d* o, AstGeomVector3d* x, AstGeomVector3d* y, AstGeomVector3d* z)
		{
			Mat.CoordSys3((double*)m, (double*)o, (double*)x, (double*)y, (double*)z);
		}

		internal static void aah(AstGeomMatrix3d* m, AstGeomVector3d* v)
		{
			Mat.Identity((double*)m, 4);
			aal(m, v);
		}

		internal static void aag(AstGeomMatrix3d* m, double angle, AstGeomVector3d* axis, AstGeomPoint3d* center)
		{
			Mat.Rotation3((double*)m, angle, (double*)axis, (double*)center);
		}

		internal static void aaf(AstGeomMatrix3d* m, double s, AstGeomPoint3d* center) { Mat.Scaling((double*)m, 4, s, (double*)center); }

		/// <summary>Mirroring about a line: the half turn about it.</summary>
		internal static void aae(AstGeomMatrix3d* m, AstGeomLine3d* line)
		{
			double* l = (double*)line;
			Mat.Rotation3((double*)m, Math.PI, l + Crv.Dir3, l + Crv.P);
		}

		internal static void aae(AstGeomMatrix3d* m, AstGeomPoint3d* pt) { Mat.Scaling((double*)m, 4, -1, (double*)pt); }

		internal static void aae(AstGeomMatrix3d* m, AstGeomPlane* plane)
		{
			double* p = (double*)plane;
			double* u = stackalloc double[3];
			Ge.Copy(u, Planes.Normal(plane), 3);
			Ge.Normalize(u, 3, 0);
			Mat.Reflection((double*)m, 4, p + Planes.O, u);
		}

		internal static void aac(AstGeomMatrix3d* m, AstGeomPoint3d* fromO, AstGeomVector3d* fromX, AstGeomVector3d* fromY, AstGeomVector3d* fromZ, AstGeomPoint3d* toO, AstGeomVector3d* toX, AstGeomVector3d* toY, AstGeomVector3d* toZ)
		{
			double* from = stackalloc double[16];
			Mat.CoordSys3(from, (double*)fromO, (double*)fromX, (double*)fromY, (double*)fromZ);
			Mat.Invert(from, 4);
			Mat.CoordSys3((double*)m, (double*)toO, (double*)toX, (double*)toY, (double*)toZ);
			Mat.Mul((double*)m, (double*)m, from, 4);
		}

		/// <summary>The plane's own system (origin, U, V, unit normal) to world.</summary>
		internal static void aab(AstGeomMatrix3d* m, AstGeomPlane* plane)
		{
			double* p = (double*)plane;
			double* n = stackalloc double[3];
			Ge.Copy(n, p, 3);
			Ge.Normalize(n, 3, 0);
			Mat.CoordSys3((double*)m, p + Planes.O, p + Planes.U, p + Planes.V, n);
		}

		/// <summary>A system at the world origin whose Z axis is the normal, X and Y by the arbitrary-axis rule.</summary>
		internal static void aab(AstGeomMatrix3d* m, AstGeomVector3d* normal)
		{
			double* n = stackalloc double[3];
			double* x = stackalloc double[3];
			double* y = stackalloc double[3];
			double* o = stackalloc double[3];
			Ge.Copy(n, normal, 3);
			Ge.Normalize(n, 3, 0);
			Ge.Perp(n, x);
			Ge.Cross3(n, x, y);
			Ge.Set(o, 0, 0, 0);
			Mat.CoordSys3((double*)m, o, x, y, n);
		}
	}
}
