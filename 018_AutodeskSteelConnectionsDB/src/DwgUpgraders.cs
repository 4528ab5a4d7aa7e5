using System.Linq;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Brings the steel data of a document's attached model up to date once (SteelModelSyncState maps each upgrader's
   /// guid to one of these): the objects' graphics caches made again (so that they hold what the graphics are made of
   /// now: hole bodies' tags, plates' centre lines), the joints' parameters saved to their types, and the steel
   /// objects' materials taken again from their building elements.
   /// </summary>
   internal static class DwgUpgraders
   {
      internal static void UpgradeGraphicsCache_HoleBodiesTags(Document doc)
      {
         RegenerateGraphicsCache(doc, SteelDwgServices.GetFilterForRvtUserRelevantObjects());
      }

      internal static void UpgradeGraphicsCache_PlateAddCenterlines(Document doc)
      {
         ClassTypeFilter filter = new ClassTypeFilter();
         filter.AppendAcceptedBaseClass(FilerObject.eObjectType.kPlate);
         RegenerateGraphicsCache(doc, filter);
      }

      internal static void UpgradeStructuralConnectionType_SaveParams(Document doc)
      {
         foreach (StructuralConnectionHandler connRvt in new FilteredElementCollector(doc).OfClass(typeof(StructuralConnectionHandler)).Cast<StructuralConnectionHandler>().ToList())
         {
            Utils.SteelModelUtilities.SaveParametersToType(doc, connRvt);
         }
      }

      internal static void UpgradeASObjectsMaterials_CorrectUnlinkedRvtASMaterials(Document doc)
      {
         SteelModelManager.MapMaterialsToAS(doc, false);
      }

      /// <summary>
      /// Each object that passes the filter gets its graphics made again, the ids of its pieces kept from its cache.
      /// </summary>
      private static void RegenerateGraphicsCache(Document doc, ClassTypeFilter filter)
      {
         using (new FabricationReadOnlyTransaction(doc))
         {
            foreach (ObjectId id in ElementSelection.GetASElements(doc, filter, true))
            {
               FilerObject fo = SteelModelManager.Instance.GetASObject(doc, id.Handle);
               if (fo != null)
               {
                  using (GeomDisposeHelper gdh = new GeomDisposeHelper())
                  {
                     gdh.graphicalData = SteelGraphicsUtilities.GetGraphics(doc, fo, out gdh.fineGrep, out gdh.mediumGrep, out gdh.coarseGrep, out gdh.trf, AsyncRvtDataSerializer.LoadGraphicalData(fo), false, false);
                     AsyncRvtDataSerializer.SaveGraphicalData(fo, gdh.graphicalData);
                  }
               }
            }
         }
      }
   }
}
