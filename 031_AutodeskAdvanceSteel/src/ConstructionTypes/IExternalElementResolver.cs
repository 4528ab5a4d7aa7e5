namespace Autodesk.AdvanceSteel.ConstructionTypes {
  /// <summary>
  /// This C# interface wraps IExternalElementResolver C++ interface.
  /// </summary>
  public interface IExternalElementResolver
  {
    /// <summary>
    /// This C# interface wraps getElement() method.
    /// </summary>
    IExternalElement getElement(System.Guid uid, CADLink.Database.Database currentDb);
  }
}
