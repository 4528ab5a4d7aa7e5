namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// Comparisons of lengths and stations that take values closer than a tolerance as equal.
  /// </summary>
  internal static class MathComparisonUtils
  {
    private const double Tolerance = 1.0e-9;

    internal static bool IsAlmostEqual(double a, double b)
    {
      return System.Math.Abs(a - b) <= Tolerance;
    }

    internal static bool IsGreaterThan(double a, double b)
    {
      return a - b > Tolerance;
    }

    internal static bool IsLessThan(double a, double b)
    {
      return b - a > Tolerance;
    }

    internal static bool IsGreaterThanOrAlmostEqual(double a, double b)
    {
      return !IsLessThan(a, b);
    }

    internal static bool IsLessThanOrAlmostEqual(double a, double b)
    {
      return !IsGreaterThan(a, b);
    }
  }
}
