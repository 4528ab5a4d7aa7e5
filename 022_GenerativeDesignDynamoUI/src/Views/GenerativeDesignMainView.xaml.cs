using System;
using System.Windows;
using System.Windows.Controls;
using GenerativeDesign.Dynamo.UI.ViewModels;

namespace GenerativeDesign.Dynamo.UI.Views
{
    /// <summary>
    /// Interaction logic for GenerativeDesignMainView.
    /// </summary>
    public partial class GenerativeDesignMainView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GenerativeDesignMainView" /> class.
        /// </summary>
        public GenerativeDesignMainView(GenerativeDesignMainViewModel viewModel)
        {
            // The view is built only around a view model, so a null one is rejected before any
            // XAML is loaded.
            if (viewModel == null)
            {
                throw new ArgumentNullException(nameof(viewModel));
            }

            // Load the markup before setting DataContext so bindings resolve against the view
            // model once the elements exist.
            this.InitializeComponent();
            this.DataContext = viewModel;
        }

        /// <summary>
        /// Opens the Issues tab.
        /// </summary>
        public void OpenIssues()
        {
            // Selecting an already selected tab is skipped, so no selection change is raised a
            // second time.
            if (this.IssuesTab.IsSelected == true)
            {
                return;
            }

            this.IssuesTab.IsSelected = true;
        }

        /// <summary>
        /// Opens the Study Type tab.
        /// </summary>
        public void OpenStudyType()
        {
            // Same guard as for the Issues tab: leave the selection alone when this tab is already
            // showing.
            if (this.StudyTypeTab.IsSelected == true)
            {
                return;
            }

            this.StudyTypeTab.IsSelected = true;
        }

        private void ExportResultView_Loaded(object sender, RoutedEventArgs e)
        {
        }
    }
}
