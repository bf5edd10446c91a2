/*
 * Lets the user pick a template by bare name, for opening or saving, from the Templates folder
 * beside the executable. The constructor checks that folder and sets the mode, Load lists the
 * *.xml files there, and choosing an entry copies its name to the text box. OK checks the name
 * and, when saving, asks before overwriting; the caller then reads FileName. A context menu
 * deletes selected templates together with their page images.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO;

using ElteLor.Windows.Forms;

namespace McScanner
{
	/// <summary>
	/// Summary description for OpenSaveTemplate.
	/// </summary>
	public class OpenSaveTemplate : MirenoForm
	{
		/// <summary>
		/// Leading and trailing separators let it sit between the executable folder and a file
		/// name.
		/// </summary>
		private static readonly string Dir=System.IO.Path.DirectorySeparatorChar+"Templates"+System.IO.Path.DirectorySeparatorChar;
		private MirenoButton bnOk;
		private MirenoButton bnCancel;
		private System.ComponentModel.Container components = null;
		private bool IsOpen;
		private MirenoContextMenu mirenoContextMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.GroupBox groupBox1;
		private MirenoListBox lstFile;
		private MirenoLabel mirenoLabel2;
		private MirenoLabel mirenoLabel1;
		private MirenoTextBox txtFile;
		public string FileName
		{
			get
			{
				string s=txtFile.Text.Trim();
				if(s.Length>3)
				{
					// Appends .xml unless the name already ends with it, in any case; names of
					// three characters or fewer always get it. Example: "exam" becomes exam.xml,
					// "a.XML" stays as it is.
					if(s.Substring(s.Length-4,4).ToLower()!=".xml")s+=".xml";
				}
				else
					s+=".xml";
				return appDir+Dir+s;
			}
		}
		string appDir="";
		public OpenSaveTemplate(bool IsOpen)
		{
			appDir=Application.ExecutablePath;
			// Keeps the folder holding the executable;
			// templates live in its Templates subfolder.
			appDir=System.IO.Path.GetDirectoryName(appDir);
			if(Directory.Exists(appDir+Dir)==false)
			{
				MsgBox.Show("Lỗi hệ thống!"+appDir,PubVars.ProNameBrief);
				Application.Exit();
			}

			this.IsOpen=IsOpen;
			InitializeComponent();
			if(IsOpen)
			{
				// In open mode a name can come only from the list.
				this.txtFile.ReadOnly=true;
			}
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
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(OpenSaveTemplate));
			this.bnOk = new ElteLor.Windows.Forms.MirenoButton();
			this.bnCancel = new ElteLor.Windows.Forms.MirenoButton();
			this.mirenoContextMenu1 = new ElteLor.Windows.Forms.MirenoContextMenu();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.lstFile = new ElteLor.Windows.Forms.MirenoListBox();
			this.mirenoLabel2 = new ElteLor.Windows.Forms.MirenoLabel();
			this.mirenoLabel1 = new ElteLor.Windows.Forms.MirenoLabel();
			this.txtFile = new ElteLor.Windows.Forms.MirenoTextBox();
			this.panelHeader.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelHeader
			// 
			this.panelHeader.Name = "panelHeader";
			this.panelHeader.Size = new System.Drawing.Size(442, 20);
			// 
			// stInfo
			// 
			this.stInfo.Location = new System.Drawing.Point(0, 279);
			this.stInfo.Name = "stInfo";
			this.stInfo.Size = new System.Drawing.Size(442, 24);
			// 
			// statusBarPanel2
			// 
			this.statusBarPanel2.Width = 322;
			// 
			// lblTitle
			// 
			this.lblTitle.Name = "lblTitle";
			this.lblTitle.Size = new System.Drawing.Size(440, 20);
			this.lblTitle.Text = "";
			// 
			// bnOk
			// 
			this.bnOk.BackColor = System.Drawing.Color.Transparent;
			this.bnOk.Font = new System.Drawing.Font("Tahoma", 9F);
			this.bnOk.ForeColor = System.Drawing.Color.MediumBlue;
			this.bnOk.Image = null;
			this.bnOk.Location = new System.Drawing.Point(312, 272);
			this.bnOk.Name = "bnOk";
			this.bnOk.Size = new System.Drawing.Size(56, 23);
			this.bnOk.TabIndex = 7;
			this.bnOk.Text = "Đồng ý";
			this.bnOk.Click += new System.EventHandler(this.bnOk_Click);
			// 
			// bnCancel
			// 
			this.bnCancel.BackColor = System.Drawing.Color.Transparent;
			this.bnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.bnCancel.Font = new System.Drawing.Font("Tahoma", 9F);
			this.bnCancel.ForeColor = System.Drawing.Color.MediumBlue;
			this.bnCancel.Image = null;
			this.bnCancel.Location = new System.Drawing.Point(368, 272);
			this.bnCancel.Name = "bnCancel";
			this.bnCancel.Size = new System.Drawing.Size(56, 23);
			this.bnCancel.TabIndex = 8;
			this.bnCancel.Text = "Thoát";
			this.bnCancel.Click += new System.EventHandler(this.bnCancel_Click);
			// 
			// mirenoContextMenu1
			// 
			this.mirenoContextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																							this.menuItem1});
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 0;
			this.menuItem1.Text = "Xóa";
			this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
			// 
			// groupBox2
			// 
			this.groupBox2.BackColor = System.Drawing.SystemColors.ActiveCaption;
			this.groupBox2.Location = new System.Drawing.Point(0, 261);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(448, 3);
			this.groupBox2.TabIndex = 9;
			this.groupBox2.TabStop = false;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.AddRange(new System.Windows.Forms.Control[] {
																					this.lstFile,
																					this.mirenoLabel2,
																					this.mirenoLabel1,
																					this.txtFile});
			this.groupBox1.Location = new System.Drawing.Point(16, 24);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(408, 224);
			this.groupBox1.TabIndex = 10;
			this.groupBox1.TabStop = false;
			// 
			// lstFile
			// 
			this.lstFile.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.lstFile.ForeColor = System.Drawing.Color.MediumBlue;
			this.lstFile.ItemHeight = 14;
			this.lstFile.Location = new System.Drawing.Point(120, 64);
			this.lstFile.Name = "lstFile";
			this.lstFile.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
			this.lstFile.Size = new System.Drawing.Size(248, 144);
			this.lstFile.TabIndex = 10;
			this.lstFile.DoubleClick += new System.EventHandler(this.lstFile_DoubleClick);
			this.lstFile.SelectedIndexChanged += new System.EventHandler(this.lstFile_SelectedIndexChanged);
			// 
			// mirenoLabel2
			// 
			this.mirenoLabel2.Font = new System.Drawing.Font("Tahoma", 9F);
			this.mirenoLabel2.ForeColor = System.Drawing.Color.MediumBlue;
			this.mirenoLabel2.Location = new System.Drawing.Point(16, 64);
			this.mirenoLabel2.Name = "mirenoLabel2";
			this.mirenoLabel2.Size = new System.Drawing.Size(88, 48);
			this.mirenoLabel2.TabIndex = 9;
			this.mirenoLabel2.Text = "Danh sách tập tin mẫu";
			// 
			// mirenoLabel1
			// 
			this.mirenoLabel1.Font = new System.Drawing.Font("Tahoma", 9F);
			this.mirenoLabel1.ForeColor = System.Drawing.Color.MediumBlue;
			this.mirenoLabel1.Location = new System.Drawing.Point(16, 24);
			this.mirenoLabel1.Name = "mirenoLabel1";
			this.mirenoLabel1.TabIndex = 8;
			this.mirenoLabel1.Text = "Tên tập tin mẫu";
			// 
			// txtFile
			// 
			this.txtFile.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.txtFile.ForeColor = System.Drawing.Color.MediumBlue;
			this.txtFile.Location = new System.Drawing.Point(120, 24);
			this.txtFile.Name = "txtFile";
			this.txtFile.Size = new System.Drawing.Size(248, 22);
			this.txtFile.TabIndex = 7;
			this.txtFile.Text = "";
			// 
			// OpenSaveTemplate
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(442, 303);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.groupBox2,
																		  this.bnCancel,
																		  this.bnOk,
																		  this.groupBox1});
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "OpenSaveTemplate";
			this.ShowInTaskbar = false;
			this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
			this.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.OpenSaveTemplate_KeyPress);
			this.Load += new System.EventHandler(this.OpenSaveTemplate_Load);
			this.Controls.SetChildIndex(this.groupBox1, 0);
			this.Controls.SetChildIndex(this.panelHeader, 0);
			this.Controls.SetChildIndex(this.stInfo, 0);
			this.Controls.SetChildIndex(this.bnOk, 0);
			this.Controls.SetChildIndex(this.bnCancel, 0);
			this.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelHeader.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		private void OpenSaveTemplate_Load(object sender, System.EventArgs e)
		{
			// Makes the current size the largest allowed, so the dialog cannot be enlarged.
			this.MaximumSize=this.Size;
			this.Text=Common.FormatText(this.Text);
			this.menuItem1.Text=Common.FormatText(menuItem1.Text);
			if(IsOpen)
				this.lblTitle.Text="Mở Tập Tin Mẫu";
			else
				this.lblTitle.Text="Lưu Tập Tin Mẫu";
			// Entries are bare file names; FileName and the delete handler rebuild full paths from
			// appDir+Dir.
			string[] files=Directory.GetFiles(appDir+Dir,"*.xml");
			foreach(string f in files)
			{
				this.lstFile.Items.Add(System.IO.Path.GetFileName(f));				
			}
			this.lstFile.ContextMenu=this.mirenoContextMenu1;
			#region ContextMenuStyle
			{
				ElteLor.Windows.Forms.MirenoGraphicMenu gm=new MirenoGraphicMenu();
				if(PubVars.CodeTable.ToLower()=="abc")
					gm.Font=new Font("_tahoma",8);
				
				gm.Init(this.mirenoContextMenu1);

			}
			#endregion

		}

		private void lstFile_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			this.txtFile.Text=this.lstFile.Text;
		}

		private void bnOk_Click(object sender, System.EventArgs e)
		{			
			if(txtFile.Text.Trim()=="")
			{
				ElteLor.Windows.Forms.MsgBox.Show("Tên tập tin mẫu không rỗng",PubVars.ProNameBrief);
				return;
			}
			// Rejects names with a path separator or a wildcard, so the file stays in the
			// Templates folder.
			if(txtFile.Text.IndexOf("\\")>=0 ||txtFile.Text.IndexOf("/")>=0||txtFile.Text.IndexOf("*")>=0)
			{
				ElteLor.Windows.Forms.MsgBox.Show("Tên tập tin mẫu không đúng qui cách đặt tên",PubVars.ProNameBrief);
				return;
			}
			if(!IsOpen)
			{
				string s=FileName;
				// Compares only the bare name with the list, which holds names as found on disk
				// including their extension; case is ignored, as in Windows file names.
				s=System.IO.Path.GetFileName(s);
				if(lstFile.FindStringExact(s)>=0)
					if(MsgBox.Show("Tập tin mẫu này có rồi!. Lưu chồng?",PubVars.ProNameBrief,MsgBoxButton.YesNo)!=DialogResult.Yes)
						return;
			}
			// OK tells the caller to use FileName; Cancel gets its result from the button's
			// DialogResult.
			DialogResult=DialogResult.OK;
			Close();
		}

		private void bnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		private void menuItem1_Click(object sender, System.EventArgs e)
		{
			if(lstFile.SelectedIndex<0)return;
			if(MsgBox.Show("Xóa các tập tin đã chọn?",PubVars.ProNameBrief,MsgBoxButton.YesNo)==DialogResult.Yes)
			{
				string path=this.appDir+OpenSaveTemplate.Dir;
				// Copied first because removing items inside the loop changes SelectedItems.
				string[] items=new string[this.lstFile.SelectedItems.Count];
				this.lstFile.SelectedItems.CopyTo(items,0);
				McScanner.Define.Objects.McTemplate template=null;
				string delfile=null;
				foreach(object fl in items)
				{
					try
					{
						// Each template is read before deleting so its page images, stored beside
						// it, can go too; a file that fails to load, or a page image path that
						// fails, leaves the template in the list and on disk.
						template=(McScanner.Define.Objects.McTemplate)new Tools.XmlSerializationManager().DeSerialize(path+fl.ToString());
						foreach(McScanner.Define.Objects.McPage pg in template.Pages)
						{
							// A page image given with a folder is looked up by its file name
							// alone, in the Templates folder.
							if(pg.ImageFile.LastIndexOf(System.IO.Path.DirectorySeparatorChar)>0)
								delfile=System.IO.Path.GetFileName(pg.ImageFile);
							else
								delfile=pg.ImageFile;
							File.Delete(path+delfile);
						}
						File.Delete(path+fl.ToString());
						this.lstFile.Items.Remove(fl);
					}
					catch{}
				}
				this.txtFile.Text="";
			}
		}

		private void OpenSaveTemplate_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter acts as the OK button, with the same checks.
			if(e.KeyChar=='\r')
				this.bnOk_Click(null,null);
		}

		private void lstFile_DoubleClick(object sender, System.EventArgs e)
		{
			// The selection handler has already copied the entry's name, so a double click
			// confirms it.
			if(this.lstFile.SelectedIndex>=0)
				this.bnOk_Click(null,null);
		}
	}
}
