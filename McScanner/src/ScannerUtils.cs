/*
 * Builds result-table and grid columns from a template's fields. There are five fixed columns,
 * Err, STT, Pages, SourceFile and Diff, followed by one column per field, named Field0, Field1 and
 * so on in page order, then control order. Grid columns bind to table columns through these
 * matching names. GetStartFieldIdx gives the running offset at which a page's fields begin in that
 * numbering. Every control on a page is cast to McField, so any other control type makes these
 * methods throw.
 */
using System.Data;
using System.Windows.Forms;
using McScanner.Tools;
using System.IO;
using McScanner.Define.Objects;
using ElteLor.Windows.Forms;

namespace McScanner
{
    public enum ErrorCode
    {
        None = 0,
        MarkNotFound,
        InvalidResolution,
        ExtraDiff,
        SizeError
    }
    public class ScannerUtils
    {
        /// <summary>
        /// Template whose pages and fields define every column; set once by the constructor and
        /// read by all methods.
        /// </summary>
        McTemplate template;
        public ScannerUtils(McTemplate template) 
        {
            this.template = template;
        }
        public DataTable CreateTableResult()
        {
            DataTable dtb = new DataTable();
            McPage page;
            dtb.Columns.Add("Err", typeof(string));
            dtb.Columns.Add("STT", typeof(string));
            dtb.Columns.Add("Pages", typeof(string));
            dtb.Columns.Add("SourceFile", typeof(string));
            dtb.Columns.Add("Diff", typeof(string));

            int idx = 0;
            for (int i = 0; i < template.Pages.Count; i++)
            {
                page = template.Pages[i];
                for (int j = 0; j < page.Controls.Count; j++)
                {
                    // The column is added under its generated name and then looked up by that same
                    // name for the caption; the post-increment runs after the lookup, so both use
                    // one index.
                    dtb.Columns.Add("Field" + idx.ToString(), typeof(string));
                    dtb.Columns["Field" + (idx++).ToString()].Caption = ((McField)page.Controls[j]).Text;
                }
            }
            return dtb;
        }
        /// <summary>
        /// Sums the control counts of the pages before the given one. Example: pages holding 3 and
        /// 5 fields give 0 for page 0, 3 for page 1 and 8 for page 2.
        /// </summary>
        public int GetStartFieldIdx(int page)
        {
            int idx = 0;
            for (int i = 0; i < page; i++)
            {
                idx += template.Pages[i].Controls.Count;
            }
            return idx;
        }
        public float GetResolution()
        {
            // Takes the vertical DPI of the first page's bitmap, so the template needs at least
            // one page.
            return (template.Pages[0].GetBitmap()).VerticalResolution;
        }
        public void CreateGridColumns(DataGridView grid)
        {
            // An empty path selects the branch that uses this instance's template.
            CreateGridColumns(grid, "");
        }
        /// <summary>
        /// Tao cot cho DataGridView
        /// </summary>
        /// <param name="grid">Control dung de tao cot</param>
        /// <param name="resultFile">Tap file log</param>
        public void CreateGridColumns(DataGridView grid, string resultFile)
        {
            string templateFile;
            // With a result file, the template path is read from the template setting of the
            // companion .log file. That template is deserialized, and its columns are built by a
            // recursive call with an empty path, so this instance's template is not used. Each
            // failure shows a message and leaves the grid unchanged.
            if (resultFile != "")
            {
                if (!File.Exists(resultFile + ".log"))
                {
                    MsgBox.Show("Không thấy file log!", PubVars.ProNameBrief);
                    return;
                }
                templateFile = Common.ReadSetting("template",resultFile + ".log");
                if (templateFile == "" || !File.Exists(templateFile))
                {
                    MsgBox.Show("File log bị lỗi!", PubVars.ProNameBrief);
                    return;
                }

                if (!File.Exists(templateFile))
                {
                    MsgBox.Show("Không tìm thấy file mẫu:\n" + templateFile, PubVars.ProNameBrief);
                    return;
                }
                ScannerUtils scannerUtils = new ScannerUtils((McTemplate)(new XmlSerializationManager()).DeSerialize(templateFile));
                scannerUtils.CreateGridColumns(grid, "");
                return;
            }
            // DataPropertyName ties each column to the CreateTableResult column of the same name,
            // so column order here need not match the table; Pages and Diff are bound but hidden.
            DataGridViewColumn column = new DataGridViewTextBoxColumn();
            column.HeaderText = "Lỗi";
            column.DataPropertyName = "Err";
            grid.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "STT";
            column.DataPropertyName = "STT";
            grid.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "Tên File";
            column.DataPropertyName = "SourceFile";
            grid.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "";
            column.DataPropertyName = "Pages";
            column.Visible = false;
            grid.Columns.Add(column);

            column = new DataGridViewTextBoxColumn();
            column.HeaderText = "";
            column.DataPropertyName = "Diff";
            column.Visible = false;
            grid.Columns.Add(column);
            int idx = 0;
            McPage page;
            McField field;
            for (int i = 0; i < template.Pages.Count; i++)
            {
                page = template.Pages[i];
                // The page goes through Common.SortOnPage before its fields are numbered, so
                // FieldN follows the order that call leaves.
                Common.SortOnPage(ref page);
                for (int j = 0; j < page.Controls.Count; j++)
                {
                    field = (McField)page.Controls[j];
                    column = new DataGridViewTextBoxColumn();
                    column.HeaderText = field.Text;
                    column.DataPropertyName = "Field" + idx.ToString();
                    grid.Columns.Add(column);
                    idx++;
                }
            }
        }
    }
}
