namespace Autodesk.AdvanceSteel.ConstructionHelper
{
    /// <summary>
    /// The other half of WorkAreaHandler: the release of its native intermediary, when it has one.
    /// </summary>
    public abstract partial class WorkAreaHandler
    {
        unsafe private void releaseUnManagedMembers()
        {
            if (m_pIntermediary != null)
            {
                NativeMethods.ReleaseObject(m_pIntermediary);
                m_pIntermediary = null;
            }
        }
    }
}
