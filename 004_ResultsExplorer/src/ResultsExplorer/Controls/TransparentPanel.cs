/*
 * A panel whose own background is never painted, so whatever lies behind it shows through.
 */
using System.Windows.Forms;
 
namespace ResultsExplorer.Controls
{
    public class TransparentPanel: Panel
    {
        public TransparentPanel()
            :base()
        {
        }

        protected override CreateParams CreateParams
        {
            get
            {
                CreateParams par = base.CreateParams;
                // Adds the Win32 WS_EX_TRANSPARENT extended window style (0x20).
                par.ExStyle |= 0x20;
                return par;
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }
    }
}
