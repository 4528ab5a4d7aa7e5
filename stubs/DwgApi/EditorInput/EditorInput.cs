// Stand-in for the DWG host API's editor input namespace: part 018's drawing traits import it and call none of it,
// so it holds only this marker, which makes the namespace exist.
namespace Autodesk.AutoCAD.EditorInput
{
    internal static class EditorInputNamespace
    {
    }
}
