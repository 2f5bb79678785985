using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;

namespace FilterPro.DesignReport
{
    /// <summary>
    /// One laid-out page, in points from its top left corner.
    /// </summary>
    internal sealed class LayoutPage
    {
        private readonly List<PageItem> _items = new List<PageItem>();

        internal LayoutPage(double width, double height)
        {
            Width = width;
            Height = height;
        }

        internal double Width { get; private set; }

        internal double Height { get; private set; }

        internal List<PageItem> Items
        {
            get { return _items; }
        }
    }

    /// <summary>
    /// A text run (Text set, top left at X, Y), an image (Png set, X, Y, W, H) or a line from
    /// (X, Y) to (X + W, Y + H).
    /// </summary>
    internal sealed class PageItem
    {
        internal double X, Y, W, H, Size;
        internal string Text;
        internal bool Bold;
        internal byte[] Png;
    }

    /// <summary>
    /// Lays the report out on Letter pages. It uses no WPF, so the PDF path runs anywhere.
    /// </summary>
    internal sealed class ReportLayout : IDisposable
    {
        internal const double Gap = 8;
        private const double PageWidth = 612;
        private const double PageHeight = 792;
        private const double Margin = 48;
        private const double FooterSize = 8;
        private const double InfoSize = 9;

        private readonly XGraphics _measure = XGraphics.CreateMeasureContext(new XSize(PageWidth, PageHeight), XGraphicsUnit.Point, XPageDirection.Downwards);
        private bool _landscape;
        private int _sections;
        private readonly List<LayoutPage> _pages = new List<LayoutPage>();

        internal List<LayoutPage> Pages
        {
            get { return _pages; }
        }

        internal double Y { get; set; }

        internal double Top
        {
            get { return Margin; }
        }

        internal double Left
        {
            get { return Margin; }
        }

        internal double Right
        {
            get { return Pages[Pages.Count - 1].Width - Margin; }
        }

        internal double Bottom
        {
            get { return Pages[Pages.Count - 1].Height - Margin - 2 * FooterSize; }
        }

        public void Dispose()
        {
            _measure.Dispose();
        }

        internal double Measure(string text, bool bold, double size)
        {
            return _measure.MeasureString(text, ReportFontResolver.Font(bold, size)).Width;
        }

        internal double LineHeight(double size)
        {
            return ReportFontResolver.Font(false, size).GetHeight();
        }

        internal void NewPage(bool landscape)
        {
            Pages.Add(landscape ? new LayoutPage(PageHeight, PageWidth) : new LayoutPage(PageWidth, PageHeight));
            _landscape = landscape;
            Y = Top;
        }

        internal void EnsureSpace(double height)
        {
            if (Y + height > Bottom)
            {
                NewPage(_landscape);
            }
        }

        internal void AddText(double x, double y, string text, bool bold, double size, LayoutPage page = null)
        {
            if (!string.IsNullOrWhiteSpace(text))
            {
                (page ?? Pages[Pages.Count - 1]).Items.Add(new PageItem { X = x, Y = y, Text = text, Bold = bold, Size = size });
            }
        }

        internal void AddLine(double x1, double y1, double x2, double y2)
        {
            Pages[Pages.Count - 1].Items.Add(new PageItem { X = x1, Y = y1, W = x2 - x1, H = y2 - y1 });
        }

        /// <summary>
        /// Copies the bitmap (a 96-dpi capture) and places it centred below the last item,
        /// shrunk to the text width and to maxHeight.
        /// </summary>
        internal void AddImage(Bitmap bitmap, double maxHeight)
        {
            if (bitmap == null)
            {
                return;
            }
            byte[] png;
            using (var stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                png = stream.ToArray();
            }
            double scale = Math.Min(0.75, Math.Min((Right - Left) / bitmap.Width, maxHeight / bitmap.Height));
            double width = bitmap.Width * scale;
            double height = bitmap.Height * scale;
            EnsureSpace(height);
            Pages[Pages.Count - 1].Items.Add(new PageItem { X = (Left + Right - width) / 2, Y = Y, W = width, H = height, Png = png });
            Y += height + Gap;
        }

        /// <summary>
        /// Wraps text at spaces (and inside words longer than the width); '\n' breaks the line.
        /// </summary>
        internal List<string> Wrap(string text, bool bold, double size, double width)
        {
            var lines = new List<string>();
            foreach (string paragraph in text.Replace("\r\n", "\n").Replace('\t', ' ').Split('\n'))
            {
                string line = "";
                foreach (string word in paragraph.Split(' '))
                {
                    string candidate = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && Measure(candidate, bold, size) > width)
                    {
                        lines.Add(line);
                        candidate = word;
                    }
                    while (candidate.Length > 1 && Measure(candidate, bold, size) > width)
                    {
                        int n = candidate.Length - 1;
                        while (n > 1 && Measure(candidate.Substring(0, n), bold, size) > width)
                        {
                            n--;
                        }
                        lines.Add(candidate.Substring(0, n));
                        candidate = candidate.Substring(n);
                    }
                    line = candidate;
                }
                lines.Add(line);
            }
            return lines;
        }

        /// <summary>
        /// The first page's title and design information. In the information only "&lt;b&gt;" and
        /// "&lt;/b&gt;" switch bold, '\n' breaks the line and '\t' moves to the next of four tab stops.
        /// </summary>
        internal void Header(string title, string information)
        {
            NewPage(false);
            AddText(Left, Y, title, true, 16);
            Y += LineHeight(16) + Gap;

            double lineHeight = LineHeight(InfoSize);
            double tab = (Right - Left) / 4;
            double x = Left;
            bool bold = false;
            var runs = new List<(string Text, bool Bold)>();
            foreach (string token in Regex.Split(information ?? "", "(<b>|</b>|\t|\n)"))
            {
                if (token == "<b>" || token == "</b>")
                {
                    bold = token == "<b>";
                }
                else if (token != "\t" && token != "\n")
                {
                    runs.Add((token, bold));
                }
                else
                {
                    x = PutRuns(runs, x, lineHeight);
                    if (token == "\n")
                    {
                        x = Left;
                        Y += lineHeight;
                    }
                    else
                    {
                        x = Left + (Math.Floor((x - Left) / tab) + 1) * tab;
                    }
                }
            }
            if (PutRuns(runs, x, lineHeight) > Left)
            {
                Y += lineHeight;
            }
            Y += Gap / 2;
            AddLine(Left, Y, Right, Y);
            Y += Gap;
        }

        /// <summary>
        /// Puts the runs of one tab-delimited item at x, or on a new line if they overflow.
        /// </summary>
        private double PutRuns(List<(string Text, bool Bold)> runs, double x, double lineHeight)
        {
            double width = runs.Sum(r => Measure(r.Text, r.Bold, InfoSize));
            if (width > 0 && x > Left && x + width > Right)
            {
                x = Left;
                Y += lineHeight;
            }
            foreach ((string text, bool bold) in runs)
            {
                AddText(x, Y, text, bold, InfoSize);
                x += Measure(text, bold, InfoSize);
            }
            runs.Clear();
            return x;
        }

        /// <summary>
        /// Starts a section with its title: the first below the header, the others on a new page.
        /// </summary>
        internal void Section(string title, bool landscape)
        {
            if (_sections++ > 0 || landscape != _landscape)
            {
                NewPage(landscape);
            }
            else
            {
                Y += Gap;
            }
            AddText(Left, Y, title, true, 13);
            Y += LineHeight(13) + Gap;
        }

        /// <summary>
        /// Puts the author and "Page i of n" at the foot of every page.
        /// </summary>
        internal void AddFooters(string author)
        {
            for (int i = 0; i < Pages.Count; i++)
            {
                LayoutPage page = Pages[i];
                string number = "Page " + (i + 1) + " of " + Pages.Count;
                double y = page.Height - Margin - FooterSize;
                AddText(Margin, y, author, false, FooterSize, page);
                AddText(page.Width - Margin - Measure(number, false, FooterSize), y, number, false, FooterSize, page);
            }
        }
    }
}
