/// <summary>
/// Reserves 32 bytes around one declared long; ReleaseBlockC passes a pointer to the block to
/// NativeMethods.ReleaseBlock32C.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlock32C {
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void ReleaseBlockC(NativeBlock32C* block) {
    NativeMethods.ReleaseBlock32C(block);
  }
}
