using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;

namespace Autodesk.SteelConnectionsDB.Utils
{
   /// <summary>
   /// Tells the steel engine whether a joint may update itself now, as its construction changes (SteelDwgServices
   /// sets it when the engine starts): not while changes are propagated asynchronously
   /// (SteelModelUtilities.IsAsyncChangesPropagationEnabled), where the queued tasks update the joints later.
   /// </summary>
   internal class SteelModelUpdateValidator : ActiveConstructionElement.IConstructionUpdateValidator
   {
      public bool isConstructionUpdateAllowed(OpenDatabase db, PassiveConstructionObject passConObj)
      {
         return !SteelModelUtilities.IsAsyncChangesPropagationEnabled;
      }
   }
}
