/*
 * Audits a document's steel model by checking that the steel objects and the Revit elements
 * correspond. A document without steel attachments, or one with a steel task in progress, is
 * skipped and passes. Otherwise the relevant object count must equal the relevant Revit element
 * count. Each object handle must then map either to an existing Revit element or to a Subelement.
 * The audit stops at the first mismatch, journals the elapsed time and returns false on any
 * mismatch or exception.
 */
using System;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Steel;
using Autodesk.Revit.DB.Structure;
using Autodesk.SteelConnectionsDB.Utils;
using PSG = global::Autodesk.AdvanceSteel.CADLink.Geometry;
using PSDB = global::Autodesk.AdvanceSteel.CADLink.Database;
using CADabra = global::Autodesk.AdvanceSteel.CADAccess;
using ModelerGeometry = global::Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.SteelConnectionsDB
{
  static class AuditHelper
  {
    internal static bool CheckCurrentModel(Document doc)
    {
      // Starts true so that skipped documents report success.
      bool result = true;

      try
      {
        SteelAttDocument attDoc = SteelModelManager.Instance.GetAttachments(doc);
        if (attDoc != null)
        {
          if (SteelModelUtilities.IsAnyTaskInProgress(doc, true)) 
          {
            // the current model is not consistent, so skip check
            return result;
          }

          System.Diagnostics.Stopwatch sw = null;

          sw = System.Diagnostics.Stopwatch.StartNew();

          // This only raises an assertion; it does not change the result.
          if (global::Autodesk.Revit.DB.Steel.SteelModelManager.GetInstance().IsAnySteelTaskSecondaryData(doc))
          {
            SCAssert.Assert(false, @"Audit: Found SteelTaskSecondaryData in Revit model when there's no steel task in progress!");
          }

          RvtExtLink link = attDoc.RevitLink;
          using (FabricationReadOnlyTransaction tra = new FabricationReadOnlyTransaction(doc))
          {
            var filter = SteelDwgServices.GetFilterForRvtUserRelevantObjects();
            // Multi-section objects are rejected, so they are left out of the count compared with
            // Revit elements.
            filter.AppendRejectedClass(CADabra.FilerObject.eObjectType.kMultiSectionObject);
            var asObjIds = ElementSelection.GetASElements(doc, filter, true);
            int asObjCount = asObjIds.Count();
            int rvtElesCount = ElementSelection.GetNumberOfRelevantRevitElements(doc, true);
            // Example: 12 steel objects against 11 relevant Revit elements fails here and skips
            // the per-object loop entirely.
            if (asObjCount != rvtElesCount)
            {
              result = false;
              SCAssert.Assert(false, "Audit: The relevant number of revit elements (" + rvtElesCount + ") differs from the number of objects (" + asObjCount +
                ") in dwg!");
            }
            if (result)
            {
              foreach (PSDB.ObjectId oId in asObjIds)
              {
                // Stops at the first object that lacks a counterpart.
                if (!result)
                {
                  break;
                }

                // A handle mapped to a valid ElementId must resolve to an element; an unmapped
                // handle must resolve to a Subelement instead.
                var rvtEleId = link.GetRevitId(oId.Handle);
                if (ElementId.InvalidElementId != rvtEleId)
                {
                  Element rvtEle = doc.GetElement(rvtEleId);
                  if (rvtEle == null)
                  {
                    result = false;
                    SCAssert.Assert(false, "This AS object id doesn't have a RVT element counterpart!!!");
                  }
                }
                else
                {
                  Subelement sub = SteelModelUtilities.GetRvtSubelementFromASObjHandle(doc, oId.Handle);
                  if (sub == null)
                  {
                    result = false;
                    SCAssert.Assert(false, "This AS object id doesn't have a RVT subelement counterpart!!!");
                  }
                }
              }
            }
          }
          // Reached only without an exception; the catch path journals no time.
          sw.Stop();
          ApplicationUtilities.WriteJournalComment(string.Format("Cyborg: Audit time: {0} milliseconds", sw.ElapsedMilliseconds), true);
        }
      }
      catch (Exception e)
      {
        // Any exception, including one from the read-only transaction, fails the audit and is
        // reported through SCAssert.
        result = false;
        SCAssert.Assert(false, e);
      }

      return result;
    }
  }
}
