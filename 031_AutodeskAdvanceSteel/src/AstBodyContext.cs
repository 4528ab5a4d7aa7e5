/// <summary>
/// Reserves 88 bytes through StructLayout, though only one long field is declared; Destroy passes a
/// pointer to that block to NativeMethods.DestroyAstBodyContext.
/// </summary>
[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 88)]
[System.Runtime.CompilerServices.NativeCppClass]
public struct AstBodyContext {
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void Destroy(AstBodyContext* context) {
    NativeMethods.DestroyAstBodyContext(context);
  }
}
