namespace Autodesk.AdvanceSteel.ConstructionHelper {
  /// <summary>
  /// Sides of the camera on which z clipping is applied.
  /// </summary>
  public enum eZClip
  {
    /// <summary>
    /// No clipping.
    /// </summary>
    kNone = 0,
    /// <summary>
    /// Clipping on the upper side.
    /// </summary>
    kUpper = 1,
    /// <summary>
    /// Clipping on the lower side.
    /// </summary>
    kLower = 2,
    /// <summary>
    /// Clipping on both sides.
    /// </summary>
    kBoth = 3
  }
}
