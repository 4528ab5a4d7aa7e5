// Stand-in for the DWG host API's application class: part 018's copy/paste manager names it in an alias and calls
// none of it.
namespace Autodesk.AutoCAD.ApplicationServices
{
    public static class Application
    {
    }
}
