using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
   /// <summary>
   /// Small helpers shared by the steel model's classes: comparing lengths within a tolerance, a framing element's
   /// end points, the objects that a bolt or weld pattern joins, and the process environment that the steel engine's native libraries need.
   /// </summary>
   internal static class HelperMethods
   {
      /// <summary>
      /// The tolerance of ISEQUAL when none is given.
      /// </summary>
      private const double Epsilon = 1e-9;

      internal static bool ISEQUAL(double a, double b)
      {
         return ISEQUAL(a, b, Epsilon);
      }

      internal static bool ISEQUAL(double a, double b, double tolerance)
      {
         return Math.Abs(a - b) <= tolerance;
      }

      /// <summary>
      /// The start and end of a beam's or column's location line, in the document's units (feet).
      /// </summary>
      internal static void GetEndPoints(FamilyInstance framing, Document doc, out XYZ start, out XYZ end)
      {
         Curve curve = ((LocationCurve)framing.Location).Curve;
         start = curve.GetEndPoint(0);
         end = curve.GetEndPoint(1);
      }

      /// <summary>
      /// The unique ids of the objects that the bolt or weld pattern joins, found by their handles through the link;
      /// an object the link does not know is left out.
      /// </summary>
      internal static IEnumerable<Guid> GetConnectedObjects(RvtExtLink link, AtomicElement obj)
      {
         var connected = new List<Guid>();
         foreach (ObjectId id in obj.GetConnectedObjects())
         {
            Guid uid = link.GetExtUniqueId(id.Handle);
            if (Guid.Empty != uid)
            {
               connected.Add(uid);
            }
         }
         return connected;
      }

      /// <summary>
      /// The steel engine's native libraries lie beside this add-in: its folder is put on the process's search path
      /// (PATH) once, ahead of the rest, so that they are found when the engine starts.
      /// </summary>
      internal static void EnsureAddinEnvironmentSet()
      {
         string addinFolder = Path.GetDirectoryName(typeof(HelperMethods).Assembly.Location);
         string path = Environment.GetEnvironmentVariable("PATH") ?? "";
         foreach (string entry in path.Split(Path.PathSeparator))
         {
            if (string.Equals(entry.TrimEnd(Path.DirectorySeparatorChar), addinFolder, StringComparison.OrdinalIgnoreCase))
            {
               return;
            }
         }
         Environment.SetEnvironmentVariable("PATH", addinFolder + Path.PathSeparator + path);
      }
   }
}
