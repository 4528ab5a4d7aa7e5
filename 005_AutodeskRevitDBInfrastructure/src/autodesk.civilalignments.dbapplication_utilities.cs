/*
 * Helper routines shared by the alignment classes. They read stationing units, convert points
 * between alignment data and Revit coordinates through the active project location, and query
 * station and distance values from an alignment's stored JSON. They also find a station label's
 * host and collect alignment elements. Each geometry query parses the JSON into a disposable
 * scaled alignment and disposes of it before returning. Unpinner clears an element's Pinned flag
 * for the span of a using block.
 */
using Autodesk.Revit.DB.Infrastructure.Properties;

using Point3d = Aec.AlignmentCLR.Vec3d;

namespace Autodesk.Revit.DB.Infrastructure
{
  internal class Utilities
  {
    private const int AlignmentsCategoryId = -2001012;

    /// <summary>
    /// Throws, rather than returning null, when the document has no units or no format options for
    /// stationing.
    /// </summary>
    internal static ForgeTypeId GetStationingUnitsType(Document document)
    {
      if (document == null)
      {
        throw new Exceptions.ArgumentNullException("document");
      }
      
      Units units = document.GetUnits();
      ForgeTypeId unitType = units?.GetFormatOptions(SpecTypeId.Stationing)?.GetUnitTypeId();
      if (unitType == null)
      {
        throw new Exceptions.InvalidOperationException("Can't get unit type");
      }

      return unitType;
    }

    /// <summary>
    /// Applies the active project location's total transform, translation included, to a point from
    /// alignment data.
    /// </summary>
    internal static XYZ PointTransformedIntoRevitCoordinates(Document doc, Point3d point)
    {
      Transform total = doc.ActiveProjectLocation.GetTotalTransform();
      return total.OfPoint(new XYZ(point.X, point.Y, point.Z));
    }

    /// <summary>
    /// OfVector ignores the transform's origin, so directions are rotated but not shifted.
    /// </summary>
    internal static XYZ VecTransformedIntoRevitCoordinates(Document doc, Point3d vec)
    {
      Transform total = doc.ActiveProjectLocation.GetTotalTransform();
      return total.OfVector(new XYZ(vec.X, vec.Y, vec.Z));
    }

    /// <summary>
    /// Reverses PointTransformedIntoRevitCoordinates by applying the inverted total transform.
    /// </summary>
    internal static XYZ PointTransformedIntoIWXCoordinates(Document doc, XYZ point)
    {
      Transform total = doc.ActiveProjectLocation.GetTotalTransform().Inverse;
      return total.OfPoint(point);
    }

    /// <summary>
    /// Parses the alignment's stored JSON on every call, and a null parse result becomes an
    /// InvalidOperationException.
    /// </summary>
    internal static double GetDistanceAtStation(Element alignment, double station)
    {
      string json = AlignmentSchema.GetJSON(alignment);
      using (var alignment3d = RevitAlignmentData.GetScaledAlignment(json))
      {
        if (alignment3d == null)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment.");
        }

        return alignment3d.GetDistanceAtStation(station);
      }
    }

    internal static double GetStationAtDistance(Element alignment, double distance)
    {
      string json = AlignmentSchema.GetJSON(alignment);
      using (var alignment3d = RevitAlignmentData.GetScaledAlignment(json))
      {
        if (alignment3d == null)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment.");
        }

        return alignment3d.GetStationAtDistance(distance);
      }
    }

    /// <summary>
    /// The start station is the station at distance 0; GetAlignmentEndStation below gets the end
    /// station the same way at distance Length.
    /// </summary>
    internal static double GetAlignmentStartStation(Element alignmentElement)
    {
      return GetStationAtDistance(alignmentElement, 0.0);
    }

    internal static double GetAlignmentEndStation(Element alignmentElement)
    {
      string json = AlignmentSchema.GetJSON(alignmentElement);
      using (var alignment = RevitAlignmentData.GetScaledAlignment(json))
      {
        if (alignment == null)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment.");
        }

        return alignment.GetStationAtDistance(alignment.Length);
      }
    }

    internal static double GetAlignmentLength(string json)
    {
      using (var alignment = RevitAlignmentData.GetScaledAlignment(json))
      {
        if (alignment == null)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment.");
        }

        return alignment.Length;
      }
    }

    /// <summary>
    /// Returns the start point in the alignment data's own coordinates, untransformed, and throws
    /// on any status other than success.
    /// </summary>
    internal static XYZ GetAlignmentStart(string json)
    {
      using (var alignment = RevitAlignmentData.GetScaledAlignment(json))
      {
        if (alignment == null)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment.");
        }

        Point3d startPoint = new Point3d();
        Aec.AlignmentCLR.StatusCode retCode = alignment.GetPointAtDistance(0.0, startPoint, null);
        if (retCode != Aec.AlignmentCLR.StatusCode.Success)
        {
          throw new Exceptions.InvalidOperationException("Internal error getting alignment data.");
        }

        return new XYZ(startPoint.X, startPoint.Y, startPoint.Z);
      }
    }

    /// <summary>
    /// Acts only when the total transform is identity, that is, when the project base point and the
    /// shared position coincide; otherwise it does nothing.
    /// </summary>
    internal static void SetProjectPositionAndSurveyPoint(Document document, XYZ position)
    {
      XYZ newPos = new XYZ(position.X, position.Y, position.Z);
      Transform total = document.ActiveProjectLocation.GetTotalTransform();
      if (total.IsIdentity) // project base pt and shared pos are the same, move them in sync.
      {
        ProjectPosition pos = document.Application.Create.NewProjectPosition(newPos.X, newPos.Y, newPos.Z, 0.0);
        if (pos != null)
        {
          BasePoint pt = BasePoint.GetSurveyPoint(document);
          // The survey point is unclipped before the new position is applied at the internal
          // origin.
          pt.Clipped = false;

          document.ActiveProjectLocation.SetProjectPosition(XYZ.Zero, pos);
        }
      }
    }

    /// <summary>
    /// Null and family documents are unsupported, and AlignmentStationLabel.IsValid relies on this
    /// check.
    /// </summary>
    internal static bool IsSupportedDocument(Document document)
    {
      return ((document != null) && (document.IsFamilyDocument == false));
    }

    /// <summary>
    /// A station label's host is the element of its one reference. A null label, or any reference
    /// count other than exactly one, gives InvalidElementId.
    /// </summary>
    internal static ElementId GetAlignmentStationLabelHostId(SpotDimension label)
    {
      if (label == null)
      {
        return ElementId.InvalidElementId;
      }

      ReferenceArray references = label.References;
      if (references.Size != 1)
      {
        return ElementId.InvalidElementId;
      }

      return references[0].ElementId;
    }

    /// <summary>
    /// A null viewId searches the whole document, and any other id searches only elements visible
    /// in that view. Either way, the result is DirectShape elements in the alignments category.
    /// </summary>
    internal static FilteredElementCollector AlignmentFilter(Document document, ElementId viewId = null)
    {
      FilteredElementCollector collector = (viewId == null)
                                               ? new FilteredElementCollector(document)
                                               : new FilteredElementCollector(document, viewId);

      return collector.OfClass(typeof(DirectShape)).WherePasses(new ElementCategoryFilter(new ElementId(AlignmentsCategoryId)));
    }
  }

  /// <summary>
  /// Meant for a using block: the constructor records the Pinned state and unpins the element, and
  /// Dispose restores the recorded state, pinned or not.
  /// </summary>
  internal class Unpinner : System.IDisposable
  {
    private readonly bool m_oldValue;
    private readonly Element m_element;
    public Unpinner(Element element)
    {
      m_oldValue = element.Pinned;
      m_element = element;
      m_element.Pinned = false;
    }
    public void Dispose()
    {
      m_element.Pinned = m_oldValue;
    }
  }
}
