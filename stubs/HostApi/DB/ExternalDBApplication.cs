// Stand-in for the host API: the interface of DB-level add-in applications.
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Revit.DB
{
    public enum ExternalDBApplicationResult { Failed = -1, Succeeded = 0, Cancelled = 1 }

    public interface IExternalDBApplication
    {
        ExternalDBApplicationResult OnStartup(ControlledApplication application);
        ExternalDBApplicationResult OnShutdown(ControlledApplication application);
    }
}
