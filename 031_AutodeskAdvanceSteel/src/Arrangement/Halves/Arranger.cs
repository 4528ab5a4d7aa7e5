namespace Autodesk.AdvanceSteel.Arrangement
{
    /// <summary>
    /// The other half of Arranger: the release of the native arranger it owns.
    /// </summary>
    public partial class Arranger
    {
        unsafe private void releaseUnManagedMembers()
        {
            if (m_pNative != null)
            {
                NativeMethods.ReleaseObject(m_pNative);
                m_pNative = (ASObjectsAPI.Arranger*)0;
            }
            System.GC.KeepAlive(this);
        }
    }
}
