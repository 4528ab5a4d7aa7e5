/*
 * Empty public class; it declares no members.
 */
using Autodesk.AdvanceSteel.CADAccess;
using ASObjectsAPI;


namespace Autodesk.AdvanceSteel.ConstructionTypes
{
public class DwgExternMaps
{
}
}
