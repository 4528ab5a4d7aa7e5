using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using System.Linq;

namespace Autodesk.SteelConnectionsDB.FamilyProfile
{
  /// <summary>
  /// Creates the building element standing for a steel object: a beam becomes a structural framing instance along
  /// its system line, of its profile's type (SymbolsManager: found again, or made from the library's family), on the
  /// document's lowest level.
  /// </summary>
  internal static class RvtCreator
  {
    /// The new element; null when no type is had for the beam's profile section.
    internal static Element CreateBeam(Document doc, Beam beam)
    {
      FamilySymbol symbol = SymbolsManager.GetOrCreateSymbol(doc, beam) as FamilySymbol;
      if (null == symbol)
      {
        SCAssert.Assert(false, "No building type for the profile section " + beam.ProfSectionName);
        return null;
      }
      if (!symbol.IsActive)
      {
        symbol.Activate();
      }

      var start = beam.GetPointAtStart();
      var end = beam.GetPointAtEnd();
      Line systemLine = Line.CreateBound(
        GeometryConversion.ScaleToFeet(new XYZ(start.x, start.y, start.z)),
        GeometryConversion.ScaleToFeet(new XYZ(end.x, end.y, end.z)));
      Level level = new FilteredElementCollector(doc).OfClass(typeof(Level)).Cast<Level>().OrderBy(l => l.Elevation).FirstOrDefault();
      return doc.Create.NewFamilyInstance(systemLine, symbol, level, StructuralType.Beam);
    }
  }
}
