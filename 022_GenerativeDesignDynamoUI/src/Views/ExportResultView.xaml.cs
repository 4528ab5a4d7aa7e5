using System.Windows.Controls;

namespace GenerativeDesign.Dynamo.UI.Views
{
    /// <summary>
    /// Interaction logic for ExportResultView.
    /// </summary>
    public partial class ExportResultView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="ExportResultView" /> class.</summary>
        public ExportResultView()
        {
            // InitializeComponent loads the XAML markup and wires named elements; it must run
            // before any of them are touched.
            this.InitializeComponent();
        }
    }
}
