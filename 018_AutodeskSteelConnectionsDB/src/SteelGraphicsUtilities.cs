using System;
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.Revit.DB;
using Autodesk.SteelConnections.ASRvtGeomConversions;
using Document = Autodesk.Revit.DB.Document;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Makes the host's graphics of a steel object (FabricationOnlyTransaction): the pieces of geometry it is drawn
   /// with, in feet, at the fine, medium and coarse detail levels, with their transform, and the history of this
   /// generation (each piece by its key with its id).
   /// </summary>
   internal static class SteelGraphicsUtilities
   {
      /// <summary>
      /// A beam is drawn by its system line. A piece that the previous generation (previousGeneration) made keeps
      /// its id; a new piece gets a new one. An object with nothing to draw gives null (and no geometry). The two
      /// flags post an assertion when an object has nothing to draw (bAssertIfNoGraphics) and when a piece is new
      /// to a previous generation (bAssertIfNewPiece).
      /// </summary>
      internal static GraphicsGenerationDataHistory GetGraphics(Document rvtDoc, FilerObject fo,
         out IList<GeometryObject> fineGrep, out IList<GeometryObject> mediumGrep, out IList<GeometryObject> coarseGrep,
         out Transform trf, GraphicsGenerationDataHistory previousGeneration, bool bAssertIfNoGraphics, bool bAssertIfNewPiece)
      {
         fineGrep = null;
         mediumGrep = null;
         coarseGrep = null;
         trf = null;

         var pieces = new Dictionary<string, GeometryObject>();
         Beam beam = fo as Beam;
         if (beam != null)
         {
            XYZ start = ToFeet(beam.GetPointAtStart());
            XYZ end = ToFeet(beam.GetPointAtEnd());
            if (!start.IsAlmostEqualTo(end))
            {
               pieces.Add("SystemLine", Line.CreateBound(start, end));
            }
         }

         if (pieces.Count == 0)
         {
            SCAssert.Assert(!bAssertIfNoGraphics, "Steel object without graphics");
            return null;
         }

         var history = new GraphicsGenerationDataHistory();
         foreach (string key in pieces.Keys)
         {
            Guid id;
            if (previousGeneration == null || !previousGeneration.Pieces.TryGetValue(key, out id))
            {
               SCAssert.Assert(!bAssertIfNewPiece || previousGeneration == null, "Graphics piece new to the object's history: " + key);
               id = Guid.NewGuid();
            }
            history.Pieces[key] = id;
         }

         fineGrep = new List<GeometryObject>(pieces.Values);
         mediumGrep = new List<GeometryObject>(pieces.Values);
         coarseGrep = new List<GeometryObject>(pieces.Values);
         trf = Transform.Identity;
         return history;
      }

      private static XYZ ToFeet(Autodesk.AdvanceSteel.Geometry.Point3d point)
      {
         return GeometryConversion.ScaleToFeet(point.ToXYZ());
      }
   }
}
