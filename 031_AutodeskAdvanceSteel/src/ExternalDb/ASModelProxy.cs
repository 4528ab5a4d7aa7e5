/*
 * Creates a native model proxy from a UidDictionary's native pointer and releases it through
 * FinalizeNative on either disposal path.
 */
namespace Autodesk.AdvanceSteel.ExternalDb {
  public partial class ASModelProxy : System.IDisposable {
    private unsafe ASObjectsAPI.ASModelProxy* m_pNative;
    public unsafe ASModelProxy(Autodesk.AdvanceSteel.ExternalDb.UidDictionary dict) {
      // Allocates 88 bytes, builds the object in place with ConstructModelProxy and records
      // success in a flag; if construction throws, the finally block frees the raw block with
      // delete before the exception leaves, and a null allocation leaves m_pNative null.
      ASObjectsAPI.ASModelProxy* __newSpaceInstance = (ASObjectsAPI.ASModelProxy*) NativeMethods.@new(88UL);
      bool lastValueOfPreallocCtor = false;
      ASObjectsAPI.ASModelProxy* pfn;
      try {
        pfn = __newSpaceInstance != null ? NativeMethods.ConstructModelProxy(__newSpaceInstance, dict.GetNative()) : null;
        lastValueOfPreallocCtor = true;
      }
      finally {
        if (!lastValueOfPreallocCtor)
          NativeMethods.delete((void*) __newSpaceInstance, 88UL);
      }
      this.m_pNative = pfn;
      System.GC.KeepAlive(this);
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        this.FinalizeNative();
      } else {
        this.FinalizeNative();
      }
    }
    public void Dispose() {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
