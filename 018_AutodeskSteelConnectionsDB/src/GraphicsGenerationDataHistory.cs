using System;
using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// What one generation of a steel object's graphics made (SteelGraphicsUtilities.GetGraphics): each piece of
   /// geometry by its key (what it draws, e.g. "SystemLine") with the id it was given. The next generation takes
   /// the ids again from it, so that a piece keeps its id while the object changes; it is kept with the object
   /// (AsyncRvtDataSerializer) and written as bytes by GraphicalDataSerializer.
   /// </summary>
   internal class GraphicsGenerationDataHistory
   {
      private readonly Dictionary<string, Guid> _pieces = new Dictionary<string, Guid>();

      internal IDictionary<string, Guid> Pieces
      {
         get { return _pieces; }
      }

      /// <summary>
      /// Where a task gave the object's sub-elements new ids, the pieces take them (old id to new id); a piece whose
      /// id is not in the map keeps it.
      /// </summary>
      internal void Adapt(IDictionary<Guid, Guid> oldNewIds)
      {
         foreach (string key in new List<string>(_pieces.Keys))
         {
            Guid newId;
            if (oldNewIds.TryGetValue(_pieces[key], out newId))
            {
               _pieces[key] = newId;
            }
         }
      }
   }
}
