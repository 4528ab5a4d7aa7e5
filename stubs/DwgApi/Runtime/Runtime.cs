// Stand-in for the DWG host API's runtime namespace: part 018's copy/paste manager imports it and calls none of it,
// so it holds only this marker, which makes the namespace exist.
namespace Autodesk.AutoCAD.Runtime
{
    internal static class RuntimeNamespace
    {
    }
}
