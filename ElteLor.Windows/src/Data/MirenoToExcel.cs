/*
 * ExportDetails sends the table to one of two writers, and both walk it the same way: first a
 * header row built from the column captions, then one line or Row element per data row, with each
 * value turned to text by ToString. The CSV writer quotes cells through CsvCell. The Excel writer
 * nests Workbook, Worksheet, Table, Row, Cell and Data elements in the spreadsheet namespace and
 * writes each cell through WriteCell.
 */
using System.Data;
using System.IO;
using System.Text;
using System.Xml;

namespace ElteLor.Data
{
    /// <summary>
    /// Writes the rows of a table, with the column captions as the header row, to a CSV text file
    /// or to an Excel workbook (XML Spreadsheet, which Excel opens without Office being needed to
    /// write it).
    /// </summary>
    public class MirenoToExcel
    {
        public enum ExportFormat
        {
            Excel,
            Csv
        }

        /// <summary>
        /// Any format other than Csv, including an undefined enum value, goes to the Excel writer.
        /// </summary>
        public void ExportDetails(DataTable table, ExportFormat format, string file)
        {
            if (format == ExportFormat.Csv)
                ExportCsv(table, file);
            else
                ExportExcel(table, file);
        }

        private static void ExportCsv(DataTable table, string file)
        {
            // Passing false for append overwrites an existing file. UTF8Encoding(true) puts a byte
            // order mark at the start, so readers can detect UTF-8.
            using (StreamWriter w = new StreamWriter(file, false, new UTF8Encoding(true)))
            {
                // One array is reused for every row, and its length fixes how many columns each
                // line has.
                string[] cells = new string[table.Columns.Count];
                for (int i = 0; i < cells.Length; i++)
                    cells[i] = CsvCell(table.Columns[i].Caption);
                w.WriteLine(string.Join(",", cells));
                foreach (DataRow row in table.Rows)
                {
                    for (int i = 0; i < cells.Length; i++)
                        cells[i] = CsvCell(row[i].ToString());
                    w.WriteLine(string.Join(",", cells));
                }
            }
        }

        /// <summary>
        /// Quotes a cell holding a comma, a quote or a line break, doubling its quotes.
        /// </summary>
        private static string CsvCell(string text)
        {
            if (text.IndexOfAny(new char[] { ',', '"', '\r', '\n' }) < 0)
                return text;
            // For example, a"b,c becomes "a""b,c" with the outer quotes added.
            return "\"" + text.Replace("\"", "\"\"") + "\"";
        }

        private static void ExportExcel(DataTable table, string file)
        {
            const string ss = "urn:schemas-microsoft-com:office:spreadsheet";
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = true;
            // XmlWriter.Create replaces any file at this path. Indent only adds whitespace between
            // elements.
            using (XmlWriter w = XmlWriter.Create(file, settings))
            {
                w.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                w.WriteStartElement("Workbook", ss);
                // Declaring the ss prefix on the root makes the namespaced attributes come out as
                // ss:Name and ss:Type.
                w.WriteAttributeString("xmlns", "ss", null, ss);
                w.WriteStartElement("Worksheet", ss);
                w.WriteAttributeString("Name", ss, string.IsNullOrEmpty(table.TableName) ? "Sheet1" : table.TableName);
                w.WriteStartElement("Table", ss);
                w.WriteStartElement("Row", ss);
                foreach (DataColumn col in table.Columns)
                    WriteCell(w, ss, col.Caption);
                w.WriteEndElement();
                foreach (DataRow row in table.Rows)
                {
                    w.WriteStartElement("Row", ss);
                    foreach (DataColumn col in table.Columns)
                        WriteCell(w, ss, row[col].ToString());
                    w.WriteEndElement();
                }
                // These three calls close Table, Worksheet and Workbook in that order.
                w.WriteEndElement();
                w.WriteEndElement();
                w.WriteEndElement();
            }
        }

        private static void WriteCell(XmlWriter w, string ss, string text)
        {
            w.WriteStartElement("Cell", ss);
            w.WriteStartElement("Data", ss);
            // Every cell is typed String, so numbers and dates reach the sheet as text.
            w.WriteAttributeString("Type", ss, "String");
            // WriteString escapes characters such as < and &, so any cell text stays well-formed
            // XML.
            w.WriteString(text);
            w.WriteEndElement();
            w.WriteEndElement();
        }
    }
}
