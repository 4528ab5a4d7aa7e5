/*
 * Settings for creating a set of station labels; in CreateSet, each null numeric value is replaced
 * by an alignment bound or a document default.
 */
namespace Autodesk.Revit.DB.Infrastructure
{
  public class AlignmentStationLabelSetOptions
  {
    public bool HasLeader { get; set; } = true;

    public double? StartStation { get; set; } = null;
    public double? EndStation { get; set; } = null;
    public double? Interval { get; set; } = null;
    public double? Offset { get; set; } = null;

    public ElementId TypeId { get; set; } = ElementId.InvalidElementId;
  }
}
