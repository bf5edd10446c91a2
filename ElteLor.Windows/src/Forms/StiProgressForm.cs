using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// The window driven by StiProgressInformation: a text, a progress bar (stepped or marquee)
    /// and a cancel button that only raises IsBreaked; the caller decides when to stop.
    /// </summary>
    public class StiProgressForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Progress bar that can switch between marquee and stepped display.
        /// </summary>
        public class StiProgressBar : System.Windows.Forms.ProgressBar
        {
            public void StartMarquee()
            {
                Style = ProgressBarStyle.Marquee;
            }

            public void StopMarquee()
            {
                Style = ProgressBarStyle.Blocks;
            }
        }

        public StiProgressBar progressBar;
        public System.Windows.Forms.Button btCancel;
        private System.Windows.Forms.Label lbText;
        private bool isBreaked;

        public StiProgressForm()
        {
            this.lbText = new System.Windows.Forms.Label();
            this.progressBar = new StiProgressBar();
            this.btCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            this.lbText.Location = new Point(12, 12);
            this.lbText.Size = new Size(336, 32);
            this.progressBar.Location = new Point(12, 48);
            this.progressBar.Size = new Size(336, 18);
            this.btCancel.Location = new Point(273, 76);
            this.btCancel.Size = new Size(75, 24);
            this.btCancel.Text = MsgBox.csCancel;
            this.btCancel.Click += new EventHandler(this.btCancel_Click);
            this.ClientSize = new Size(360, 110);
            this.Controls.AddRange(new Control[] { this.lbText, this.progressBar, this.btCancel });
            this.Font = MirenoCustom.DEF_FONT;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.ControlBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }

        public string ProgressText
        {
            get { return lbText.Text; }
            set { lbText.Text = value; }
        }

        /// <summary>
        /// True once the user has pressed the cancel button.
        /// </summary>
        public bool IsBreaked
        {
            get { return isBreaked; }
        }

        private void btCancel_Click(object sender, EventArgs e)
        {
            isBreaked = true;
        }
    }
}
