/*
 * Holds a caller-supplied ASObjectsAPI.UidDictionary pointer, returns it through GetNative for the
 * ExternalDb constructors that need it, and calls FinalizeNative on both disposal paths.
 */
namespace Autodesk.AdvanceSteel.ExternalDb {
  public partial class UidDictionary : System.IDisposable {
    private unsafe ASObjectsAPI.UidDictionary* m_pDict;
    public unsafe UidDictionary(ASObjectsAPI.UidDictionary* pNative) {
      this.m_pDict = pNative;
    }
    private void Destroy() {
      this.FinalizeNative();
    }
    public unsafe ASObjectsAPI.UidDictionary* GetNative() {
      return this.m_pDict;
    }
    [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
    protected virtual void Dispose([System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing) {
      if (disposing) {
        this.Destroy();
      } else {
        this.FinalizeNative();
      }
    }
    /// <summary>
    /// Suppresses finalization only after Dispose(true) has reached FinalizeNative through Destroy.
    /// </summary>
    public void Dispose() {
      this.Dispose(true);
      System.GC.SuppressFinalize(this);
    }
  }
}
