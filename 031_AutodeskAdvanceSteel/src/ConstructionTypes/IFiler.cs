namespace Autodesk.AdvanceSteel.ConstructionTypes {
  /// <summary>
  /// This C# interface wraps IFiler C++ interface.
  /// </summary>
  public interface IFiler : System.IDisposable
  {
    /// <summary>
    /// This C# interface wraps getVersion() method.
    /// </summary>
    int ReadVersion();
    /// <summary>
    /// This C# interface wraps setVersion() method.
    /// </summary>
    void WriteVersion(int nVersion);
    /// <summary>
    /// This C# interface wraps getItem() method.
    /// </summary>
    object ReadItem(string itemName);
    /// <summary>
    /// This C# interface wraps setItem() method.
    /// </summary>
    /// <param name="value">Reference to the data item to write. This value can be NULL if required so just remove 'value' from the list of items.</param>
    void WriteItem(object value, string itemName);
    /// <summary>
    /// This C# interface wraps getLength() method.
    /// </summary>
    int Length();
    /// <summary>
    /// This C# interface wraps getItems() method.
    /// </summary>
    System.Collections.Generic.Dictionary<string, object> GetItems();
  }
}
