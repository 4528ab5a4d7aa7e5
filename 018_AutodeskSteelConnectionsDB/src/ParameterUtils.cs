using Autodesk.Revit.DB;

namespace Autodesk.SteelConnectionsDB
{
  /// <summary>
  /// Sets a parameter's value; a type without the parameter is left as it is.
  /// </summary>
  internal static class ParameterUtils
  {
    internal static bool SetParameterValue(Parameter param, double value)
    {
      return null != param && param.Set(value);
    }
  }
}
