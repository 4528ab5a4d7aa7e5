// Stand-in for the DWG host API's boundary-representation namespace: part 018's DWG services import it and call none
// of it, so it holds only this marker, which makes the namespace exist.
namespace Autodesk.AutoCAD.BoundaryRepresentation
{
    internal static class BoundaryRepresentationNamespace
    {
    }
}
