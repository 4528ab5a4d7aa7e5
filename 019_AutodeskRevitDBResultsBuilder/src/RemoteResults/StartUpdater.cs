using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.UI;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// Data used only to trigger the registration of the Results Builder updater.
    /// </summary>
    class StartUpdater : IExternalData
    {
        /// <summary>
        /// Carries no data; ResultsChangedServer.Execute reacts only to its type.
        /// </summary>
        public StartUpdater()
        {

        }
    }
}
