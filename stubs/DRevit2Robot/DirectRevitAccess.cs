// Stand-in for the extension framework's structural-analysis link module: its command would send the model to the
// structural analysis program, which is not here, so it says so and fails.
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace REX.DRevit2Robot
{
    public class DirectRevitAccess : IExternalCommand
    {
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            message = "no structural analysis program is installed here";
            return Result.Failed;
        }
    }
}
