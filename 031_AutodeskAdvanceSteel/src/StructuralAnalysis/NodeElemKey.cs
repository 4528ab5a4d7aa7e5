/*
 * Wraps a native key that names one element end at a node: an element index plus an end value
 * (start, end, in or out). Node passes its Native pointer to look up or change element info and
 * efforts. Without a native object the getters return false, 0 or NotSet and the setters do
 * nothing. Disposal ends in FreeNative on both paths, as in NodeElemInfo.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  public partial class NodeElemKey : IDisposable
  {
    #region Fields
    protected unsafe ASObjectsAPI.NodeElemKey* m_pNative = null;
    #endregion

    private void Destroy()
    {
      FreeNative();
    }

    #region Members

    /// <summary>
    /// Validity is decided by native code; false when there is no native object.
    /// </summary>
    public unsafe bool IsValid
    {
      get
      {
        bool retVal = false;
        ASObjectsAPI.NodeElemKey* pNative = m_pNative;
        if (pNative != null)
        {
          // Marshalling
          retVal = ModellingMarshal.GetNodeElemKeyIsValid(pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
    }

    /// <summary>
    /// The 0 default cannot be told apart from a real element index of 0.
    /// </summary>
    public unsafe int ElementIndex
    {
      get
      {
        int retVal = 0;
        ASObjectsAPI.NodeElemKey* pNative = m_pNative;
        if (pNative != null)
        {
          retVal = ModellingMarshal.GetNodeElemKeyElemIndex(pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
      set
      {
        ASObjectsAPI.NodeElemKey* pNative = m_pNative;
        if (pNative != null)
        {
          // The write is silently dropped without a native object.
          ModellingMarshal.SetNodeElemKeyElemIndex(pNative, value);
        }
        GC.KeepAlive(this);
      }
    }

    public unsafe Node.eNodeElemEnd ElementEnd
    {
      get
      {
        // NotSet (-1) is the default when there is no native object.
        int retVal = (int)Node.eNodeElemEnd.NotSet;
        ASObjectsAPI.NodeElemKey* pNative = m_pNative;
        if (pNative != null)
        {
          // Marshalling
          retVal = (int)ModellingMarshal.GetNodeElemKeyElemEnd(pNative);
        }
        GC.KeepAlive(this);
        return (Node.eNodeElemEnd)retVal;
      }
      set
      {
        ASObjectsAPI.NodeElemKey* pNative = m_pNative;
        if (pNative != null)
        {
          // Converted to the native enum by numeric value.
          ModellingMarshal.SetNodeElemKeyElemEnd(pNative, (ASObjectsAPI.Node.eNodeElemEnd) value);
        }
        GC.KeepAlive(this);
      }
    }
    public unsafe ASObjectsAPI.NodeElemKey* Native { get { return m_pNative; } }
    #endregion members

    #region Implementations of interfaces: IDisposable
    [HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose(bool bDisposing)
    {
      // Both branches end in FreeNative, since Destroy only calls it.
      if (bDisposing)
      {
        Destroy();
      }
      else
      {
        // Free unmanaged objects
        FreeNative();
      }
    }

    public void Dispose()
    {
      Dispose(true);
      // Finalization is suppressed because the native key was already freed above.
      System.GC.SuppressFinalize(this);
    }
    #endregion
  } // NodeElemKey class
}
