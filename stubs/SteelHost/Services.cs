// Stand-in for the steel host's service and loader assemblies: the managed components' start and the engine's load.
// The engine here is the native-wrapper family's assembly with its native stand-ins, loaded with the add-in that
// references it: there is nothing more to start or load.
namespace Autodesk.AdvanceSteel
{
    public static class ASServicesMgd
    {
        public static void InitializeManagedComponents()
        {
        }
    }
}

namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class Loader
    {
        public static void LoadAdvanceSteel(bool bShowSplash)
        {
        }
    }
}
