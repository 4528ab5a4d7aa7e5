using System.Windows;
using Autodesk.Revit.DB;
using EnergyAnalysis.Properties;

namespace EnergyAnalysis.Dialogs
{
    /// <summary>Shown before the first submission; continuing marks the first run as done.</summary>
    public partial class InsightFirstExperienceDialog : Window
    {
        public InsightFirstExperienceDialog(Document doc)
        {
            InitializeComponent();
            Title = doc.Title;
        }

        private void OnContinue(object sender, RoutedEventArgs e)
        {
            Settings.Default.FirstExperience = false;
            Settings.Default.Save();
            DialogResult = true;
        }
    }
}
