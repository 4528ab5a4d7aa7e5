using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;

namespace Autodesk.CoordinationModelDB
{
    /// <summary>
    /// Starts the server: reads the host's configuration, hands the drawing library the
    /// authenticator's token, sets the model browser and adds the server to the host's external
    /// data type service.
    /// </summary>
    public class CoordinationModelApplication : IExternalDBApplication
    {
        public ExternalDBApplicationResult OnStartup(ControlledApplication application)
        {
            ConfigurationHelper.Instance.Initialize();
            AuthenticationProviderImpl.Initialize();
            BIM360ExternalDataTypeServer.UIProxy = new BIM360ModelBrowserUIProxy();
            ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.ExternalDataTypeService).AddServer(new BIM360ExternalDataTypeServer());
            return ExternalDBApplicationResult.Succeeded;
        }

        public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
        {
            return ExternalDBApplicationResult.Succeeded;
        }
    }
}
