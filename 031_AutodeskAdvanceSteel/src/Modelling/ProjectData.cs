/*
 * Holds a native project-data pointer that starts null and is set only through the internal
 * SetNative. The eID enum runs from kProject at 0 to kMAXPROJECTDATA at 15, which equals the
 * number of entries before it.
 */
namespace Autodesk.AdvanceSteel.Modelling
{
public partial class ProjectData
{
unsafe private ASObjectsAPI.ProjectData* m_pNative;
unsafe public ProjectData()
{
m_pNative = null;
}
internal unsafe void SetNative(ASObjectsAPI.ProjectData* pNative)
{
m_pNative = pNative;
}
internal unsafe ASObjectsAPI.ProjectData* GetNative()
{
return m_pNative;
}
public enum eID
{
kProject,
kProject_Nr,
kClient,
kBuilding,
kBuilding_place,
kContractor,
kOrder_date,
kTech_designer,
kConstruction_date,
kDrawer,
kUserAttr1,
kUserAttr2,
kUserAttr3,
kUserAttr4,
kUserAttr5,
kMAXPROJECTDATA,
};
}
}
