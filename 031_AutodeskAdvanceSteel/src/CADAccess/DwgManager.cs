using Autodesk.AdvanceSteel.CADLink.Database;
using ASObjectsAPI;


namespace Autodesk.AdvanceSteel.CADAccess
{
/// <summary>
/// A class responsible for exporting and importing .dwg files.
/// </summary>
public class DwgManager
{
}
}
