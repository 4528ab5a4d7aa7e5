/*
 * Settings for creating one station label. Only Station is required, a leader is on by default,
 * and an InvalidElementId TypeId keeps the type the label is created with.
 */
namespace Autodesk.Revit.DB.Infrastructure
{
  public class AlignmentStationLabelOptions
  {
    public double Station { get; set; }

    public bool HasLeader { get; set; } = true;

    public Autodesk.Revit.DB.XYZ LeaderEnd { get; set; }

    public Autodesk.Revit.DB.XYZ LeaderShoulder { get; set; }

    public ElementId TypeId { get; set; } = ElementId.InvalidElementId;

    public AlignmentStationLabelOptions(double station)
    {
      Station = station;
    }
  }
}
