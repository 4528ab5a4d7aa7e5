namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// Defaults of a label set: a label every 100 stationing units (as the major stations are drawn), on
  /// the alignment (no offset).
  /// </summary>
  internal static class AlignmentStationLabelSetOptionDefaults
  {
    private const double DefaultInterval = 100;

    internal static double GetDefaultIntervalValue(Document document)
    {
      return UnitUtils.Convert(DefaultInterval, Utilities.GetStationingUnitsType(document), UnitTypeId.Feet);
    }

    internal static double GetDefaultOffsetValue(Document document)
    {
      return 0.0;
    }
  }
}
