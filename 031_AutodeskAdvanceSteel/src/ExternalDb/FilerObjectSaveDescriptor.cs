/*
 * Creates a native save descriptor, either from one FilerObject and a UidDictionary or with no
 * arguments, and exposes the pointer through Native. Both constructors run the same
 * allocate-then-construct sequence on a 208-byte block, and both disposal paths end in
 * FinalizeNative.
 */
namespace Autodesk.AdvanceSteel.ExternalDb {
  public partial class FilerObjectSaveDescriptor : System.IDisposable {
    private unsafe ASObjectsAPI.FilerObjectSaveDescriptor* m_pNative;
    public unsafe FilerObjectSaveDescriptor(Autodesk.AdvanceSteel.CADAccess.FilerObject fo, Autodesk.AdvanceSteel.ExternalDb.UidDictionary dict) {
      // If ConstructSaveDescriptor throws, lastValueOfPreallocCtor is still false and the finally
      // block returns the 208 bytes with delete; on success the block is kept and the
      // constructor's result is stored, and a null from new skips construction and leaves
      // m_pNative null.
      ASObjectsAPI.FilerObjectSaveDescriptor* __newSpaceInstance = (ASObjectsAPI.FilerObjectSaveDescriptor*) NativeMethods.@new(208UL);
      bool lastValueOfPreallocCtor = false;
      ASObjectsAPI.FilerObjectSaveDescriptor* pfn;
      try {
        // fo and dict are dereferenced inside the try, so a null argument throws before
        // construction and the block is then freed.
        pfn = __newSpaceInstance != null ? NativeMethods.ConstructSaveDescriptor(__newSpaceInstance, fo.GetFilerObject(), dict.GetNative()) : null;
        lastValueOfPreallocCtor = true;
      }
      finally {
        if (!lastValueOfPreallocCtor)
          NativeMethods.delete((void*) __newSpaceInstance, 208UL);
      }
      this.m_pNative = pfn;
      System.GC.KeepAlive(this);
    }
    public unsafe FilerObjectSaveDescriptor() {
      ASObjectsAPI.FilerObjectSaveDescriptor* __newSpaceInstance = (ASObjectsAPI.FilerObjectSaveDescriptor*) NativeMethods.@new(208UL);
      bool lastValueOfPreallocCtor = false;
      ASObjectsAPI.FilerObjectSaveDescriptor* pfn;
      try {
        // Parameterless ConstructSaveDescriptor overload; the same cleanup rule applies.
        pfn = __newSpaceInstance != null ? NativeMethods.ConstructSaveDescriptor(__newSpaceInstance) : null;
        lastValueOfPreallocCtor = true;
      }
      finally {
        if (!lastValueOfPreallocCtor)
          NativeMethods.delete((void*) __newSpaceInstance, 208UL);
      }
      this.m_pNative = pfn;
      System.GC.KeepAlive(this);
    }
    private void Destroy() {
      this.FinalizeNative();
    }
    public unsafe ASObjectsAPI.FilerObjectSaveDescriptor* Native {
      get {
        return this.m_pNative;
      }
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        this.Destroy();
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
