/*
 * Runs the sheet recogniser end to end on bitmaps drawn by the helpers here. Fields and templates
 * are built in internal units from point coordinates, and matching sheets get black squares inside
 * chosen cells. A test either reads one page through PageParams and PrepareExec, or scans a whole
 * folder through Progress on a worker thread. Each test creates its own temp folder in the
 * constructor and deletes it in Dispose, and resets the static PubVars.ErrCode, which the
 * recogniser sets. Calls that raise dialogs are wrapped in Dialogs.Answering, whose returned
 * string is searched for message text, and private handlers and fields of the forms are reached by
 * reflection.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using ElteLor.Data;
using ElteLor.Windows.Forms;
using McScanner;
using McScanner.Define.Objects;
using McScanner.Tools;
using McScanner.Tools.GraphicTools;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Recognition, results and one-sheet analysis.
    /// Sheets are drawn here as the recogniser reads them: a pixel
    /// is a point (a page is as large as its image); a field's rectangle is cut evenly into cells,
    /// Ver: Number rows (questions) by Options columns, Hor: Options rows by Number columns. The
    /// template image is white, so every field keeps StdDark 1 and a black square in a cell reads
    /// as marked. The top-left mark is a black square whose corner is LeftMark.
    /// </summary>
    public class RecognitionTests : IDisposable
    {
        /// <summary>
        /// Side of one cell in points, which are pixels here: Abcd's 4 by 4 field is 80 by 80,
        /// spanning 200..280 on both axes of the 400 by 400 sheet.
        /// </summary>
        const int Cell = 20;
        static readonly Point At = new Point(200, 200);
        /// <summary>
        /// xUnit builds a new instance for each test, so every test gets its own uniquely named
        /// folder.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "recog" + Guid.NewGuid().ToString("N"));

        public RecognitionTests()
        {
            Directory.CreateDirectory(dir);
            // ErrCode is static, so a MarkNotFound left by an earlier test would otherwise leak
            // into the ErrCode asserts.
            PubVars.ErrCode = ErrorCode.None;
        }

        public void Dispose()
        {
            // Recursive delete, which also removes the sheets, template and output subfolders.
            Directory.Delete(dir, true);
        }

        static McField Field(Point at, int number, int options, TypeAnswer type, FieldDirection direction, int num)
        {
            McField f = new McField();
            f.Number = number;
            f.Options = options;
            f.Type = type;
            f.Direction = direction;
            f.FieldNum = num;
            bool hor = direction == FieldDirection.Hor;
            // A Hor field is number columns wide and options rows high, and a Ver field the
            // reverse; for example Number2 Hor with number 2 and options 10 gives 40 by 200
            // points.
            f.Bounds = new VectorRect(In(at.X), In(at.Y), In((hor ? number : options) * Cell), In((hor ? options : number) * Cell));
            return f;
        }

        static float In(float points)
        {
            return Unit.Convert(points, Unit.Point, Unit.InternalUnit);
        }

        /// <summary>A Ver Char field of 4 questions and 4 options, one blank after it.</summary>
        static McField Abcd()
        {
            McField f = Field(At, 4, 4, TypeAnswer.Alpha, FieldDirection.Ver, 0);
            // This blank is why expected lines end in a space, as in "A-*B ".
            f.BlankNumber = 1;
            return f;
        }

        static McTemplate Template(string image, params McField[] fields)
        {
            McTemplate t = new McTemplate();
            // Tests that scan in memory pass null and get a page with no image; SavedTemplate
            // passes the white bitmap it wrote.
            McPage page = image == null ? new McPage() : new McPage(image);
            foreach (McField f in fields)
                page.Controls.Add(f);
            t.Pages.Add(page);
            return t;
        }

        /// <summary>The inner square of cell (row, col) of a field at the given corner.</summary>
        static Rectangle Mark(Point field, int row, int col)
        {
            // Insets the square 3 points on every side to 14 by 14; for example cell (row 1, col
            // 2) at At is (243, 223, 14, 14).
            return new Rectangle(field.X + col * Cell + 3, field.Y + row * Cell + 3, Cell - 6, Cell - 6);
        }

        /// <summary>Cells (question, option) of Abcd().</summary>
        static Rectangle[] Answers(params int[] qo)
        {
            // Values are taken in pairs, so Answers(0, 0, 2, 2) marks option 0 of question 0 and
            // option 2 of question 2.
            List<Rectangle> r = new List<Rectangle>();
            for (int i = 0; i < qo.Length; i += 2)
                r.Add(Mark(At, qo[i], qo[i + 1]));
            return r.ToArray();
        }

        /// <summary>A white 400x400 sheet at 200 dpi, everything moved by shift.</summary>
        string Sheet(string name, Size shift, bool leftMark, params Rectangle[] filled)
        {
            string file = Path.Combine(dir, name);
            // The name may contain a subfolder such as "sheets", which is created here.
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            using (Bitmap b = new Bitmap(400, 400))
            {
                b.SetResolution(200, 200);
                using (Graphics g = Graphics.FromImage(b))
                {
                    g.Clear(Color.White);
                    if (leftMark)
                        g.FillRectangle(Brushes.Black, 30 + shift.Width, 30 + shift.Height, 16, 16);
                    foreach (Rectangle r in filled)
                        g.FillRectangle(Brushes.Black, r.X + shift.Width, r.Y + shift.Height, r.Width, r.Height);
                }
                b.Save(file, ImageFormat.Bmp);
            }
            return file;
        }

        static string Scan(McTemplate t, int page, string sheet, out PrepareExec exec)
        {
            // The row comes from the template's result table, so it has one column per field for
            // ScanResult to fill through ref.
            DataRow row = new ScannerUtils(t).CreateTableResult().NewRow();
            using (Bitmap b = new Bitmap(sheet))
                exec = new PrepareExec(b, new PageParams(t, page));
            return exec.ScanResult(ref row);
        }

        /// <summary>A template saved beside its white page image, one page per array of fields.</summary>
        string SavedTemplate(params McField[][] pages)
        {
            string file = Path.Combine(dir, "tpl", "t.xml");
            // Every page shares this one white image, which keeps each field's StdDark at 1.
            string image = Sheet(Path.Combine("tpl", "t.bmp"), Size.Empty, false);
            McTemplate t = Template(image, pages[0]);
            for (int i = 1; i < pages.Length; i++)
                t.Pages.Add(Template(image, pages[i]).Pages[0]);
            new XmlSerializationManager().Serialize(t, file);
            return file;
        }

        /// <summary>
        /// Recognises the folder as Progress does once its project dialog is answered: on a
        /// thread of its own, here with cross-thread calls to the controls refused; returns the
        /// result file.
        /// </summary>
        static string ScanFolder(string tpl, string sheets, string output, string saveExt)
        {
            Directory.CreateDirectory(output);
            Progress p = new Progress();
            // Showing Progress opens the Project dialog; the callback fills in the folders,
            // template and save format and then runs btnOK_Click as if OK were pressed.
            Dialogs.Answering(() => p.Show(), f =>
            {
                Project project = (Project)f;
                project.txtSDir.Text = sheets;
                project.txtFStandard.Text = tpl;
                project.txtSaveDir.Text = output;
                project.SaveFormat.Value = saveExt;
                Call(project, "btnOK_Click", null, EventArgs.Empty);
            });
            Exception error = null;
            // Exceptions are caught on the worker, since an unhandled one there would end the test
            // process; it is asserted on the UI thread below.
            Thread scan = new Thread(() => { try { Call(p, "DoScanAll", sheets); } catch (Exception e) { error = e; } });
            // Any control access from the worker thread now throws, so a cross-thread call fails
            // the test through error.
            Control.CheckForIllegalCrossThreadCalls = true;
            scan.Start();
            // Messages are pumped while waiting, so marshalled calls from the worker can run on
            // this thread; Join(10) returns false while the scan is still running.
            while (!scan.Join(10))
                Application.DoEvents();
            Control.CheckForIllegalCrossThreadCalls = false;
            p.Close();
            Assert.Null(error);
            return p.resultFile;
        }

        /// <summary>Whether every column of the grid is as wide as the text of each of its cells.</summary>
        static bool Fits(DataGridView grid)
        {
            // Uses the grid's default cell font, or the grid font when that is null, for every
            // cell of every row.
            return grid.Rows.Cast<DataGridViewRow>().SelectMany(r => r.Cells.Cast<DataGridViewCell>()).All(c =>
                TextRenderer.MeasureText(c.FormattedValue.ToString(), grid.DefaultCellStyle.Font ?? grid.Font).Width <= c.OwningColumn.Width);
        }

        static object Call(object target, string method, params object[] args)
        {
            // Only non-public instance members are looked up, so private handlers and fields can
            // be invoked or read.
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, args);
        }

        static object Get(object target, string field)
        {
            return target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        // --- PageParams and PrepareExec ---

        [Fact]
        public void ReadsAnswersBlankAndMultiMarks()
        {
            // Q0 marks A, Q1 is empty (blank "-"), Q2 has C and D (multi "*"), and Q3 marks B,
            // giving "A-*B " with the trailing blank.
            McTemplate t = Template(null, Abcd());
            string sheet = Sheet("s.bmp", Size.Empty, false, Answers(0, 0, 2, 2, 2, 3, 3, 1));
            PrepareExec exec;
            Assert.Equal("A-*B ", Scan(t, 0, sheet, out exec));
        }

        [Fact]
        public void Number2AndYesNoWidthsAndColumnsOfALaterPage()
        {
            McTemplate t = Template(null, Abcd());
            Point yesNoAt = new Point(300, 40);
            McPage second = new McPage();
            // Only page 1 is scanned, so page 0's Abcd adds nothing to the line; this field's
            // marked cell is row 3 of column 0.
            second.Controls.Add(Field(new Point(40, 40), 2, 10, TypeAnswer.Number2, FieldDirection.Hor, 0));
            second.Controls.Add(Field(yesNoAt, 2, 3, TypeAnswer.YesNo, FieldDirection.Ver, 1));
            t.Pages.Add(second);
            // The YesNo marks are options 0 and 2 of its first question.
            string sheet = Sheet("s.bmp", Size.Empty, false, Mark(new Point(40, 40), 3, 0), Mark(yesNoAt, 0, 0), Mark(yesNoAt, 0, 2));

            DataRow row = new ScannerUtils(t).CreateTableResult().NewRow();
            PageParams pa = new PageParams(t, 1);
            string line;
            using (Bitmap b = new Bitmap(sheet))
                line = new PrepareExec(b, pa).ScanResult(ref row);

            // YesNo writes one 0 or 1 per option: "101" for the first question and "000" for the
            // second, after the four characters of the Number2 field.
            Assert.Equal("03- 101000", line);
            Assert.Equal(line.Length, pa.TotalFieldLength());
            // Column names run across the template's fields, so page 1's two fields fill Field1
            // and Field2.
            Assert.Equal("03- ", row["Field1"]);
            Assert.Equal("101000", row["Field2"]);
        }

        [Fact]
        public void LeftMarkShiftMovesTheFields()
        {
            McTemplate t = Template(null, Abcd());
            // MarkType 1 makes the recogniser look for the mark at LeftMark.
            t.Pages[0].MarkType = 1;
            t.Pages[0].LeftMark = new Point(30, 30);
            // Mark and answers are drawn 12 right and 9 down, so Dx and Dy must come out as (12,
            // 9).
            string sheet = Sheet("s.bmp", new Size(12, 9), true, Answers(0, 0, 1, 1, 2, 2, 3, 3));
            PrepareExec exec = null;
            string line = null;
            Dialogs.Answering(() => line = Scan(t, 0, sheet, out exec));
            Assert.Equal(new Point(12, 9), new Point(exec.Dx, exec.Dy));
            Assert.Equal("ABCD ", line);
            Assert.Equal(ErrorCode.None, PubVars.ErrCode);

            // Without a mark, auto shift follows a field moved half a cell right or down, from the
            // dots printed in its cells (their darkness is the field's StdDark).
            Rectangle[] dots = Enumerable.Range(0, 16).Select(i => new Rectangle(At.X + i % 4 * Cell + 8, At.Y + i / 4 * Cell + 8, 4, 4)).ToArray();
            McField f = Abcd();
            using (Bitmap b = new Bitmap(Sheet("t.bmp", Size.Empty, false, dots)))
                f.StdDark = Helper.CountDark(b, f, 0)[0][0];
            // A 10-point move is half of a 20-point cell.
            foreach (Size moved in new[] { new Size(10, 0), new Size(0, 10) })
                Assert.Equal("ABCD ", Scan(Template(null, f), 0, Sheet("m.bmp", moved, false, dots.Concat(Answers(0, 0, 1, 1, 2, 2, 3, 3)).ToArray()), out exec));
        }

        [Fact]
        public void MissingMarkIsFlaggedAndTheSheetStillRead()
        {
            McTemplate t = Template(null, Abcd());
            t.Pages[0].MarkType = 1;
            t.Pages[0].LeftMark = new Point(30, 30);
            // No mark is drawn, although the page asks for one.
            string sheet = Sheet("s.bmp", Size.Empty, false, Answers(0, 3, 1, 2, 2, 1, 3, 0));
            PrepareExec exec = null;
            string line = null;
            Dialogs.Answering(() => line = Scan(t, 0, sheet, out exec));
            Assert.Equal(ErrorCode.MarkNotFound, PubVars.ErrCode);
            // With no mark found, no shift is applied and the answers are still read in place.
            Assert.Equal(0, exec.Dx);
            Assert.Equal("DCBA ", line);
        }

        // --- Progress, OpenFile, MirenoToExcel ---

        [Fact]
        public void ScanOfAFolderWritesResultsThatOpenFileReadsBack()
        {
            Point number2At = new Point(40, 40);
            // Number2 has FieldNum 1 on the same page, so its text lands in Field1.
            string tpl = SavedTemplate(new[] { Abcd(), Field(number2At, 2, 10, TypeAnswer.Number2, FieldDirection.Hor, 1) });
            string sheets = Path.Combine(dir, "sheets");
            Sheet(Path.Combine("sheets", "s1.bmp"), Size.Empty, false, Answers(0, 0, 2, 2, 2, 3, 3, 1).Concat(new[] { Mark(number2At, 3, 0) }).ToArray());
            Sheet(Path.Combine("sheets", "s2.bmp"), Size.Empty, false, Answers(0, 3, 1, 2, 2, 1, 3, 0));
            string result = ScanFolder(tpl, sheets, Path.Combine(dir, "out"), ".csv");

            string[] lines = File.ReadAllLines(result);
            Assert.Equal(2, lines.Length);
            // The answers begin at character 42 of each line, with Field0 followed directly by
            // Field1.
            Assert.StartsWith("A-*B 03- //", lines[0].Substring(42));
            // The .csv export sits beside the result file under the same name, with the result's
            // four-character extension replaced.
            Assert.Contains("A-*B", File.ReadAllText(result.Substring(0, result.Length - 4) + ".csv"));

            DataTable table = null;
            // An empty string means Open raised no message.
            Assert.Equal("", Dialogs.Answering(() => table = OpenFile.Open(result)));
            Assert.Equal(new[] { "A-*B ", "DCBA " }, table.Rows.Cast<DataRow>().Select(r => (string)r["Field0"]));
            Assert.Equal("03- ", table.Rows[0]["Field1"]);
            // STT numbers the rows with six digits, so the second sheet is "000002".
            Assert.Equal("000002", table.Rows[1]["STT"]);
        }

        [Fact]
        public void ProjectAnswersYesOnlyWhenItsFieldsCanBeUsed()
        {
            Project project = new Project();
            project.Show();
            project.txtSDir.Text = project.txtSaveDir.Text = dir;
            project.txtFStandard.Text = Path.Combine(dir, "none.xml");
            // The template path does not exist, so OK is refused with a message.
            Assert.Contains("File định nghĩa", Dialogs.Answering(() => Call(project, "btnOK_Click", null, EventArgs.Empty)));
            project.txtFStandard.Text = SavedTemplate(new[] { Abcd() });
            // An empty Multi is refused, and the dialog does not close with Yes.
            project.txtMulti.Text = "";
            Assert.Contains("1 ký tự", Dialogs.Answering(() => Call(project, "btnOK_Click", null, EventArgs.Empty)));
            Assert.NotEqual(DialogResult.Yes, project.DialogResult);

            project.txtMulti.Text = "#";
            Call(project, "btnOK_Click", null, EventArgs.Empty);
            Assert.Equal(DialogResult.Yes, project.DialogResult);
            // SaveFormat is left at ".txt" when OK is accepted.
            Assert.Equal(".txt", project.SaveFormat.Value);
            project.Close();
        }

        [Fact]
        public void OpenFileRefusesAMissingLogOrTemplate()
        {
            string result = Path.Combine(dir, "r.txt");
            File.WriteAllText(result, "");
            DataTable table = new DataTable();
            // With no ".log" beside the result, Open warns and leaves table null.
            Assert.Contains("log file", Dialogs.Answering(() => table = OpenFile.Open(result)));
            Assert.Null(table);

            // The log names a template file that does not exist, which is the second refusal.
            File.WriteAllText(result + ".log", "<logs><add key=\"Template\" value=\"" + Path.Combine(dir, "none.xml") +
                "\"/><add key=\"directory\" value=\"" + dir + "\"/></logs>");
            table = new DataTable();
            Assert.Contains("file mẫu", Dialogs.Answering(() => table = OpenFile.Open(result)));
            Assert.Null(table);
        }

        [Fact]
        public void ExcelExportOfAResultTable()
        {
            DataTable table = new ScannerUtils(Template(null, Abcd())).CreateTableResult();
            DataRow row = table.NewRow();
            row["Field0"] = "A-*B";
            table.Rows.Add(row);
            string file = Path.Combine(dir, "r.xls");
            // The export writes SpreadsheetML, so the header and cell texts appear as element
            // text.
            new MirenoToExcel().ExportDetails(table, MirenoToExcel.ExportFormat.Excel, file);
            string xml = File.ReadAllText(file);
            Assert.Contains("urn:schemas-microsoft-com:office:spreadsheet", xml);
            Assert.Contains(">Field1<", xml);
            Assert.Contains(">A-*B<", xml);
        }

        // --- A result row's sheet in ViewForm ---

        [Fact]
        public void ARowOfReopenedResultsShowsItsSheetImagesAndAnswers()
        {
            // A two-page template, so sheet files pair up as a1/a2 and b1/b2.
            string tpl = SavedTemplate(new[] { Abcd() }, new[] { Abcd() });
            string sheets = Path.Combine(dir, "sheets");
            // c1, a sheet's first page without its second, is left out.
            foreach (string name in new[] { "a1", "a2", "b1", "c1" })
                Sheet(Path.Combine("sheets", name + ".bmp"), Size.Empty, false, Answers(0, 0));
            string b2 = Sheet(Path.Combine("sheets", "b2.bmp"), Size.Empty, false, Answers(0, 3, 1, 2, 2, 1, 3, 0));
            // Passing the result file reopens the finished results instead of scanning.
            Progress p = new Progress(ScanFolder(tpl, sheets, Path.Combine(dir, "out"), ".txt"));
            p.Show();
            DataGridView grid = (DataGridView)Get(p, "dataGrid1");
            // Scaled to the font, the buttons stay inside their box and the box inside the form,
            // and the answer columns fit their text.
            Assert.True(((Control)Get(p, "bnExit")).Right <= ((Control)Get(p, "groupBox1")).ClientSize.Width);
            Assert.True(((Control)Get(p, "groupBox1")).Right <= p.ClientSize.Width);
            Assert.True(Fits(grid));
            // Column 5 of row 1 is the b sheet's row, and the mouse-down selects it for the menu.
            Rectangle cell = grid.GetCellDisplayRectangle(5, 1, false);
            Call(p, "dataGrid1_MouseDown", grid, new MouseEventArgs(MouseButtons.Left, 1, cell.X + 2, cell.Y + 2, 0));
            List<Form> shown = new List<Form>();
            // The ViewForm is collected and closed as soon as it is shown.
            Dialogs.Answering(() => Call(p, "mnuEditFld_Click", null, EventArgs.Empty), f => { shown.Add(f); f.Close(); });
            p.Close();

            McTemplate doc = ((ViewForm)shown.Single()).Designer.Document;
            // Page 2 shows the b2 image and its answers as read.
            Assert.Equal(b2, doc.Pages[1].ImageFile);
            Assert.Equal("DCBA ", ((McField)doc.Pages[1].Controls[0]).Value);
        }

        [Fact]
        public void EachPageOffsetIsReadAtSixteenCharacters()
        {
            // Each page takes 16 characters, and its first two four-wide numbers are its offset: "
            // 12   9" gives (12, 9) and "   3  -4" gives (3, -4).
            Point[] pt = (Point[])Call(new Progress(), "GetDiff", "  12   9   0   0   3  -4   0   0", 2);
            Assert.Equal(new[] { new Point(12, 9), new Point(3, -4) }, pt);
        }

        // --- DoScanFile ---

        [Fact]
        public void DoScanFileListsOneRowPerFieldAndItsMatrix()
        {
            string tpl = SavedTemplate(new[] { Abcd() }, new[] { Abcd() });
            string first = Sheet(Path.Combine("one", "a.bmp"), Size.Empty, false, Answers(0, 0, 2, 2, 2, 3, 3, 1));
            // The first answer of b.bmp fills its whole cell, so that its darkness takes three digits.
            string second = Sheet(Path.Combine("one", "b.bmp"), Size.Empty, false,
                Answers(1, 2, 2, 1, 3, 0).Concat(new[] { new Rectangle(At.X + 3 * Cell, At.Y, Cell, Cell) }).ToArray());
            FieldInfo debug = typeof(Progress).Assembly.GetType("McScanner.Program").GetField("Debug");
            // Program is not public, so its static Debug field is set through reflection and
            // cleared again below.
            debug.SetValue(null, "1");
            DoScanFile form = new DoScanFile();
            form.Show();
            // Only the second page is chosen, and the first page of the sheet is picked up from
            // the same folder.
            form.txtSDir.Text = second;
            form.txtFStandard.Text = tpl;
            Dialogs.Answering(() => Call(form, "button1_Click", null, EventArgs.Empty));
            DataTable rows = (DataTable)Get(form, "grdSource");
            Assert.Equal(new[] { "A-*B ", "DCBA " }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Val"]));
            Assert.Equal(new[] { first, second }, form.Designer.Document.Pages.Cast<McPage>().Select(pg => pg.ImageFile));

            DataGridView grid = (DataGridView)Get(form, "grdResult");
            // Row 1 is the field of page 2.
            grid.CurrentCell = grid[1, 1];
            List<object[]> shown = new List<object[]>();
            Dialogs.Answering(() => Call(form, "grdResult_CellDoubleClick", null, null), f =>
            {
                // Read while it is shown: the matrix form is disposed once closed.
                DataGridView cells = (DataGridView)Get(f, "grdMatrix");
                shown.Add(new object[] { ((ViewMatrix)f).cboField.SelectedIndex, cells.RowCount, cells.ColumnCount, Fits(cells) });
                f.Close();
            });
            debug.SetValue(null, "");
            // The field of page 2, its matrix fitted to its text.
            Assert.Equal(new object[] { 1, 4, 5, true }, shown.Single());

            // The first page of a sheet whose second page is missing is refused.
            form.txtSDir.Text = Sheet(Path.Combine("one", "c.bmp"), Size.Empty, false);
            Assert.Contains("Không đủ file ảnh", Dialogs.Answering(() => Call(form, "button1_Click", null, EventArgs.Empty)));

            // Overwriting the template with non-XML text makes the next run report the bad
            // template.
            File.WriteAllText(tpl, "not a template");
            Assert.Contains("Mẫu có lỗi", Dialogs.Answering(() => Call(form, "button1_Click", null, EventArgs.Empty)));
            form.Close();
        }

        // --- Settings ---

        [Fact]
        public void ShippedSettingsHoldEveryKeyTheCodeReads()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "McScanner.exe.xml");
            DataSet ds = new DataSet();
            ds.ReadXml(file);
            // Key names are read from the first table of the settings XML.
            string[] keys = ds.Tables[0].Rows.Cast<DataRow>().Select(r => r["key"].ToString()).ToArray();
            string[] read = { "MarkArea", "MarkSize", "MarkSizeMax", "MinDark", "DarkLimited", "Blank", "Multi",
                "StartIndent", "CodeTable", "DhAllow", "DvAllow", "MaxDiff", "Npt", "Mpt", "AutoShift", "StringFile",
                "Template", "ValuePositive", "PercentOfPositive", "DiffPower", "CellPercent", "MarkPercent" };
            // Every key the code reads must be present; extra keys are allowed.
            Assert.Empty(read.Except(keys));
            Assert.Equal("Uni", Common.ReadSetting("CodeTable", file));
            Assert.Equal("0.8", Common.ReadSetting("MarkPercent", file));
        }
    }
}
