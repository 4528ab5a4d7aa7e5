/*
 * Reports failed assertions: a false condition gets any exception and one level of inner-exception
 * text appended to its message, which goes to PostInHouseDbgWarn with the caller's line and file,
 * then, if error messages are enabled, a stack trace goes to PostInHouseDbgInfo.
 */
using System.Runtime.CompilerServices;

namespace Autodesk.SteelConnectionsDB
{
    class SCAssert
    {

        /// <summary>
        /// The caller attributes fill line and file from the call site.
        /// </summary>
        internal static void Assert(
            bool condition,
            string message = "",
            System.Exception ex = null,
            string user = "Steel Connections",
            string date = "",
            [CallerLineNumber] int line = 0,
            [CallerFilePath] string file = "")
        {

                   
            if (!condition)
            {
                message += '\n'; // new line        
                if (ex != null)
                {
                    message += "ExceptionMessage:" + ex.Message + '\n';
                    if (ex.InnerException != null)
                        message += "InnerExceptionMessage:" + ex.InnerException.Message + '\n';
                }
                Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn(message, user, date, line, file);
                ProcessAssert(message, user, date);

            }
        }

        internal static void Assert(
            bool condition,
            System.Exception ex,
            string user = "Steel Connections",
            string date = "",
            [CallerLineNumber] int line = 0,
            [CallerFilePath] string file = "")
        {
            // Line and file are passed through so they still name the original caller, not this
            // overload.
            Assert(condition, "", ex, user, date, line, file);        
        }

        /// <summary>
        /// When EnableErrorMessages is off this returns early, but the warning was already posted.
        /// </summary>
        private static void ProcessAssert(string message, string user, string date)
        {
            //Logging
            if (!SteelDwgSettingsManager.Instance.EnableErrorMessages)
                return;

            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgInfo("Cyborg: Assertion stack trace: " + System.Environment.StackTrace,user, date);
        }

    }
}
