using System;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Visual;
using Autodesk.Revit.Exceptions;
using Aec.AlignmentCLR;
using Autodesk.Revit.ApplicationServices;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.DB.Infrastructure
{
  /// <summary>
  /// All properties related to the endpoints of HorizontalCurve.
  /// </summary>
  public class HorizontalCurveEndpoint
  {
    /// <summary>
    /// The station of the horizontal curve endpoint.  In metric projects, this value is in millimeters.  In feet & inches projects, it
    /// is in feet.  Please use UnitUtils to convert into other units.
    /// </summary>
    public double Station {get;internal set;}

    /// <summary>
    /// The type of curve on the previous side of HorizontalCurveEndpoint.
    /// </summary>
    public HorizontalCurveType PreviousCurveType {get;internal set;}

    /// <summary>
    /// The type of curve on the next side of HorizontalCurveEndpoint.
    /// </summary>
    public HorizontalCurveType NextCurveType {get;internal set;}

    /// <summary>
    /// Convert the AEC type HorizontalCurveType to a DB API type.
    /// </summary>
    /// <param name="hCurveType">The AEC curve type.</param>
    /// <returns>The converted type.</returns>
    internal static HorizontalCurveType ToHorizontalCurveType(Aec.AlignmentCLR.HCurveType hCurveType)
    {
      // Each engine kind maps one to one onto the public kind of the same name, including Unknown.
      switch(hCurveType)
      {
        case Aec.AlignmentCLR.HCurveType.Line:
          return(HorizontalCurveType.Line);
        case Aec.AlignmentCLR.HCurveType.Arc:
          return(HorizontalCurveType.Arc);
        case Aec.AlignmentCLR.HCurveType.Spiral:
          return (HorizontalCurveType.Spiral);
        case Aec.AlignmentCLR.HCurveType.Unknown:
          return (HorizontalCurveType.Unknown);
        default:
          // Any engine kind without a matching case ends here and is rejected rather than silently
          // mapped to Unknown, so adding a new engine kind needs its own case above.
          throw new Autodesk.Revit.Exceptions.ArgumentException(CAResources.CannotGetCurveType);
          // Only there to satisfy the compiler that every path returns a value.
          return (HorizontalCurveType.Unknown);
      }
    }

    /// <summary>
    /// Internal so only this assembly creates endpoints; the properties are then filled through
    /// their internal setters.
    /// </summary>
    internal HorizontalCurveEndpoint()
    {
    }
  }
}
