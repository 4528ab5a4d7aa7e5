using System.Windows;
using System.Windows.Controls;

namespace GenerativeDesign.Dynamo.UI.Views
{
    /// <summary>
    /// Interaction logic for ExportView.
    /// </summary>
    public partial class ExportView : UserControl
    {
        /// <summary>Initializes a new instance of the <see cref="ExportView" /> class.</summary>
        public ExportView()
        {
            // InitializeComponent must run first so the XAML-defined children exist before
            // bindings or named elements are used.
            this.InitializeComponent();
        }
    }
}
