/*
 * Builds a fixed dialog on the MirenoForm base with a header title and one close button. The
 * window text and the name label are filled on Load.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLor.Windows.Forms;

namespace McScanner
{
    /// <summary>
    /// Help > About: the program's name.
    /// </summary>
    public class About : MirenoForm
    {
        private MirenoLabel lblName;
        private MirenoButton btnOK;

        public About()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblName = new ElteLor.Windows.Forms.MirenoLabel();
            this.btnOK = new ElteLor.Windows.Forms.MirenoButton();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Text = "Giới Thiệu";
            // 
            // lblName
            // 
            this.lblName.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.lblName.Location = new System.Drawing.Point(16, 36);
            this.lblName.Size = new System.Drawing.Size(296, 48);
            this.lblName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnOK.Location = new System.Drawing.Point(132, 92);
            this.btnOK.Size = new System.Drawing.Size(64, 23);
            this.btnOK.Text = "Đóng";
            // 
            // About
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(328, 150);
            this.Controls.Add(this.lblName);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "About";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.Load += new System.EventHandler(this.About_Load);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The label text is set on Load rather than in InitializeComponent.
        /// </summary>
        private void About_Load(object sender, EventArgs e)
        {
            this.Text = Common.FormatText(this.Text);
            this.lblName.Text = PubVars.ProNameBrief;
        }
    }
}
