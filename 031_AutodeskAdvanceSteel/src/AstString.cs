/// <summary>
/// Reserves 64 bytes through StructLayout, though only one long field is declared; Destroy forwards
/// a pointer to that block to NativeMethods.DestroyAstString.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 64)]
[System.CLSCompliant(false)]
[System.Runtime.CompilerServices.UnsafeValueType]
[System.Runtime.CompilerServices.NativeCppClass]
public struct AstString {
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void Destroy(AstString* str) {
    NativeMethods.DestroyAstString(str);
  }
}
