/*
 * Wraps a spot dimension that labels a station along an alignment, keeping only its document and
 * element id and looking the element up again on each access. Get and the two collection methods
 * wrap labels that already exist after checking their category. Create and CreateSet check their
 * arguments, call the SpotDimension creation methods and wrap the results. The station is read and
 * written through the element's SPOT_ELEV_POSITION_NUMBER_2VAL parameter. Station and AlignmentId
 * throw InvalidOperationException once IsValid fails, for example after the element is deleted.
 */
namespace Autodesk.Revit.DB.Infrastructure
{
  public class AlignmentStationLabel
  {
    /// <summary>
    /// Private, so instances come only from Get, Create and CreateSet, and each of these sets both
    /// Document and Id.
    /// </summary>
    private AlignmentStationLabel()
    {
    }

    private Document Document { get; set; }
    private ElementId Id { get; set; } = ElementId.InvalidElementId;

    /// <summary>
    /// Null when Document is null; it is looked up on each access, so it reflects deletion or
    /// changes in the document.
    /// </summary>
    public Autodesk.Revit.DB.Element Element => this.Document?.GetElement(this.Id);

    public double Station
    {
      get
      {
        if (!IsValid())
        {
          throw new Exceptions.InvalidOperationException("Invalid alignment station label");
        }

        return Element.get_Parameter(BuiltInParameter.SPOT_ELEV_POSITION_NUMBER_2VAL).AsDouble();
      }
      set
      {
        if (!IsValid())
        {
          throw new Exceptions.InvalidOperationException("Invalid alignment station label");
        }

        // The host alignment is found through the label's single reference, as done in
        // Utilities.GetAlignmentStationLabelHostId.
        Alignment alignment = Alignment.Get(this.Document.GetElement(Utilities.GetAlignmentStationLabelHostId(this.Element as SpotDimension)));
        // The range check allows a small tolerance: with displayed stations 0 to 1000, a value
        // above 1000 by only a rounding-level amount is accepted, while 1001 throws.
        if (!MathComparisonUtils.IsLessThanOrAlmostEqual(value, alignment.DisplayedEndStation) ||
            !MathComparisonUtils.IsGreaterThanOrAlmostEqual(value, alignment.DisplayedStartStation))
        {
          throw new Exceptions.ArgumentException("Value out of range", "station");
        }

        this.Element.get_Parameter(BuiltInParameter.SPOT_ELEV_POSITION_NUMBER_2VAL).Set(value);
      }
    }

    public ElementId AlignmentId
    {
      get
      {
        if (!IsValid())
        {
          throw new Exceptions.InvalidOperationException("Invalid alignment station label");
        }

        return Utilities.GetAlignmentStationLabelHostId(Element as SpotDimension);
      }
    }

    /// <summary>
    /// Used by Get and the collectors. Only SpotDimension elements whose category id equals one of
    /// the two listed ids pass; null elements and elements without a category fail.
    /// </summary>
    public static bool IsValid(Autodesk.Revit.DB.Element element)
    {
      bool isValid = false;
      if (element is SpotDimension)
      {
        var category = element.Category;
        if (category != null)
        {
          int categoryId = category.Id.IntegerValue;
          isValid = (-2001017 == categoryId) ||
                    (-2001016 == categoryId);
        }
      }

      return isValid;
    }

    public static bool IsValidType(Element type)
    {
      return AlignmentStationLabelTypes.IsValidAlignmentStationLabelType(type);
    }

    public static bool IsRecommendedTypeForSet(Element type)
    {
      return AlignmentStationLabelTypes.IsValidAlignmentStationLabelSetsType(type);
    }

    public static ElementId CreateRecommendedTypeForSet(Document document)
    {
      return AlignmentStationLabelTypes.CreateLabelSetType(document, null);
    }

    /// <summary>
    /// Fails for a null or family document before touching the element, then applies the static
    /// category check to the element it looks up.
    /// </summary>
    public bool IsValid()
    {
      if (!Utilities.IsSupportedDocument(this.Document))
      {
        return false;
      }

      return IsValid(this.Element);
    }

    public static AlignmentStationLabel Get(Autodesk.Revit.DB.Element element)
    {
      if (!IsValid(element))
      {
        throw new Exceptions.InvalidOperationException("Element invalid for AlignmentStationLabel.");
      }

      return new AlignmentStationLabel { Document = element.Document, Id = element.Id };
    }

    /// <summary>
    /// Scans every SpotDimension in the alignment's document. It keeps those that pass IsValid and
    /// are hosted on this alignment, and, when viewId is not InvalidElementId, only those owned by
    /// that view.
    /// </summary>
    static private System.Collections.Generic.ICollection<AlignmentStationLabel> GetAlignmentStationLabelsInternal(Alignment alignment, ElementId viewId)
    {
      System.Collections.Generic.ICollection<AlignmentStationLabel> set = new System.Collections.Generic.List<AlignmentStationLabel>();
      var collector = new FilteredElementCollector(alignment.Element.Document).OfClass(typeof(SpotDimension));
      foreach (SpotDimension label in collector.ToElements())
      {
        if (!IsValid(label))
        {
          continue;
        }

        if (Utilities.GetAlignmentStationLabelHostId(label) != alignment.Element.Id)
        {
          continue;
        }

        // InvalidElementId means no view filter, which is how the one-argument overload returns
        // labels from all views.
        if (viewId != ElementId.InvalidElementId && label.OwnerViewId != viewId)
        {
          continue;
        }

        var stationLabel = AlignmentStationLabel.Get(label);
        if (stationLabel != null)
        {
          set.Add(stationLabel);
        }
      }

      return set;
    }

    public static System.Collections.Generic.ICollection<AlignmentStationLabel> GetAlignmentStationLabels(
        Alignment alignment)
    {
      return GetAlignmentStationLabelsInternal(alignment, ElementId.InvalidElementId);
    }

    public static System.Collections.Generic.ICollection<AlignmentStationLabel> GetAlignmentStationLabels(
        Alignment alignment, ElementId viewId)
    {
      return GetAlignmentStationLabelsInternal(alignment, viewId);
    }

    /// <summary>
    /// Checks the arguments in this order: nulls, alignment validity, same document, then the
    /// optional type. It then places the label at the point computed for options.Station.
    /// </summary>
    public static AlignmentStationLabel Create(
                                   Alignment alignment, View view, AlignmentStationLabelOptions options)
    {
      if (alignment == null)
      {
        throw new Exceptions.ArgumentNullException("alignment");
      }

      if (view == null)
      {
        throw new Exceptions.ArgumentNullException("view");
      }

      if (options == null)
      {
        throw new Exceptions.ArgumentNullException("options");
      }

      if (!alignment.IsValid())
      {
        throw new Exceptions.ArgumentException("Invalid alignment specified.", "alignment");
      }

      Document document = alignment.Element.Document;
      if (!document.Equals(view.Document))
      {
        throw new Exceptions.ArgumentException("View specified not from the same document as the alignment.",
                                               "view");
      }

      // InvalidElementId in TypeId is allowed and leaves the new label's type as created.
      if (options.TypeId != ElementId.InvalidElementId && !IsValidType(document.GetElement(options.TypeId)))
      {
        throw new Exceptions.ArgumentException("TypeId in options is invalid.", "options");
      }

      XYZ labelPoint = alignment.GetPointAtStation(options.Station);
      // A missing leader end or shoulder point defaults to the label point itself.
      var revitLabel = SpotDimension.CreateAlignmentStationLabel(alignment.Element, view, labelPoint, options.HasLeader,
                                                                 options.LeaderEnd ?? labelPoint,
                                                                 options.LeaderShoulder ?? labelPoint);

      // When creation returns null, this method returns null instead of throwing.
      if (revitLabel == null)
      {
        return null;
      }

      if (options.TypeId != ElementId.InvalidElementId)
      {
        revitLabel.SpotDimensionType = document.GetElement(options.TypeId) as SpotDimensionType;
      }

      AlignmentStationLabel label = new AlignmentStationLabel { Document = revitLabel.Document, Id = revitLabel.Id };
      // Assigning Station runs the setter, which checks the value against the alignment's
      // displayed range and throws if it lies outside.
      label.Station = options.Station;
      return label;
    }

    /// <summary>
    /// Unlike Create, this method requires a valid TypeId. It clamps the requested station span to
    /// the alignment's displayed range, then places labels every Interval with the given Offset.
    /// </summary>
    public static System.Collections.Generic.ICollection<AlignmentStationLabel> CreateSet(
                        Alignment alignment, View view, AlignmentStationLabelSetOptions options)
    {
      if (alignment == null)
      {
        throw new Exceptions.ArgumentNullException("alignment");
      }

      if (view == null)
      {
        throw new Exceptions.ArgumentNullException("view");
      }

      if (options == null)
      {
        throw new Exceptions.ArgumentNullException("options");
      }

      if (!alignment.IsValid())
      {
        throw new Exceptions.ArgumentException("Argument 'alignment' is invalid.", "alignment");
      }

      Document document = alignment.Element.Document;
      if (!document.Equals(view.Document))
      {
        throw new Exceptions.ArgumentException("View specified from a different document than the alignment.",
                                               "view");
      }

      ElementId typeId = options.TypeId;
      if (!IsValidType(document.GetElement(typeId)))
      {
        throw new Exceptions.ArgumentException("TypeId in options is invalid.", "options");
      }

      // A missing Interval or Offset falls back to the document default, and the interval, given
      // or default, must be at least 1.0.
      double intervalValue = options.Interval ?? AlignmentStationLabelSetOptionDefaults.GetDefaultIntervalValue(document);
      if (intervalValue < 1.0)
      {
        throw new Exceptions.ArgumentException("Interval in options is too small.", "interval");
      }

      double offsetValue = options.Offset ?? AlignmentStationLabelSetOptionDefaults.GetDefaultOffsetValue(document);

      // The start is raised to the alignment's start and the end lowered to its end. With
      // displayed stations 0 to 500 and options of 100 to 800, labels span 100 to 500.
      double displayedStart = options.StartStation ?? alignment.DisplayedStartStation;
      displayedStart = MathComparisonUtils.IsGreaterThan(displayedStart, alignment.DisplayedStartStation)
                           ? displayedStart
                           : alignment.DisplayedStartStation;
      double displayedEnd = options.EndStation ?? alignment.DisplayedEndStation;
      displayedEnd = MathComparisonUtils.IsLessThan(displayedEnd, alignment.DisplayedEndStation) ? displayedEnd : alignment.DisplayedEndStation;
      // A start above the end after clamping is rejected. For example, options of 600 to 700 on a
      // 0 to 500 alignment become 600 to 500.
      if (MathComparisonUtils.IsGreaterThan(displayedStart, displayedEnd))
      {
        throw new Exceptions.ArgumentException("StartStation and EndStation in options are invalid.",
                                               "startStation/endStation");
      }

      var ids = SpotDimension.CreateAlignmentStationLabelSet(alignment.Element, view, typeId, displayedStart,
                                                             displayedEnd, intervalValue, offsetValue);
      System.Collections.Generic.ICollection<AlignmentStationLabel> set =
                                new System.Collections.Generic.List<AlignmentStationLabel>();
      foreach (ElementId id in ids)
      {
        // Get throws if any returned id does not resolve to a valid station label element.
        set.Add(Get(document.GetElement(id)));
      }

      return set;
    }
  }
}
