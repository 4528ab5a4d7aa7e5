// Stand-in for the DWG host API's colours: an entity's true colour.
namespace Autodesk.AutoCAD.Colors
{
    public struct EntityColor
    {
    }
}
