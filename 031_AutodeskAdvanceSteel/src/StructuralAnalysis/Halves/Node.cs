namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  /// <summary>
  /// The other halves of Node and NodeElemKey: a new node in the current drawing, a key to one of its elements'
  /// ends, and the release of the key's native object.
  /// </summary>
  public partial class Node
  {
    public unsafe Node()
      : base(NativeMethods.NewObject(CADAccess.FilerObject.eObjectType.kNode))
    {
    }
  }

  public partial class NodeElemKey
  {
    public unsafe NodeElemKey(int elementIndex, Node.eNodeElemEnd elementEnd)
    {
      m_pNative = ModellingMarshal.NewNodeElemKey(elementIndex, (ASObjectsAPI.Node.eNodeElemEnd)elementEnd);
    }

    private unsafe void FreeNative()
    {
      if (m_pNative != null)
      {
        NativeMethods.ReleaseObject(m_pNative);
        m_pNative = null;
      }
      System.GC.KeepAlive(this);
    }
  }
}
