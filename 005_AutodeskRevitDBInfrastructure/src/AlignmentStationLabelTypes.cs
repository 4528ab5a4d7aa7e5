namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// The spot dimension types of station labels: a type in the station label category serves single
  /// labels, one in the station label set category is the one recommended for sets.
  /// </summary>
  internal static class AlignmentStationLabelTypes
  {
    private const int StationLabelCategoryId = -2001016;
    private const int StationLabelSetCategoryId = -2001017;

    internal static bool IsValidAlignmentStationLabelType(Element type)
    {
      if (!(type is SpotDimensionType) || type.Category == null)
      {
        return false;
      }

      int categoryId = type.Category.Id.IntegerValue;
      return categoryId == StationLabelCategoryId || categoryId == StationLabelSetCategoryId;
    }

    internal static bool IsValidAlignmentStationLabelSetsType(Element type)
    {
      return IsValidAlignmentStationLabelType(type) && type.Category.Id.IntegerValue == StationLabelSetCategoryId;
    }

    /// <summary>
    /// Creates a type for label sets under the given name, or the default name when none is given.
    /// </summary>
    internal static ElementId CreateLabelSetType(Document document, string name)
    {
      if (!Utilities.IsSupportedDocument(document))
      {
        throw new Exceptions.ArgumentException("Unsupported document.", "document");
      }

      return SpotDimensionType.Create(document, name ?? Properties.Resources.AlignmentStationLabelSetTypeDefaultName,
                                      new ElementId(StationLabelSetCategoryId)).Id;
    }
  }
}
