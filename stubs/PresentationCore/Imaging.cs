// Stand-in for WPF's images (Mono has no WPF): a bitmap image loads the image file that its uri names, and fails
// as WPF does when there is no such image.
namespace System.Windows.Media
{
    public abstract class ImageSource
    {
    }
}

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage(Uri uriSource)
        {
            using (System.Drawing.Image.FromFile(uriSource.LocalPath)) { }
        }
    }
}
