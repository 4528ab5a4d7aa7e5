using System.Windows;
using Autodesk.Revit.DB;

namespace EnergyAnalysis.Dialogs
{
    /// <summary>Asks the user to confirm the project's location before the export.</summary>
    public partial class ProjectLocation : Window
    {
        public ProjectLocation(Document doc)
        {
            InitializeComponent();
            Message.Text = "The energy analysis of " + doc.Title + " uses the project's location. Continue?";
        }

        private void OnOk(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
        }
    }
}
