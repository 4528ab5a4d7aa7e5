namespace Autodesk.AdvanceSteel.ConstructionTypes {
  /// <summary>
  /// This C# interface wraps IMaterialResolver C++ interface.
  /// </summary>
  public interface IMaterialResolver
  {
    /// <summary>
    /// This C# interface wraps getDefaultMaterial() method.
    /// </summary>
    string getDefaultMaterial(CADLink.Database.Database db, int objectClass);
  }
}
