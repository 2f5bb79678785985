/*
 * Builds a DesignReport with one page of each kind, saves it as a PDF and reads the text, fonts
 * and images back with PdfPig. The bitmaps are disposed after GenerateReport and before
 * SaveDesignReportAsPDF, so the report must hold everything it needs from them once generation
 * ends. The checks cover bold header labels with no literal tags, one image per picture, a bill of
 * materials split across pages with its header repeated, and wrapped notes.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using FilterPro.DesignReport;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace FilterPro.Tests
{
    using DesignReport = FilterPro.DesignReport.DesignReport;

    public class DesignReportTests
    {
        private static Bitmap Picture(int width, int height)
        {
            // A white image with one diagonal line is enough to appear as an image in the PDF.
            var bitmap = new Bitmap(width, height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.Clear(Color.White);
                graphics.DrawLine(Pens.Blue, 0, height, width, 0);
            }
            return bitmap;
        }

        private static List<Page> SavePdf(DesignReport report)
        {
            // A unique temp path is deleted in finally even when saving or reading fails, and the
            // pages are listed before the document is closed.
            string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".pdf");
            try
            {
                report.SaveDesignReportAsPDF(path);
                using (PdfDocument pdf = PdfDocument.Open(path))
                {
                    return pdf.GetPages().ToList();
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void GeneratedReportSavesAsPdfAfterTheBitmapsAreDisposed()
        {
            Bitmap schematic = Picture(900, 500);
            Bitmap gainPhase = Picture(700, 400);
            Bitmap groupDelay = Picture(700, 400);
            var bom = new DataTable();
            foreach (string column in new[] { "Element ID", "Quantity", "Part Number", "Value", "Tolerance", "Description", "Manufacturer" })
            {
                bom.Columns.Add(column, column == "Quantity" ? typeof(int) : typeof(string));
            }
            for (int i = 1; i <= 60; i++)
            {
                // Sixty rows push the table past one page, and every even row has a DBNull
                // description.
                bom.Rows.Add("R" + i, 1, "PN-" + i, i + "k\u03A9", "1%", i % 2 == 0 ? (object)DBNull.Value : "Thin film chip resistor", "Maker" + i);
            }
            string notes = string.Join(" ", Enumerable.Range(1, 90).Select(i => "note" + i));

            // The header carries <b> tags, tabs and a newline, which the PDF must render as bold
            // labels with no tags in the text.
            var report = new DesignReport("FilterPro Design Report",
                "<b>Design Name: </b>untitled\t<b>Part: </b>Ideal Opamp \t<b>Order: </b>4\t<b>Stages: </b>2\n<b>Gain: </b> 1 V/V ( 0 dB) \t", "FilterPro");
            report.ReportPages.Add(new SchematicReportPage("Schematic") { SchematicImages = new[] { schematic } });
            report.ReportPages.Add(new TwoGraphsReportPage("Frequency and Phase Responses", gainPhase, groupDelay));
            report.ReportPages.Add(new TabularReportPage("Bill of Materials") { Orientation = TabularReportPage.TableOrientation.Portrait, ContentTable = bom, Push_X = 20 });
            report.ReportPages.Add(new ReportNotesPage("Design Notes") { NotesContent = notes });
            report.GenerateReport();
            schematic.Dispose();
            gainPhase.Dispose();
            groupDelay.Dispose();

            List<Page> pages = SavePdf(report);
            report.Dispose();

            List<Word> words = pages.SelectMany(p => p.GetWords()).ToList();
            string text = string.Join(" ", words.Select(w => w.Text));
            Assert.Contains("FilterPro Design Report", text);
            Assert.DoesNotContain("<b>", text);
            foreach (string label in new[] { "Name:", "Part:", "Order:", "Stages:", "Gain:" })
            {
                // Each label is found once and drawn wholly in a bold font, while "untitled",
                // which follows the closing tag, is not.
                Assert.All(words.Single(w => w.Text == label).Letters, l => Assert.Contains("Bold", l.FontName));
            }
            Assert.All(words.Single(w => w.Text == "untitled").Letters, l => Assert.DoesNotContain("Bold", l.FontName));
            // One schematic image plus the two graphs.
            Assert.Equal(3, pages.Sum(p => p.GetImages().Count()));

            List<Page> bomPages = pages.Where(p => p.GetWords().Any(w => w.Text.StartsWith("PN-"))).ToList();
            // The bill of materials spans several pages, and the "Manufacturer" column title on
            // each shows that the header row is repeated.
            Assert.True(bomPages.Count > 1);
            Assert.All(bomPages, p => Assert.Contains(p.GetWords(), w => w.Text == "Manufacturer"));
            for (int i = 1; i <= 60; i++)
            {
                // The first five cells of each row read back in order among the extracted words.
                Assert.Contains("R" + i + " 1 PN-" + i + " " + i + "k\u03A9 1%", text);
            }

            Assert.Contains(notes, text);
            // note1 and note90 sit on different lines, so the long notes text is wrapped.
            Assert.NotEqual(words.Single(w => w.Text == "note1").BoundingBox.Bottom, words.Single(w => w.Text == "note90").BoundingBox.Bottom);
        }

        [Fact]
        public void DisposeRunsTwice()
        {
            // A second Dispose must not throw, even on a report that was never generated.
            var report = new DesignReport("Title", "", "FilterPro");
            report.Dispose();
            report.Dispose();
        }
    }
}
