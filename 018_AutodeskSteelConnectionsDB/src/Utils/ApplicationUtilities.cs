using System;

namespace Autodesk.SteelConnectionsDB.Utils
{
   /// <summary>
   /// The host session as the steel model sees it: its debug modes (each a setting of its name, "1" or "true"
   /// switching it on; off otherwise) and its journal, which the session's in-house posts take.
   /// </summary>
   internal static class ApplicationUtilities
   {
      internal static bool IsDebugModeEnabled(string debugMode)
      {
         string value = Environment.GetEnvironmentVariable(debugMode);
         return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
      }

      internal static void WriteJournalComment(string comment, bool timeStamp)
      {
         Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo(comment, "SteelConnections", timeStamp ? DateTime.Now.ToString("HH:mm:ss.fff") : "");
      }
   }
}
