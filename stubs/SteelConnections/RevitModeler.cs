// Stand-in for the steel connections' host modeler library (ASRvtModeler): the host's modeler as an external
// modeler of the steel engine, and the modeler type it was registered under (negative until it is registered).
using Autodesk.AdvanceSteel.Modeler;

namespace Autodesk.SteelConnections.ASRvtModeler
{
    public static class RevitModeler
    {
        public static int ModelerType { get; set; } = -1;
    }

    public class RevitModelerFactory : IExternalModelerFactory
    {
    }
}
