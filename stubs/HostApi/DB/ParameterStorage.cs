// Stand-in for the host API: how a parameter's value is stored.
namespace Autodesk.Revit.DB
{
    public enum StorageType { None, Double, String }
}
