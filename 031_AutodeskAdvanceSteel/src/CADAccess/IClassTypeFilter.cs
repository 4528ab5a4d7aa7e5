namespace Autodesk.AdvanceSteel.CADAccess {
  /// <summary>
  /// Filter of object classes accepted by the acquire methods.
  /// </summary>
  public interface IClassTypeFilter
  {
    /// <summary>
    /// Adds a base class whose objects are accepted.
    /// </summary>
    void AppendAcceptedBaseClass(FilerObject.eObjectType classType);
    /// <summary>
    /// Removes all accepted classes.
    /// </summary>
    void Reset();
  }
}
