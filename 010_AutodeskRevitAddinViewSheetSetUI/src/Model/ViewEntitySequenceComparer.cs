using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;


namespace Autodesk.Revit.Addin.ViewSheetSetUI.Model
{
  /// <summary>
  /// Utility class for sorting elements in a combobox
  /// It sorts:
  /// 1) by ViewType
  /// 2) by ViewTitle
  /// </summary>
  public class ViewEntitySequenceComparer : IComparer<ViewEntity>
  {
    /// <summary>
    /// IComparer API
    /// </summary>
    /// <param name="x">first element</param>
    /// <param name="y">second element</param>
    /// <returns>-1 if first element is less than the second element; 0 if they are equal; 1 if first element is greater than the second element</returns>
    public int Compare(ViewEntity x, ViewEntity y)
    {
      // View type decides the order, and the title only breaks ties between views of the same
      // type. For example, two views of one type sort by title.
      int value = x.ViewType.CompareTo(y.ViewType);
      if (value == 0)
      {
        value = x.ViewTitle.CompareTo(y.ViewTitle);
      }
      return value;
    }
  }
}
