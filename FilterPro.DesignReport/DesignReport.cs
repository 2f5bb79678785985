/*
 * Collects report pages and turns them into PDF or XPS output in two steps. GenerateReport runs a
 * ReportLayout through the header, then each page's Lay call in list order, then the footers, and
 * keeps the laid-out pages. The save methods then render those stored pages. The PDF writer draws
 * each item itself with PDFsharp, while the XPS path hands the same pages to XpsReportWriter. Both
 * saves read the stored page list, so GenerateReport must have run, and Dispose must not have run
 * since.
 */
using System;
using System.Collections.Generic;
using System.IO;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

namespace FilterPro.DesignReport
{
    /// <summary>
    /// A design report: a title and design information on the first page, then its pages in
    /// order. GenerateReport lays it out at once and keeps copies of the images, so the caller
    /// may dispose its bitmaps right after; the PDF and XPS files are written from that layout.
    /// </summary>
    public class DesignReport : IDisposable
    {
        private readonly string _title;
        private readonly string _designInformation;
        private readonly string _author;
        private readonly List<ReportPage> _reportPages = new List<ReportPage>();
        /// <summary>
        /// Null until GenerateReport runs, and null again after Dispose; the save methods read it
        /// as the last GenerateReport left it.
        /// </summary>
        private List<LayoutPage> _pages;

        public DesignReport(string title, string designInformation, string author)
        {
            _title = title;
            _designInformation = designInformation;
            _author = author;
        }

        public IList<ReportPage> ReportPages
        {
            get { return _reportPages; }
        }

        public void GenerateReport()
        {
            using (var layout = new ReportLayout())
            {
                layout.Header(_title, _designInformation);
                foreach (ReportPage page in ReportPages)
                {
                    page.Lay(layout);
                }
                // Footers are added only after every page is laid out, because each footer shows
                // the total page count.
                layout.AddFooters(_author);
                // The layout is disposed when the using block ends, but its page list stays
                // usable. The pages hold PNG bytes rather than the caller's bitmaps.
                _pages = layout.Pages;
            }
        }

        public void SaveDesignReportAsPDF(string path)
        {
            var pen = new XPen(XColors.Black, 0.5);
            using (var document = new PdfDocument())
            {
                document.Info.Title = _title;
                document.Info.Author = _author;
                foreach (LayoutPage page in _pages)
                {
                    PdfPage pdfPage = document.AddPage();
                    pdfPage.Width = XUnit.FromPoint(page.Width);
                    pdfPage.Height = XUnit.FromPoint(page.Height);
                    using (XGraphics graphics = XGraphics.FromPdfPage(pdfPage))
                    {
                        foreach (PageItem item in page.Items)
                        {
                            // An item's kind follows from which field is set: text first, then PNG
                            // bytes. An item with neither is drawn as a line from (X, Y) by the
                            // offset (W, H).
                            if (item.Text != null)
                            {
                                // Fonts come from the resolver's cache, keyed by weight and size,
                                // so repeated runs reuse one XFont.
                                graphics.DrawString(item.Text, ReportFontResolver.Font(item.Bold, item.Size), XBrushes.Black, item.X, item.Y, XStringFormats.TopLeft);
                            }
                            else if (item.Png != null)
                            {
                                using (var stream = new MemoryStream(item.Png))
                                using (XImage image = XImage.FromStream(stream))
                                {
                                    graphics.DrawImage(image, item.X, item.Y, item.W, item.H);
                                }
                            }
                            else
                            {
                                graphics.DrawLine(pen, item.X, item.Y, item.X + item.W, item.Y + item.H);
                            }
                        }
                    }
                }
                document.Save(path);
            }
        }

        public void SaveDesignReportAsXPS(string path)
        {
            XpsReportWriter.Write(_pages, path);
        }

        public void Dispose()
        {
            _pages = null;
        }
    }
}
