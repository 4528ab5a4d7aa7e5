namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// Writes the alignment element's own parameters: name, description and the displayed start and end
  /// stations, under the same parameter ids that Alignment reads them from.
  /// </summary>
  internal static class AlignmentCell
  {
    private const int AlignmentNameParam = -1155214;
    private const int AlignmentDescriptionParam = -1155213;
    private const int AlignmentDisplayedStartStationParam = -1155212;
    private const int AlignmentDisplayedEndStationParam = -1155211;

    internal static void SetName(Element alignmentElement, string name)
    {
      alignmentElement.get_Parameter((BuiltInParameter)AlignmentNameParam).Set(name);
    }

    internal static void SetDescription(Element alignmentElement, string description)
    {
      alignmentElement.get_Parameter((BuiltInParameter)AlignmentDescriptionParam).Set(description);
    }

    internal static void SetDisplayedStartStation(Element alignmentElement, double station)
    {
      alignmentElement.get_Parameter((BuiltInParameter)AlignmentDisplayedStartStationParam).Set(station);
    }

    internal static void SetDisplayedEndStation(Element alignmentElement, double station)
    {
      alignmentElement.get_Parameter((BuiltInParameter)AlignmentDisplayedEndStationParam).Set(station);
    }
  }
}
