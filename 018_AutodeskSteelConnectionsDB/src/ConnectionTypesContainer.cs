using System.Collections.Generic;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The steel connections palette's connection types by rule run name. The palette catalogue is read by the host
  /// from its palette files, which are not part of the project: here the container holds no types.
  /// </summary>
  internal class ConnectionTypesContainer
  {
    private static readonly ConnectionTypesContainer _instance = new ConnectionTypesContainer();

    private readonly Dictionary<string, PaletteItem> _items = new Dictionary<string, PaletteItem>();

    internal static ConnectionTypesContainer Instance { get { return _instance; } }

    /// The palette type of the rule run name; null when the palette has none.
    internal PaletteItem GetStructuralConnectionData(string ruleRunName)
    {
      PaletteItem item = null;
      if (null != ruleRunName)
      {
        _items.TryGetValue(ruleRunName, out item);
      }
      return item;
    }
  }
}
