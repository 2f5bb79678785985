/*
 * Renders the laid-out pages into an XPS file by building a WPF FixedDocument. Each LayoutPage
 * becomes a FixedPage, and each item becomes a TextBlock, an Image or a Line placed at the item's
 * position. Layout units are points while WPF units are 1/96 inch, so every coordinate, size and
 * stroke width is multiplied by Dip. Each page is measured and arranged before it is added, and
 * the target file is written anew.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using System.Windows.Xps.Packaging;

namespace FilterPro.DesignReport
{
    /// <summary>
    /// Writes the laid-out pages as an XPS document through WPF. Only the XPS path touches this
    /// class, so the layout and the PDF path load no WPF types.
    /// </summary>
    internal static class XpsReportWriter
    {
        /// <summary>
        /// There are 96 device-independent units per inch and 72 points per inch, so a 612-point
        /// page width becomes 816 units.
        /// </summary>
        private const double Dip = 96.0 / 72.0;

        internal static void Write(List<LayoutPage> pages, string path)
        {
            var document = new FixedDocument();
            // FamilyName is set only once ReportFontResolver.Font has run, which happens while the
            // layout is generated.
            var fontFamily = new FontFamily(ReportFontResolver.FamilyName);
            foreach (LayoutPage page in pages)
            {
                var size = new Size(page.Width * Dip, page.Height * Dip);
                var fixedPage = new FixedPage { Width = size.Width, Height = size.Height, Background = Brushes.White };
                foreach (PageItem item in page.Items)
                {
                    UIElement element;
                    if (item.Text != null)
                    {
                        element = new TextBlock { Text = item.Text, FontFamily = fontFamily, FontSize = item.Size * Dip, FontWeight = item.Bold ? FontWeights.Bold : FontWeights.Normal };
                    }
                    else if (item.Png != null)
                    {
                        var bitmap = new BitmapImage();
                        bitmap.BeginInit();
                        // OnLoad reads the whole stream during EndInit, so the image no longer
                        // depends on the stream afterwards.
                        bitmap.CacheOption = BitmapCacheOption.OnLoad;
                        bitmap.StreamSource = new MemoryStream(item.Png);
                        bitmap.EndInit();
                        bitmap.Freeze();
                        element = new Image { Source = bitmap, Width = item.W * Dip, Height = item.H * Dip, Stretch = Stretch.Fill };
                    }
                    else
                    {
                        // The line starts at the element's own origin, which SetLeft and SetTop
                        // place at (X, Y); X2 and Y2 are the offsets W and H.
                        element = new Line { X2 = item.W * Dip, Y2 = item.H * Dip, Stroke = Brushes.Black, StrokeThickness = 0.5 * Dip };
                    }
                    FixedPage.SetLeft(element, item.X * Dip);
                    FixedPage.SetTop(element, item.Y * Dip);
                    fixedPage.Children.Add(element);
                }
                fixedPage.Measure(size);
                fixedPage.Arrange(new Rect(size));
                document.Pages.Add(new PageContent { Child = fixedPage });
            }

            if (File.Exists(path))
            {
                // Any existing file is removed first, so the package is created fresh instead of
                // being opened with its old parts.
                File.Delete(path);
            }
            using (var xpsDocument = new XpsDocument(path, FileAccess.ReadWrite, CompressionOption.Normal))
            {
                XpsDocument.CreateXpsDocumentWriter(xpsDocument).Write(document);
            }
        }
    }
}
