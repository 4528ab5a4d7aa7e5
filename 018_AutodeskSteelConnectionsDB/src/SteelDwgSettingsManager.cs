using System;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// The session's steel drawing settings: whether assertions are posted with their details, and whether the
  /// attached model is audited. They come from the settings STEEL_ERROR_MESSAGES and STEEL_AUDIT ("1" or "true");
  /// both are off otherwise.
  /// </summary>
  internal class SteelDwgSettingsManager
  {
    private static readonly SteelDwgSettingsManager _instance = new SteelDwgSettingsManager();

    internal static SteelDwgSettingsManager Instance
    {
      get { return _instance; }
    }

    internal bool EnableErrorMessages
    {
      get { return IsOn("STEEL_ERROR_MESSAGES"); }
    }

    internal bool EnableAudit
    {
      get { return IsOn("STEEL_AUDIT"); }
    }

    private static bool IsOn(string setting)
    {
      string value = Environment.GetEnvironmentVariable(setting);
      return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
    }
  }
}
