using System.Windows.Controls;

namespace GenerativeDesign.Dynamo.UI.Views
{
    /// <summary>
    /// Interaction logic for IssuesView
    /// </summary>
    public partial class IssuesView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="IssuesView" /> class.</summary>
        public IssuesView()
        {
            // Loads the XAML for the issues list; named elements do not exist until this returns.
            this.InitializeComponent();
        }
    }
}
