#region Namespaces
using System;
using System.Windows.Data;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Controller
{
  /// <summary>
  /// This converter only takes a boolean value. Convertion from boolean to the opposite boolean value,
  /// convert back the opposite boolean value to boolean value.
  /// </summary>
  public class InvertedBoolenConverter : IValueConverter
  {
    public object Convert(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      // Value must be a bool; null or any other type throws on the cast. Both directions negate,
      // so a round trip returns the original value.
      return (!(bool)value);
    }

    public object ConvertBack(object value, Type targetType, object parameter,
      System.Globalization.CultureInfo culture)
    {
      return (!(bool)value);
    }
  }
}
