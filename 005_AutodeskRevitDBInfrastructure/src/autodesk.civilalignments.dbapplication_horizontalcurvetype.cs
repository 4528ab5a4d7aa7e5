/*
 * Kinds of horizontal curve, with Unknown as the zero default.
 */
namespace Autodesk.Revit.DB.Infrastructure
{
  public enum HorizontalCurveType
  {
    Unknown = 0,
    Line = 1,
    Arc = 2,
    Spiral = 3
  }
}
