/*
 * Builds a new OpenDatabase wrapper on every call and sets its Native member to the current
 * database pointer obtained from native code.
 */
using Autodesk.AdvanceSteel.CADAccess;

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class CADDocumentManager
    {
        public static unsafe OpenDatabase GetCurrentDatabase()
        {
            OpenDatabase ret = new OpenDatabase();
            ret.Native = CADDocumentManagerMethods.getCurrentDatabase();
            return ret;
        }
    }
}
