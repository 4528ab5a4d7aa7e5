namespace Autodesk.AdvanceSteel.Modelling
{
  /// <summary>
  /// The other half of HoleDefinition: the release of its native definition.
  /// </summary>
  public unsafe partial class HoleDefinition
  {
    private void FreeNative()
    {
      if (m_pNative != null)
      {
        NativeMethods.ReleaseObject(m_pNative);
        m_pNative = null;
      }
    }
  }
}
