/*
 * Lets a caller choose one page from a drop-down list. The caller builds the form with a page
 * count and shows it as a dialog, then reads the chosen entry from the public pages list after it
 * closes with OK or Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ElteLor.Data;
using ElteLor.Windows.Forms;

namespace McScanner
{
	public class ImageViewOption:MirenoForm
	{
		private ElteLor.Windows.Forms.MirenoButton mirenoButton1;
		private ElteLor.Windows.Forms.MirenoButton mirenoButton2;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label1;
		/// <summary>
		/// Public so the caller can read SelectedIndex after the dialog has closed.
		/// </summary>
		public System.Windows.Forms.ComboBox pages;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		
		/// <summary>
		/// Fills the list with pages numbered from 1, so item index i stands for page i+1. pageCount must
		/// be at least 1, because Load selects index 0.
		/// </summary>
		public ImageViewOption(int pageCount)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// The loop bound is inclusive, so a pageCount of 3 adds three entries, "Trang 1" to
			// "Trang 3".
			for(int i = 1; i <=pageCount; i ++)
			{
				pages.Items.Add("Trang " + i.ToString());
			}
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Owned components are released only on an explicit Dispose, not when called from the
			// finalizer.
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
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(ImageViewOption));
            this.mirenoButton1 = new ElteLor.Windows.Forms.MirenoButton();
            this.mirenoButton2 = new ElteLor.Windows.Forms.MirenoButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label1 = new System.Windows.Forms.Label();
            this.pages = new System.Windows.Forms.ComboBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Size = new System.Drawing.Size(434, 20);
            // 
            // stInfo
            // 
            this.stInfo.Location = new System.Drawing.Point(0, 253);
            this.stInfo.Name = "stInfo";
            this.stInfo.Size = new System.Drawing.Size(434, 26);
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Width = 314;
            // 
            // lblTitle
            // 
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new System.Drawing.Size(432, 22);
            this.lblTitle.Text = "Chọn Trang Xem";
            // 
            // mirenoButton1
            // 
            this.mirenoButton1.BackColor = System.Drawing.Color.Transparent;
            this.mirenoButton1.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.mirenoButton1.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mirenoButton1.ForeColor = System.Drawing.Color.MediumBlue;
            this.mirenoButton1.Image = null;
            this.mirenoButton1.Location = new System.Drawing.Point(280, 240);
            this.mirenoButton1.Name = "mirenoButton1";
            this.mirenoButton1.Size = new System.Drawing.Size(64, 26);
            this.mirenoButton1.TabIndex = 1;
            this.mirenoButton1.Text = "Đồng ý";
            this.mirenoButton1.Click += new System.EventHandler(this.mirenoButton2_Click);
            // 
            // mirenoButton2
            // 
            this.mirenoButton2.BackColor = System.Drawing.Color.Transparent;
            this.mirenoButton2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.mirenoButton2.Font = new System.Drawing.Font("Tahoma", 9F);
            this.mirenoButton2.ForeColor = System.Drawing.Color.MediumBlue;
            this.mirenoButton2.Image = null;
            this.mirenoButton2.Location = new System.Drawing.Point(344, 240);
            this.mirenoButton2.Name = "mirenoButton2";
            this.mirenoButton2.Size = new System.Drawing.Size(64, 26);
            this.mirenoButton2.TabIndex = 2;
            this.mirenoButton2.Text = "Thoát";
            this.mirenoButton2.Click += new System.EventHandler(this.mirenoButton2_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.pages);
            this.groupBox1.Location = new System.Drawing.Point(16, 40);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(400, 160);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            // 
            // label1
            // 
            this.label1.ForeColor = System.Drawing.Color.MediumBlue;
            this.label1.Location = new System.Drawing.Point(64, 48);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(88, 23);
            this.label1.TabIndex = 11;
            this.label1.Text = "Chọn Trang Xem";
            // 
            // pages
            // 
            this.pages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.pages.ForeColor = System.Drawing.Color.MediumBlue;
            this.pages.Location = new System.Drawing.Point(160, 48);
            this.pages.Name = "pages";
            this.pages.Size = new System.Drawing.Size(162, 21);
            this.pages.TabIndex = 1;
            // 
            // groupBox2
            // 
            this.groupBox2.BackColor = System.Drawing.SystemColors.ActiveCaption;
            this.groupBox2.Location = new System.Drawing.Point(0, 224);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(448, 3);
            this.groupBox2.TabIndex = 6;
            this.groupBox2.TabStop = false;
            // 
            // ImageViewOption
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 14);
            this.ClientSize = new System.Drawing.Size(434, 279);
            this.Controls.Add(this.mirenoButton2);
            this.Controls.Add(this.mirenoButton1);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBox2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ImageViewOption";
            this.ShowInTaskbar = false;
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.Load += new System.EventHandler(this.ImageViewOption_Load);
            this.Controls.SetChildIndex(this.groupBox2, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.panelHeader, 0);
            this.Controls.SetChildIndex(this.stInfo, 0);
            this.Controls.SetChildIndex(this.mirenoButton1, 0);
            this.Controls.SetChildIndex(this.mirenoButton2, 0);
            this.panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
		#endregion
				
		/// <summary>
		/// Both buttons use this handler, and the result reaches the caller through the
		/// DialogResult set on each button.
		/// </summary>
		private void mirenoButton2_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		private void ImageViewOption_Load(object sender, System.EventArgs e)
		{
			// Fixing MaximumSize to the loaded size stops the dialog from being enlarged.
			this.MaximumSize = this.Size;
			this.Text = McScanner.Common.FormatText(this.Text);
			// Preselecting the first entry means that closing with OK yields a real index rather
			// than -1.
			pages.SelectedIndex = 0;
		}

		private void label2_Click(object sender, System.EventArgs e)
		{
		
		}
	}
}
