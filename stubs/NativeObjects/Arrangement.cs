// Stand-in for the steel host's native arrangers (031's Arrangement): where the holes or bolts of a pattern go. An
// arranger is a core block (Core.cs) pointing at a CoreObject whose values are its settings: Type (1 circle,
// 2 rectangular, 3 bounded), Nx, Ny, Dx, Dy (counts and spacings), Wx, Wy, Width, Length, Radius, BoundedSide, the
// fix sides and the matrix to the object's coordinate system.
using System;
using System.Linq;

namespace ASObjectsAPI
{
	internal static unsafe partial class Module1
	{
		private static CoreObject A(Arranger* p) { return NativeCore.Get<CoreObject>(p); }
		private static double D(Arranger* p, string name, double otherwise) { return (double)A(p).Get(name, otherwise); }
		private static int I(Arranger* p, string name, int otherwise) { return (int)A(p).Get(name, otherwise); }
		private static void S(Arranger* p, string name, object value) { A(p).Values[name] = value; }

		internal static Arranger* eib(Arranger* p)
		{
			CoreObject copy = new CoreObject();
			foreach (var value in A(p).Values)
			{
				copy.Values[value.Key] = value.Value;
			}
			return (Arranger*)NativeCore.Wrap(copy);
		}

		internal static void eia(Arranger* p, Arranger* source)
		{
			A(p).Values.Clear();
			foreach (var value in A(source).Values)
			{
				A(p).Values[value.Key] = value.Value;
			}
		}

		internal static int ehz(Arranger* p) { return I(p, "Type", 0); }

		/// <summary>1 when both have the same settings.</summary>
		internal static int ehy(Arranger* p, Arranger* other)
		{
			var a = A(p).Values;
			var b = A(other).Values;
			return a.Count == b.Count && a.All(v => b.ContainsKey(v.Key) && Equals(b[v.Key], v.Value)) ? 1 : 0;
		}

		private static bool IsCircle(Arranger* p) { return ehz(p) == 1; }

		/// <summary>A circle's own count; otherwise the rows times the columns.</summary>
		internal static int ehu(Arranger* p)
		{
			return IsCircle(p) ? I(p, "NumberOfElements", 0) : ehk(p) * ehi(p);
		}

		internal static void eht(Arranger* p, int value)
		{
			if (IsCircle(p))
			{
				S(p, "NumberOfElements", value);
			}
			else
			{
				S(p, "Nx", value);
				S(p, "Ny", 1);
			}
		}

		internal static double ehs(Arranger* p) { return D(p, "Wx", 0.0); }
		internal static void ehr(Arranger* p, double value) { S(p, "Wx", value); }
		internal static double ehq(Arranger* p) { return D(p, "Wy", 0.0); }
		internal static void ehp(Arranger* p, double value) { S(p, "Wy", value); }
		internal static double eho(Arranger* p) { return D(p, "Dx", 0.0); }
		internal static void ehn(Arranger* p, double value) { S(p, "Dx", value); }
		internal static double ehm(Arranger* p) { return D(p, "Dy", 0.0); }
		internal static void ehl(Arranger* p, double value) { S(p, "Dy", value); }
		internal static int ehk(Arranger* p) { return I(p, "Nx", 1); }
		internal static void ehj(Arranger* p, int value) { S(p, "Nx", value); }
		internal static int ehi(Arranger* p) { return I(p, "Ny", 1); }
		internal static void ehh(Arranger* p, int value) { S(p, "Ny", value); }
		internal static int ehg(Arranger* p) { return I(p, "BoundedSide", 0); }
		internal static void ehf(Arranger* p, Arranger.eBoundedSide value) { S(p, "BoundedSide", (int)value); }

		/// <summary>A bounded arranger's own width; otherwise the span of its columns.</summary>
		internal static double ehe(Arranger* p)
		{
			return ehz(p) == 3 ? D(p, "Width", 0.0) : eho(p) * (ehk(p) - 1);
		}

		/// <summary>Sets the width, keeping the given side where it is: the columns' spacing follows.</summary>
		internal static void ehd(Arranger* p, double value, Arranger.eFixSide fixSide)
		{
			S(p, "Width", value);
			S(p, "WidthFixSide", (int)fixSide);
			if (ehz(p) != 3 && ehk(p) > 1)
			{
				ehn(p, value / (ehk(p) - 1));
			}
		}

		internal static double ehc(Arranger* p)
		{
			return ehz(p) == 3 ? D(p, "Length", 0.0) : ehm(p) * (ehi(p) - 1);
		}

		internal static void ehb(Arranger* p, double value, Arranger.eFixSide fixSide)
		{
			S(p, "Length", value);
			S(p, "LengthFixSide", (int)fixSide);
			if (ehz(p) != 3 && ehi(p) > 1)
			{
				ehl(p, value / (ehi(p) - 1));
			}
		}

		internal static double eha(Arranger* p) { return D(p, "Radius", 0.0); }
		internal static void egz(Arranger* p, double value) { S(p, "Radius", value); }

		/// <summary>The angle from the arranger's origin to an element: evenly round a circle, else to its grid place.</summary>
		internal static double egy(Arranger* p, int element)
		{
			if (IsCircle(p))
			{
				int count = ehu(p);
				return count == 0 ? 0.0 : 2.0 * Math.PI * element / count;
			}
			int nx = Math.Max(ehk(p), 1);
			return Math.Atan2(element / nx * ehm(p), element % nx * eho(p));
		}

		internal static void egv(Arranger* p, AstGeomMatrix2d* matrix)
		{
			double[] values = new double[9];
			fixed (double* d = values)
			{
				Ge.Copy(d, matrix, 9);
			}
			S(p, "MatLocal2ObjectCS", values);
		}
	}
}
