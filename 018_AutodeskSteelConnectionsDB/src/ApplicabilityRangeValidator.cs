/*
 * Checks whether a structural connection satisfies applicability ranges at three levels: a whole
 * table, one row or one condition. Each public Validate overload returns its default (false or
 * NONE) for a null handler. Otherwise it calls FillDescriptors to gather the inputs and passes
 * them as arrays to the range object's own Validate. FillDescriptors builds one descriptor per
 * connected element and takes the end locations from the connection's drivers. It reads both
 * inside a FabricationTransaction on the handler's document.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.AdvanceSteel.ConstructionTypes;

namespace Autodesk.SteelConnectionsDB
{
  public static class ApplicabilityRangeValidator
  {
    /// <summary>
    /// Returns false when the handler is null or the descriptors could not be filled. Otherwise it
    /// returns the table's verdict for the connected elements and driver ends.
    /// </summary>
    public static bool Validate(StructuralConnectionHandler connHandler, RuleApplicabilityRangeTable table, string forceSource, string forcePath)
    {
      bool valid = false;
      if (connHandler == null)
        return valid;

      List<RuleApplicabilityObjectDescriptor> descs;
      List<RuleApplicabilityPropertyId.eLocation> ends;
      bool filled = FillDescriptors(connHandler, out descs, out ends, forceSource, forcePath);
      if (filled)
        valid = table.Validate(descs.ToArray(), ends.ToArray());

      return valid;
    }

    /// <summary>
    /// Row-level variant; NONE is returned when no validation could be run.
    /// </summary>
    public static RuleApplicabilityCondition.eValidationResult Validate(StructuralConnectionHandler connHandler, RuleApplicabilityRangeRow row, string forceSource, string forcePath)
    {
      RuleApplicabilityCondition.eValidationResult valid = RuleApplicabilityCondition.eValidationResult.NONE;
      if (connHandler == null)
        return valid;

      List<RuleApplicabilityObjectDescriptor> descs;
      List<RuleApplicabilityPropertyId.eLocation> ends;
      bool filled = FillDescriptors(connHandler, out descs, out ends, forceSource, forcePath);
      if (filled)
        valid = row.Validate(descs.ToArray(), ends.ToArray());

      return valid;
    }

    /// <summary>
    /// Single-condition variant; it shares the same NONE default and the same input gathering as
    /// the row overload.
    /// </summary>
    public static RuleApplicabilityCondition.eValidationResult Validate(StructuralConnectionHandler connHandler, RuleApplicabilityCondition condition, string forceSource, string forcePath)
    {
      RuleApplicabilityCondition.eValidationResult valid = RuleApplicabilityCondition.eValidationResult.NONE;
      if (connHandler == null)
        return valid;

      List<RuleApplicabilityObjectDescriptor> descs;
      List<RuleApplicabilityPropertyId.eLocation> ends;
      bool filled = FillDescriptors(connHandler, out descs, out ends, forceSource, forcePath);
      if (filled)
        valid = condition.Validate(descs.ToArray(), ends.ToArray());

      return valid;
    }

    /// <summary>
    /// Returns false only for a null handler. The out lists are assigned first, so callers get
    /// empty lists rather than null in that case.
    /// </summary>
    private static bool FillDescriptors(StructuralConnectionHandler connHandler, out List<RuleApplicabilityObjectDescriptor> descs, out List<RuleApplicabilityPropertyId.eLocation> ends, string forceSource, string forcePath)
    {
      descs = new List<RuleApplicabilityObjectDescriptor>();
      ends = new List<RuleApplicabilityPropertyId.eLocation>() ;

      if (connHandler == null)
      {
        return false;
      }

      using (FabricationTransaction ft = new FabricationTransaction(connHandler.Document, false, "Validate ranges", true))
      {
        // Descriptors are added in the order GetConnectedElementIds returns the elements.
        IList<ElementId> connected = connHandler.GetConnectedElementIds();
        foreach (ElementId id in connected)
        {
          descs.Add(ApplicabilityRangeDescBuilder.Build(connHandler.Document, id, forceSource, forcePath));
        }
        // The connection's own steel object is looked up by the handler's Id. The `as` cast yields
        // null if it is not an AutoConstructionObject, and that null is what reaches
        // RuleApplicabilityConnection.
        FilerObject fo = ApplicabilityRangeDescBuilder.GetSteelObject(connHandler.Document, connHandler.Id);
        AutoConstructionObject con = fo as AutoConstructionObject;
        RuleApplicabilityConnection regen = new RuleApplicabilityConnection(con);
        regen.GetDriversInfo(out AtomicElement[] drivers, out RuleApplicabilityPropertyId.eLocation[] locations);
        // Only the driver locations are kept; this replaces the empty list created at the start.
        ends = locations.ToList();
      }
      return true;
    }
  }
}
