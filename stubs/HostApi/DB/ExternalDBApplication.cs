// Stand-in for the host API: the interface of DB-level add-in applications.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public enum ExternalDBApplicationResult { Succeeded = 0 }

    public interface IExternalDBApplication
    {
        ExternalDBApplicationResult OnStartup(ControlledApplication application);
        ExternalDBApplicationResult OnShutdown(ControlledApplication application);
    }
}
