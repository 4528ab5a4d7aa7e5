/*
 * Turns a road alignment stored as JSON into Revit display geometry, and stores that JSON and two
 * related strings on an element through extensible storage. AlignmentData carries the JSON and the
 * requested display range with optional offsets. The RevitAlignmentData constructor parses and
 * scales the alignment through GetScaledAlignment and clamps the range into [0, length]. It then
 * gathers the distances to tessellate (range ends, major stations, horizontal curve ends and a
 * regular 6-foot grid) and builds plan and 3D line segments and sized points from the resulting
 * path. The 3D output is then shifted down by the path's mid-height, and InstanceTrf takes the
 * inverse of that shift. AlignmentSchema reads and writes three string fields, creating the schema
 * on the first write.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Aec.AlignmentCLR;
using Autodesk.Revit.Exceptions;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;
using ArgumentNullException = Autodesk.Revit.Exceptions.ArgumentNullException;

namespace Autodesk.Revit.DB.Infrastructure
{

  /// <summary>
  /// API object for alignment data.
  /// </summary>
  internal class AlignmentData
  {
    /// <summary>
    /// Distance along the alignment where display begins; the RevitAlignmentData constructor
    /// rejects values below zero before adding MaxDisplayedStartOffset.
    /// </summary>
    internal double DisplayedStartDistance { get; set; }

    internal double DisplayedEndDistance { get; set; }

    /// <summary>
    /// Optional amounts added to the start and end distances by the RevitAlignmentData constructor;
    /// a null value counts as zero.
    /// </summary>
    internal double? MaxDisplayedStartOffset { get; set; }

    internal double? MaxDisplayedEndOffset { get; set; }

    /// <summary>
    /// Compares the two distances within tolerance and the JSON without regard to case. The offsets
    /// are not compared, so instances that differ only in MaxDisplayedStartOffset or
    /// MaxDisplayedEndOffset count as equal.
    /// </summary>
    internal bool Equals(AlignmentData data)
    {
      if(!MathComparisonUtils.IsAlmostEqual(data.DisplayedStartDistance, DisplayedStartDistance))
        return false;

      if(!MathComparisonUtils.IsAlmostEqual(data.DisplayedEndDistance, DisplayedEndDistance))
        return false;

      if(!JSON.Equals(data.JSON, StringComparison.OrdinalIgnoreCase))
        return false;

      return true;
    }

    /// <summary>
    /// An empty value here makes GetScaledAlignment throw, so a RevitAlignmentData cannot be built
    /// from a default instance.
    /// </summary>
    internal string JSON { get; set; } = string.Empty;
  }

  /// <summary>
  /// Holds the geometry and metadata computed once by the constructor from an AlignmentData and the
  /// document's project location.
  /// </summary>
  internal class RevitAlignmentData
  {
    /// <summary>
    /// Expressed in the document's stationing units and converted to feet before use; with meter
    /// stationing, 100 becomes about 328 feet.
    /// </summary>
    private const double MajorStationDistanceIncrement = 100;
    /// <summary>
    /// Spacing of the regular samples inserted between the displayed start and end so that long
    /// straight or gently curved spans still get intermediate path points.
    /// </summary>
    private const double DefaultTessellationDistanceIncrement_Feet = 6.0; // feet

    // This is smaller than the smallest road alignment radius.  The minimum tessellation distance is used so that arc alignment
    // elements have one hundred points to make a little more smooth looking.
    private const double MinimumTessellationDistanceIncrement_Feet = 0.005; // feet
    /// <summary>
    /// Step used by the clamping loop to move an out-of-range distance back toward the alignment.
    /// </summary>
    private const double MaxOffsetIncrement = 10;

    /// <summary>
    /// These sizes also act as tags: the constructor leaves points of HorizontalCurveEndPointSize
    /// out of Points3d. If another size were set to the same value, those points would be dropped
    /// from 3D as well.
    /// </summary>
    private const int DisplayedStartEndPointSize = 15;
    private const int HorizontalCurveEndPointSize = 10;
    private const int MajorStationPointSize = 6;

    internal string JSON { get; set; } = string.Empty;

    /// <summary>
    /// Holds every accepted display point flattened to Z = 0, whereas Points3d omits horizontal
    /// curve end ticks.
    /// </summary>
    internal List<Point> Points2d { get; set; } = new List<Point>();

    internal List<Point> Points3d { get; set; } = new List<Point>();

    internal List<Curve> TypeCurves2d { get; set; } = new List<Curve>();

    internal List<Curve> TypeCurves3d { get; set; } = new List<Curve>();

    /// <summary>
    /// Starts as identity and ends up as the inverse of the vertical shift applied to the 3D
    /// output, unless the path turns out empty.
    /// </summary>
    internal Transform InstanceTrf { get; set; } = Transform.Identity;

    internal string Name { get; set; }

    internal string Description { get; set; }

    internal string GUID { get; set; }

    internal double DisplayedStartDistance { get; set; }

    internal double DisplayedEndDistance { get; set; }

    /// <summary>
    /// Reports each horizontal curve start that lies within [startDistance, endDistance], plus the
    /// end of the last curve. Each entry is a tuple of distance, 3D point, the type of the curve
    /// before and the type of the curve after. Distances come from projecting each curve's 2D start
    /// point back onto the alignment with GetDistanceAtPoint, which also fills in the 3D point. A
    /// null curve or a non-OK status throws.
    /// </summary>
    internal static IList<Tuple<double, Vec3d, HCurveType, HCurveType>> GetDisplayedHorizontalCurveEndsData(Alignment3d alignment, double startDistance,
      double endDistance)
    {
      IList<Tuple<double, Vec3d, HCurveType, HCurveType>> displayedHorizontalCurveEndsData = new List<Tuple<double, Vec3d, HCurveType, HCurveType>>();

      List<HCurve> horizontalCurves = alignment.Horizontal.GetCurves(startDistance, endDistance);

      int iCount = horizontalCurves.Count;

      for(int ii = 0;ii < iCount;ii++)
      {
        HCurve horizontalCurve = horizontalCurves[ii];

        if(horizontalCurve == null)
          throw new InvalidOperationException("Internal error getting alignment curves.");

        HCurveType horizontalCurveType = horizontalCurve.HCurveType;

        Vec2d horizontalCurveStartPosition = horizontalCurve.StartPoint;

        double startParm = 0.0;
        Vec3d vec3d = new Vec3d();

        // Is this horizontal curve in the display range?

        StatusCode code = alignment.GetDistanceAtPoint(horizontalCurveStartPosition, out startParm, vec3d, default(Vec3d), default(System.Nullable<System.Boolean>),
          default(System.Nullable<System.Double>), default(System.Nullable<System.Double>), default(System.Nullable<System.Double>), default(System.Nullable<System.Boolean>));

        if(code != StatusCode.OK)
          throw new InvalidOperationException("Internal error getting alignment data.");

        // The range test is inclusive within tolerance, so a curve starting exactly at
        // startDistance is still reported.
        if(MathComparisonUtils.IsGreaterThanOrAlmostEqual(startParm, startDistance) && MathComparisonUtils.IsLessThanOrAlmostEqual(startParm, endDistance))
        {
          // The first curve has no predecessor, so its preceding type is Unknown.
          HCurveType previousHorizontalCurveType = (ii == 0) ? HCurveType.Unknown : horizontalCurves[ii - 1].HCurveType;
          displayedHorizontalCurveEndsData.Add(Tuple.Create(startParm, vec3d, previousHorizontalCurveType, horizontalCurveType));
        }

        // Only the last curve's end is added, because every other curve's end is the next curve's
        // start, which has already been handled.
        if(ii == iCount - 1)
        {
          Vec2d horizontalCurveEndPosition = horizontalCurve.EndPoint;

          double endParm = 0.0;

          Vec3d vec3dEndPos = new Vec3d();

          // Is this horizontal curve in the display range?

          code = alignment.GetDistanceAtPoint(horizontalCurveEndPosition, out endParm, vec3dEndPos, default(Vec3d), default(System.Nullable<System.Boolean>), default(System.Nullable<System.Double>), default(System.Nullable<System.Double>), default(System.Nullable<System.Double>), default(System.Nullable<System.Boolean>));

          if(code != StatusCode.OK)
            throw new InvalidOperationException("Internal error getting alignment data.");

          if(MathComparisonUtils.IsGreaterThanOrAlmostEqual(endParm, startDistance) && MathComparisonUtils.IsLessThanOrAlmostEqual(endParm, endDistance))
          {
            displayedHorizontalCurveEndsData.Add(Tuple.Create(endParm, vec3dEndPos, horizontalCurveType, HCurveType.Unknown));
          }
        }
      }

      return displayedHorizontalCurveEndsData;
    }

    /// <summary>
    /// Builds all geometry for the displayed range of the alignment in a single pass. The scaled
    /// alignment is disposed when the using block ends, so nothing here keeps a reference to it.
    /// </summary>
    internal RevitAlignmentData(Document document, AlignmentData data)
    {
      JSON = data.JSON;

      using(var scaledAlignment = GetScaledAlignment(JSON))
      {
        if(scaledAlignment == null)
          throw new InvalidOperationException("Internal error getting alignment.");

        Name = scaledAlignment.Name;
        Description = scaledAlignment.Description;
        GUID = scaledAlignment.GUID;
        DisplayedStartDistance = data.DisplayedStartDistance;
        DisplayedEndDistance = data.DisplayedEndDistance;

        {
          double alignmentLength = scaledAlignment.Length;

          // Validation runs before the offsets are added, so offsets may push values outside [0,
          // length]; the loop below brings them back.
          if(MathComparisonUtils.IsLessThan(DisplayedStartDistance, 0.0) ||
            MathComparisonUtils.IsGreaterThan(DisplayedEndDistance, alignmentLength))
            throw new InvalidOperationException("Internal error: invalid alignment values.");

          // These user adjustable fields are meant to find start (or end) points that do
          // not give the Alignment3d interface trouble because these positions may be outside
          // of the horizontal extents of the alignment.

          DisplayedStartDistance += data.MaxDisplayedStartOffset.GetValueOrDefault();
          DisplayedEndDistance += data.MaxDisplayedEndOffset.GetValueOrDefault();

          // A start beyond the end after the offsets are applied cannot be repaired by the
          // clamping loop, so it throws.
          if(MathComparisonUtils.IsGreaterThan(DisplayedStartDistance, DisplayedEndDistance))
            throw new InvalidOperationException("Internal error: invalid alignment values.");

          // Values within tolerance of either end are snapped to the exact end values.
          if(MathComparisonUtils.IsAlmostEqual(DisplayedStartDistance, 0.0))
          {
            DisplayedStartDistance = 0.0;
          }

          if(MathComparisonUtils.IsAlmostEqual(DisplayedEndDistance, alignmentLength))
          {
            DisplayedEndDistance = alignmentLength;
          }

          // Each pass moves an out-of-range distance 10 feet back toward the alignment, but never past
          // the other end, until both lie within [0, length]. For example, a start of -23 becomes
          // -13, then -3, then 7.
          while(MathComparisonUtils.IsLessThan(DisplayedStartDistance, 0.0) ||
            MathComparisonUtils.IsGreaterThan(DisplayedStartDistance, alignmentLength) ||
            MathComparisonUtils.IsLessThan(DisplayedEndDistance, 0.0) ||
            MathComparisonUtils.IsGreaterThan(DisplayedEndDistance, alignmentLength))
          {
            if(MathComparisonUtils.IsLessThan(DisplayedStartDistance, 0.0))
            {
              // Math.Min stops a single step from overshooting the far end; with length 5, a start
              // of -3 becomes min(7, 5) = 5.
              DisplayedStartDistance = Math.Min(DisplayedStartDistance + MaxOffsetIncrement, alignmentLength);
            }

            if(MathComparisonUtils.IsGreaterThan(DisplayedStartDistance, alignmentLength))
            {
              DisplayedStartDistance = Math.Max(DisplayedStartDistance - MaxOffsetIncrement, 0.0);
            }

            if(MathComparisonUtils.IsLessThan(DisplayedEndDistance, 0.0))
            {
              DisplayedEndDistance = Math.Min(DisplayedEndDistance + MaxOffsetIncrement, alignmentLength);
            }

            if(MathComparisonUtils.IsGreaterThan(DisplayedEndDistance, alignmentLength))
            {
              DisplayedEndDistance = Math.Max(DisplayedEndDistance - MaxOffsetIncrement, 0.0);
            }
          }
        }

        // Distances the horizontal path must pass through. A display point is recorded only when
        // InsertDistance reports OK for its distance.
        List<double> tessellationIncludeDistances = new List<double>();

        Vec3d vecLeft = new Vec3d();
        Vec3d vecRight = new Vec3d();
        // Keys are alignment coordinates before the project location transform; values are point
        // sizes.
        Dictionary<XYZ, int> displayedPointsInWorldCoordinates = new Dictionary<XYZ, int>();

        // Both range ends are evaluated before anything is inserted; either failure throws.
        StatusCode code = scaledAlignment.GetPointAtDistance(DisplayedStartDistance, vecLeft, default(Vec3d), default(System.Nullable<System.Double>));
        StatusCode code2 = scaledAlignment.GetPointAtDistance(DisplayedEndDistance, vecRight, default(Vec3d), default(System.Nullable<System.Double>));

        if(code != StatusCode.OK || code2 != StatusCode.OK)
          throw new InvalidOperationException("Internal error getting alignment data.");

        if(TessellationOptions.InsertDistance(DisplayedStartDistance,
          MinimumTessellationDistanceIncrement_Feet, tessellationIncludeDistances) == StatusCode.OK)
        {
          displayedPointsInWorldCoordinates.Add(new XYZ(vecLeft.X, vecLeft.Y, vecLeft.Z), DisplayedStartEndPointSize);
        }

        if(TessellationOptions.InsertDistance(DisplayedEndDistance,
          MinimumTessellationDistanceIncrement_Feet, tessellationIncludeDistances) == StatusCode.OK)
        {
          displayedPointsInWorldCoordinates.Add(new XYZ(vecRight.X, vecRight.Y, vecRight.Z), DisplayedStartEndPointSize);
        }

        Dictionary<double, double> majorStations = new Dictionary<double, double>();
        Dictionary<double, double> minorStations = new Dictionary<double, double>();

        double majorIncrement = UnitUtils.Convert(
          MajorStationDistanceIncrement, Utilities.GetStationingUnitsType(document), UnitTypeId.Feet);

        // The minor increment equals the major one, and only majorStations is read below.
        double minorIncrement = majorIncrement;

        StatusCode status = Stationing.GetMajorMinorStations(scaledAlignment, majorIncrement, ref majorStations,
          minorIncrement, ref minorStations);

        if(status != StatusCode.OK)
          throw new InvalidOperationException("Internal error getting alignment data.");

        // These elevation points may be outside of station range start and end.
        foreach(var station in majorStations)
        {
          var stationDistance = station.Key;

          // Stations must lie strictly inside the range, so a station at either end is skipped and
          // the larger start or end point stands alone there.
          if(!(MathComparisonUtils.IsGreaterThan(stationDistance, DisplayedStartDistance) &&
            MathComparisonUtils.IsLessThan(stationDistance, DisplayedEndDistance)))
            continue;

          Vec3d elevationPoint = new Vec3d();

          code = scaledAlignment.GetPointAtDistance(station.Key, elevationPoint, default(Vec3d), default(System.Nullable<System.Double>));

          if(code != StatusCode.OK)
            throw new InvalidOperationException("Internal error getting alignment data.");

          if(TessellationOptions.InsertDistance(stationDistance,
            MinimumTessellationDistanceIncrement_Feet, tessellationIncludeDistances) == StatusCode.OK)
          {
            displayedPointsInWorldCoordinates.Add(new XYZ(elevationPoint.X, elevationPoint.Y, elevationPoint.Z), MajorStationPointSize);
          }
        }

        // These points are in the current display range.
        // Also, Revit element display points do not have a way to draw a thin line across this element's
        // display representation, so thin tick marks are used to indicate the start/end of a horizontal curve.
        // These points may be used as both display and range display points.
        // The type of horizontal curve (line, arc or spiral) before and after the curve end is needed.
        // This data should not have been determined with a full tessellation.
        var displayedHorizontalCurveEndsData = GetDisplayedHorizontalCurveEndsData(scaledAlignment,
          DisplayedStartDistance, DisplayedEndDistance);

        // Each curve end accepted by InsertDistance becomes a size-10 tick in the display points.
        foreach(var horizontalCurveEndData in displayedHorizontalCurveEndsData)
        {
          double horizontalCurveEndDistance = horizontalCurveEndData.Item1;

          Vec3d horizontalCurveEndPointCoord = horizontalCurveEndData.Item2;

          // Use minimal tessellation so we do not have to tessellate after curve transitions to get the horizontal
          // curve end positions.

          if(TessellationOptions.InsertDistance(horizontalCurveEndDistance,
            MinimumTessellationDistanceIncrement_Feet, tessellationIncludeDistances) == StatusCode.OK)
          {
            displayedPointsInWorldCoordinates.Add(new XYZ(
              horizontalCurveEndPointCoord.X, horizontalCurveEndPointCoord.Y, horizontalCurveEndPointCoord.Z), HorizontalCurveEndPointSize);
          }

          // If there is a profile there might be significant tessellation here.  Observers should handle
          // the case where there are no default tessellation range values for points in this display range.
        }

        // Samples run from the start in 6-foot steps while strictly below the end; a range of 0 to
        // 20 inserts 0, 6, 12 and 18. Results are ignored because these distances only shape the
        // path and produce no display points.
        for(double defaultTessellationDistance = DisplayedStartDistance;defaultTessellationDistance < DisplayedEndDistance;
          defaultTessellationDistance += DefaultTessellationDistanceIncrement_Feet)
        {
          TessellationOptions.InsertDistance(defaultTessellationDistance,
          MinimumTessellationDistanceIncrement_Feet, tessellationIncludeDistances);
        }

        // getPath yields 2D points at the included distances, and each one is projected back with
        // GetDistanceAtPoint to recover its 3D position with elevation. This keeps
        // horizontalPath2d and horizontalPath3d index-aligned.
        var horizontalPath2d = scaledAlignment.Horizontal.getPath(tessellationIncludeDistances);
        var horizontalPath3d = new List<Vec3d>();

        foreach(var path2dPoint in horizontalPath2d)
        {
          double outStationHorizontal = 0.0;
          Vec3d vec3d = new Vec3d();

          StatusCode horCode = scaledAlignment.GetDistanceAtPoint(path2dPoint, out outStationHorizontal,
            vec3d, default(Vec3d), default(System.Nullable<System.Boolean>),
            default(System.Nullable<System.Double>), default(System.Nullable<System.Double>),
            default(System.Nullable<System.Double>), default(System.Nullable<System.Boolean>));

          if(horCode != StatusCode.OK)
            throw new InvalidOperationException("Internal error getting alignment data.");

          horizontalPath3d.Add(vec3d);
        }

        // An empty path ends construction early, leaving the curve and point lists empty and
        // InstanceTrf as identity.
        if(horizontalPath2d.Count == 0 && horizontalPath3d.Count == 0)
          return;

        // The total transform of the active project location maps alignment coordinates into model
        // coordinates and is applied to every curve and point below.
        Transform activeProjectLocationTrf = ((Instance)document.ActiveProjectLocation).GetTotalTransform();

        var points = horizontalPath3d.Select((Vec3d path3dPoint) => new XYZ(path3dPoint.X, path3dPoint.Y, path3dPoint.Z)).ToList();

        // Consecutive 3D path points are joined into bound line segments, so n points give n - 1
        // curves.
        for(int ii = 1;ii < points.Count;ii++)
        {
          TypeCurves3d.Add(Line.CreateBound(points[ii - 1], points[ii]).CreateTransformed(activeProjectLocationTrf));
        }

        // A copy of the project transform with a zero Z origin keeps the plan curves on Z = 0
        // while keeping the rotation and XY translation.
        var planTrf = new Transform(activeProjectLocationTrf);
        planTrf.Origin = new XYZ(planTrf.Origin.X, planTrf.Origin.Y, 0.0);

        var points2d = horizontalPath2d.Select((Vec2d path2dPoint) => new XYZ(path2dPoint.X, path2dPoint.Y, 0.0)).ToList();

        for(int ii = 1;ii < points2d.Count;ii++)
        {
          TypeCurves2d.Add(Line.CreateBound(points2d[ii - 1], points2d[ii]).CreateTransformed(planTrf));
        }

        // The values in this dictionary are point sizes.

        foreach(var kvp in displayedPointsInWorldCoordinates)
        {
          int size = kvp.Value;

          // Plan points are transformed with the full project transform and then flattened,
          // whereas plan curves use planTrf on Z = 0 input.
          var pointInWorldCoordinates = activeProjectLocationTrf.OfPoint(kvp.Key);

          Points2d.Add(Autodesk.Revit.DB.Point.Create(
            new XYZ(pointInWorldCoordinates.X, pointInWorldCoordinates.Y, 0.0),
            ElementId.InvalidElementId, Visibility.Visible, size));

          // Horizontal curve end ticks appear only in plan; every other point is added in both
          // plan and 3D.
          if(size != HorizontalCurveEndPointSize)
          {
            Points3d.Add(Autodesk.Revit.DB.Point.Create(pointInWorldCoordinates,
              ElementId.InvalidElementId, Visibility.Visible, size));
          }
        }

        // The loop below finds the lowest and highest transformed Z of the path, and the offset
        // becomes their midpoint; Z values from 100 to 120 give 110.
        double elevationOffset = 0.0;
        double vertMinDistance = 0.0;
        double vertMaxDistance = 0.0;

        foreach(var vec3d in horizontalPath3d)
        {
          var point3d = activeProjectLocationTrf.OfPoint(new XYZ(vec3d.X, vec3d.Y, vec3d.Z));

          if(vertMaxDistance == 0.0 || point3d.Z > vertMaxDistance)
            vertMaxDistance = point3d.Z;

          if(vertMinDistance == 0.0 || point3d.Z < vertMinDistance)
            vertMinDistance = point3d.Z;
        }

        // The R23 version added an offset to the Z position of 3d horizontal geometry elements to keep them
        // from intersecting with the profile geometry elements.  This attempt to avoid additional calculations
        // by default does not work when the alignment Z values are not initialized (always 0.0).

        elevationOffset = vertMinDistance + (vertMaxDistance - vertMinDistance) / 2.0;

        // InstanceTrf is still identity at this point, so this transform only moves geometry down
        // by elevationOffset.
        Transform verticalOffsetTrf = Transform.Identity;
        verticalOffsetTrf.Origin = new XYZ(InstanceTrf.Origin.X, InstanceTrf.Origin.Y, -elevationOffset);

        // Only 3D curves and points are shifted; plan geometry keeps its Z of zero.
        TypeCurves3d = TypeCurves3d.Select((Curve type3dCurve) => type3dCurve.CreateTransformed(verticalOffsetTrf)).ToList();
        Points3d = Points3d.Select((Point point3d) =>
          Point.Create(verticalOffsetTrf.OfPoint(point3d.Coord),
            ElementId.InvalidElementId, Visibility.Visible, point3d.Size)).ToList();

        // Because InstanceTrf was identity, it becomes the inverse of the shift; an offset of 110
        // moves geometry down 110, and InstanceTrf moves it back up 110 to its project location.
        InstanceTrf = InstanceTrf.Multiply(verticalOffsetTrf.Inverse);
      }
    }

    /// <summary>
    /// Parses the JSON into an Alignment3d, applies the scale factor returned by the parser, then
    /// converts the result from meters to feet. The caller owns the returned object; the
    /// constructor disposes it. Empty input throws ArgumentNullException, and a failed parse throws
    /// InvalidOperationException.
    /// </summary>
    internal static Alignment3d GetScaledAlignment(string JSON)
    {
      if(string.IsNullOrEmpty(JSON))
        throw new ArgumentNullException("JSON");

      string name;

      var alignment = InfraMapper.FromInfraJSON(JSON, out double scaleFactor, out name);

      if(alignment == null)
        throw new InvalidOperationException("Internal error getting alignment.");

      if(scaleFactor != 1.0)
      {
        alignment.Scale(scaleFactor, default(Vec2d));
      }

      double lengthScaleFactor = UnitUtils.Convert(
        1.0, UnitTypeId.Meters, UnitTypeId.Feet);

      // One meter is about 3.28 feet, so this scaling is applied on every call.
      if(lengthScaleFactor != 1.0)
      {
        alignment.Scale(lengthScaleFactor, default(Vec2d));
      }

      return alignment;
    }
  }

  /// <summary>
  /// Stores the alignment JSON, a GUID string and the geometry stationing units as string fields of
  /// one extensible storage entity on an element.
  /// </summary>
  internal class AlignmentSchema
  {
    /// <summary>
    /// The fixed schema GUID lets saved documents find the same schema again. Revit schemas cannot
    /// change once created, so any new field would need a new GUID.
    /// </summary>
    private static readonly Guid GUID = new Guid("3FB8573D-8989-4DB1-A672-C136669CE05F");

    private static readonly string Name = "AlignmentElementSchema";

    private static readonly string Description = "Extensible storage schema for the Alignment element.";

    private static readonly string FieldName_JSON = "AlignmentJSON";

    private static readonly string FieldName_GUID = "AlignmentGUID";

    private static readonly string FieldName_GeometryStationingUnits = "AlignmentGeometryStationingUnits";

    /// <summary>
    /// Defines the schema with three string fields and limits both reading and writing to the
    /// vendor access level. It is called only from SetStringField when Schema.Lookup finds nothing.
    /// </summary>
    private static Schema CreateSchema()
    {
      SchemaBuilder schemaBuilder = new SchemaBuilder(GUID);

      // set the schemaName.
      schemaBuilder.SetSchemaName(Name);

      schemaBuilder.SetDocumentation(Description);

      schemaBuilder.AddSimpleField(FieldName_JSON, typeof(string));
      schemaBuilder.AddSimpleField(FieldName_GUID, typeof(string));
      schemaBuilder.AddSimpleField(FieldName_GeometryStationingUnits, typeof(string));

      // Vendor allowed to use schema

      schemaBuilder.SetVendorId("ADSK");

      // restrict reading to this vendor.

      schemaBuilder.SetReadAccessLevel(AccessLevel.Vendor);

      // restrict writing to this vendor.

      schemaBuilder.SetWriteAccessLevel(AccessLevel.Vendor);

      return schemaBuilder.Finish();
    }

    /// <summary>
    /// Reads within a SchemaAccessOverride scope because the schema restricts access. Returns an
    /// empty string when the schema is not registered or the element has no valid entity, so
    /// callers cannot tell a missing entity from an empty stored value.
    /// </summary>
    private static string GetStringField(Element alignmentElement, string fieldName)
    {
      using(new SchemaAccessOverride(Guid.Empty, "ADSK"))
      {
        var schema = Schema.Lookup(GUID);

        if(schema == null)
          return string.Empty;

        var entity = alignmentElement.GetEntity(schema);

        if(entity == null || !entity.IsValid())
          return string.Empty;

        return entity.Get<string>(fieldName);
      }
    }

    private static void SetStringField(Element alignmentElement, string fieldName, string value)
    {
      using(new SchemaAccessOverride(Guid.Empty, "ADSK"))
      {
        // The first write in a session creates the schema. Changing the entity modifies the
        // element, so Revit requires an open transaction.
        var schema = Schema.Lookup(GUID) ?? CreateSchema();
        var entity = alignmentElement.GetEntity(schema);

        // The existing entity is reused when present, so fields written earlier keep their values;
        // otherwise a new entity starts with only this field set.
        if(entity == null || !entity.IsValid())
          entity = new Entity(schema);

        entity.Set(fieldName, value);
        alignmentElement.SetEntity(entity);
      }
    }

    /// <summary>
    /// Each public getter and setter below wraps one field name, so callers never handle field
    /// names directly.
    /// </summary>
    internal static string GetJSON(Element alignmentElement)
    {
      return GetStringField(alignmentElement, FieldName_JSON);
    }

    internal static string GetGUID(Element alignmentElement)
    {
      return GetStringField(alignmentElement, FieldName_GUID);
    }

    internal static string GetGeometryStationingUnits(Element alignmentElement)
    {
      return GetStringField(alignmentElement, FieldName_GeometryStationingUnits);
    }

    internal static void SetJSON(Element alignmentElement, string alignmentJSON)
    {
      SetStringField(alignmentElement, FieldName_JSON, alignmentJSON);
    }

    internal static void SetGUID(Element alignmentElement, string alignmentGUID)
    {
      SetStringField(alignmentElement, FieldName_GUID, alignmentGUID);
    }

    internal static void SetGeometryStationingUnits(Element alignmentElement, string geometryUnits)
    {
      SetStringField(alignmentElement, FieldName_GeometryStationingUnits, geometryUnits);
    }
  }
}
