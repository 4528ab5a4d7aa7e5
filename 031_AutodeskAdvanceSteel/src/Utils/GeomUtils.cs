using Autodesk.AdvanceSteel.CADAccess;
using ASObjectsAPI;

namespace Autodesk.AdvanceSteel.Utils
{
/// <summary>
/// This class contains some utility functions that help the programmer to draw geometric descriptions graphically.
/// </summary>
/// <remarks>This class contains some utility functions that help the programmer to draw geometric descriptions graphically.</remarks>

public class GeomUtils
{
}
}
