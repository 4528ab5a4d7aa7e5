using System.Collections.Generic;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.SteelConnections.ASRvtGeomConversions;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Gives building elements that stand for no steel object their fabrication data: a framing instance along a
  /// line gets a straight steel beam of its type's name in the attached model, and the element then stands for it.
  /// </summary>
  internal static class FabricationDataHelper
  {
    /// The elements that got fabrication data; those already having it, or with no line, are left as they are (with
    /// none given, the document only gets its attached model).
    internal static IList<ElementId> AddFabricationData(Document doc, List<Element> elements, bool bAskRevit2UpdateGraphics, bool bAllowASChangesPropagation)
    {
      var added = new List<ElementId>();
      using (var transaction = new FabricationOnlyTransaction(doc, false, bAskRevit2UpdateGraphics, bAllowASChangesPropagation))
      {
        foreach (Element element in elements ?? new List<Element>())
        {
          var instance = element as FamilyInstance;
          if (null == instance || null != SteelElementProperties.GetSteelElementProperties(element))
          {
            continue;
          }
          var location = instance.Location as LocationCurve;
          if (null == location)
          {
            continue;
          }
          XYZ start = location.Curve.GetEndPoint(0);
          XYZ end = location.Curve.GetEndPoint(1);
          var beam = new StraightBeam(instance.Name,
            GeometryConversion.ScaleToMM(new Point3d(start.X, start.Y, start.Z)),
            GeometryConversion.ScaleToMM(new Point3d(end.X, end.Y, end.Z)));
          SteelElementProperties.AddToElement(element, beam.GetUniqueId(), true);
          added.Add(element.Id);
        }
        transaction.Commit();
      }
      return added;
    }
  }
}
