using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLor.Windows.Forms;

namespace McScanner
{
    /// <summary>
    /// Asked on Save As: which identification marks each page of the template keeps. Each page
    /// has a list whose item 0 keeps no mark; McDesigner.CheckMarks adds the marks found on the
    /// page after it and McDesigner.SaveMarks reads the choice back.
    /// </summary>
    public class ConfirmSaveMark : MirenoForm
    {
        /// <summary>
        /// One list per page, for the most pages a template has.
        /// </summary>
        public ComboBox[] ListCombo = new ComboBox[PubVars.PageCount];
        private MirenoLabel[] labels = new MirenoLabel[PubVars.PageCount];
        private MirenoButton btnOK;
        private MirenoButton btnExit;

        public ConfirmSaveMark()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.btnOK = new ElteLor.Windows.Forms.MirenoButton();
            this.btnExit = new ElteLor.Windows.Forms.MirenoButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "Lưu Dấu Nhận Dạng";
            // 
            // labels, ListCombo
            // 
            for (int i = 0; i < ListCombo.Length; i++)
            {
                labels[i] = new ElteLor.Windows.Forms.MirenoLabel();
                labels[i].Location = new System.Drawing.Point(16, 35 + i * 28);
                labels[i].Size = new System.Drawing.Size(64, 21);
                labels[i].Text = "Trang " + (i + 1);
                ListCombo[i] = new System.Windows.Forms.ComboBox();
                ListCombo[i].DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                ListCombo[i].Location = new System.Drawing.Point(88, 32 + i * 28);
                ListCombo[i].Size = new System.Drawing.Size(232, 21);
                ListCombo[i].Items.Add("Không lưu dấu nhận dạng");
                // An item is always selected, so a confirmed list never reads -1.
                ListCombo[i].SelectedIndex = 0;
                this.Controls.Add(labels[i]);
                this.Controls.Add(ListCombo[i]);
            }
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnOK.Size = new System.Drawing.Size(64, 23);
            this.btnOK.Text = "Đồng ý";
            // 
            // btnExit
            // 
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnExit.Size = new System.Drawing.Size(64, 23);
            this.btnExit.Text = "Thoát";
            // 
            // ConfirmSaveMark
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnExit;
            this.ClientSize = new System.Drawing.Size(336, 360);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.btnExit);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ConfirmSaveMark";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.Load += new System.EventHandler(this.ConfirmSaveMark_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Only the lists that CheckMarks filled (it sets their Tag) belong to pages of the
        /// template; the others are hidden and the dialog is cut to the pages shown.
        /// </summary>
        private void ConfirmSaveMark_Load(object sender, EventArgs e)
        {
            this.Text = Common.FormatText(this.Text);
            int rows = 0;
            for (int i = 0; i < ListCombo.Length; i++)
            {
                bool used = ListCombo[i].Tag != null;
                ListCombo[i].Visible = used;
                labels[i].Visible = used;
                if (used) rows++;
            }
            int top = 40 + rows * 28;
            this.btnOK.Location = new Point(184, top);
            this.btnExit.Location = new Point(256, top);
            this.ClientSize = new Size(336, top + 23 + 8 + this.stInfo.Height);
        }
    }
}
