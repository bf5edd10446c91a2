/*
 * Utility helpers for the scanner. Settings are key/value rows in an XML file named after the
 * executable plus ".xml". They are read and rewritten through a DataSet sorted by its "key"
 * column, and LoadCommonParams copies them into PubVars. Later calls depend on those PubVars
 * values: CodeTable decides whether FormatText converts text, and StringFile plus CurrentDir
 * locate the resource XML that GetTextXml and GetTipXml read, so LoadCommonParams must run before
 * those. The rest pads or truncates strings, maps error codes to messages, and sorts a page's
 * fields by index and field number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Data;
using McScanner.Define;


using ElteLor.Windows.Forms;
using McScanner.Define.Objects;
using ElteLor.Utilities.FontConvert;
namespace McScanner
{
    /// <summary>
    /// 
    /// Function support selection.
    /// *   Read write file
    /// *   Convert code 
    /// *   Constant string
    /// *   Error string
    /// </summary>
    public class Common
    {

        public Common()
        {
        }
        /// <summary>
        /// Rewrites the whole settings file after changing one row. If the file can't be read, has
        /// no table, or has no row whose key equals param, ReadXml or FindRows(...)[0] throws, and
        /// the catch shows a message and exits the application.
        /// </summary>
        public static void WriteSetting(string param, string val)
        {
            DataSet ds = new DataSet();
            DataView dv = null;
            DataRowView drv = null;


            try
            {
                ds.ReadXml(Application.ExecutablePath + ".xml");
                dv = ds.Tables[0].DefaultView;
                // FindRows searches on the view's sort column, so the view must be sorted by "key"
                // before the lookup.
                dv.Sort = "key";
                drv = dv.FindRows(param)[0];

                // Editing through the DataRowView changes the underlying table row, so the
                // following WriteXml saves the new value.
                drv["value"] = val;
                ds.WriteXml(Application.ExecutablePath + ".xml");
            }
            catch
            {
                MsgBox.Show("File mcscanner.exe.xml bị lỗi!", PubVars.ProNameBrief);
                Application.Exit();
            }
        }
        public static string ReadSetting(string param)
        {
            return ReadSetting(param, "");
        }
        /// <summary>
        /// Returns "" instead of throwing when the file is missing or unreadable or the key isn't
        /// found, so callers that convert the result see an empty string for a missing setting. An
        /// empty file argument selects the executable's own settings file.
        /// </summary>
        public static string ReadSetting(string param, string file)
        {
            DataSet ds = new DataSet();
            DataView dv = null;
            DataRowView drv = null;

            try
            {
                if (file == "")
                    ds.ReadXml(Application.ExecutablePath + ".xml");
                else
                    ds.ReadXml(file);

                dv = ds.Tables[0].DefaultView;
                dv.Sort = "key";
                drv = dv.FindRows(param)[0];

                return drv["value"].ToString();
            }
            catch
            {

            }
            return "";

        }
        
        /// <summary>
        /// Read Int setting value
        /// </summary>
        /// <param name="param">Setting parameter</param>
        /// <returns>Setting of param in file ini</returns>
        public static int ReadIntSetting(string param)
        {
            // The text is converted to Int16 before widening to int. An empty or non-numeric
            // string throws FormatException here, and values outside -32768..32767 throw
            // OverflowException.
            return Convert.ToInt16(ReadSetting(param));
        }
        /// <summary>
        /// Drops commas and takes the last '.' as the decimal point. For example, "1,234.5" becomes
        /// "1234.5" with one digit after the point, so "12345" is parsed and divided by 10^1 to
        /// give 1234.5. Text without a '.' is divided by 1.
        /// </summary>
        public static float ReadFloatSetting(string param)
        {
            string val = ReadSetting(param);
            val = val.Replace(",", "");
            int pos = val.LastIndexOf(".");
            
            // pos becomes the count of digits after the last '.', e.g. 2 for "0.25", which gives
            // 25 / 100.
            pos = (pos >= 0) ? val.Length - pos - 1 : 0;
            
            return float.Parse(val.Replace(".", "")) / (float)Math.Pow(10, pos);
        }
        public static string ReadStrSetting(string param)
        {
            return ReadSetting(param);
        }

        /// <summary>
        /// Load all scanning  parameters
        /// </summary>
        public static void LoadCommonParams()
        {
            // A required setting that is missing or malformed throws and reaches the outer catch,
            // which shows a message and exits. Blank and Multi take the first character of their
            // text, so an empty value also fails there.
            try
            {
                PubVars.MarkArea = ReadIntSetting("MarkArea");
                // Mark
                PubVars.MarkSize = ReadIntSetting("MarkSize");
                // Max mark size
                PubVars.MarkSizeMax = ReadIntSetting("MarkSizeMax");
                PubVars.MinDark = ReadIntSetting("MinDark");
                PubVars.DarkLimited = ReadFloatSetting("DarkLimited");

                // Blank
                PubVars.Blank = ReadStrSetting("Blank").ToCharArray()[0];
                // Multi
                PubVars.Multi = ReadStrSetting("Multi").ToCharArray()[0];
                // StartIndent
                PubVars.startIndent = ReadIntSetting("StartIndent");

                // Code Table
                PubVars.CodeTable = ReadStrSetting("CodeTable");

                PubVars.DhAllow = ReadIntSetting("DhAllow");
                PubVars.DvAllow = ReadIntSetting("DvAllow");
                PubVars.MaxDif = ReadIntSetting("MaxDiff");

                // Npt and Mpt are optional: if a read fails, the exception is swallowed and
                // PubVars keeps the values it already held. Mpt is skipped as well when Npt fails.
                try
                {
                    PubVars.Npt = ReadIntSetting("Npt");
                    PubVars.Mpt = ReadIntSetting("Mpt");
                }
                catch
                { }

                // AutoShift 1 means on and any other number means off. A failure reading it also
                // skips the StringFile and CurrentDir assignments in the same block.
                try
                {
                    int val = ReadIntSetting("AutoShift");
                    PubVars.AutoShift = (val == 1) ? true : false;

                    PubVars.StringFile = ReadStrSetting("StringFile");
                    PubVars.CurrentDir = Application.ExecutablePath;
                    // CurrentDir is the folder of the executable, without a trailing separator.
                    PubVars.CurrentDir = Path.GetDirectoryName(PubVars.CurrentDir);
                }
                catch
                { }

            }
            catch
            {
                MsgBox.Show("Lỗi hệ thống. Khởi động lại chương trình!", PubVars.ProNameBrief);
                Application.Exit();
            }
        }
      
        /// <summary>
        /// Fits input to exactly len characters. Longer text keeps its first len characters when
        /// left is true and its last len characters otherwise; shorter text is padded with spaces
        /// on the left or right. With len 4, "abcdef" gives "abcd" (left) or "cdef" (right), and
        /// "ab" gives "  ab" (left) or "ab  " (right).
        /// </summary>
        private static string FillString(string input, int len, bool left)
        {
            if (input.Length > len)
            {
                if (left)
                    return input.Substring(0, len);
            }

            if (input.Length > len)
                return input.Substring(input.Length - len, len);

            if (!left)
                return input.PadRight(len);
            else
                return input.PadLeft(len);
        }

        public static string PadLeft(string input, int len)
        {
            return Common.FillString(input, len, true);
        }
        public static string PadRight(string input, int len)
        {
            return Common.FillString(input, len, false);
        }


        public static string FormatText(string text)
        {
            // The CodeTable comparison ignores case; any value other than "abc" returns the text
            // unchanged.
            if (PubVars.CodeTable.ToLower() == "abc")
            {
                return FontConvert.UniToAbc(text);
            }
            else
                return text;
        }


        /// <summary>
        /// Codes 1 to 3 have their own messages; every other code, including 0, gets the default
        /// message.
        /// </summary>
        public static string GetErrorDesc(int err)
        {
            switch (err)
            {
                case 1:
                    return "Không tìm thấy dấu nhận dạng!";
                case 2:
                    return "Sai độ phân giải!";
                case 3:
                    return "Lệch quá lớn!";                
                default:
                    return "Không có lỗi!";
                    
            }
        }
        
        /// <summary>
        ///     
        ///		Read a string from a resource database (.XLM format)
        /// Helping system
        /// </summary>
        /// <param name="strDB">What is the database? ( home, pageopt, fieldopt)</param>
        /// <param name="strField">field name in the database</param>
        /// <returns>Text or Tip in string DB</returns>
        private static string GetStringFromXml(string strDB, string strField)
        {
            // Reopens and parses the resource XML on every call. The value comes from the first
            // row of the table named strDB, column strField, and passes through FormatText. A
            // missing file, table or column, or an empty table, shows a message and exits.
            string retValue = "";
            try
            {
                DataSet db = new DataSet();
                db.ReadXml(Path.Combine(PubVars.CurrentDir, PubVars.StringFile));
                retValue = db.Tables[strDB].Rows[0][strField].ToString();
                retValue = FormatText(retValue);
            }
            catch
            {
                MsgBox.Show("Lỗi Hệ Thống!", PubVars.ProNameBrief);
                Application.Exit();
            }
            return retValue;

        }

        public static string GetTextXml(string strDB)
        {
            return GetStringFromXml(strDB, "text");
        }
        public static string GetTipXml(string strDB)
        {
            return GetStringFromXml(strDB, "tip");
        }


        /// <summary>
        /// Orders the page's controls by BuildKey with a selection sort. Each pass moves the
        /// smallest remaining field into a temporary page until the original is empty, then all are
        /// added back in that order. Every control on the page must be an McField, since GetMin and
        /// BuildKey cast to it.
        /// </summary>
        public static void SortOnPage(ref McPage page)
        {
            McPage pg = new McPage();
            while (page.Controls.Count > 0)
            {
                pg.Controls.Add(GetMin(ref page));
            }

            foreach (McControl c in pg.Controls)
            {
                page.Controls.Add(c);
            }
        }

        private static McField GetMin(ref McPage pg)
        {
            // Called only while the page has at least one control. The strict > 0 comparison keeps
            // the earliest control among equal keys, so the sort is stable.
            McField min = (McField)pg.Controls[0];
            string minKey = BuildKey(min);

            for (int i = 1; i < pg.Controls.Count; i++)
            {
                string key = BuildKey(pg.Controls[i]);
                if (minKey.CompareTo(key) > 0)
                {
                    minKey = key;
                    min = (McField)pg.Controls[i];
                }
            }

            pg.Controls.Remove(min);
            return min;
        }

        public static string BuildKey(McControl ct)
        {
            McField fcTmp = (McField)ct;
            string sTmp, key;

            sTmp = fcTmp.Index.ToString();
            // Zero-padding both numbers to 10 digits makes string order match numeric order for
            // non-negative values. For example, Index 3 with FieldNum 12 gives "0000000003" +
            // "0000000012", which sorts before any key starting with Index 10's "0000000010".
            key = sTmp.PadLeft(10, '0') + fcTmp.FieldNum.ToString().PadLeft(10, '0');

            return key;
        }
    }
}
