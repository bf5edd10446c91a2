/*
 * Builds an example window whose grid shows a question table joined to a subject table through a
 * DataSet relation, with answers picked from a radio group. The buttons run demos on the UI
 * thread: a wait window with three timed steps, a progress window over the question rows that
 * stops when Cancel is pressed, loading an English localization file, and a scan that lists
 * sources and shows the first page. A language load raises the manager's Localize event, which
 * reaches cl_Localize through the ControlLocalizer and rewrites the grid headers and the status
 * text. BindGrid must follow InitializeComponent, because it uses the grid and radio group created
 * there.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using DorbeLia.Utilities;
using ElteLor.Windows.Forms;
using ElteLor.Windows.Localization;

namespace ElteLor.Windows.Example
{
    /// <summary>
    /// A grid of questions (text, answer picked from a radio group, subject joined from its parent
    /// table), buttons for the wait and progress windows, the localization file and a scan, the
    /// scanner sources and the first scanned page.
    /// </summary>
    public class MainForm : MirenoForm
    {
        private System.ComponentModel.IContainer components;
        private ControlLocalizer cl;
        private MirenoDataGrid grid;
        private MirenoGroupBox radAnswer;
        private MirenoGridTextBoxColumn colText;
        private MirenoGridRadioListColumn colAnswer;
        private MirenoGridJoinTextBoxColumn colSubject;
        private MirenoButton bnFind;
        private MirenoButton bnWait;
        private MirenoButton bnProgress;
        private MirenoButton bnLanguage;
        private MirenoButton bnScan;
        private MirenoListBox lstSources;
        private MirenoLabel lblDefault;
        private PictureBox picPage;
        private DataTable question;

        public MainForm()
        {
            InitializeComponent();
            // Runs second because it calls grid.GetDefaultStyle and passes radAnswer to a column,
            // and both are null until InitializeComponent has run.
            BindGrid();
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.cl = new ControlLocalizer(this.components);
            this.grid = new MirenoDataGrid();
            this.radAnswer = new MirenoGroupBox();
            this.bnFind = new MirenoButton();
            this.bnWait = new MirenoButton();
            this.bnProgress = new MirenoButton();
            this.bnLanguage = new MirenoButton();
            this.bnScan = new MirenoButton();
            this.lstSources = new MirenoListBox();
            this.lblDefault = new MirenoLabel();
            this.picPage = new PictureBox();
            // 
            // radAnswer: one radio button per choice; its Tag is the value stored in the cell
            // 
            this.radAnswer.Size = new Size(170, 30);
            string[] choices = { "A", "B", "C", "D" };
            for (int i = 0; i < choices.Length; i++)
            {
                RadioButton rb = new RadioButton();
                rb.Text = choices[i];
                rb.Tag = choices[i];
                rb.Location = new Point(6 + i * 40, 8);
                rb.Size = new Size(38, 18);
                this.radAnswer.Controls.Add(rb);
            }
            // 
            // grid
            // 
            this.grid.Location = new Point(8, 28);
            this.grid.Size = new Size(624, 200);
            this.grid.Name = "grid";
            this.grid.SingleRowSelect = false;
            // 
            // buttons
            // 
            MirenoButton[] buttons = { bnFind, bnWait, bnProgress, bnLanguage, bnScan };
            string[] names = { "bnFind", "bnWait", "bnProgress", "bnLanguage", "bnScan" };
            string[] texts = { "&Tìm", "&Chờ", "&Tiến trình", "&English", "&Quét" };
            for (int i = 0; i < buttons.Length; i++)
            {
                buttons[i].Location = new Point(8 + i * 98, 236);
                buttons[i].Size = new Size(90, 24);
                buttons[i].Name = names[i];
                buttons[i].Text = texts[i];
            }
            this.bnFind.Click += new EventHandler(this.bnFind_Click);
            this.bnWait.Click += new EventHandler(this.bnWait_Click);
            this.bnProgress.Click += new EventHandler(this.bnProgress_Click);
            this.bnLanguage.Click += new EventHandler(this.bnLanguage_Click);
            this.bnScan.Click += new EventHandler(this.bnScan_Click);
            // 
            // lstSources, lblDefault, picPage
            // 
            this.lstSources.Location = new Point(8, 270);
            this.lstSources.Size = new Size(200, 80);
            this.lblDefault.Location = new Point(8, 356);
            this.lblDefault.Size = new Size(200, 40);
            this.picPage.Location = new Point(216, 270);
            this.picPage.Size = new Size(416, 220);
            this.picPage.BorderStyle = BorderStyle.FixedSingle;
            this.picPage.SizeMode = PictureBoxSizeMode.Zoom;
            this.picPage.BackColor = Color.DimGray;
            // 
            // cl
            // 
            this.cl.Section = "MainForm";
            this.cl.Control = this;
            this.cl.Localize += new EventHandler(this.cl_Localize);
            // 
            // MainForm
            // 
            this.ClientSize = new Size(640, 520);
            this.Controls.AddRange(new Control[] { this.grid, this.bnFind, this.bnWait, this.bnProgress, this.bnLanguage, this.bnScan, this.lstSources, this.lblDefault, this.picPage });
            this.Name = "MainForm";
            this.Text = "Ví dụ ElteLor.Windows";
            this.lblTitle.Text = "Câu hỏi, tiến trình, ngôn ngữ và máy quét";
            this.StartPosition = FormStartPosition.CenterScreen;
        }

        /// <summary>
        /// Subjects are the parent table of the questions, joined by the relation SubjectQuestion.
        /// </summary>
        private void BindGrid()
        {
            DataSet ds = new DataSet();
            DataTable subject = ds.Tables.Add("Subject");
            subject.Columns.Add("SubjectId", typeof(int));
            subject.Columns.Add("Name", typeof(string));
            subject.Rows.Add(1, "Toán");
            subject.Rows.Add(2, "Vật lý");
            question = ds.Tables.Add("Question");
            question.Columns.Add("Text", typeof(string));
            question.Columns.Add("Answer", typeof(string));
            question.Columns.Add("SubjectId", typeof(int));
            question.Rows.Add("Hai cộng ba", "B", 1);
            question.Rows.Add("Căn bậc hai của chín", "C", 1);
            question.Rows.Add("Đơn vị của lực", "A", 2);
            question.Rows.Add("Tốc độ ánh sáng", "D", 2);
            question.Rows.Add("Ba nhân bốn", "A", 1);
            // colSubject receives this relation's name together with the subject Name column,
            // which ties each question's SubjectId (1 or 2) to a subject row.
            ds.Relations.Add("SubjectQuestion", subject.Columns["SubjectId"], question.Columns["SubjectId"]);

            // The style is requested under "Question", the same name as the table bound as
            // DataSource at the end of this method.
            DataGridTableStyle ts = grid.GetDefaultStyle("Question");
            colText = new MirenoGridTextBoxColumn();
            colText.MappingName = "Text";
            colText.Width = 220;
            // The radio Tags A to D match the stored Answer strings, such as "B" in the first row.
            colAnswer = new MirenoGridRadioListColumn(ts, radAnswer);
            colAnswer.MappingName = "Answer";
            colSubject = new MirenoGridJoinTextBoxColumn("SubjectQuestion", subject.Columns["Name"]);
            colSubject.MappingName = "SubjectId";
            colSubject.Width = 120;
            ts.GridColumnStyles.AddRange(new DataGridColumnStyle[] { colText, colAnswer, colSubject });
            grid.DataSource = question;
        }

        /// <summary>
        /// Runs after the form is localized, from the file or the built-in texts.
        /// </summary>
        private void cl_Localize(object sender, EventArgs e)
        {
            colText.HeaderText = cl.GetString("colText", "Câu hỏi");
            colAnswer.HeaderText = cl.GetString("colAnswer", "Đáp án");
            colSubject.HeaderText = cl.GetString("colSubject", "Môn");
            // Forces a repaint so that headers already drawn with the old texts are redrawn.
            grid.Invalidate();
            statusBarPanel1.Text = cl.GetString("Ready", "Sẵn sàng");
        }

        private void bnFind_Click(object sender, EventArgs e)
        {
            grid.Find();
        }

        private void bnWait_Click(object sender, EventArgs e)
        {
            // The loop sleeps on the UI thread, so the form stays busy for about three seconds
            // before StopWait.
            WaitForm.StartWait(this);
            for (int i = 1; i <= 3; i++)
            {
                WaitForm.SetDesc(LocalizationManager.GetFormattedString("Preparing", "Chuẩn bị bước {0}", i));
                Thread.Sleep(1000);
            }
            WaitForm.StopWait();
        }

        /// <summary>
        /// Steps through the questions; Cancel stops the loop at the next step.
        /// </summary>
        private void bnProgress_Click(object sender, EventArgs e)
        {
            StiProgressInformation progress = new StiProgressInformation(this);
            progress.Start(LocalizationManager.GetString("CommonStrings", "CheckTitle", "Kiểm tra đáp án"), question.Rows.Count);
            int i = 0;
            // IsBreaked is checked before each step, so i ends as the number of updates made,
            // which is 5 for the five rows when nothing cancels.
            while (i < question.Rows.Count && !progress.IsBreaked)
            {
                i++;
                // i is raised before Update, so with five rows the steps read 1 / 5 through 5 / 5.
                progress.Update(LocalizationManager.GetFormattedString("Checking", "Kiểm tra câu {0} / {1}", i, question.Rows.Count), i);
                Thread.Sleep(1000);
            }
            progress.Close();
            statusBarPanel2.Text = LocalizationManager.GetFormattedString("Checked", "Đã kiểm tra {0} câu", i);
        }

        private void bnLanguage_Click(object sender, EventArgs e)
        {
            // A failed read or parse of the file propagates from Load, and the current language
            // stays. On success, the Localize event brings the new texts to cl_Localize.
            LocalizationManager.Load(Path.Combine(Application.StartupPath, "English.xml"));
        }

        private void bnScan_Click(object sender, EventArgs e)
        {
            lstSources.Items.Clear();
            foreach (string source in ScannerUtils.AQScannerEnumSources())
                lstSources.Items.Add(source);
            string def = ScannerUtils.AQScannerDefSourceName();
            lblDefault.Text = LocalizationManager.GetFormattedString("Default", "Nguồn mặc định: {0}", def);
            // true as pIsADF keeps acquiring until the source reports done, and false turns off
            // duplex. The remaining arguments use the defaults: hidden driver UI, RGB, 100 dpi.
            List<byte[]> pages = ScannerUtils.AQScannerScanToJpgs(def, Handle, true, false);
            // The list is empty when the source did not open or the first acquire returned
            // nothing, and the previous picture then stays.
            if (pages.Count == 0) return;
            // The bytes are JPEG data written by ScannerUtils, and only the first page is decoded.
            Image page = new Bitmap(new MemoryStream(pages[0]));
            picPage.Image = page;
            statusBarPanel2.Text = LocalizationManager.GetFormattedString("Scanned", "Đã quét {0} trang, trang đầu {1} x {2}", pages.Count, page.Width, page.Height);
        }
    }
}
