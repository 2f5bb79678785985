using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;

namespace FilterProDT.ExcelExporter
{
    /// <summary>
    /// Writes a table as comma separated values, the format the export dialogs offer and
    /// spreadsheet programs open.
    /// </summary>
    public static class ExcelExporter
    {
        #region Public Methods

        /// <summary>
        /// Writes a header row of column names, then one line per row. A field holding a comma,
        /// a quote or a line break is quoted, with its quotes doubled. Values that are not text
        /// are written in the invariant culture. The file is UTF-8 and is overwritten.
        /// </summary>
        public static void ExportToExcel(DataTable table, string fullFilePath)
        {
            using (StreamWriter writer = new StreamWriter(fullFilePath, false, new UTF8Encoding(true)))
            {
                writer.NewLine = "\r\n";

                string[] fields = new string[table.Columns.Count];

                for (int i = 0; i < table.Columns.Count; i++)
                {
                    fields[i] = ToCsvField(table.Columns[i].ColumnName);
                }
                writer.WriteLine(string.Join(",", fields));

                foreach (DataRow row in table.Rows)
                {
                    for (int i = 0; i < table.Columns.Count; i++)
                    {
                        fields[i] = ToCsvField(FormatValue(row[i]));
                    }
                    writer.WriteLine(string.Join(",", fields));
                }
            }
        }

        #endregion

        #region Private Methods

        private static string FormatValue(object value)
        {
            if (value == null || value == DBNull.Value)
            {
                return string.Empty;
            }

            IFormattable formattable = value as IFormattable;

            return formattable != null
                ? formattable.ToString(null, CultureInfo.InvariantCulture)
                : value.ToString();
        }

        private static string ToCsvField(string text)
        {
            if (text.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0)
            {
                return text;
            }
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        #endregion
    }
}
