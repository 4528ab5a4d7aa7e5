/*
 * Wraps a native per-element info record that holds a list of efforts read and changed by index.
 * Each member checks m_pNative, or a local copy of it, before calling ModellingMarshal and keeps
 * the wrapper alive until the call returns. Disposal ends in FreeNative on both paths: through
 * Destroy when bDisposing is true, and directly when it is false. Node passes the Native pointer
 * to the native side when adding or setting element info.
 */
using System;
using System.Runtime.ExceptionServices;

namespace Autodesk.AdvanceSteel.StructuralAnalysis
{
  public partial class NodeElemInfo : IDisposable
  {
    #region Fields
    protected unsafe ASObjectsAPI.NodeElemInfo* m_pNative = null;
    #endregion

    private void Destroy()
    {
      FreeNative();
    }

    #region Members
    /// <summary>
    /// Unlike Node.GetEffort, the returned pointer is wrapped without a null check, so an Effort
    /// comes back whenever this info has a native object; null only when it has none.
    /// </summary>
    public unsafe Effort GetEffort(int index)
    {
      // Reads the field once into a local, so the check and the call use the same pointer.
      ASObjectsAPI.NodeElemInfo* pNative = m_pNative;
      if (pNative != null)
      {
        // Marshalling
        Effort retObj = new Effort(ModellingMarshal.NodeElemInfoGetEffort(pNative, index));
        GC.KeepAlive(this);
        return retObj;
      }
      GC.KeepAlive(this);
      return null;
    }

    /// <summary>
    /// Returns nothing, so a call skipped for a null effort cannot be told apart from one that
    /// succeeded.
    /// </summary>
    public unsafe void AddEffort(Effort effort)
    {
      if (m_pNative != null && effort != null)
      {
        ModellingMarshal.NodeElemInfoAddEffort(m_pNative, effort.Native);
      }
      GC.KeepAlive(this);
    }

    /// <summary>
    /// The index is passed unchecked; returns the native result, or 0 when skipped.
    /// </summary>
    public unsafe int SetEffort(int index, Effort effort)
    {
      int retVal = 0;
      if (m_pNative != null && effort != null)
      {
        retVal = ModellingMarshal.NodeElemInfoSetEffort(m_pNative, index, effort.Native);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Returns the native result, or 0 without a native object.
    /// </summary>
    public unsafe int RemoveEffort(int index)
    {
      int retVal = 0;
      ASObjectsAPI.NodeElemInfo* pNative = m_pNative;
      if (pNative != null)
      {
        retVal = ModellingMarshal.NodeElemInfoRemoveEffort(pNative, index);
      }
      GC.KeepAlive(this);
      return retVal;
    }

    /// <summary>
    /// Number of efforts held; 0 without a native object.
    /// </summary>
    public unsafe int Count
    {
      get
      {
        int retVal = 0;
        ASObjectsAPI.NodeElemInfo* pNative = m_pNative;
        if (pNative != null)
        {
          retVal = ModellingMarshal.NodeElemInfoGetEffortsLength(pNative);
        }
        GC.KeepAlive(this);
        return retVal;
      }
    }

    public unsafe ASObjectsAPI.NodeElemInfo* Native { get { return m_pNative; } }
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
      // Finalization is suppressed because the native object was already freed above.
      System.GC.SuppressFinalize(this);
    }
    #endregion
  } // NodeElemInfo class
}
