/*
 * Defines a fixed-size dialog on MirenoForm. The designer code sets the header title, an empty
 * group box, a thin colored separator bar, and OK and Exit buttons, where Exit returns
 * DialogResult.Cancel. panelHeader, stInfo, lblTitle and the status bar panels are inherited from
 * MirenoForm.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using ElteLor.Data;
using ElteLor.Windows.Forms;

namespace McScanner
{
    /// <summary>
    /// Summary description for Options.
    /// </summary>
    public class Options : MirenoForm
    {
        private ElteLor.Windows.Forms.MirenoButton btnExit;
        private ElteLor.Windows.Forms.MirenoButton btnOK;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.GroupBox groupBox1;
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        public Options()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }


        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Options));
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.btnExit = new ElteLor.Windows.Forms.MirenoButton();
            this.btnOK = new ElteLor.Windows.Forms.MirenoButton();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(426, 20);
            // 
            // stInfo
            // 
            this.stInfo.Location = new System.Drawing.Point(0, 367);
            this.stInfo.Name = "stInfo";
            this.stInfo.Size = new System.Drawing.Size(426, 24);
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Width = 306;
            // 
            // lblTitle
            // 
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(424, 20);
            this.lblTitle.Text = "Chỉnh Định Thông Số";
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupBox2.Location = new System.Drawing.Point(-8, 352);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(456, 3);
            this.groupBox2.TabIndex = 7;
            this.groupBox2.TabStop = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Location = new System.Drawing.Point(17, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(392, 296);
            this.groupBox1.TabIndex = 8;
            this.groupBox1.TabStop = false;
            // 
            // btnExit
            // 
            this.btnExit.BackColor = System.Drawing.Color.Transparent;
            this.btnExit.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnExit.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnExit.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnExit.Image = null;
            this.btnExit.Location = new System.Drawing.Point(352, 360);
            this.btnExit.Name = "btnExit";
            this.btnExit.Size = new System.Drawing.Size(64, 23);
            this.btnExit.TabIndex = 22;
            this.btnExit.Text = "Thoát";
            // 
            // btnOK
            // 
            this.btnOK.BackColor = System.Drawing.Color.Transparent;
            this.btnOK.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnOK.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnOK.Image = null;
            this.btnOK.Location = new System.Drawing.Point(288, 360);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(64, 23);
            this.btnOK.TabIndex = 21;
            this.btnOK.Text = "Đồng ý";
            // 
            // Options
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(426, 391);
            this.Controls.Add(this.btnExit);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.Load += new System.EventHandler(this.Options_Load);
            this.Controls.SetChildIndex(this.panelHeader, 0);
            this.Controls.SetChildIndex(this.stInfo, 0);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnExit, 0);
            this.panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private void Options_Load(object sender, System.EventArgs e)
        {

            // Caps the size at the laid-out size; together with MaximizeBox being false, the form
            // cannot grow past its designer size.
            this.MaximumSize = this.Size;

            // Passes the designer caption through Common.FormatText at load time.
            this.Text = Common.FormatText(this.Text);
        }

    }
}
