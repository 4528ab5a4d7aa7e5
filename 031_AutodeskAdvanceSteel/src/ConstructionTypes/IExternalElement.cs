namespace Autodesk.AdvanceSteel.ConstructionTypes {
  /// <summary>
  /// This C# interface wraps IExternalElement C++ interface.
  /// </summary>
  public interface IExternalElement
  {
    /// <summary>
    /// This C# interface wraps getCS() method.
    /// </summary>
    Geometry.Matrix3d CS {
      /// <summary>
///  Returns the element containing CS.
//
// Parameters: None
//
// Returns: Element CS
      /// </summary>
      get;
    }
    /// <summary>
    /// This C# interface wraps getMaterial() method.
    /// </summary>
    string Material {
      /// <summary>
///  gets the material of the element.
//
// Parameters: None
//
// Returns: the material
      /// </summary>
      get;
    }
  }
}
