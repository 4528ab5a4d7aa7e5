// Stand-in for the host's window library: the base class of the host's child dialogs, a plain WPF window.
using System.Windows;

namespace Autodesk.UI.Windows
{
    public class ChildWindow : Window
    {
    }
}
