using System;
using Aec.AlignmentCLR;

namespace Autodesk.Revit.DB.Infrastructure
{
  internal enum AlignmentServiceStatus
  {
    Success,
    Failure
  }

  /// <summary>
  /// The alignment server: makes the alignment that an alignment description (JSON) gives, or brings the
  /// document's alignment of the same GUID up to date; and evaluates alignments in model coordinates.
  /// </summary>
  public class AlignmentServer
  {
    public string GetName()
    {
      return Properties.Resources.AlignmentServerName;
    }

    public string GetDescription()
    {
      return Properties.Resources.AlignmentServerDescription;
    }

    /// <summary>
    /// Creates the alignment that the JSON describes, displayed whole, or updates the document's alignment
    /// of the same GUID. Runs inside the caller's transaction.
    /// </summary>
    /// <returns>The created or updated alignment.</returns>
    public Alignment Execute(Document document, string json)
    {
      AlignmentData data = new AlignmentData();
      data.JSON = json;
      data.DisplayedStartDistance = 0.0;
      data.DisplayedEndDistance = Utilities.GetAlignmentLength(json);

      Guid guid;
      using (Alignment3d alignment = RevitAlignmentData.GetScaledAlignment(json))
      {
        guid = new Guid(alignment.GUID);
      }

      if (Alignment.Get(document, guid) == null)
      {
        return Alignment.CreateAlignment(document, data);
      }

      Alignment.UpdateAlignment(document, data);
      return Alignment.Get(document, guid);
    }

    /// <summary>
    /// The distance and station of the alignment's point closest to a model point, and that point.
    /// </summary>
    internal static AlignmentServiceStatus ValuesByPoint(Alignment3d alignment, Document document, XYZ point,
      out double distance, out XYZ closestPoint, out double station)
    {
      closestPoint = null;
      station = 0.0;
      XYZ alignmentPoint = Utilities.PointTransformedIntoIWXCoordinates(document, point);
      Vec2d planPoint = new Vec2d();
      planPoint.X = alignmentPoint.X;
      planPoint.Y = alignmentPoint.Y;
      Vec3d pointOnAlignment = new Vec3d();
      StatusCode code = alignment.GetDistanceAtPoint(planPoint, out distance, pointOnAlignment, null, null, null, null, null, null);
      if (code != StatusCode.Success)
      {
        return AlignmentServiceStatus.Failure;
      }

      closestPoint = Utilities.PointTransformedIntoRevitCoordinates(document, pointOnAlignment);
      station = alignment.GetStationAtDistance(distance);
      return AlignmentServiceStatus.Success;
    }

    /// <summary>
    /// The model point and the distance of a station.
    /// </summary>
    internal static AlignmentServiceStatus ValuesByStation(Alignment3d alignment, Document document, double station,
      out XYZ point, out double distance)
    {
      point = null;
      distance = alignment.GetDistanceAtStation(station);
      Vec3d position = new Vec3d();
      if (alignment.GetPointAtDistance(distance, position, null) != StatusCode.Success)
      {
        return AlignmentServiceStatus.Failure;
      }

      point = Utilities.PointTransformedIntoRevitCoordinates(document, position);
      return AlignmentServiceStatus.Success;
    }
  }
}
