/*
 * Moves a connection type's applicability range table between the type's raw ranges buffer and a
 * RuleApplicabilityRangeTable, through a MarshalBufferManager buffer. GetRanges reads the buffer
 * into the table's Data, and SaveRanges writes Data back to the type.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.AdvanceSteel.Runtime;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.ApplicabilityRanges;
using Autodesk.SteelConnectionsDB.Utils;

namespace Autodesk.SteelConnectionsDB
{
  public static class ApplicabilityRangesAccess
  {
    public static RuleApplicabilityRangeTable GetRanges(StructuralConnectionHandlerType connectionType)
    {
      RuleApplicabilityRangeTable ret = new RuleApplicabilityRangeTable();
      int bufferSize = connectionType.GetRangesOfApplicabilityBufferSize();
      // A size of zero means the type stores no ranges, so an empty table is returned without
      // allocating a buffer.
      if (bufferSize == 0)
        return ret;
      using (MarshalBufferManager bufferMan = new MarshalBufferManager(bufferSize))
      {
        connectionType.GetRangesOfApplicabilityBuffer(bufferMan.Buffer, bufferSize);
        // Data is set from the buffer's bytes before the using block disposes the buffer.
        ret.Data = bufferMan.GetBytes();
        return ret;
      }
    }

    public static void SaveRanges(StructuralConnectionHandlerType connectionType, RuleApplicabilityRangeTable rangeTable)
    {
      using (MarshalBufferManager bufferMan = new MarshalBufferManager(rangeTable.Data))
      {
        connectionType.SetRangesOfApplicabilityBuffer(bufferMan.Buffer, bufferMan.BufferSize);
      }
    }
  }
}
