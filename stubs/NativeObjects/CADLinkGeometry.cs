// Stand-in for the DWG link's geometry namespace (020's CADLink.Geometry): part 018's audit helper names it in an
// alias and calls none of it, so it holds only this marker, which makes the namespace exist.
namespace Autodesk.AdvanceSteel.CADLink.Geometry
{
	internal static class CADLinkGeometryNamespace
	{
	}
}
