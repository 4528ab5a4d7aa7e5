namespace Autodesk.AdvanceSteel.Modelling
{
    /// <summary>
    /// The other half of ProjectData, as part 018 calls it: the project's id, kept with the drawing's project data
    /// ("" until one is set).
    /// </summary>
    public partial class ProjectData
    {
        public unsafe string GetProjectId()
        {
            return m_pNative != null ? (string)NativeMethods.GetObjectValue(m_pNative, "ProjectId", "") : "";
        }

        public unsafe void SetProjectId(string projectId)
        {
            if (m_pNative != null)
                NativeMethods.SetObjectValue(m_pNative, "ProjectId", projectId);
        }
    }
}
