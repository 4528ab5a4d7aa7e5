namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// Messages of the alignment engine's wrapper, kept in the same resources as the rest of this library.
  /// </summary>
  internal static class CAResources
  {
    internal static string CannotGetCurveType => Properties.Resources.ResourceManager.GetString("CannotGetCurveType", Properties.Resources.Culture);
  }
}
