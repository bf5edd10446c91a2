/*
 * A modal dialog that collects the settings for a recognition run: the sheet image folder, the
 * template file, the blank and multi-mark characters, the result folder and the save format. The
 * browse buttons fill the text boxes. OK checks each entry in turn and sets DialogResult to Yes
 * only when every check passes. Callers read the public fields after the dialog closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using ElteLor.Windows.Forms;

namespace McScanner
{
    /// <summary>
    /// The recognition project: folder of sheet images, template, blank and multi-mark characters,
    /// output folder and save format. Closes with Yes only when all of them can be used.
    /// </summary>
    public class Project : MirenoForm
    {
        public MirenoTextBox txtSDir;
        public MirenoTextBox txtFStandard;
        public MirenoTextBox txtBlank;
        public MirenoTextBox txtMulti;
        public MirenoTextBox txtSaveDir;
        public MirenoGroupBox SaveFormat;
        private MirenoButton btnSBrowse;
        private MirenoButton btnStdBrowse;
        private MirenoButton btnSaveBrowse;
        private MirenoButton btnOK;
        private MirenoButton btnExit;

        public Project()
        {
            // The text boxes exist only after InitializeComponent, so the PubVars defaults are
            // filled in afterwards.
            InitializeComponent();
            txtBlank.Text = PubVars.Blank.ToString();
            txtMulti.Text = PubVars.Multi.ToString();
        }

        /// <summary>
        /// Builds each row through AddRow at 30-pixel steps from y 40. The loop steps i by two over
        /// text/extension pairs, so the radios sit at x 16, 156 and 296 and each carries its
        /// extension in Tag.
        /// </summary>
        private void InitializeComponent()
        {
            this.txtSDir = new MirenoTextBox();
            this.txtFStandard = new MirenoTextBox();
            this.txtBlank = new MirenoTextBox();
            this.txtMulti = new MirenoTextBox();
            this.txtSaveDir = new MirenoTextBox();
            this.SaveFormat = new MirenoGroupBox();
            this.btnSBrowse = new MirenoButton();
            this.btnStdBrowse = new MirenoButton();
            this.btnSaveBrowse = new MirenoButton();
            this.btnOK = new MirenoButton();
            this.btnExit = new MirenoButton();
            this.SuspendLayout();
            this.lblTitle.Text = "Thông Tin Nhận Dạng";
            AddRow("Thư mục ảnh bài thi:", txtSDir, btnSBrowse, 40);
            AddRow("File mẫu:", txtFStandard, btnStdBrowse, 70);
            AddRow("Ký tự bỏ trống:", txtBlank, null, 100);
            AddRow("Ký tự nhiều lựa chọn:", txtMulti, null, 130);
            AddRow("Thư mục lưu kết quả:", txtSaveDir, btnSaveBrowse, 160);
            this.txtBlank.MaxLength = 1;
            this.txtMulti.MaxLength = 1;
            this.txtBlank.Width = this.txtMulti.Width = 32;
            this.btnSBrowse.Click += new EventHandler(this.btnSBrowse_Click);
            this.btnStdBrowse.Click += new EventHandler(this.btnStdBrowse_Click);
            this.btnSaveBrowse.Click += new EventHandler(this.btnSaveBrowse_Click);
            // 
            // SaveFormat
            // 
            this.SaveFormat.Text = "Lưu kết quả dạng";
            this.SaveFormat.Location = new System.Drawing.Point(16, 192);
            this.SaveFormat.Size = new System.Drawing.Size(456, 48);
            string[] formats = { "Text (.txt)", ".txt", "Excel (.xls)", ".xls", "CSV (.csv)", ".csv" };
            for (int i = 0; i < formats.Length; i += 2)
            {
                RadioButton rb = new RadioButton();
                rb.Text = formats[i];
                rb.Tag = formats[i + 1];
                rb.Location = new System.Drawing.Point(16 + i * 70, 18);
                rb.Size = new System.Drawing.Size(120, 22);
                this.SaveFormat.Controls.Add(rb);
            }
            this.SaveFormat.Value = ".txt";
            // 
            // btnOK, btnExit
            // 
            this.btnOK.Text = "Đồng ý";
            this.btnOK.Location = new System.Drawing.Point(344, 256);
            this.btnOK.Size = new System.Drawing.Size(64, 23);
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnExit.Text = "Thoát";
            this.btnExit.DialogResult = DialogResult.Cancel;
            this.btnExit.Location = new System.Drawing.Point(408, 256);
            this.btnExit.Size = new System.Drawing.Size(64, 23);
            // 
            // Project
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(488, 316);
            this.stInfo.Location = new System.Drawing.Point(0, 292);
            this.stInfo.Size = new System.Drawing.Size(488, 24);
            this.Controls.Add(this.SaveFormat);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Project";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.Load += new EventHandler(this.Project_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Lays out one row. The label sits 3 pixels lower than the box and the button 1 pixel
        /// higher, so their text lines up: for top 40 these are 43, 40 and 39. A null browse gives
        /// a row with no button.
        /// </summary>
        private void AddRow(string caption, TextBox box, Button browse, int top)
        {
            Label label = new Label();
            label.Text = caption;
            label.Location = new System.Drawing.Point(16, top + 3);
            label.Size = new System.Drawing.Size(136, 20);
            box.Location = new System.Drawing.Point(152, top);
            box.Size = new System.Drawing.Size(288, 20);
            this.Controls.Add(label);
            this.Controls.Add(box);
            if (browse == null) return;
            browse.Text = "...";
            browse.Location = new System.Drawing.Point(444, top - 1);
            browse.Size = new System.Drawing.Size(28, 22);
            this.Controls.Add(browse);
        }

        private void Project_Load(object sender, EventArgs e)
        {
            // The title is passed through Common.FormatText once the form loads.
            this.Text = Common.FormatText(this.Text);
        }

        private void BrowseFolder(TextBox box)
        {
            // The dialog opens at the folder already typed; cancelling leaves the text box
            // unchanged.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.SelectedPath = box.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
                box.Text = dlg.SelectedPath;
        }

        private void btnSBrowse_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtSDir);
        }

        private void btnSaveBrowse_Click(object sender, EventArgs e)
        {
            BrowseFolder(txtSaveDir);
        }

        private void btnStdBrowse_Click(object sender, EventArgs e)
        {
            // On cancel the template path stays as it was.
            OpenSaveTemplate dlg = new OpenSaveTemplate(true);
            if (dlg.ShowDialog() == DialogResult.OK)
                this.txtFStandard.Text = dlg.FileName;
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            // The checks run in order. The first one that fails shows its message, moves focus to
            // the field concerned and returns, so the dialog stays open.
            if (Directory.Exists(txtSDir.Text) == false)
            {
                MsgBox.Show("Không tìm thấy thư mục ảnh!", PubVars.ProNameBrief);
                txtSDir.Focus();
                return;
            }
            if (File.Exists(txtFStandard.Text) == false)
            {
                MsgBox.Show("File định nghĩa không có!", PubVars.ProNameBrief);
                btnStdBrowse.Focus();
                return;
            }
            // MaxLength limits each box to one character, so this check rejects only an empty box.
            if (txtBlank.Text.Length != 1 || txtMulti.Text.Length != 1)
            {
                MsgBox.Show("Ký tự bỏ trống và ký tự nhiều lựa chọn phải là 1 ký tự!", PubVars.ProNameBrief);
                txtBlank.Focus();
                return;
            }
            if (Directory.Exists(txtSaveDir.Text) == false)
            {
                MsgBox.Show("Không tìm thấy thư mục lưu kết quả!", PubVars.ProNameBrief);
                txtSaveDir.Focus();
                return;
            }
            // Setting DialogResult closes the modal dialog; the Exit button closes it with Cancel
            // instead.
            this.DialogResult = DialogResult.Yes;
        }
    }
}
