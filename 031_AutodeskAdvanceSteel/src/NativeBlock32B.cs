/// <summary>
/// Reserves 32 bytes around one declared long; ReleaseBlock passes a pointer to the block to
/// NativeMethods.ReleaseBlock32B.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlock32B {
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void ReleaseBlock(NativeBlock32B* block) {
    NativeMethods.ReleaseBlock32B(block);
  }
}
