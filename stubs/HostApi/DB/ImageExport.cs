// Stand-in for the host API: image export of views. The stand-in has no renderer: the image of a view is a PNG,
// PixelSize pixels high, that lists the elements the view shows (id, class and name, one a line).
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public enum ExportRange { SetOfViews }

    public enum ImageResolution { DPI_600 }

    public enum ZoomFitType { FitToPage }

    public enum FitDirectionType { Vertical }

    public class ImageExportOptions
    {
        private List<ElementId> views = new List<ElementId>();

        public ExportRange ExportRange { get; set; }
        public ImageResolution ImageResolution { get; set; }
        public ZoomFitType ZoomType { get; set; }
        public FitDirectionType FitDirection { get; set; }
        public int PixelSize { get; set; }
        public string FilePath { get; set; }

        public void SetViewsAndSheets(IList<ElementId> viewsOrSheets) { views = new List<ElementId>(viewsOrSheets); }

        internal IList<ElementId> ViewsAndSheets => views;
    }

    public partial class Document
    {
        /// <summary>Writes one image a view, named FilePath (less its extension) + " - " + the view's type + " - " + its
        /// name + FilePath's extension.</summary>
        public void ExportImage(ImageExportOptions options)
        {
            foreach (ElementId id in options.ViewsAndSheets)
            {
                View view = GetElement(id) as View ?? (ActiveView != null && ActiveView.Id == id ? ActiveView : null);
                if (view == null) throw new ArgumentException("No view with id " + id + " in the document.");
                var lines = Elements.Where(e => e.get_Geometry(new Options()) != null && !e.IsHidden(view)
                    && (e.Category == null || !view.GetCategoryHidden(e.Category.Id))).Select(e => e.Id + " " + e.ClassName + " " + e.Name).ToList();
                string path = Path.Combine(Path.GetDirectoryName(options.FilePath), Path.GetFileNameWithoutExtension(options.FilePath))
                    + " - " + view.Title.Split(':')[0] + " - " + view.Name + Path.GetExtension(options.FilePath);
                int height = Math.Max(options.PixelSize, 20);
                using (var bitmap = new Bitmap(height * 4 / 3, height))
                {
                    using (var graphics = Graphics.FromImage(bitmap))
                    using (var font = new Font(FontFamily.GenericSansSerif, 8))
                    {
                        graphics.Clear(Color.White);
                        for (int i = 0; i < lines.Count; i++)
                            graphics.DrawString(lines[i], font, Brushes.Black, 4, 4 + 14 * i);
                    }
                    bitmap.Save(path, ImageFormat.Png);
                }
            }
        }
    }
}
