using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;
using DorbeLia.Utilities;
using ElteLor.Data;
using ElteLor.Utilities.FontConvert;
using ElteLor.Windows.Forms;
using ElteLor.Windows.Localization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The assembly disables parallel test runs: these tests share static state such as WaitForm,
    /// LocalizationManager and Application.OpenForms.
    /// </summary>
    public class LibraryTests
    {
        static DialogResult Click(MsgBox box, string button)
        {
            // Shown first, because PerformClick does nothing on a button that cannot be selected.
            box.Show();
            ((Button)box.Controls[button]).PerformClick();
            return box.DialogResult;
        }

        [Fact]
        public void MsgBoxButtonsAndAnswers()
        {
            var yesNo = new MsgBox("Lưu?", MsgBoxButton.YesNo, MsgBoxIcon.Question);
            // YesNo uses two buttons: btn2 is Yes, btn1 is No, and btn3 is hidden.
            Assert.False(yesNo.Controls["btn3"].Visible);
            Assert.Equal(MsgBox.csYes, yesNo.Controls["btn2"].Text);
            Assert.Equal(DialogResult.No, Click(yesNo, "btn1"));

            var three = new MsgBox("Lưu?", "t", MsgBoxButton.YesNoCancel, MsgBoxIcon.Warning);
            // A fresh box for each answer, since a box keeps the DialogResult it was given.
            Assert.Equal(DialogResult.Yes, Click(three, "btn3"));
            three = new MsgBox("Lưu?", "t", MsgBoxButton.YesNoCancel, MsgBoxIcon.Warning);
            Assert.Equal(DialogResult.Cancel, Click(three, "btn1"));
            // T, the letter of "&Trở lại", answers Cancel.
            three = new MsgBox("Lưu?", "t", MsgBoxButton.YesNoCancel, MsgBoxIcon.Warning);
            // OnKeyDown is protected, so it is reached through reflection.
            typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)
                .Invoke(three, new object[] { new KeyEventArgs(Keys.T) });
            Assert.Equal(DialogResult.Cancel, three.DialogResult);

            var ok = new MsgBox("Xong", MsgBoxIcon.Error);
            Assert.Equal(MsgBox.csOK, ok.Controls["btn1"].Text);
            Assert.NotNull(((PictureBox)ok.Controls["iconBox"]).Image);
        }

        [Fact]
        public void GroupBoxValueChecksTheMatchingButton()
        {
            var group = new MirenoGroupBox();
            var a = new RadioButton { Tag = ".txt" };
            var b = new RadioButton { Tag = ".csv" };
            group.Controls.Add(a);
            group.Controls.Add(b);
            // With no button checked, Value is "".
            Assert.Equal("", group.Value);
            group.Value = ".csv";
            Assert.True(b.Checked);
            Assert.False(a.Checked);
            Assert.Equal(".csv", group.Value);
        }

        static DataTable Results()
        {
            var table = new DataTable("KQ");
            table.Columns.Add("STT").Caption = "Số TT";
            table.Columns.Add("Field0").Caption = "Câu 1";
            table.Rows.Add("1", "A,B");
            table.Rows.Add("2", "say \"C\"");
            return table;
        }

        [Fact]
        public void ExportCsvQuotesCells()
        {
            string file = Path.GetTempFileName();
            new MirenoToExcel().ExportDetails(Results(), MirenoToExcel.ExportFormat.Csv, file);
            // The header row uses the column captions. A cell holding a comma is quoted, and inner
            // quotes are doubled.
            Assert.Equal(new[] { "Số TT,Câu 1", "1,\"A,B\"", "2,\"say \"\"C\"\"\"" }, File.ReadAllLines(file));
        }

        [Fact]
        public void ExportExcelWritesASpreadsheet()
        {
            string file = Path.GetTempFileName();
            new MirenoToExcel().ExportDetails(Results(), MirenoToExcel.ExportFormat.Excel, file);
            var doc = new XmlDocument();
            doc.Load(file);
            var ns = new XmlNamespaceManager(doc.NameTable);
            ns.AddNamespace("ss", "urn:schemas-microsoft-com:office:spreadsheet");
            var rows = doc.SelectNodes("//ss:Worksheet/ss:Table/ss:Row", ns);
            // One header row plus the two data rows.
            Assert.Equal(3, rows.Count);
            Assert.Equal("Câu 1", rows[0].ChildNodes[1].InnerText);
            Assert.Equal("A,B", rows[1].ChildNodes[1].InnerText);
        }

        [Fact]
        public void UniToAbc()
        {
            Assert.Equal("ViÖt Nam", FontConvert.UniToAbc("Việt Nam"));
            // ABC has no toned capitals: they take the small letter's code; Đ keeps its own.
            Assert.Equal("§¹I HäC", FontConvert.UniToAbc("ĐẠI HỌC"));
            // Decomposed input (e + combining marks) reads the same as precomposed.
            Assert.Equal("Ö", FontConvert.UniToAbc("e\u0323\u0302"));
        }

        [Fact]
        public void ScanWholeFeederToJpegs()
        {
            string source = ScannerUtils.AQScannerDefSourceName();
            Assert.Equal(new[] { source }, ScannerUtils.AQScannerEnumSources());
            // Each page comes back as JPEG bytes. At 50, an 827-wide page comes out 50 × 827 / 100
            // = 413 px wide.
            var pages = ScannerUtils.AQScannerScanToJpgs(source, IntPtr.Zero, true, false, true, 1, 50);
            Assert.Equal(3, pages.Count);
            using (var img = new System.Drawing.Bitmap(new MemoryStream(pages[0])))
                Assert.Equal(50 * 827 / 100, img.Width);
            // Without the feeder, one sheet only; an unknown source gives none.
            Assert.Single(ScannerUtils.AQScannerScanToJpgs(source, IntPtr.Zero, false, false));
            Assert.Empty(ScannerUtils.AQScannerScanToJpgs("none", IntPtr.Zero, true, false));
        }

        [Fact]
        public void FindMovesToTheNextMatch()
        {
            var table = new DataTable("T");
            table.Columns.Add("Name");
            foreach (var n in new[] { "An", "Bình", "Lan", "Hà" })
                table.Rows.Add(n);
            var form = new Form();
            var grid = new MirenoDataGrid();
            form.Controls.Add(grid);
            grid.GetDefaultStyle("T");
            grid.DataSource = table;
            form.Show();
            var find = new MirenoFind(grid, table.Rows.Count, 0, "Name");
            // The search is case-insensitive and starts after the current row: from row 0, "an"
            // finds "Lan" at row 2.
            Assert.Equal(2, find.FindNext("an"));
            grid.CurrentCell = new DataGridCell(2, 0);
            // From row 2 it wraps to row 0. No match anywhere gives -1.
            Assert.Equal(0, find.FindNext("AN"));
            Assert.Equal(-1, find.FindNext("Minh"));
            form.Close();
        }

        [Fact]
        public void LastColumnFillsTheGridBesideTheScrollBar()
        {
            var table = new DataTable("T");
            table.Columns.Add("A");
            table.Columns.Add("B");
            for (int i = 0; i < 30; i++)
                table.Rows.Add(i, i);
            var form = new Form { ClientSize = new System.Drawing.Size(400, 300) };
            var grid = new MirenoDataGrid { Size = new System.Drawing.Size(300, 200) };
            form.Controls.Add(grid);
            // Delete on a grid bound to nothing asks nothing and does not throw.
            var delete = Message.Create(IntPtr.Zero, 256, (IntPtr)Keys.Delete, IntPtr.Zero);
            grid.PreProcessMessage(ref delete);
            var style = grid.GetDefaultStyle("T");
            style.GridColumnStyles.Add(new MirenoGridTextBoxColumn { MappingName = "A", Width = 80 });
            style.GridColumnStyles.Add(new MirenoGridTextBoxColumn { MappingName = "B", Width = 50 });
            grid.DataSource = table;
            form.Show();
            style.GridColumnStyles[0].Width = 150;
            // The last column takes what is left after the row header offset, 4 px, the scroll bar
            // and the 150-wide first column. 30 rows in a 200-high grid make the scroll bar show.
            int rest = grid.Width - grid.GetCellBounds(0, 0).X - 4 - SystemInformation.VerticalScrollBarWidth - 150;
            Assert.Equal(rest - 1, style.GridColumnStyles[1].Width);
            // Moving into the last column does not throw.
            grid.CurrentCell = new DataGridCell(0, 1);
            // Delete asks; closing the question without Yes keeps the rows.
            Assert.StartsWith("Xác nhận", Dialogs.Answering(() => grid.PreProcessMessage(ref delete)));
            Assert.Equal(30, table.Rows.Count);
            // Binding a grid that has no table style of its own does not throw.
            var plain = new MirenoDataGrid();
            form.Controls.Add(plain);
            plain.DataSource = table;
            form.Close();
        }

        [Fact]
        public void WaitFormShowsTheNewDescription()
        {
            WaitForm.StartWait(null);
            WaitForm.SetDesc("Đang đọc");
            var window = Application.OpenForms.OfType<StiProgressForm>().Single();
            Assert.Equal("Đang đọc", window.ProgressText);
            // A wait started with null is expected to leave Cancel disabled.
            Assert.False(window.btCancel.Enabled);
            WaitForm.StopWait();
            Assert.Empty(Application.OpenForms.OfType<StiProgressForm>());

            var progress = new StiProgressInformation();
            progress.Start("Bước", 10);
            progress.Update("Bước 3", 3);
            window = Application.OpenForms.OfType<StiProgressForm>().Single();
            Assert.Equal(3, window.progressBar.Value);
            Assert.False(progress.IsBreaked);
            window.btCancel.PerformClick();
            // Cancel only sets IsBreaked; the caller has to stop.
            Assert.True(progress.IsBreaked);
            progress.Close();
        }

        [Fact]
        public void LocalizationFromFile()
        {
            string file = Path.GetTempFileName();
            File.WriteAllText(file, "<localization><section id='Main'><string id='Text'>Cửa sổ</string>" +
                "<object id='ok'><string id='Text'>Đồng ý</string></object></section>" +
                "<section id='CommonStrings'><string id='Hello'>Xin chào {0}</string>" +
                "<string id='RightToLeft'>Yes</string></section></localization>");
            var form = new Form();
            var ok = new Button { Name = "ok", Text = "OK" };
            form.Controls.Add(ok);
            // Made before Load, so the Load below localizes this form.
            var localizer = new ControlLocalizer { Section = "Main", Control = form, NeedMirror = true };
            LocalizationManager.Load(file);
            Assert.Equal("Cửa sổ", form.Text);
            Assert.Equal("Đồng ý", ok.Text);
            Assert.Equal("Xin chào An", LocalizationManager.GetFormattedString("Hello", "Hi {0}", "An"));
            // A missing id returns the given default.
            Assert.Equal("x", LocalizationManager.GetString("Main", "Missing", "x"));
            // A right-to-left language mirrors the button once, however often the form is localized.
            LocalizationManager.Load(file);
            // Mirrored: Left = client width minus the button's width. The second Load must not
            // mirror it back.
            Assert.Equal(form.ClientSize.Width - ok.Width, ok.Left);
            // Back to the built-in language: the saved originals come back.
            LocalizationManager.Load("");
            Assert.Equal("OK", ok.Text);
            Assert.Equal("", form.Text);
            Assert.Equal(0, ok.Left);
            localizer.Dispose();
        }
    }
}
