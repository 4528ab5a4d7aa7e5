/// <summary>
/// Reserves 32 bytes around one declared long; InitializeBlock passes a pointer to the block to
/// NativeMethods.InitializeBlock32A.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 32)]
[System.Runtime.CompilerServices.NativeCppClass]
internal struct NativeBlock32A {
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void InitializeBlock(NativeBlock32A* block) {
    NativeMethods.InitializeBlock32A(block);
  }
}
