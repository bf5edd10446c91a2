/*
 * Loads a scan result text file into a DataTable. Open reads the template and directory paths from
 * a companion ".log" settings file, deserializes the McTemplate, and has ScannerUtils build an
 * empty result table. Each line, until end of file or a blank line, becomes a row: fixed columns
 * give the error code, sequence number and source file, GetRow fills the Field columns, and text
 * after "//" goes to Diff. On a missing log or template, or any read or parse error, a message box
 * is shown and null is returned.
 */
using System;
using System.Xml.Serialization;
using System.Data;
using System.IO;

namespace McScanner
{
    public class OpenFile
    {
        public OpenFile()
        {
        }

        /// <summary>
        /// Returns "" when start is at or past the end, otherwise up to len characters. Example:
        /// row "ABCDE", start 2, len 4: 2+4=6 is not below 5, so it returns "CDE".
        /// </summary>
        private static string GetStr(string row, int start, int len)
        {
            if (row.Length <= start) return "";
            if (start + len < row.Length) return row.Substring(start, len);
            return row.Substring(start);
        }

        public static DataTable Open(string file)
        {
            // The settings file is the data file name plus ".log", e.g. "scan.txt" gives
            // "scan.txt.log".
            string logFile = file + ".log";
            string tplFile, dirFile;
            tplFile = Common.ReadSetting("Template", logFile);
            dirFile = Common.ReadSetting("Directory", logFile);
            if (tplFile == "" || dirFile == "")
            {
                ElteLor.Windows.Forms.MsgBox.Show("Không tìm thấy log file", PubVars.ProNameBrief);
                return null;
            }

            if (!File.Exists(tplFile))
            {
                ElteLor.Windows.Forms.MsgBox.Show("Không tìm thấy file mẫu:\n" + tplFile, PubVars.ProNameBrief);
                return null;
            }

            Define.Objects.McTemplate tpl = (Define.Objects.McTemplate)(new Tools.XmlSerializationManager()).DeSerialize(tplFile);
            if (tpl == null) return null;

            ScannerUtils su = new ScannerUtils(tpl);

            DataTable table = su.CreateTableResult();

            StreamReader sr = new StreamReader(file); ;
            string row = sr.ReadLine();
            try
            {
                // The page count comes from columns 2-3 of the first line only and is written to
                // every row; a non-numeric value throws and ends in the catch.
                int pages = Convert.ToInt16(GetStr(row, 2, 2));
                while (row != null && row.Trim() != "")
                {
                    DataRow dr = table.NewRow();
                    GetRow(row, tpl, ref dr);
                    dr["Err"] = GetStr(row, 0, 2).Trim();
                    dr["STT"] = GetStr(row, 4, 6).Trim();
                    dr["Pages"] = pages;
                    dr["SourceFile"] = GetStr(row, 11, 30).Trim();

                    // The first "//" anywhere in the line starts Diff; rows without it leave Diff
                    // unset.
                    int pos = row.IndexOf("//");
                    if (pos >= 0)
                    {
                        dr["Diff"] = row.Substring(pos + 2);
                    }

                    table.Rows.Add(dr);
                    row = sr.ReadLine();
                }
            }
            catch
            {
                sr.Close();
                ElteLor.Windows.Forms.MsgBox.Show("File bị lỗi!", PubVars.ProNameBrief);
                return null;
            }
            sr.Close();
            return table;
        }

        /// <summary>
        /// Field data starts at column 42. Each field takes Number answers of
        /// PageParams.AnswerLength characters, then BlankNumber, in page then control order.
        /// Example: a Char field with Number 3 and BlankNumber 1 takes columns 42-45, so the next
        /// field starts at 46. Returns false at the first field that runs past the row's end,
        /// leaving earlier fields filled.
        /// </summary>
        public static bool GetRow(string row, Define.Objects.McTemplate tpl, ref DataRow dr)
        {  
            if (row.Length <= 43) return true; // Correct row has at least 44 characters
            int start = 42;

            ScannerUtils su = new ScannerUtils(tpl);
            Define.Objects.McPage page;
            Define.Objects.McField field;
            int nIdx, i, j, nNum, nBlank;
            for (int ip = 0; ip < tpl.Pages.Count; ip++)
            {
                page = tpl.Pages[ip];
                // The page's fields take consecutive Field column numbers starting at the index
                // ScannerUtils gives for that page.
                nIdx = su.GetStartFieldIdx(ip);
                for (i = 0; i < page.Controls.Count; i++)
                {
                    field = (Define.Objects.McField)page.Controls[i];
                    nNum = field.Number * PageParams.AnswerLength(field);
                    nBlank = field.BlankNumber;
                    try
                    {
                       // Substring throws when the slice passes the row end, which is turned into
                       // the false result.
                       dr["Field" + (nIdx + i).ToString()] = row.Substring(start, nNum + nBlank);
                    }
                    catch
                    {            
                        return false;
                    }
                    start += nNum + nBlank;
                }
            }
            return true;
        }       
    }
}
