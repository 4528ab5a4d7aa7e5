/*
 * Holds an ASObjectsAPI.Filer pointer supplied by the caller and exposes it through Native; the
 * Dispose(true) path, through Destroy, and the Dispose(false) path both end in FinalizeNative.
 */
namespace Autodesk.AdvanceSteel.ConstructionTypes {
  public partial class Filer : IFiler {
    protected unsafe ASObjectsAPI.Filer* m_pNative;
    public unsafe Filer(ASObjectsAPI.Filer* pNative) {
      this.m_pNative = pNative;
    }
    private void Destroy() {
      this.FinalizeNative();
    }
    public unsafe ASObjectsAPI.Filer* Native {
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
      // Runs after Dispose(true), so finalization is skipped once FinalizeNative has been called.
      System.GC.SuppressFinalize(this);
    }
  }
}
