// Stand-in for the DWG host API's database, its object ids and the drawing traits kept as database values
// (line weight, transparency, plot style).
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Database
    {
    }

    public struct ObjectId
    {
    }

    public enum LineWeight
    {
        ByLayer
    }

    public struct Transparency
    {
    }

    public struct PlotStyleDescriptor
    {
    }
}
