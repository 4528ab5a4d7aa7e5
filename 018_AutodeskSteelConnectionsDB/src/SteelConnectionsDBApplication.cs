using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The part's start (manifest Autodesk.SteelConnectionsDB.addin): registers the host's own force provider, which
  /// reads member end forces from the analytical model, and removes it again at shutdown.
  /// </summary>
  public class SteelConnectionsDBApplication : IExternalDBApplication
  {
    private readonly RevitForceProviderAddIn _revitForces = new RevitForceProviderAddIn();

    public ExternalDBApplicationResult OnStartup(ControlledApplication application)
    {
      ForceProviderAddInManager.GetInstance().RegisterAddIn(_revitForces);
      return ExternalDBApplicationResult.Succeeded;
    }

    public ExternalDBApplicationResult OnShutdown(ControlledApplication application)
    {
      ForceProviderAddInManager.GetInstance().DeregisterAddIn(_revitForces);
      return ExternalDBApplicationResult.Succeeded;
    }
  }
}
