[System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 40)]
[System.Runtime.CompilerServices.NativeCppClass]
public partial struct AstDbObjectId {
  /// <summary>
  /// StructLayout Size makes the struct 40 bytes, so this long covers only the first 8 of them;
  /// Destroy hands the whole block to NativeMethods.DestroyAstDbObjectId.
  /// </summary>
  private long m_data;

  [System.Runtime.CompilerServices.SpecialName]
  public static unsafe void Destroy(AstDbObjectId* id) {
    NativeMethods.DestroyAstDbObjectId(id);
  }
}
