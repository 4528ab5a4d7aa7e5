// Stand-in for the host API's in-house debug posts: the host prints each post (`[debug info] USER: MESSAGE`,
// `[debug warning] USER: MESSAGE (FILE:LINE)`).
using System;

namespace Autodesk.Revit.ApplicationServices
{
    public partial class Application
    {
        public static void PostInHouseDbgInfo(string message, string user, string date, int line = 0, string file = "")
        {
            Console.WriteLine("[debug info] " + user + ": " + message + (string.IsNullOrEmpty(file) ? "" : " (" + file + ":" + line + ")"));
        }

        public static void PostInHouseDbgWarn(string message, string user, string date, int line = 0, string file = "")
        {
            Console.WriteLine("[debug warning] " + user + ": " + message + (string.IsNullOrEmpty(file) ? "" : " (" + file + ":" + line + ")"));
        }
    }
}
