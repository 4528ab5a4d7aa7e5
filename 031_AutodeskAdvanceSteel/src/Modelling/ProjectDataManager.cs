/*
 * Both overloads return a new ProjectData on every call, wrapping the pointer from Module1.dys:
 * one passes the given database's Native, the other passes no argument.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public class ProjectDataManager
{
public static unsafe ProjectData GetProjectData(Autodesk.AdvanceSteel.DocumentManagement.OpenDatabase pFromDatabase)
{
ProjectData info = new ProjectData();
info.SetNative(Module1.dys(pFromDatabase.Native));
return info;
}
public static unsafe ProjectData GetProjectData()
{
ProjectData info = new ProjectData();
info.SetNative(Module1.dys());
return info;
}
}
}
