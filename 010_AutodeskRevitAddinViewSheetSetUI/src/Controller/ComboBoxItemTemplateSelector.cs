/*
 * Chooses a combo box item's template by where it is shown: DropDownTemplate inside the opened
 * list, SelectedTemplate in the closed selection box.
 */
#region Namespaces
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
#endregion

namespace Autodesk.Revit.Addin.ViewSheetSetUI.Controller
{
  public class ComboBoxItemTemplateSelector : DataTemplateSelector
  {
    public DataTemplate DropDownTemplate { get; set; }
    public DataTemplate SelectedTemplate { get; set; }

    public override DataTemplate SelectTemplate(
      object item, DependencyObject container )
    {
      // Walks the ancestors upward from the container's parent; a null container, or one not
      // inside a ComboBoxItem, gives SelectedTemplate.
      while( container != null )
      {
        container = VisualTreeHelper.GetParent( container );
        if( container is ComboBoxItem )
        {
          return DropDownTemplate;
        }
      }
      return SelectedTemplate;
    }
  }
}
