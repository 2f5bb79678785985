/*
 * Checks that the exporter writes a DataTable to a file which, read back as spreadsheet-style CSV,
 * gives the same header and cells. The test builds a two-column table whose values hold commas,
 * doubled quotes, a non-ASCII character and a line break. It exports the table to a temporary file
 * and parses the file with ReadCsv. It then compares the result row by row and deletes the file
 * whatever the outcome.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using Xunit;

namespace FilterPro.Tests
{
    public class ExcelExporterTests
    {
        [Fact]
        public void ExportedCsvReadsBackTheSameTable()
        {
            DataTable table = new DataTable();
            table.Columns.Add("Name", typeof(string));
            // The header itself holds a comma, so it reads back as one column only if the exporter
            // quotes header cells too.
            table.Columns.Add("Value, as shown", typeof(string));
            table.Rows.Add("R1", "10k\u03A9");
            table.Rows.Add("C1", "say \"4,7\" nF");
            // The CRLF inside this value must stay inside a quoted field; otherwise ReadCsv would
            // split it into an extra record.
            table.Rows.Add("Note", "line one\r\nline two");
            string path = Path.GetTempFileName();

            try
            {
                FilterProDT.ExcelExporter.ExcelExporter.ExportToExcel(table, path);
                // The file is read as UTF-8, so the Ω in row one survives only if the exporter
                // writes UTF-8.
                List<List<string>> rows = ReadCsv(File.ReadAllText(path, Encoding.UTF8));

                // That is one header record plus the three data rows.
                Assert.Equal(4, rows.Count);
                Assert.Equal(new[] { "Name", "Value, as shown" }, rows[0]);
                for (int i = 0; i < table.Rows.Count; i++)
                {
                    Assert.Equal(new[] { (string)table.Rows[i][0], (string)table.Rows[i][1] }, rows[i + 1]);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// Reads CSV as a spreadsheet does: quoted fields may hold commas, doubled quotes and line
        /// breaks; records end with CRLF.
        /// </summary>
        private static List<List<string>> ReadCsv(string text)
        {
            var rows = new List<List<string>>();
            var row = new List<string>();
            var field = new StringBuilder();
            bool quoted = false;

            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    // A doubled quote inside a quoted field yields one literal quote, and the
                    // second quote is skipped so it does not close the field.
                    if (c == '"' && i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else if (c == '"') { quoted = false; }
                    else { field.Append(c); }
                }
                else if (c == '"') { quoted = true; }
                else if (c == ',') { row.Add(field.ToString()); field.Clear(); }
                else if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n')
                {
                    row.Add(field.ToString()); field.Clear();
                    // Only a CRLF outside quotes ends a record. A final record with no trailing
                    // CRLF is never added, so the count of four also requires the last row to end
                    // with CRLF.
                    rows.Add(row); row = new List<string>();
                    i++;
                }
                else { field.Append(c); }
            }
            return rows;
        }
    }
}
