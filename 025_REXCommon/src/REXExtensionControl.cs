using System.Windows.Forms;

namespace REX.Common
{
    /// <summary>
    /// Base of an extension's controls; the designer's constructor leaves ThisExtension null.
    /// </summary>
    public class REXExtensionControl : UserControl
    {
        public REXExtensionControl() { }

        public REXExtensionControl(REXExtension ext)
        {
            ThisExtension = ext;
        }

        public REXExtension ThisExtension { get; }
    }
}
