using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;

using McScanner.Define.Forms;
using McScanner.Define.Objects;
using McScanner.Tools;
using ElteLor.Windows.Forms;
using ElteLor.Data;

namespace McScanner
{
	public class DoScanFile : Form, IMainTool
	{
		private System.ComponentModel.IContainer components;
        public DesignerToolBox designerToolBox;
		private Splitter errrorListSplitter;

		private Panel panel1;
        ArrayList reportControls = new ArrayList();
		private McDesigner reportDesigner;
		private Panel toolWindowPanel;
		private Splitter toolWindowSplitter;
		private SplitContainer spliter;
		private MenuStrip menuStrip1;
		private ToolStripMenuItem thoátToolStripMenuItem;
        public ElteLor.Windows.Forms.MirenoTextBox txtFStandard;
        private Label label4;
        private Label label1;
        public ElteLor.Windows.Forms.MirenoTextBox txtTemplate;
        public ElteLor.Windows.Forms.MirenoTextBox txtSDir;
        private ElteLor.Windows.Forms.MirenoButton btnStdBrowse;
        private ElteLor.Windows.Forms.MirenoButton btnSBrowse;
        private Label label8;
        private Label label11;
        private NumericUpDown RatioDark;
        private Label label3;
        private Button button1;
        private Label label10;
        private NumericUpDown RatioDiff;
        private Label label9;
        private Label label6;
        private Label label5;
        private DataGridViewTextBoxColumn STT;
        private DataGridViewTextBoxColumn Field;
        private DataGridViewTextBoxColumn Val;
        private ContextMenuStrip contextMenuStrip1;
        private ToolStripMenuItem xToolStripMenuItem;
        private DataGridView grdResult;

        PageParams[] defs = null;
        DataTable result = null;
        DataTable grdSource = null;
        string[] ListFile=null;
        string ImageExt;
        PrepareExec[] pre = null;
		#region Constructors

		public DoScanFile()
		{
			InitializeComponent();
		}

		#endregion Constructors



		#region Properties


		public McScanner.Define.Forms.McDesigner Designer
		{
			get{return reportDesigner;}
		}


		public bool ShowToolWindow
		{
			// The panel and its splitter are shown and hidden together.
			get{return toolWindowPanel.Visible;}
			set
			{
				toolWindowPanel.Visible = value;
				toolWindowSplitter.Visible = value;
			}
		}

		#endregion Properties


		#region IDesigner Members

		/// <summary>
		/// Status text sent to this form is ignored.
		/// </summary>
		void IMainTool.SetStatusText(string text)
		{

		}
		#endregion IDesigner Members

		private void Designer_Load(object sender, EventArgs e)
		{
			this.Text = Common.FormatText(this.Text);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DoScanFile));
            this.errrorListSplitter = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.reportDesigner = new McScanner.Define.Forms.McDesigner();
            this.toolWindowSplitter = new System.Windows.Forms.Splitter();
            this.designerToolBox = new McScanner.Define.Forms.DesignerToolBox();
            this.toolWindowPanel = new System.Windows.Forms.Panel();
            this.spliter = new System.Windows.Forms.SplitContainer();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label10 = new System.Windows.Forms.Label();
            this.RatioDiff = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.RatioDark = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.btnStdBrowse = new ElteLor.Windows.Forms.MirenoButton();
            this.btnSBrowse = new ElteLor.Windows.Forms.MirenoButton();
            this.txtTemplate = new ElteLor.Windows.Forms.MirenoTextBox();
            this.txtSDir = new ElteLor.Windows.Forms.MirenoTextBox();
            this.txtFStandard = new ElteLor.Windows.Forms.MirenoTextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.grdResult = new System.Windows.Forms.DataGridView();
            this.STT = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Field = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Val = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.thoátToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.xToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panel1.SuspendLayout();
            this.toolWindowPanel.SuspendLayout();
            this.spliter.Panel1.SuspendLayout();
            this.spliter.Panel2.SuspendLayout();
            this.spliter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.RatioDiff)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioDark)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdResult)).BeginInit();
            this.menuStrip1.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // errrorListSplitter
            // 
            this.errrorListSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errrorListSplitter.Location = new System.Drawing.Point(0, 561);
            this.errrorListSplitter.MinExtra = 100;
            this.errrorListSplitter.MinSize = 100;
            this.errrorListSplitter.Name = "errrorListSplitter";
            this.errrorListSplitter.Size = new System.Drawing.Size(784, 3);
            this.errrorListSplitter.TabIndex = 9;
            this.errrorListSplitter.TabStop = false;
            this.errrorListSplitter.Visible = false;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.reportDesigner);
            this.panel1.Controls.Add(this.toolWindowSplitter);
            this.panel1.Controls.Add(this.designerToolBox);
            this.panel1.Controls.Add(this.toolWindowPanel);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(0, 24);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(784, 537);
            this.panel1.TabIndex = 11;
            // 
            // reportDesigner
            // 
            this.reportDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportDesigner.Document = null;
            this.reportDesigner.Location = new System.Drawing.Point(24, 0);
            this.reportDesigner.Name = "reportDesigner";
            this.reportDesigner.PageNumber = 0;
            this.reportDesigner.ShowRulers = false;
            this.reportDesigner.Size = new System.Drawing.Size(429, 537);
            this.reportDesigner.TabIndex = 13;
            // 
            // toolWindowSplitter
            // 
            this.toolWindowSplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowSplitter.Location = new System.Drawing.Point(453, 0);
            this.toolWindowSplitter.MinSize = 100;
            this.toolWindowSplitter.Name = "toolWindowSplitter";
            this.toolWindowSplitter.Size = new System.Drawing.Size(3, 537);
            this.toolWindowSplitter.TabIndex = 14;
            this.toolWindowSplitter.TabStop = false;
            // 
            // designerToolBox
            // 
            this.designerToolBox.Designer = this.reportDesigner;
            this.designerToolBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.designerToolBox.Enabled = false;
            this.designerToolBox.Location = new System.Drawing.Point(0, 0);
            this.designerToolBox.Name = "designerToolBox";
            this.designerToolBox.Size = new System.Drawing.Size(24, 537);
            this.designerToolBox.TabIndex = 11;
            // 
            // toolWindowPanel
            // 
            this.toolWindowPanel.Controls.Add(this.spliter);
            this.toolWindowPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowPanel.Location = new System.Drawing.Point(456, 0);
            this.toolWindowPanel.MinimumSize = new System.Drawing.Size(300, 500);
            this.toolWindowPanel.Name = "toolWindowPanel";
            this.toolWindowPanel.Padding = new System.Windows.Forms.Padding(2);
            this.toolWindowPanel.Size = new System.Drawing.Size(328, 537);
            this.toolWindowPanel.TabIndex = 12;
            // 
            // spliter
            // 
            this.spliter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spliter.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.spliter.Location = new System.Drawing.Point(2, 2);
            this.spliter.Name = "spliter";
            this.spliter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spliter.Panel1
            // 
            this.spliter.Panel1.Controls.Add(this.label6);
            this.spliter.Panel1.Controls.Add(this.label5);
            this.spliter.Panel1.Controls.Add(this.button1);
            this.spliter.Panel1.Controls.Add(this.label10);
            this.spliter.Panel1.Controls.Add(this.RatioDiff);
            this.spliter.Panel1.Controls.Add(this.label9);
            this.spliter.Panel1.Controls.Add(this.label11);
            this.spliter.Panel1.Controls.Add(this.RatioDark);
            this.spliter.Panel1.Controls.Add(this.label3);
            this.spliter.Panel1.Controls.Add(this.label8);
            this.spliter.Panel1.Controls.Add(this.btnStdBrowse);
            this.spliter.Panel1.Controls.Add(this.btnSBrowse);
            this.spliter.Panel1.Controls.Add(this.txtTemplate);
            this.spliter.Panel1.Controls.Add(this.txtSDir);
            this.spliter.Panel1.Controls.Add(this.txtFStandard);
            this.spliter.Panel1.Controls.Add(this.label4);
            this.spliter.Panel1.Controls.Add(this.label1);
            // 
            // spliter.Panel2
            // 
            this.spliter.Panel2.Controls.Add(this.grdResult);
            this.spliter.Panel2.Padding = new System.Windows.Forms.Padding(0, 0, 0, 20);
            this.spliter.Size = new System.Drawing.Size(324, 533);
            this.spliter.SplitterDistance = 269;
            this.spliter.TabIndex = 0;
            // 
            // label6
            // 
            this.label6.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.label6.ForeColor = System.Drawing.Color.MediumBlue;
            this.label6.Location = new System.Drawing.Point(3, 16);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(315, 23);
            this.label6.TabIndex = 133;
            this.label6.Text = "Phân Tích Nhận Dạng 1 File Ảnh";
            // 
            // label5
            // 
            this.label5.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Bold);
            this.label5.ForeColor = System.Drawing.Color.MediumBlue;
            this.label5.Location = new System.Drawing.Point(3, 246);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(200, 23);
            this.label5.TabIndex = 132;
            this.label5.Text = "Kết quả nhận dạng";
            // 
            // button1
            // 
            this.button1.ForeColor = System.Drawing.Color.MediumBlue;
            this.button1.Location = new System.Drawing.Point(226, 197);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(88, 23);
            this.button1.TabIndex = 130;
            this.button1.Text = "Quét/Quét lại";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label10
            // 
            this.label10.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label10.ForeColor = System.Drawing.Color.MediumBlue;
            this.label10.Location = new System.Drawing.Point(172, 200);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 23);
            this.label10.TabIndex = 129;
            this.label10.Text = "%";
            // 
            // RatioDiff
            // 
            this.RatioDiff.ForeColor = System.Drawing.Color.MediumBlue;
            this.RatioDiff.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.RatioDiff.Location = new System.Drawing.Point(124, 200);
            this.RatioDiff.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.RatioDiff.Minimum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.RatioDiff.Name = "RatioDiff";
            this.RatioDiff.Size = new System.Drawing.Size(48, 20);
            this.RatioDiff.TabIndex = 128;
            this.RatioDiff.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.RatioDiff.Value = new decimal(new int[] {
            125,
            0,
            0,
            0});
            // 
            // label9
            // 
            this.label9.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label9.ForeColor = System.Drawing.Color.MediumBlue;
            this.label9.Location = new System.Drawing.Point(20, 200);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(120, 23);
            this.label9.TabIndex = 127;
            this.label9.Text = "- Độ phân biệt";
            // 
            // label11
            // 
            this.label11.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label11.ForeColor = System.Drawing.Color.MediumBlue;
            this.label11.Location = new System.Drawing.Point(171, 164);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(32, 23);
            this.label11.TabIndex = 126;
            this.label11.Text = "%";
            // 
            // RatioDark
            // 
            this.RatioDark.ForeColor = System.Drawing.Color.MediumBlue;
            this.RatioDark.Increment = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.RatioDark.Location = new System.Drawing.Point(123, 164);
            this.RatioDark.Maximum = new decimal(new int[] {
            200,
            0,
            0,
            0});
            this.RatioDark.Minimum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.RatioDark.Name = "RatioDark";
            this.RatioDark.Size = new System.Drawing.Size(48, 20);
            this.RatioDark.TabIndex = 125;
            this.RatioDark.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.RatioDark.Value = new decimal(new int[] {
            25,
            0,
            0,
            0});
            // 
            // label3
            // 
            this.label3.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label3.ForeColor = System.Drawing.Color.MediumBlue;
            this.label3.Location = new System.Drawing.Point(19, 164);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(120, 23);
            this.label3.TabIndex = 124;
            this.label3.Text = "- Độ tương phản";
            // 
            // label8
            // 
            this.label8.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label8.ForeColor = System.Drawing.Color.MediumBlue;
            this.label8.Location = new System.Drawing.Point(3, 135);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(144, 23);
            this.label8.TabIndex = 123;
            this.label8.Text = "Dấu hiệu chọn đáp án";
            // 
            // btnStdBrowse
            // 
            this.btnStdBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnStdBrowse.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnStdBrowse.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnStdBrowse.Image = null;
            this.btnStdBrowse.Location = new System.Drawing.Point(286, 95);
            this.btnStdBrowse.Name = "btnStdBrowse";
            this.btnStdBrowse.Size = new System.Drawing.Size(32, 23);
            this.btnStdBrowse.TabIndex = 122;
            this.btnStdBrowse.Text = "...";
            this.btnStdBrowse.UseVisualStyleBackColor = false;
            this.btnStdBrowse.Click += new System.EventHandler(this.btnStdBrowse_Click);
            // 
            // btnSBrowse
            // 
            this.btnSBrowse.BackColor = System.Drawing.Color.Transparent;
            this.btnSBrowse.Font = new System.Drawing.Font("Tahoma", 9F);
            this.btnSBrowse.ForeColor = System.Drawing.Color.MediumBlue;
            this.btnSBrowse.Image = null;
            this.btnSBrowse.Location = new System.Drawing.Point(286, 51);
            this.btnSBrowse.Name = "btnSBrowse";
            this.btnSBrowse.Size = new System.Drawing.Size(32, 23);
            this.btnSBrowse.TabIndex = 120;
            this.btnSBrowse.Text = "...";
            this.btnSBrowse.UseVisualStyleBackColor = false;
            this.btnSBrowse.Click += new System.EventHandler(this.btnSBrowse_Click);
            // 
            // txtTemplate
            // 
            this.txtTemplate.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtTemplate.Font = new System.Drawing.Font("Tahoma", 9F);
            this.txtTemplate.ForeColor = System.Drawing.Color.MediumBlue;
            this.txtTemplate.Location = new System.Drawing.Point(91, 95);
            this.txtTemplate.Name = "txtTemplate";
            this.txtTemplate.ReadOnly = true;
            this.txtTemplate.Size = new System.Drawing.Size(193, 22);
            this.txtTemplate.TabIndex = 119;
            this.txtTemplate.Text = "(Nhấn nút ...(bên cạnh) để chọn tập tin mẫu)";
            // 
            // txtSDir
            // 
            this.txtSDir.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.txtSDir.Font = new System.Drawing.Font("Tahoma", 9F);
            this.txtSDir.ForeColor = System.Drawing.Color.MediumBlue;
            this.txtSDir.Location = new System.Drawing.Point(91, 51);
            this.txtSDir.Name = "txtSDir";
            this.txtSDir.Size = new System.Drawing.Size(193, 22);
            this.txtSDir.TabIndex = 117;
            // 
            // txtFStandard
            // 
            this.txtFStandard.Font = new System.Drawing.Font("Tahoma", 9F);
            this.txtFStandard.ForeColor = System.Drawing.Color.MediumBlue;
            this.txtFStandard.Location = new System.Drawing.Point(91, 97);
            this.txtFStandard.Name = "txtFStandard";
            this.txtFStandard.Size = new System.Drawing.Size(24, 22);
            this.txtFStandard.TabIndex = 113;
            this.txtFStandard.Visible = false;
            // 
            // label4
            // 
            this.label4.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label4.ForeColor = System.Drawing.Color.MediumBlue;
            this.label4.Location = new System.Drawing.Point(3, 99);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(120, 23);
            this.label4.TabIndex = 115;
            this.label4.Text = "File định nghĩa";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F);
            this.label1.ForeColor = System.Drawing.Color.MediumBlue;
            this.label1.Location = new System.Drawing.Point(3, 57);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 23);
            this.label1.TabIndex = 114;
            this.label1.Text = "File ảnh";
            // 
            // grdResult
            // 
            this.grdResult.AllowUserToAddRows = false;
            this.grdResult.AllowUserToDeleteRows = false;
            this.grdResult.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdResult.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.STT,
            this.Field,
            this.Val});
            this.grdResult.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdResult.Location = new System.Drawing.Point(0, 0);
            this.grdResult.Name = "grdResult";
            this.grdResult.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.grdResult.Size = new System.Drawing.Size(324, 240);
            this.grdResult.TabIndex = 0;
            this.grdResult.CellDoubleClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.grdResult_CellDoubleClick);
            // 
            // STT
            // 
            this.STT.DataPropertyName = "STT";
            this.STT.HeaderText = "STT";
            this.STT.Name = "STT";
            this.STT.Width = 40;
            // 
            // Field
            // 
            this.Field.DataPropertyName = "Field";
            this.Field.HeaderText = "Vùng";
            this.Field.Name = "Field";
            // 
            // Val
            // 
            this.Val.DataPropertyName = "Val";
            this.Val.HeaderText = "Kết quả";
            this.Val.Name = "Val";
            this.Val.Width = 200;
            // 
            // menuStrip1
            // 
            this.menuStrip1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.thoátToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(784, 24);
            this.menuStrip1.TabIndex = 12;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // thoátToolStripMenuItem
            // 
            this.thoátToolStripMenuItem.Name = "thoátToolStripMenuItem";
            this.thoátToolStripMenuItem.Size = new System.Drawing.Size(52, 20);
            this.thoátToolStripMenuItem.Text = "Thoát";
            this.thoátToolStripMenuItem.Click += new System.EventHandler(this.thoátToolStripMenuItem_Click);
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.xToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(188, 26);
            // 
            // xToolStripMenuItem
            // 
            this.xToolStripMenuItem.Name = "xToolStripMenuItem";
            this.xToolStripMenuItem.Size = new System.Drawing.Size(187, 22);
            this.xToolStripMenuItem.Text = "Xem ma trận độ đen";
            this.xToolStripMenuItem.Click += new System.EventHandler(this.xToolStripMenuItem_Click);
            // 
            // DoScanFile
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.errrorListSplitter);
            this.Controls.Add(this.menuStrip1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MainMenuStrip = this.menuStrip1;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "DoScanFile";
            this.ShowInTaskbar = false;
            this.Text = "Phân Tích Nhận Dạng 1 File Ảnh";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.DoScanFile_FormClosed);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.DoScanFile_KeyDown);
            this.Load += new System.EventHandler(this.DoScanFile_Load);
            this.panel1.ResumeLayout(false);
            this.toolWindowPanel.ResumeLayout(false);
            this.spliter.Panel1.ResumeLayout(false);
            this.spliter.Panel1.PerformLayout();
            this.spliter.Panel2.ResumeLayout(false);
            this.spliter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.RatioDiff)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.RatioDark)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdResult)).EndInit();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private void toolWindow_Click(object sender, EventArgs e)
		{
			ShowToolWindow = !ShowToolWindow;
		}

		public virtual void UpdateTool( MainToolArgs arg)
		{
			if (arg.Init)
			{
				UpdateToolWindowVisible();
			}
		}


		private void UpdateToolWindowVisible()
		{
			// The tool window takes input only while a template document is loaded.
			if (Designer.Document != null)
			{
				toolWindowPanel.Enabled = true;
				return;
			}

				toolWindowPanel.Enabled = false;
		}
        #region My Code

        private bool LoadInfo()
        {
            McTemplate template = null;
            ScannerUtils SU = null;
            try
            {
                XmlSerializationManager manager = new XmlSerializationManager();
                template = (McTemplate)manager.DeSerialize(this.txtFStandard.Text);
            }
            catch { }
            // Deserialization errors are swallowed. A null template, or one with more pages than
            // PubVars.PageCount, gets the same error message.
            if (template == null || template.Pages.Count > PubVars.PageCount)
            {
                MsgBox.Show("Mẫu có lỗi!!", PubVars.ProNameBrief);
                return false;
            }
            this.Designer.Document = template;
            // The chosen image goes on the current page first. DoScan later sets the image of
            // every page.
            this.Designer.CurrentPage.ImageFile = this.txtSDir.Text;
            SU = new ScannerUtils(template);

            // There is one PageParams per template page, so defs.Length is the number of images
            // one scan consumes.
            defs = new PageParams[template.Pages.Count];
            // The template's resolution is what DoScan compares each bitmap against.
            PubVars.Resolution = SU.GetResolution();
            for (int p = 0; p < template.Pages.Count; p++)
                defs[p] = new PageParams(template, p);

            // A fresh result table is built for every load.
            result = SU.CreateTableResult();
            ImageExt = template.ImageExt;
            return true;
        }
        private void DoScanFile_Load(object sender, EventArgs e)
        {
            // This stays true while the form is open, and FormClosed sets it back to false.
            Program.Debuging = true;
            this.Text = Common.FormatText(this.Text);
            grdSource = new DataTable();
            grdSource.Columns.Add("STT", typeof(int));
            grdSource.Columns.Add("Field", typeof(string));
            grdSource.Columns.Add("Val", typeof(string));
            grdSource.DefaultView.AllowEdit = false;
            grdSource.DefaultView.AllowDelete = false;
            this.grdResult.DataSource = grdSource;
            // A saved template path whose file is gone is cleared, so a scan reports the
            // definition file as missing.
            this.txtFStandard.Text = Common.ReadSetting("Template");
            if (System.IO.File.Exists(txtFStandard.Text) == true)
                txtTemplate.Text = Path.GetFileName(txtFStandard.Text);
            else
                txtFStandard.Text = "";
            // The density-matrix menu is attached only when Program.Debug is "1".
            if (Program.Debug == "1") grdResult.ContextMenuStrip = contextMenuStrip1;
            // A disabled paint box takes no mouse or key input, so the designer only displays.
            Designer.paintBox.Enabled = false;
        }

        private void btnSBrowse_Click(object sender, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "JPEG|*.jpg|BITMAP|*.bmp|GIF|*.gif";
            if (this.txtSDir.Text != "") dlg.FileName = this.txtSDir.Text;
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                this.txtSDir.Text = dlg.FileName;
            }
        }

        private void btnStdBrowse_Click(object sender, EventArgs e)
        {
            OpenSaveTemplate dlg = new OpenSaveTemplate(true);
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                this.txtFStandard.Text = dlg.FileName;
                txtTemplate.Text = Path.GetFileName(txtFStandard.Text);
                // The template path is saved under "Template" and read back on the next load.
                Common.WriteSetting("Template", this.txtFStandard.Text);
            }
        }

        private void button1_Click(object sender, EventArgs e)
        {
            if (System.IO.File.Exists(txtSDir.Text) == false)
            {
                MsgBox.Show("Không tìm thấy file!", PubVars.ProNameBrief);
                txtSDir.Focus();
                return;
            }

            if (System.IO.File.Exists(txtFStandard.Text) == false)
            {
                MsgBox.Show("File định nghĩa không có!", PubVars.ProNameBrief);
                txtFStandard.Focus();
                return;
            }
            string templateFile = txtFStandard.Text;
            // The last four characters are compared case-insensitively.
            if (templateFile.Substring(templateFile.Length - 4).ToLower() != ".xml")
            {
                MsgBox.Show("File định nghĩa phải là file .xml!", PubVars.ProNameBrief);
                txtFStandard.Focus();
                return;
            }

            // The spin boxes hold percentages. For example, 25 becomes 0.25 and 125 becomes 1.25.
            PubVars.RatioDark = (float)RatioDark.Value / 100;
            PubVars.RatioDiff = (float)RatioDiff.Value / 100;

            if(LoadInfo())
                DoScan();
        }
        private void DoScan()
        {
            grdSource.Rows.Clear();

            // Only the folder of this path is used, so the .txt file never needs to exist.
            FileInfo fi = new FileInfo(this.txtSDir.Text + ".txt");
            pre = new PrepareExec[defs.Length];
            ListFile = new String[defs.Length];
            Bitmap bmp = null;
            // Files are sorted by name, so the pages of one sheet sit next to each other.
            string[] files = System.IO.Directory.GetFiles(fi.Directory.FullName, "*" + ImageExt);
            Array.Sort(files);
            // The typed path must exactly match a listed path that has the template's image
            // extension. Otherwise the index is -1.
            int idx = Array.IndexOf(files,txtSDir.Text);
            if (idx == -1)
            {
                MsgBox.Show("Error!");
                return;
            }
            // Steps back to the start of the sheet's group. For example, with 3 pages, index 7
            // becomes 6 and files 6, 7 and 8 are scanned.
            while ((idx % defs.Length) != 0)
                idx--;
            // A last group with fewer files than pages is rejected.
            if (idx + defs.Length > files.Length)
            {
                MsgBox.Show("Không đủ file ảnh cho các trang của mẫu!", PubVars.ProNameBrief);
                return;
            }
            for (int i = idx; i < idx + defs.Length; i++)
                ListFile[i-idx] = files[i];

            DataRow row = null;
            // Resetting before each page means a MarkNotFound seen below came from this page's
            // PrepareExec.
            PubVars.ErrCode = ErrorCode.None;
            // One result row gathers every page's fields, and ScanResult fills it by ref.
            row = result.NewRow();
            for (int i = 0; i < defs.Length; i++)
            {
                bmp = FreeImage.LoadBitmap(files[idx + i]);
                // The image must have equal horizontal and vertical resolution, matching the
                // template. The user may still go on.
                if (bmp.VerticalResolution != bmp.HorizontalResolution || bmp.VerticalResolution != PubVars.Resolution)
                    if (MsgBox.Show("File: " + files[idx + i] + " sai độ phân giải. Tiếp tục?", PubVars.ProNameBrief, MsgBoxButton.YesNo, MsgBoxIcon.Question) == DialogResult.No)
                    {
                        // Stopping here keeps the grid rows already added for earlier pages.
                        bmp.Dispose();
                        return;
                    }

                pre[i] = new PrepareExec(bmp, defs[i]);
                if (PubVars.ErrCode == ErrorCode.MarkNotFound &&
                    MsgBox.Show("File: " + files[idx + i] + " không thấy dấu nhận dạng.\nChấm không dùng dấu nhận dạng?", PubVars.ProNameBrief, MsgBoxButton.YesNo, MsgBoxIcon.Question) == DialogResult.No)
                {
                    bmp.Dispose();
                    return;
                }
                
                pre[i].ScanResult(ref row);
                DataRow r;
                // Page i adds the rows of its own fields, whose columns follow the earlier pages'.
                for (int j = 5 + defs[i].StartIndex; j < 5 + defs[i].StartIndex + defs[i].ListFields.Count; j++)
                {
                    r = grdSource.NewRow();
                    // Result columns 0 to 4 come before the fields, so column 5 gets STT 1.
                    r["STT"] = j - 4;
                    r["Field"] = result.Columns[j].Caption;
                    r["Val"] = row[j];
                    grdSource.Rows.Add(r);
                }
                // The designer pages then show the scanned images, shifted by the offsets
                // PrepareExec found.
                Designer.Document.Pages[i].ImageFile = ListFile[i];
                Designer.Document.Pages[i].Diff = new Point(pre[i].Dx, pre[i].Dy);
                bmp.Dispose();
                // Memory is collected after each page, before the next bitmap is loaded.
                GC.Collect();
                PubVars.ErrCode = ErrorCode.None;
            }
            try
            {
                bmp.Dispose();
            }
            catch { }
        }

        private void grdResult_CellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            // Nothing is shown before a scan has listed its fields.
            if (Program.Debug != "1" || grdResult.CurrentCell == null) return;

            ViewMatrix frm = new ViewMatrix();
            frm.RelMatrix = new ArrayList();
            frm.StdDark = new ArrayList();
            // Listing stops at the first page not scanned, so pages after an aborted one are left
            // out.
            for (int i = 0; i < pre.Length && pre[i] != null; i++)
                for (int j = 0; j < pre[i].ViewMatrix.Count; j++)
                {
                    frm.RelMatrix.Add(pre[i].ViewMatrix[j]);
                    frm.StdDark.Add(((McField)pre[i].Params.ListFields[j]).StdDark);
                    frm.cboField.Items.Add(((McField)pre[i].Params.ListFields[j]).Text);
                }
            // The combo index equals the grid row only while both list fields page by page in the
            // same order. This also needs each ViewMatrix count to match its page's field count.
            frm.cboField.SelectedIndex = grdResult.CurrentCell.RowIndex;
            frm.ShowDialog(this);
            frm.Dispose();
        }
        #endregion

        private void xToolStripMenuItem_Click(object sender, EventArgs e)
        {
            grdResult_CellDoubleClick(null, null);
        }

        private void thoátToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void DoScanFile_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
                this.Close();
        }

        private void DoScanFile_FormClosed(object sender, FormClosedEventArgs e)
        {
            Program.Debuging = false;
        }

    }
}
