using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Holds what one steel object's graphics generation gives (FabricationOnlyTransaction): its history and the
   /// geometry of the three detail levels with their transform. At the end of the scope the geometry is let go,
   /// as the generated pieces are handed on (SteelElementGeometryData) and not kept.
   /// </summary>
   internal class GeomDisposeHelper : IDisposable
   {
      internal GraphicsGenerationDataHistory graphicalData;
      internal IList<GeometryObject> fineGrep;
      internal IList<GeometryObject> mediumGrep;
      internal IList<GeometryObject> coarseGrep;
      internal Transform trf;

      public void Dispose()
      {
         graphicalData = null;
         fineGrep = null;
         mediumGrep = null;
         coarseGrep = null;
         trf = null;
      }
   }
}
