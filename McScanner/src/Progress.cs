/*
 * Scans answer-sheet images against a test template and shows one result row per sheet in a grid.
 * On load, the form either takes a folder, template and output settings from the Project dialog,
 * or reopens an earlier result file. In that case it reads the folder and template from the file's
 * .log and disables scanning. Start runs Do on a worker thread. Do calls DoScanAll, which walks
 * the source folder and, if the check box is ticked, its subfolders, calling DoScan for each
 * folder that holds images. DoScan reads each sheet's images, adds a row to the shared table and
 * writes a line to a text result file. The context menu and double click use the row's STT and
 * Diff cells to reopen that sheet's images in ViewForm.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using ElteLor.Windows.Forms;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using McScanner.Define.Objects;
using McScanner.Tools;

namespace McScanner
{
	public class Progress : MirenoForm
	{
		#region Fields
		private System.Windows.Forms.GroupBox groupBox1;
		public CheckBox chkScanChild;
		private MirenoButton bnStop;
		private MirenoButton bnStart;
		private MirenoButton bnExit;
		public System.Windows.Forms.ProgressBar progressBar;

		/// <summary>
		/// One PageParams per template page; its length is the number of images that make up one
		/// sheet, and DoScan and GetDiff both depend on it.
		/// </summary>
		private PageParams[] defs;

		/// <summary>
		/// An empty value means a new scan; any other value makes Progress_Load open that file for
		/// viewing only.
		/// </summary>
		public string resultFile = "";
		private DataTable result;
		private string SDir;
		private string DefineFile;
		private string SaveDir;
		private string ImageExt;
		private string SaveExt;
		private string CurentDir;
		private Thread thread;
		private MirenoContextMenu contextMenu2;
		private MenuItem menuItem1;
		private MenuItem mnuEditFld;
		private Label lblProg;
		private System.ComponentModel.IContainer components;
       	private int TotalForm = 0;

		#endregion
		/// <summary>
		/// Sum of TotalFieldLength over all template pages, added up in Progress_Load.
		/// </summary>
		private int TotalFieldLength = 0;
		private TextWriter tw;
		/// <summary>
		/// Set after the first wrong-resolution prompt is accepted, so the question is asked once
		/// for the form's lifetime.
		/// </summary>
		private bool resAsked = false;
        /// <summary>
        /// marAsked records a Yes to the missing-mark prompt, and marAns turns false on a No;
        /// either one stops the prompt from showing again.
        /// </summary>
        private bool marAsked = false;
        private System.Drawing.Size MinSize = new System.Drawing.Size(400, 320);
        public bool Continued = true;
		private MirenoDataGridView dataGrid1;
        private bool marAns = true;
        /// <summary>
        /// Hit test from the last mouse-down on the grid; the view-image action reads the row from
        /// it.
        /// </summary>
        private DataGridView.HitTestInfo hit;
        /// <summary>
        /// closed and asked are set by bnExit_Click; Progress_Closing runs the exit prompt when
        /// asked is false and cancels the close when closed is false.
        /// </summary>
        private bool closed = true;
        private bool asked = false;
        private DateTime Interval = DateTime.Now;

		#region Constructors
		public Progress()
		{
			InitializeComponent();
		}

		/// <summary>
		/// Opens the form in view mode on an existing result file.
		/// </summary>
		public Progress(string resultFile) : this()
		{
			this.resultFile = resultFile;
		}
		#endregion

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Methods
		#region Form Design'generated code
		private void InitializeComponent()
		{
            components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle3 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle4 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Progress));
            this.contextMenu2 = new ElteLor.Windows.Forms.MirenoContextMenu();
            this.mnuEditFld = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.chkScanChild = new System.Windows.Forms.CheckBox();
            this.bnStop = new ElteLor.Windows.Forms.MirenoButton();
            this.bnStart = new ElteLor.Windows.Forms.MirenoButton();
            this.bnExit = new ElteLor.Windows.Forms.MirenoButton();
            this.lblProg = new System.Windows.Forms.Label();
            this.dataGrid1 = new ElteLor.Windows.Forms.MirenoDataGridView(this.components);
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(792, 20);
            // 
            // stInfo
            // 
            this.stInfo.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.stInfo.Location = new System.Drawing.Point(0, 593);
            this.stInfo.Size = new System.Drawing.Size(792, 24);
            this.stInfo.Visible = true;
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Width = 672;
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(792, 20);
            this.lblTitle.Text = "Nhận Dạng";
            // 
            // contextMenu2
            // 
            this.contextMenu2.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.mnuEditFld,
            this.menuItem1});
            this.contextMenu2.Popup += new System.EventHandler(this.contextMenu2_Popup);
            // 
            // mnuEditFld
            // 
            this.mnuEditFld.Index = 0;
            this.mnuEditFld.Text = "Xem file ảnh";
            this.mnuEditFld.Click += new System.EventHandler(this.mnuEditFld_Click);
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "Xem lỗi";
            this.menuItem1.Click += new System.EventHandler(this.menuItem1_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.progressBar);
            this.groupBox1.Controls.Add(this.chkScanChild);
            this.groupBox1.Controls.Add(this.bnStop);
            this.groupBox1.Controls.Add(this.bnStart);
            this.groupBox1.Controls.Add(this.bnExit);
            this.groupBox1.Controls.Add(this.lblProg);
            this.groupBox1.Location = new System.Drawing.Point(16, 24);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(760, 80);
            this.groupBox1.TabIndex = 5;
            this.groupBox1.TabStop = false;
            this.groupBox1.Resize += new System.EventHandler(this.groupBox1_Resize);
            // 
            // progressBar
            // 
            this.progressBar.Location = new System.Drawing.Point(8, 48);
            this.progressBar.Name = "progg";
            this.progressBar.Size = new System.Drawing.Size(544, 24);
            this.progressBar.Step = 1;
            this.progressBar.TabIndex = 6;
            // 
            // chkScanChild
            // 
            this.chkScanChild.Checked = true;
            this.chkScanChild.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkScanChild.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.chkScanChild.ForeColor = System.Drawing.Color.MediumBlue;
            this.chkScanChild.Location = new System.Drawing.Point(560, 16);
            this.chkScanChild.Name = "chkScanChild";
            this.chkScanChild.Size = new System.Drawing.Size(144, 24);
            this.chkScanChild.TabIndex = 9;
            this.chkScanChild.Text = "Quét thư mục con";
            // 
            // bnStop
            // 
            this.bnStop.BackColor = System.Drawing.Color.Transparent;
            this.bnStop.Enabled = false;
            this.bnStop.Font = new System.Drawing.Font("Tahoma", 9F);
            this.bnStop.ForeColor = System.Drawing.Color.MediumBlue;
            this.bnStop.Image = null;
            this.bnStop.Location = new System.Drawing.Point(624, 48);
            this.bnStop.Name = "bnStop";
            this.bnStop.Size = new System.Drawing.Size(64, 23);
            this.bnStop.TabIndex = 7;
            this.bnStop.Text = "Dừng";
            this.bnStop.UseVisualStyleBackColor = false;
            this.bnStop.Click += new System.EventHandler(this.bnStop_Click);
            // 
            // bnStart
            // 
            this.bnStart.BackColor = System.Drawing.Color.Transparent;
            this.bnStart.Font = new System.Drawing.Font("Tahoma", 9F);
            this.bnStart.ForeColor = System.Drawing.Color.MediumBlue;
            this.bnStart.Image = null;
            this.bnStart.Location = new System.Drawing.Point(560, 48);
            this.bnStart.Name = "bnStart";
            this.bnStart.Size = new System.Drawing.Size(64, 23);
            this.bnStart.TabIndex = 5;
            this.bnStart.Text = "Bắt đầu";
            this.bnStart.UseVisualStyleBackColor = false;
            this.bnStart.Click += new System.EventHandler(this.bnStart_Click);
            // 
            // bnExit
            // 
            this.bnExit.BackColor = System.Drawing.Color.Transparent;
            this.bnExit.Font = new System.Drawing.Font("Tahoma", 9F);
            this.bnExit.ForeColor = System.Drawing.Color.MediumBlue;
            this.bnExit.Image = null;
            this.bnExit.Location = new System.Drawing.Point(688, 48);
            this.bnExit.Name = "bnExit";
            this.bnExit.Size = new System.Drawing.Size(64, 23);
            this.bnExit.TabIndex = 8;
            this.bnExit.Text = "Thoát";
            this.bnExit.UseVisualStyleBackColor = false;
            this.bnExit.Click += new System.EventHandler(this.bnExit_Click);
            // 
            // lblProg
            // 
            this.lblProg.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblProg.ForeColor = System.Drawing.Color.MediumBlue;
            this.lblProg.Location = new System.Drawing.Point(8, 24);
            this.lblProg.Name = "lblProg";
            this.lblProg.Size = new System.Drawing.Size(336, 23);
            this.lblProg.TabIndex = 10;
            this.lblProg.Text = "Trạng thái";
            // 
            // dataGrid1
            // 
            this.dataGrid1.AllowUserToAddRows = false;
            this.dataGrid1.AllowUserToDeleteRows = false;
            this.dataGrid1.AllowUserToResizeColumns = false;
            this.dataGrid1.AllowUserToResizeRows = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.Gainsboro;
            this.dataGrid1.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.dataGrid1.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCellsExceptHeader;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGrid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.dataGrid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Courier New", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.dataGrid1.DefaultCellStyle = dataGridViewCellStyle3;
            this.dataGrid1.Location = new System.Drawing.Point(16, 120);
            this.dataGrid1.Name = "dataGrid1";
            this.dataGrid1.ReadOnly = true;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.dataGrid1.RowHeadersDefaultCellStyle = dataGridViewCellStyle4;
            this.dataGrid1.RowHeadersWidth = 20;
            this.dataGrid1.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.dataGrid1.Size = new System.Drawing.Size(760, 467);
            this.dataGrid1.TabIndex = 6;
            this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
            this.dataGrid1.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.dataGrid1_CellDoubleClick);
            this.dataGrid1.DataError += new System.Windows.Forms.DataGridViewDataErrorEventHandler(this.dataGrid1_DataError);
            // 
            // Progress
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(792, 617);
            this.Controls.Add(this.dataGrid1);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 320);
            this.Name = "Progress";
            this.ShowInTaskbar = false;
            this.Text = "Chương Trình Nhận Dạng Bài Thi Trắc Nghiệm";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Progress_FormClosed);
            this.Resize += new System.EventHandler(this.Progress_Resize);
            this.Closing += new System.ComponentModel.CancelEventHandler(this.Progress_Closing);
            this.Load += new System.EventHandler(this.Progress_Load);
            this.Controls.SetChildIndex(this.panelHeader, 0);
            this.Controls.SetChildIndex(this.stInfo, 0);
            this.Controls.SetChildIndex(this.groupBox1, 0);
            this.Controls.SetChildIndex(this.dataGrid1, 0);
            this.panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            this.groupBox1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
            this.ResumeLayout(false);

		}
		#endregion

		private void Progress_Load(object sender, EventArgs e)
		{
			//Define Form:
            Program.Debuging = false;
            // Pins the maximum size to the current size.
            MaximumSize = this.Size;
            // The layout of Progress_Resize is redone once scaling to the font is over: run
            // while the form scaled, it was scaled again with the controls (seen under Mono).
            Progress_Resize(null, null);
            this.Text = Common.FormatText(this.Text);
            // The form stays invisible while dialogs run and the grid is built, and becomes
            // visible again at the end of this method.
            Opacity = 0;
			McTemplate def = null;
			ScannerUtils util = null;
			if(resultFile=="")
            {
                Project project = new Project();
                if (project.ShowDialog(this) == DialogResult.Yes)
                {
                    SDir = project.txtSDir.Text;
                    DefineFile = project.txtFStandard.Text;
                    // Only the first character of each text box is kept.
                    PubVars.Blank = project.txtBlank.Text[0];
                    PubVars.Multi = project.txtMulti.Text[0];
                    SaveDir = project.txtSaveDir.Text;

					SaveExt = project.SaveFormat.Value.ToString();
				} 
				else
				{
					// Continued tells the caller that the dialog was cancelled.
					Close();
					Continued = false;
					return;
				}
				//Read Define file:
				try
				{
					XmlSerializationManager ser = new XmlSerializationManager();
					def  = (McTemplate)ser.DeSerialize(DefineFile);
				}
				catch{}
				// A template that fails to load, or has more pages than PubVars.PageCount, shows a
				// message and reruns this method, so the Project dialog opens again.
				if(def == null || def.Pages.Count > PubVars.PageCount)	
				{
					ElteLor.Windows.Forms.MsgBox.Show("Mẫu có lỗi!!", PubVars.ProNameBrief);
					Progress_Load(null, null);
					return;
				}
				util = new ScannerUtils(def);
				defs = new PageParams[def.Pages.Count];

				PubVars.Resolution = util.GetResolution();
				for(int i=0; i<def.Pages.Count; i++)
				{
					defs[i] = new PageParams(def, i);
					// Each page's field length is added to the running total.
					TotalFieldLength += defs[i].TotalFieldLength();
				}
				result = util.CreateTableResult();
				ImageExt = def.ImageExt;
			}
			else
			{
				// View mode: the file is loaded into the table, and Start and the subfolder option
				// are disabled.
				result = OpenFile.Open(resultFile);
				if(result==null) {Close(); return; }
				bnStart.Enabled = false;
				chkScanChild.Enabled = false;
				// The image folder and template path are read from resultFile + ".log"; the
				// context menu then uses them to find images.
				CurentDir = Common.ReadSetting("Directory", resultFile+ ".log");
				DefineFile = Common.ReadSetting("Template", resultFile + ".log");
				McTemplate def1 = (McTemplate)new XmlSerializationManager().DeSerialize(DefineFile);
				util = new ScannerUtils(def1);
				ImageExt = def1.ImageExt;
			}
			util.CreateGridColumns(dataGrid1, resultFile);
			
			dataGrid1.DataSource = result;
			// Columns are fitted to the rows here and after each scanned row: Mono fits them only
			// when they are added, to the empty grid.
			dataGrid1.AutoResizeColumns();
			dataGrid1.ContextMenu = contextMenu2;
			
			MirenoGraphicMenu men = new MirenoGraphicMenu();
			men.Init(contextMenu2);
			Opacity = 100;
		}

		#region -> Auto scan all sub-direfory
		/// <summary>
		/// Returns the last path segment, or "_1" when the path holds no separator.
		/// </summary>
		private string GetDirName(string dir)
		{
			int i = dir.LastIndexOf(Path.DirectorySeparatorChar);
			if(i<0) return "_1";
			return dir.Substring(i+1);
			
		}
		private void DoScan(string dir)
		{
			// Each result file is named after the last segment of SDir plus the rest of the path
			// with separators turned into underscores. With SDir "C:\Scans" and dir
			// "C:\Scans\A\B", the file is SaveDir\Scans_A_B.txt, and for SDir itself it is
			// SaveDir\Scans.txt.
			string file = Path.Combine(SaveDir, GetDirName(SDir) + dir.Substring(SDir.Length).Replace(Path.DirectorySeparatorChar,'_')+ ".txt");
			// Kept so the context menu can later find this folder's images.
			CurentDir = dir;
			resultFile = file;

			// DoScan runs on the scan thread: the form's controls and the table bound to its grid
			// are changed on the form's own thread.
			Invoke((MethodInvoker)delegate { statusBarPanel1.Text = "Đang Quét"; statusBarPanel2.Text = dir; });
			FileInfo fi = new FileInfo(file);
			// Held in a field so that Progress_FormClosed can close it if the form closes during a
			// scan.
			tw = fi.CreateText();
		
			//Get All File in fders:
			string[] fileList = Directory.GetFiles(dir, "*"+ImageExt);
			Array.Sort(fileList);
			// Drops trailing files that do not fill a whole sheet; with 7 images and 2 pages per
			// sheet, 6 are kept.
			Array.Resize(ref fileList, fileList.Length - fileList.Length % defs.Length);
			System.Drawing.Bitmap bitmap = null;
			string rndKey = FreeImage.RandString();
			// When IsValid is false, the loop below stops once PubVars.DemoCount reaches 20.
			PubVars.IsValid = FreeImage.ToCmp(rndKey).Equals(FreeImage.FVXv3("MCSCANNER", rndKey));
			PrepareExec mScanner = null;
			DataRow row = null;
			string rs="";int count = 0;

            string strLine = "";

			// The files are taken in sorted order, in groups of defs.Length, one group per answer
			// sheet. Images past the last whole group were left out of fileList above.
			for(int i=0; i<fileList.Length && (PubVars.IsValid || PubVars.DemoCount <20); i+=defs.Length)
			{
				PubVars.ErrCode = ErrorCode.None;
				row = result.NewRow();
				rs="";
				//Get all images of a combination:
				strLine = "";
				string s = "";
				for(int j = 0; j< defs.Length; j++)
				{
					bitmap = FreeImage.LoadBitmap(fileList[i+j]);
					if(j==0)
					{
						s = fileList[i+j];
						s = Path.GetFileName(s);
						s = s.Substring(0, s.LastIndexOf("."));
						s = Common.PadRight(s, 30);
					}

					// An image whose two resolutions differ, or whose resolution differs from the
					// template's, is flagged; a No at the prompt closes the writer and returns,
					// skipping export and WriteLog.
					if(bitmap.VerticalResolution != bitmap.HorizontalResolution  || bitmap.VerticalResolution != PubVars.Resolution)
					{
						if(!resAsked)
						{
							if(MsgBox.Show("File: " + fileList[i+j] + " sai độ phân giải. Tiếp tục?", PubVars.ProNameBrief, MsgBoxButton.YesNo, MsgBoxIcon.Question) == DialogResult.No) {tw.Close(); return;}
							resAsked = true;
						}
						PubVars.ErrCode = ErrorCode.InvalidResolution;
					}
					// PubVars.ErrCode is read right after this object is built.
					mScanner = new PrepareExec(bitmap, defs[j]);

					if(PubVars.ErrCode == ErrorCode.MarkNotFound)
					{
                        // Answering No sets marAns false, so every later page without marks is
                        // left blank without asking; Yes sets marAsked, and later pages are
                        // scanned anyway.
                        if (!marAsked && marAns)
                        {
                            if (MsgBox.Show("File: " + fileList[i + j] + " không thấy dấu nhận dạng.\nChấm không dùng dấu nhận dạng (bài này và các bài tương tự)?", PubVars.ProNameBrief, MsgBoxButton.YesNo, MsgBoxIcon.Question) == DialogResult.No)
                                marAns = false;
                            else
                                marAsked = true;
                        }
                        if (!marAns)
                        {
                            // The 16 spaces keep every page's slot in Diff the same width, so
                            // GetDiff still finds later pages; strLine is padded by that page's
                            // field length.
                            rs += "".PadLeft(16, ' ');
                            strLine += "".PadLeft(defs[j].TotalFieldLength(), ' ');
                            continue;
                        }
                    }

					// Four right-aligned 4-character numbers per page; Dx 3, Dy -12, DiffSize 0,0
					// give "   3 -12   0   0".
					rs += 	mScanner.Dx.ToString().PadLeft(4, ' ') +
							mScanner.Dy.ToString().PadLeft(4, ' ') +
							defs[j].DiffSize.X.ToString().PadLeft(4, ' ') +
							defs[j].DiffSize.Y.ToString().PadLeft(4, ' ');
					// ScanResult fills the row's field cells by ref and returns the same answers
					// as text for the result file.
					strLine +=  mScanner.ScanResult(ref row);
				}
				string err;
				// The Err cell is the error code number, or a single space when there is none.
				if(PubVars.ErrCode!=ErrorCode.None)
					err = Common.PadRight(((int)PubVars.ErrCode).ToString(), 1);
				else
					err = " ";
				row["Err"] = err;
				// STT is the 1-based sheet number in file order, padded to six digits; count 4
				// gives "000005".
				row["STT"] = (count+1).ToString().PadLeft(6, '0');
				// Stores the number of pages beyond the first; mnuEditFld_Click adds one back.
				row["Pages"] = defs.Length-1;
				row["SourceFile"] = s.Trim();
				strLine += "//" + rs;
				row["Diff"] = rs;
				Invoke((MethodInvoker)delegate
				{
					// The newest sheet is inserted at the top, and the first cell is selected.
					result.Rows.InsertAt(row, 0);

					try
					{
						dataGrid1.AutoResizeColumns();
						if(dataGrid1.CurrentCell.RowIndex != 0) dataGrid1.CurrentCell = dataGrid1[0,0];
					}
					catch{}
				});
                // The line is written as error, extra pages, STT, padded source name, then answers
                // followed by "//" and the Diff text.
                tw.WriteLine(err + " " + (defs.Length - 1).ToString() + " " + (count + 1).ToString().PadLeft(6, '0') + " " + s + " " + strLine);
				// The writer is flushed every 10 sheets.
				if((count+1) % 10 == 0) tw.Flush();

				// Images read so far as a percentage of fileList; with 2 pages, 40 files and the
				// 5th sheet, the value is 2*5*(100/40) = 25.
				Invoke((MethodInvoker)delegate { progressBar.Value = (int)Math.Round(defs.Length*(count+1)*(100/(float)fileList.Length),0); });
				PubVars.DemoCount++;
				// DemoCount wraps back to 0 at 100.
				if(PubVars.DemoCount == 100) PubVars.DemoCount =0;
				if(!PubVars.IsValid && PubVars.DemoCount >=20)
				{
					MsgBox.Show("Đây là bản chạy thử!", PubVars.ProNameBrief);
				}
				TotalForm++;

				count ++;
				bitmap.Dispose();
				GC.Collect();
				PubVars.ErrCode = ErrorCode.None;
			}
			//delete bitmap:
			try
			{
				// Guarded because bitmap is still null when no sheet was read.
				bitmap.Dispose();
			}
			catch{}
			tw.Close();

			//save excel
			if(SaveExt != ".txt")
			{
				// Removes ".txt", then appends SaveExt; any value other than ".csv" exports as
				// Excel.
				string sFile = file.Substring(0, file.Length-4);
				ElteLor.Data.MirenoToExcel.ExportFormat exf = ElteLor.Data.MirenoToExcel.ExportFormat.Excel;
				if(SaveExt == ".csv")
					exf = ElteLor.Data.MirenoToExcel.ExportFormat.Csv;
		
				var exp = new ElteLor.Data.MirenoToExcel();

				// Exports the whole table, which DoScanAll clears before each folder, so each
				// export holds one folder's rows.
				exp.ExportDetails(result, exf, sFile + SaveExt);
			}
			WriteLog(file, dir);
			PubVars.DemoCount = 0;
        }

		/// <summary>
		/// Depth-first walk. A folder with no images is not scanned, but its subfolders still are
		/// when the box is ticked.
		/// </summary>
		private void DoScanAll(string startDir)
		{
			if(Directory.GetFiles(startDir, "*"+ImageExt).Length>0)
			{
				Invoke((MethodInvoker)delegate { result.Rows.Clear(); });
				DoScan(startDir);
			}
			// The check box is read on the worker thread at each level, so unticking it during a
			// scan stops the descent into later subfolders.
			if(!chkScanChild.Checked) return;
			string[] dirs = Directory.GetDirectories(startDir);
			for(int i = 0; i<dirs.Length && (PubVars.IsValid || PubVars.DemoCount<20); i++)
			{
				DoScanAll(dirs[i]);
			}
		}
		#endregion

		//dung de auto quet all subdir
		private void Do()
		{
			// Validity is worked out again before the walk starts.
			string rndKey = FreeImage.RandString();
			PubVars.IsValid = FreeImage.ToCmp(rndKey).Equals(FreeImage.FVXv3("MCSCANNER", rndKey));
			Invoke((MethodInvoker)delegate { chkScanChild.Enabled = false; });
			DoScanAll(SDir);
			Invoke((MethodInvoker)delegate { bnStop.Enabled = false; progressBar.Value = 0; bnStart.Enabled = false; });
			// TotalForm counts sheets across all scanned folders.
			ElteLor.Windows.Forms.MsgBox.Show("Đã quét xong " + TotalForm.ToString() + " form", PubVars.ProNameBrief);
		}
		#region Events
		private void bnStart_Click(object sender, EventArgs e)
		{
			// A paused scan is resumed instead of starting a new one.
			if(thread != null && thread.ThreadState == ThreadState.Suspended)
			{
				thread.Resume();
				bnStart.Enabled = false;
				bnStop.Enabled = true;
                return;
			}
	
            // Otherwise a new worker is started when none exists or the last one is no longer
            // running.
            if (thread == null || thread.ThreadState != ThreadState.Running)
            {
                bnStart.Enabled = false;
                bnStop.Enabled = true;
                thread = new Thread(new ThreadStart(Do));
                thread.Priority = ThreadPriority.Highest;
                thread.Start();	
            }
		}

		private void Progress_Closing(object sender, CancelEventArgs e)
		{
            // A window close that did not come from the exit button goes through the same prompt
            // first.
            if (!asked) bnExit_Click(null, null);

            e.Cancel = !closed;
			if(thread != null)
			{
				// The thread is resumed before Abort because aborting a suspended thread raises
				// ThreadStateException.
				try{thread.Resume();}catch{}
				try{thread.Abort();}catch{}
			}
		}

		private void bnStop_Click(object sender, EventArgs e)
		{
			bnStart.Enabled = true;
			bnStop.Enabled = false;
			try
			{
				// Pauses the worker; Start resumes it.
				thread.Suspend();
			}
			catch{}
			// Turns off automatic column sizing.
			dataGrid1.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.None;
		}

		#endregion

		#region -> Context menu
		/// <summary>
		/// Parses the Diff text back into per-page offsets; "   3 -12   0   0" gives (3,-12) for
		/// page 0. A page whose slice is missing or unreadable stays (0,0), and an empty string
		/// gives all zeros.
		/// </summary>
		private Point[] GetDiff(string diff, int nPages)
		{
			if(string.IsNullOrEmpty(diff)) return new Point[nPages];
			Point[] ret = new Point[nPages];
			string  d1, d2;
			for(int i=0; i<nPages; i++)
			{
				try
				{
					// DoScan writes 16 characters per page, so page i's fields start at i*16.
					d1 = diff.Substring(i*16, 4);
					d2 = diff.Substring(i*16 + 4, 4);
					ret[i] = new Point(Convert.ToInt16(d1), Convert.ToInt16(d2));
				}catch{}
			}
			return ret;
		}

		private void mnuEditFld_Click(object sender, EventArgs e)
		{
            try
            {
                // The grid cells are read by index: 1 as STT, 2 as source name, 3 as extra page
                // count, 4 as Diff, and from 5 onward as field values. Any failure in this method
                // is ignored.
                if (hit.Type != DataGridViewHitTestType.Cell) return;
                string file = dataGrid1.Rows[hit.RowIndex].Cells[2].Value.ToString().Trim();
                int nPages = 0;
                try
                {
                    nPages = Convert.ToInt16((dataGrid1.Rows[hit.RowIndex].Cells[3].Value));
                }
                catch { }
                string strFile;

                string[] list = new string[nPages + 1];
                if (nPages > 0)
                {
                    string[] files = Directory.GetFiles(CurentDir, "*" + ImageExt);
                    Array.Sort(files);
                    // The image group is found from the row's STT (1-based, in file order) times
                    // pages per sheet, over the folder listing sorted as in DoScan.
                    int i = (Convert.ToInt32(dataGrid1.Rows[hit.RowIndex].Cells[1].Value) - 1) * (nPages + 1);
                    strFile = files[i];
                    for (int k = 0; k <= nPages; k++)
                    {
                        list[k] = files[k + i];
                    }
                }
                else
                {
                    // With one page per sheet, the image path is rebuilt from the source name and
                    // the image extension.
                    strFile = Path.Combine(CurentDir, file.Trim() + ImageExt);
                    list[0] = strFile;
                }
                ViewForm view = new ViewForm();
                view.ListFiles = list;
                view.Template = DefineFile;
                view.Values = new string[dataGrid1.ColumnCount - 5];
                for (int k = 0; k < dataGrid1.ColumnCount - 5; k++)
                {
                    view.Values[k] = dataGrid1[k + 5, hit.RowIndex].Value.ToString();
                }
                Point[] pt = GetDiff(dataGrid1.Rows[hit.RowIndex].Cells[4].Value.ToString(), nPages + 1);
                for (int k = 0; k < pt.Length; k++)
                {
                    // Each page gets the offset measured when it was scanned.
                    view.Designer.Document.Pages[k].Diff = pt[k];
                }
                view.ShowDialog();
            }
            catch { }

		}

		/// <summary>
		/// Writes a small XML file beside the result file holding the template path, date and
		/// scanned folder.
		/// </summary>
		private void WriteLog(string file, string dir)
		{
			StreamWriter sw = new StreamWriter(file + ".log");
			sw.WriteLine("<?xml version=\"1.0\" standalone=\"yes\"?>");
			sw.WriteLine("<logs>");
			sw.WriteLine("<add key=\"Template\" value=\"" + this.DefineFile + "\"/>");
			sw.WriteLine("<add key=\"time\" value=\"" + DateTime.Now.ToLongDateString() + "\"/>");
			sw.WriteLine("<add key=\"directory\" value=\"" + dir + "\"/>");
			sw.WriteLine("</logs>");
			sw.Close();
		}
		#endregion

		private void contextMenu2_Popup(object sender, EventArgs e)
		{
            // The "view error" item is shown only when the current row's Err cell is not blank.
            string txt = dataGrid1.CurrentRow.Cells[0].Value.ToString().Trim();
            if (txt != "")
            {
                menuItem1.Visible = true;
            }
            else
            {
                menuItem1.Visible = false;
            }
		}

		private void menuItem1_Click(object sender, EventArgs e)
		{
			string err = dataGrid1.CurrentRow.Cells[0].Value.ToString().Trim();
			try{
				// The Err text is converted to a number and shown as its description; text that
				// cannot be converted shows nothing.
				ElteLor.Windows.Forms.MsgBox.Show(Common.GetErrorDesc(Convert.ToInt16(err)), PubVars.ProNameBrief);
			}catch{}
		}

		private void groupBox1_Resize(object sender, EventArgs e)
		{
			// Fills the width left of the three buttons; with a 760 width, left 8 and 64-wide
			// buttons, 760-16-192-8 = 544.
			progressBar.Width = groupBox1.Width - 2 * progressBar.Left - bnStart.Width - bnStop.Width - bnExit.Width - 8;
			bnStart.Left = progressBar.Left + progressBar.Width + 4;
			bnStop.Left = bnStart.Left + bnStart.Width + 2;
			bnExit.Left = bnStop.Left + bnStop.Width + 2;
			chkScanChild.Left = bnStart.Left;
		}

		private void Progress_Resize(object sender, EventArgs e)
		{
			// Both boxes keep a 40-pixel margin against the form's width, and the grid also
			// against its height.
			groupBox1.Size = new Size(Width-40, groupBox1.Height);
			dataGrid1.Size = new Size(Width-40, Height - dataGrid1.Top-40);
		}

		private void Progress_FormClosed(object sender, FormClosedEventArgs e)
		{
			try
			{
				// Closes the writer left open by a scan that was still running.
				tw.Close();
			}
			catch{}
		}

		private void dataGrid1_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
		{
			// Reuses the hit stored by the MouseDown that preceded the double click.
			mnuEditFld_Click(null, null);
		}

		private void dataGrid1_MouseDown(object sender, MouseEventArgs e)
		{
			try
			{
				hit = dataGrid1.HitTest(e.X, e.Y);
				if(e.Button == MouseButtons.Right && hit.Type == DataGridViewHitTestType.Cell)
				{
					contextMenu2.Show(dataGrid1, e.Location);
				}
			}catch{}
		}

		/// <summary>
		/// Attaching this empty handler stops the grid from showing its default error dialog.
		/// </summary>
		private void dataGrid1_DataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}

		private void bnExit_Click(object sender, EventArgs e)
		{
            if (thread != null && (thread.ThreadState == ThreadState.Running || thread.ThreadState == ThreadState.Suspended))
            {
                bool wasRunning = thread.ThreadState == ThreadState.Running;
                // The worker is paused while the question is open. Yes resumes it; No resumes it
                // only if it had been running, and marks the close as refused.
                thread.Suspend();
                if (ElteLor.Windows.Forms.MsgBox.Show("Chương trình đang quét. Có thoát không?", PubVars.ProNameBrief, MsgBoxButton.YesNo) == DialogResult.Yes)
                {
                    thread.Resume();
                }
                else
                {
                    try
                    {
                        if (wasRunning) thread.Resume();
                    }
                    catch { }
                    closed = false;
                    asked = false;
                    return;
                }
            }
            asked = true;
            closed = true;
            Close();
		}

		/// <summary>
		/// Escape goes through the same exit path.
		/// </summary>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			if(e.KeyData == Keys.Escape)
			{
				bnExit_Click(null, null);
			}
		}
		#endregion

	}
}
