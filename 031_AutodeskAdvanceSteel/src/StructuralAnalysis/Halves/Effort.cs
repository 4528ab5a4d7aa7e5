namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  /// <summary>
  /// The other halves of Effort and NodeElemInfo: construction and the release of the native object each owns.
  /// </summary>
  public partial class Effort
  {
    /// <summary>
    /// A zero force and moment.
    /// </summary>
    public unsafe Effort()
    {
      m_pNative = NativeMethods.NewEffort();
    }

    /// <summary>
    /// Takes ownership of the native effort.
    /// </summary>
    internal unsafe Effort(ASObjectsAPI.Effort* pNative)
    {
      m_pNative = pNative;
    }

    private unsafe void FinalizeNative()
    {
      if (m_pNative != null)
      {
        NativeMethods.DeleteEffort(m_pNative);
        m_pNative = null;
      }
      System.GC.KeepAlive(this);
    }
  }

  public partial class NodeElemInfo
  {
    /// <summary>
    /// No efforts yet.
    /// </summary>
    public unsafe NodeElemInfo()
    {
      m_pNative = ModellingMarshal.NewNodeElemInfo();
    }

    /// <summary>
    /// Takes ownership of the native element info.
    /// </summary>
    internal unsafe NodeElemInfo(ASObjectsAPI.NodeElemInfo* pNative)
    {
      m_pNative = pNative;
    }

    private unsafe void FreeNative()
    {
      if (m_pNative != null)
      {
        ModellingMarshal.DeleteNodeElemInfo(m_pNative);
        m_pNative = null;
      }
      System.GC.KeepAlive(this);
    }
  }
}
