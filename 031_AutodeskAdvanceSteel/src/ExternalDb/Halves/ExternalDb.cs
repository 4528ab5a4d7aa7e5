namespace Autodesk.AdvanceSteel.ExternalDb
{
  /// <summary>
  /// The other halves of the external-database wrappers: the release of the native objects they own (built in place
  /// in their own blocks, or handed in).
  /// </summary>
  public partial class UidDictionary
  {
    private unsafe void FinalizeNative() {
      if (this.m_pDict != null) {
        NativeMethods.ReleaseObject(this.m_pDict);
        this.m_pDict = null;
      }
    }
  }

  public partial class ASModelProxy
  {
    private unsafe void FinalizeNative() {
      if (this.m_pNative != null) {
        NativeMethods.ReleaseObject(this.m_pNative);
        this.m_pNative = null;
      }
    }
  }

  public partial class FilerObjectSaveDescriptor
  {
    private unsafe void FinalizeNative() {
      if (this.m_pNative != null) {
        NativeMethods.ReleaseObject(this.m_pNative);
        this.m_pNative = null;
      }
    }
  }
}
