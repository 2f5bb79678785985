/*
 * Defines the kinds of report section, each of which lays itself out onto a shared ReportLayout
 * when the report is generated. Every Lay call starts with Section, which decides whether to begin
 * a new page. It then adds items at the layout's current Y and advances Y, so sections follow one
 * another in the report's list order. Schematics and graphs are added as scaled images. Tables are
 * measured, wrapped and split across pages with their header repeated, and notes are wrapped to
 * the text width.
 */
using System;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;

namespace FilterPro.DesignReport
{
    /// <summary>
    /// A titled section of a design report; it lays itself out when the report is generated.
    /// </summary>
    public abstract class ReportPage
    {
        protected ReportPage(string title)
        {
            Title = title;
        }

        public string Title { get; private set; }

        internal abstract void Lay(ReportLayout layout);
    }

    /// <summary>
    /// The schematic sheets, each scaled to the page width.
    /// </summary>
    public class SchematicReportPage : ReportPage
    {
        public SchematicReportPage(string title) : base(title)
        {
        }

        /// <summary>
        /// May be null, in which case the section has its title and no images.
        /// </summary>
        public Bitmap[] SchematicImages { get; set; }

        internal override void Lay(ReportLayout layout)
        {
            layout.Section(Title, false);
            foreach (Bitmap image in SchematicImages ?? new Bitmap[0])
            {
                // Each sheet may use the full text height of a page; AddImage starts a new page
                // when the image does not fit below the last item.
                layout.AddImage(image, layout.Bottom - layout.Top);
            }
        }
    }

    /// <summary>
    /// Two graphs stacked on one page.
    /// </summary>
    public class TwoGraphsReportPage : ReportPage
    {
        private readonly Bitmap _graph1;
        private readonly Bitmap _graph2;

        public TwoGraphsReportPage(string title, Bitmap graph1, Bitmap graph2) : base(title)
        {
            _graph1 = graph1;
            _graph2 = graph2;
        }

        internal override void Lay(ReportLayout layout)
        {
            layout.Section(Title, false);
            // Half the room left below the section title, less one gap, so both graphs fit on this
            // page. For example, with 400 points left each graph may be at most 192 points tall,
            // and each image plus its trailing 8-point gap takes at most 200.
            double maxHeight = (layout.Bottom - layout.Y) / 2 - ReportLayout.Gap;
            layout.AddImage(_graph1, maxHeight);
            layout.AddImage(_graph2, maxHeight);
        }
    }

    /// <summary>
    /// A table that runs over as many pages as it needs, its header row repeated on each.
    /// </summary>
    public class TabularReportPage : ReportPage
    {
        private const double FontSize = 9;
        private const double Padding = 3;

        public enum TableOrientation
        {
            Portrait,
            Landscape
        }

        public TabularReportPage(string title) : base(title)
        {
        }

        /// <summary>
        /// Landscape makes Section start a sideways page, which also moves Right out and so widens
        /// the space given to the columns.
        /// </summary>
        public TableOrientation Orientation { get; set; }

        public DataTable ContentTable { get; set; }

        /// <summary>
        /// Horizontal offset of the table from the left margin, in points.
        /// </summary>
        public int Push_X { get; set; }

        internal override void Lay(ReportLayout layout)
        {
            layout.Section(Title, Orientation == TableOrientation.Landscape);
            string[] header = ContentTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray();
            string[][] rows = ContentTable.Rows.Cast<DataRow>()
                .Select(r => r.ItemArray.Select(v => Convert.ToString(v, CultureInfo.CurrentCulture)).ToArray()).ToArray();
            double left = layout.Left + Push_X;
            // The table spans from the pushed left edge to the right margin.
            double[] widths = ColumnWidths(layout, header, rows, layout.Right - left);

            string[][] headerLines = CellLines(layout, header, true, widths);
            DrawRow(layout, left, widths, headerLines, true);
            foreach (string[] row in rows)
            {
                string[][] lines = CellLines(layout, row, false, widths);
                // When the next row would cross the bottom, the added header height makes
                // EnsureSpace always start a new page in the same orientation. The header row is
                // then repeated at the top of that page before the row is drawn.
                if (layout.Y + RowHeight(layout, lines) > layout.Bottom)
                {
                    layout.EnsureSpace(RowHeight(layout, headerLines) + RowHeight(layout, lines));
                    DrawRow(layout, left, widths, headerLines, true);
                }
                DrawRow(layout, left, widths, lines, false);
            }
        }

        /// <summary>
        /// Each column gets its natural width where it fits; the wider ones share what is left.
        /// </summary>
        private static double[] ColumnWidths(ReportLayout layout, string[] header, string[][] rows, double available)
        {
            // A column's natural width is its widest cell, with the header measured in bold, plus
            // padding on both sides.
            double[] natural = header.Select((h, c) => rows.Select(r => layout.Measure(r[c], false, FontSize))
                .Concat(new[] { layout.Measure(h, true, FontSize) }).Max() + 2 * Padding).ToArray();
            double[] widths = new double[natural.Length];
            int left = natural.Length;
            // Columns are settled narrowest first. Each takes its natural width or an equal share
            // of the width still free, whichever is less, so narrow columns leave more for the
            // wide ones. Example: with 300 points and natural widths 50, 200 and 200, the first
            // gets 50 and the remaining 250 is split as 125 and 125.
            foreach (int c in Enumerable.Range(0, natural.Length).OrderBy(c => natural[c]))
            {
                widths[c] = Math.Min(natural[c], available / left--);
                available -= widths[c];
            }
            return widths;
        }

        private static string[][] CellLines(ReportLayout layout, string[] cells, bool bold, double[] widths)
        {
            // Each cell wraps to its column width less the padding; Wrap breaks a word that is
            // wider than the column.
            return cells.Select((t, c) => layout.Wrap(t, bold, FontSize, widths[c] - 2 * Padding).ToArray()).ToArray();
        }

        private static double RowHeight(ReportLayout layout, string[][] lines)
        {
            // A row is as tall as its cell with the most wrapped lines, plus padding above and
            // below.
            return lines.Max(l => l.Length) * layout.LineHeight(FontSize) + 2 * Padding;
        }

        private static void DrawRow(ReportLayout layout, double left, double[] widths, string[][] lines, bool header)
        {
            double height = RowHeight(layout, lines);
            double lineHeight = layout.LineHeight(FontSize);
            double x = left;
            if (header)
            {
                // Only header rows get a top rule; every other row sits on the bottom rule of the
                // row above it.
                layout.AddLine(left, layout.Y, left + widths.Sum(), layout.Y);
            }
            for (int c = 0; c < widths.Length; c++)
            {
                layout.AddLine(x, layout.Y, x, layout.Y + height);
                for (int i = 0; i < lines[c].Length; i++)
                {
                    layout.AddText(x + Padding, layout.Y + Padding + i * lineHeight, lines[c][i], header, FontSize);
                }
                x += widths[c];
            }
            // Closes the row with its right edge and bottom rule, then moves Y below the row.
            layout.AddLine(x, layout.Y, x, layout.Y + height);
            layout.AddLine(left, layout.Y + height, x, layout.Y + height);
            layout.Y += height;
        }
    }

    /// <summary>
    /// Free text, wrapped to the page width.
    /// </summary>
    public class ReportNotesPage : ReportPage
    {
        private const double FontSize = 10;

        public ReportNotesPage(string title) : base(title)
        {
        }

        public string NotesContent { get; set; }

        internal override void Lay(ReportLayout layout)
        {
            layout.Section(Title, false);
            double lineHeight = layout.LineHeight(FontSize);
            // Notes wrap to the full text width. Space is checked before each line, so long notes
            // run onto new pages.
            foreach (string line in layout.Wrap(NotesContent ?? "", false, FontSize, layout.Right - layout.Left))
            {
                layout.EnsureSpace(lineHeight);
                layout.AddText(layout.Left, layout.Y, line, false, FontSize);
                layout.Y += lineHeight;
            }
        }
    }
}
