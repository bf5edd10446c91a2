namespace McScanner
{
    public partial class MainForm : System.Windows.Forms.Form, McScanner.Define.Forms.IMainTool
    {
        #region Private methods

        private void insertReportControl(object sender, System.EventArgs e)
        {
            Designer.InsertControl((System.Type)this.reportControls[(sender as System.Windows.Forms.MenuItem).Index]);
        }

        #endregion		// Private methods

        #region Public methods

        public virtual void UpdateTool(McScanner.Define.Forms.MainToolArgs arg)
        {
            if (arg.Init)
            {
                this.UpdateToolWindowVisible();
            }
        }
        #endregion		// Public methods



        #region Public properties

        /// <summary>
        /// Gets the Designer instance.
        /// </summary>
        public McScanner.Define.Forms.McDesigner Designer
        {
            get { return reportDesigner; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tool window is visible.
        /// </summary>
        public bool ShowToolWindow
        {
            get { return toolWindowPanel.Visible; }
            set
            {
                toolWindowPanel.Visible = value;
                toolWindowSplitter.Visible = value;
            }
        }

        #endregion		// Public properties




        #region Private methods

        private void cl_Localize(object sender, System.EventArgs e)
        {
            //Form Caption
            this.Text = this.cl.GetString("Text", "Chương Trình Nhận Dạng Trắc Nghiệm",true);
            // Menu items
            this.exitMenuItem.Text = this.cl.GetString("ExitDesigner", this.exitMenuItem.Text,true);
            this.fileMenuItem.Text = this.cl.GetString("fileMenuItem", this.fileMenuItem.Text,true);
            this.editMenuItem.Text = this.cl.GetString("editMenuItem", this.editMenuItem.Text,true);
            this.insertMenuItem.Text = this.cl.GetString("insertMenuItem", this.insertMenuItem.Text,true);
            this.viewMenuItem.Text = this.cl.GetString("viewMenuItem", this.viewMenuItem.Text,true);
            this.reportMenuItem.Text = this.cl.GetString("reportMenuItem", this.reportMenuItem.Text,true);
            this.helpMenuItem.Text = this.cl.GetString("helpMenuItem", this.helpMenuItem.Text,true);
            this.aboutMenuItem.Text = this.cl.GetString("aboutMenuItem", this.aboutMenuItem.Text,true);

            // Tab pages
            this.propertiesTabPage.Text = this.cl.GetString("Properties", this.propertiesTabPage.Text);
            this.documentTreeTabPage.Text = this.cl.GetString("DocumentTree", this.documentTreeTabPage.Text);

            this.scanMenuItem.Text = this.cl.GetString("scanMenuItem", this.scanMenuItem.Text, true);
            this.viewResultMenuItem.Text = this.cl.GetString("viewResultMenuItem", this.viewResultMenuItem.Text, true);
            this.openHelpMenuItem.Text = this.cl.GetString("openHelpMenuItem", this.openHelpMenuItem.Text, true);
            this.mnuAnalyse.Text = this.cl.GetString("mnuAnalyse", this.mnuAnalyse.Text);
        }

        private void Designer_Load(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Validates before closing the document
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DesignerForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = !this.Designer.CheckSaveDocument();
        }

        private void DesignerForm_DocumentProperties_Execute(object sender, System.EventArgs e)
        {
            this.toolWindowTabControl.SelectedTab = this.propertiesTabPage;
        }

        /// <summary>
        /// See the base classes.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void exitMenuItem_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        private void InitActions()
        {
            if (this.Designer != null)
            {
                this.Designer.Tools.Add(this);

                this.Designer.Actions["SelectMode"].BindControl(this.selectMenuItem);
                this.Designer.Actions["PanMode"].BindControl(this.panMenuItem);
                this.Designer.Actions["ZoomInMode"].BindControl(this.zoomInMenuItem);
                this.Designer.Actions["ZoomOutMode"].BindControl(this.zoomOutMenuItem);
                this.Designer.Actions["NewDocument"].BindControl(this.newMenuItem);
                this.Designer.Actions["Open"].BindControl(this.openMenuItem);
                this.Designer.Actions["Save"].BindControl(this.saveMenuItem);
                this.Designer.Actions["SaveAs"].BindControl(this.saveAsMenuItem);
                this.Designer.Actions["DeleteObjects"].BindControl(this.deleteObjectsMenuItem);
                this.Designer.Actions["AddPage"].BindControl(this.addPageMenuItem);
                this.Designer.Actions["DeletePage"].BindControl(this.deletePageMenuItem);
                this.Designer.Actions["CopyObjects"].BindControl(this.copyObjectsMenuItem);
                this.Designer.Actions["PasteObjects"].BindControl(this.pasteObjectsMenuItem);
                this.Designer.Actions["Undo"].BindControl(this.undoMenuItem);
                this.Designer.Actions["Redo"].BindControl(this.redoMenuItem);
                this.Designer.Actions["PageWidth"].BindControl(this.pageWidthMenuItem);
                this.Designer.Actions["WholePage"].BindControl(this.wholePageMenuItem);
                this.Designer.Actions["ActualSize"].BindControl(this.actualSizeMenuItem);
                this.Designer.Actions["ShowGrid"].BindControl(this.showGridMenuItem);
                this.Designer.Actions["SnapToGrid"].BindControl(this.snapToGridMenuItem);
                this.Designer.Actions["ShowRulers"].BindControl(this.showRulersMenuItem);
                this.Designer.Actions["About"].BindControl(this.aboutMenuItem);

                // Events
                this.Designer.Actions["NewDocument"].Execute += new System.EventHandler(Designer_Load);
                this.Designer.Actions["Save"].Execute += new System.EventHandler(Designer_Load);
                this.Designer.Actions["Open"].Execute += new System.EventHandler(Designer_Load);
                this.Designer.Load += new System.EventHandler(Designer_Load);
            }
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.mainMenu = new System.Windows.Forms.MainMenu(this.components);
            this.fileMenuItem = new System.Windows.Forms.MenuItem();
            this.newMenuItem = new System.Windows.Forms.MenuItem();
            this.openMenuItem = new System.Windows.Forms.MenuItem();
            this.saveMenuItem = new System.Windows.Forms.MenuItem();
            this.saveAsMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.exitMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem4 = new System.Windows.Forms.MenuItem();
            this.editMenuItem = new System.Windows.Forms.MenuItem();
            this.undoMenuItem = new System.Windows.Forms.MenuItem();
            this.redoMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.copyObjectsMenuItem = new System.Windows.Forms.MenuItem();
            this.pasteObjectsMenuItem = new System.Windows.Forms.MenuItem();
            this.deleteObjectsMenuItem = new System.Windows.Forms.MenuItem();
            this.insertMenuItem = new System.Windows.Forms.MenuItem();
            this.scanMenuItem = new System.Windows.Forms.MenuItem();
            this.viewResultMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem5 = new System.Windows.Forms.MenuItem();
            this.mnuAnalyse = new System.Windows.Forms.MenuItem();
            this.viewMenuItem = new System.Windows.Forms.MenuItem();
            this.selectMenuItem = new System.Windows.Forms.MenuItem();
            this.panMenuItem = new System.Windows.Forms.MenuItem();
            this.viewSep1MenuItem = new System.Windows.Forms.MenuItem();
            this.pageWidthMenuItem = new System.Windows.Forms.MenuItem();
            this.wholePageMenuItem = new System.Windows.Forms.MenuItem();
            this.actualSizeMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem13 = new System.Windows.Forms.MenuItem();
            this.zoomInMenuItem = new System.Windows.Forms.MenuItem();
            this.zoomOutMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.showGridMenuItem = new System.Windows.Forms.MenuItem();
            this.snapToGridMenuItem = new System.Windows.Forms.MenuItem();
            this.showRulersMenuItem = new System.Windows.Forms.MenuItem();
            this.reportMenuItem = new System.Windows.Forms.MenuItem();
            this.addPageMenuItem = new System.Windows.Forms.MenuItem();
            this.deletePageMenuItem = new System.Windows.Forms.MenuItem();
            this.helpMenuItem = new System.Windows.Forms.MenuItem();
            this.aboutMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem6 = new System.Windows.Forms.MenuItem();
            this.openHelpMenuItem = new System.Windows.Forms.MenuItem();
            this.errrorListSplitter = new System.Windows.Forms.Splitter();
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolWindowSplitter = new System.Windows.Forms.Splitter();
            this.toolWindowPanel = new System.Windows.Forms.Panel();
            this.toolWindowTabControl = new System.Windows.Forms.TabControl();
            this.propertiesTabPage = new System.Windows.Forms.TabPage();
            this.documentTreeTabPage = new System.Windows.Forms.TabPage();
            this.reportDesigner = new McScanner.Define.Forms.McDesigner();
            this.designerToolBox = new McScanner.Define.Forms.DesignerToolBox();
            this.objectsPropertyGrid = new McScanner.Define.Forms.MainPropertyGrid();
            this.designerDocumentTree1 = new McScanner.Define.Forms.TemplateTree();
            this.designerStatusBar = new McScanner.Define.Forms.MainStatusBar();
            this.designerToolBarControl1 = new McScanner.Define.Forms.MainToolBar();
            this.cl = new McScanner.Tools.ControlLocalizer(this.components);
            this.panel1.SuspendLayout();
            this.toolWindowPanel.SuspendLayout();
            this.toolWindowTabControl.SuspendLayout();
            this.propertiesTabPage.SuspendLayout();
            this.documentTreeTabPage.SuspendLayout();
            this.SuspendLayout();
            // 
            // mainMenu
            // 
            this.mainMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.fileMenuItem,
            this.editMenuItem,
            this.insertMenuItem,
            this.viewMenuItem,
            this.reportMenuItem,
            this.helpMenuItem});
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.Index = 0;
            this.fileMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.newMenuItem,
            this.openMenuItem,
            this.saveMenuItem,
            this.saveAsMenuItem,
            this.menuItem2,
            this.exitMenuItem,
            this.menuItem4});
            this.fileMenuItem.Text = "Định Nghĩa";
            // 
            // newMenuItem
            // 
            this.newMenuItem.Index = 0;
            this.newMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlN;
            this.newMenuItem.Text = "Tạo Mẫu1";
            // 
            // openMenuItem
            // 
            this.openMenuItem.Index = 1;
            this.openMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlO;
            this.openMenuItem.Text = "Mở Mẫu";
            // 
            // saveMenuItem
            // 
            this.saveMenuItem.Index = 2;
            this.saveMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlS;
            this.saveMenuItem.Text = "Lưu Mẫu";
            // 
            // saveAsMenuItem
            // 
            this.saveAsMenuItem.Index = 3;
            this.saveAsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlShiftS;
            this.saveAsMenuItem.Text = "Lưu Tên Khác...";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Index = 5;
            this.exitMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlQ;
            this.exitMenuItem.Text = "Thoát";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // menuItem4
            // 
            this.menuItem4.Index = 6;
            this.menuItem4.Shortcut = System.Windows.Forms.Shortcut.CtrlF1;
            this.menuItem4.Text = "Test";
            this.menuItem4.Visible = false;
            // 
            // editMenuItem
            // 
            this.editMenuItem.Index = 1;
            this.editMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.undoMenuItem,
            this.redoMenuItem,
            this.menuItem1,
            this.copyObjectsMenuItem,
            this.pasteObjectsMenuItem,
            this.deleteObjectsMenuItem});
            this.editMenuItem.Text = "Tiện Ích";
            // 
            // undoMenuItem
            // 
            this.undoMenuItem.Index = 0;
            this.undoMenuItem.Text = "Phục Hồi";
            // 
            // redoMenuItem
            // 
            this.redoMenuItem.Index = 1;
            this.redoMenuItem.Text = "Hủy Phục Hồi";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 2;
            this.menuItem1.Text = "-";
            // 
            // copyObjectsMenuItem
            // 
            this.copyObjectsMenuItem.Index = 3;
            this.copyObjectsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlC;
            this.copyObjectsMenuItem.Text = "Chép Vùng Vào Bộ Đệm";
            // 
            // pasteObjectsMenuItem
            // 
            this.pasteObjectsMenuItem.Index = 4;
            this.pasteObjectsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlV;
            this.pasteObjectsMenuItem.Text = "Dán Vùng Từ Bộ Đệm";
            // 
            // deleteObjectsMenuItem
            // 
            this.deleteObjectsMenuItem.Index = 5;
            this.deleteObjectsMenuItem.Shortcut = System.Windows.Forms.Shortcut.CtrlD;
            this.deleteObjectsMenuItem.Text = "Xóa Vùng Đang Chọn";
            // 
            // insertMenuItem
            // 
            this.insertMenuItem.Index = 2;
            this.insertMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.scanMenuItem,
            this.viewResultMenuItem,
            this.menuItem5,
            this.mnuAnalyse});
            this.insertMenuItem.Text = "Thực Hiện";
            // 
            // scanMenuItem
            // 
            this.scanMenuItem.Index = 0;
            this.scanMenuItem.Shortcut = System.Windows.Forms.Shortcut.F9;
            this.scanMenuItem.Text = "Quét Nhận Dạng";
            this.scanMenuItem.Click += new System.EventHandler(this.DoScanning);
            // 
            // viewResultMenuItem
            // 
            this.viewResultMenuItem.Index = 1;
            this.viewResultMenuItem.Shortcut = System.Windows.Forms.Shortcut.F10;
            this.viewResultMenuItem.Text = "Xem Kết Quả Đã Quét";
            this.viewResultMenuItem.Click += new System.EventHandler(this.DoViewing);
            // 
            // menuItem5
            // 
            this.menuItem5.Index = 2;
            this.menuItem5.Text = "-";
            // 
            // mnuAnalyse
            // 
            this.mnuAnalyse.Index = 3;
            this.mnuAnalyse.Shortcut = System.Windows.Forms.Shortcut.F11;
            this.mnuAnalyse.Text = "Phân Tích Nhận Dạng 1 File Ảnh";
            this.mnuAnalyse.Click += new System.EventHandler(this.mnuAnalyse_Click);
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.Index = 3;
            this.viewMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.selectMenuItem,
            this.panMenuItem,
            this.viewSep1MenuItem,
            this.pageWidthMenuItem,
            this.wholePageMenuItem,
            this.actualSizeMenuItem,
            this.menuItem13,
            this.zoomInMenuItem,
            this.zoomOutMenuItem,
            this.menuItem3,
            this.showGridMenuItem,
            this.snapToGridMenuItem,
            this.showRulersMenuItem});
            this.viewMenuItem.Text = "Hiển Thị";
            // 
            // selectMenuItem
            // 
            this.selectMenuItem.Index = 0;
            this.selectMenuItem.Text = "Chế Độ Chọn";
            // 
            // panMenuItem
            // 
            this.panMenuItem.Index = 1;
            this.panMenuItem.Text = "Chế Độ Cuộn";
            // 
            // viewSep1MenuItem
            // 
            this.viewSep1MenuItem.Index = 2;
            this.viewSep1MenuItem.Text = "-";
            // 
            // pageWidthMenuItem
            // 
            this.pageWidthMenuItem.Index = 3;
            this.pageWidthMenuItem.Text = "Xem Vừa Chiều Ngang";
            // 
            // wholePageMenuItem
            // 
            this.wholePageMenuItem.Index = 4;
            this.wholePageMenuItem.Text = "Xem Vừa Màn Hình";
            // 
            // actualSizeMenuItem
            // 
            this.actualSizeMenuItem.Index = 5;
            this.actualSizeMenuItem.Text = "Xem Kích Cỡ Thật";
            // 
            // menuItem13
            // 
            this.menuItem13.Index = 6;
            this.menuItem13.Text = "-";
            // 
            // zoomInMenuItem
            // 
            this.zoomInMenuItem.Index = 7;
            this.zoomInMenuItem.Text = "Phóng To";
            // 
            // zoomOutMenuItem
            // 
            this.zoomOutMenuItem.Index = 8;
            this.zoomOutMenuItem.Text = "Thu Nhỏ";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 9;
            this.menuItem3.Text = "-";
            // 
            // showGridMenuItem
            // 
            this.showGridMenuItem.Index = 10;
            this.showGridMenuItem.Text = "Vẽ Lưới";
            // 
            // snapToGridMenuItem
            // 
            this.snapToGridMenuItem.Index = 11;
            this.snapToGridMenuItem.Text = "Khít Vùng Vào Lưới";
            // 
            // showRulersMenuItem
            // 
            this.showRulersMenuItem.Checked = true;
            this.showRulersMenuItem.Index = 12;
            this.showRulersMenuItem.Text = "Hiển Thị Thước";
            this.showRulersMenuItem.Click += new System.EventHandler(this.showRulersMenuItem_Click);
            // 
            // reportMenuItem
            // 
            this.reportMenuItem.Index = 4;
            this.reportMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addPageMenuItem,
            this.deletePageMenuItem});
            this.reportMenuItem.Text = "Phân Trang";
            // 
            // addPageMenuItem
            // 
            this.addPageMenuItem.Index = 0;
            this.addPageMenuItem.Text = "Thêm Trang";
            // 
            // deletePageMenuItem
            // 
            this.deletePageMenuItem.Index = 1;
            this.deletePageMenuItem.Text = "Xóa Trang";
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.Index = 5;
            this.helpMenuItem.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.aboutMenuItem,
            this.menuItem6,
            this.openHelpMenuItem});
            this.helpMenuItem.Text = "Trợ Giúp";
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Index = 0;
            this.aboutMenuItem.Text = "Thông Tin Sản Phẩm";
            // 
            // menuItem6
            // 
            this.menuItem6.Index = 1;
            this.menuItem6.Text = "-";
            // 
            // openHelpMenuItem
            // 
            this.openHelpMenuItem.Index = 2;
            this.openHelpMenuItem.Shortcut = System.Windows.Forms.Shortcut.F1;
            this.openHelpMenuItem.Text = "Mở Tài Liệu Hướng Dẫn";
            this.openHelpMenuItem.Click += new System.EventHandler(this.openHelpMenuItem_Click);
            // 
            // errrorListSplitter
            // 
            this.errrorListSplitter.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.errrorListSplitter.Location = new System.Drawing.Point(0, 237);
            this.errrorListSplitter.MinExtra = 100;
            this.errrorListSplitter.MinSize = 100;
            this.errrorListSplitter.Name = "errrorListSplitter";
            this.errrorListSplitter.Size = new System.Drawing.Size(592, 3);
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
            this.panel1.Location = new System.Drawing.Point(0, 26);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(592, 211);
            this.panel1.TabIndex = 11;
            // 
            // toolWindowSplitter
            // 
            this.toolWindowSplitter.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowSplitter.Location = new System.Drawing.Point(357, 0);
            this.toolWindowSplitter.MinSize = 100;
            this.toolWindowSplitter.Name = "toolWindowSplitter";
            this.toolWindowSplitter.Size = new System.Drawing.Size(3, 211);
            this.toolWindowSplitter.TabIndex = 14;
            this.toolWindowSplitter.TabStop = false;
            // 
            // toolWindowPanel
            // 
            this.toolWindowPanel.Controls.Add(this.toolWindowTabControl);
            this.toolWindowPanel.Dock = System.Windows.Forms.DockStyle.Right;
            this.toolWindowPanel.Location = new System.Drawing.Point(360, 0);
            this.toolWindowPanel.Name = "toolWindowPanel";
            this.toolWindowPanel.Padding = new System.Windows.Forms.Padding(2);
            this.toolWindowPanel.Size = new System.Drawing.Size(232, 211);
            this.toolWindowPanel.TabIndex = 12;
            // 
            // toolWindowTabControl
            // 
            this.toolWindowTabControl.Controls.Add(this.propertiesTabPage);
            this.toolWindowTabControl.Controls.Add(this.documentTreeTabPage);
            this.toolWindowTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.toolWindowTabControl.ItemSize = new System.Drawing.Size(58, 18);
            this.toolWindowTabControl.Location = new System.Drawing.Point(2, 2);
            this.toolWindowTabControl.Name = "toolWindowTabControl";
            this.toolWindowTabControl.SelectedIndex = 0;
            this.toolWindowTabControl.Size = new System.Drawing.Size(228, 207);
            this.toolWindowTabControl.TabIndex = 7;
            // 
            // propertiesTabPage
            // 
            this.propertiesTabPage.Controls.Add(this.objectsPropertyGrid);
            this.propertiesTabPage.Location = new System.Drawing.Point(4, 22);
            this.propertiesTabPage.Name = "propertiesTabPage";
            this.propertiesTabPage.Size = new System.Drawing.Size(220, 181);
            this.propertiesTabPage.TabIndex = 0;
            this.propertiesTabPage.Text = "Properties";
            this.propertiesTabPage.UseVisualStyleBackColor = true;
            // 
            // documentTreeTabPage
            // 
            this.documentTreeTabPage.Controls.Add(this.designerDocumentTree1);
            this.documentTreeTabPage.Location = new System.Drawing.Point(4, 22);
            this.documentTreeTabPage.Name = "documentTreeTabPage";
            this.documentTreeTabPage.Size = new System.Drawing.Size(220, 183);
            this.documentTreeTabPage.TabIndex = 3;
            this.documentTreeTabPage.Text = "Document Tree";
            this.documentTreeTabPage.UseVisualStyleBackColor = true;
            this.documentTreeTabPage.Visible = false;
            // 
            // reportDesigner
            // 
            this.reportDesigner.Dock = System.Windows.Forms.DockStyle.Fill;
            this.reportDesigner.Document = null;
            this.reportDesigner.Location = new System.Drawing.Point(24, 0);
            this.reportDesigner.Name = "reportDesigner";
            this.reportDesigner.PageNumber = 0;
            this.reportDesigner.ShowRulers = false;
            this.reportDesigner.Size = new System.Drawing.Size(333, 211);
            this.reportDesigner.TabIndex = 13;
            // 
            // designerToolBox
            // 
            this.designerToolBox.Designer = this.reportDesigner;
            this.designerToolBox.Dock = System.Windows.Forms.DockStyle.Left;
            this.designerToolBox.Location = new System.Drawing.Point(0, 0);
            this.designerToolBox.Name = "designerToolBox";
            this.designerToolBox.Size = new System.Drawing.Size(24, 211);
            this.designerToolBox.TabIndex = 11;
            // 
            // objectsPropertyGrid
            // 
            this.objectsPropertyGrid.Designer = this.reportDesigner;
            this.objectsPropertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.objectsPropertyGrid.Location = new System.Drawing.Point(0, 0);
            this.objectsPropertyGrid.Name = "objectsPropertyGrid";
            this.objectsPropertyGrid.Padding = new System.Windows.Forms.Padding(2);
            this.objectsPropertyGrid.Size = new System.Drawing.Size(220, 181);
            this.objectsPropertyGrid.TabIndex = 4;
            // 
            // designerDocumentTree1
            // 
            this.designerDocumentTree1.Caption = "Cây Cấu Trúc Mẫu";
            this.designerDocumentTree1.Designer = this.reportDesigner;
            this.designerDocumentTree1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.designerDocumentTree1.Location = new System.Drawing.Point(0, 0);
            this.designerDocumentTree1.Name = "designerDocumentTree1";
            this.designerDocumentTree1.Size = new System.Drawing.Size(220, 183);
            this.designerDocumentTree1.TabIndex = 6;
            // 
            // designerStatusBar
            // 
            this.designerStatusBar.Designer = this.reportDesigner;
            this.designerStatusBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.designerStatusBar.Location = new System.Drawing.Point(0, 240);
            this.designerStatusBar.Name = "designerStatusBar";
            this.designerStatusBar.Size = new System.Drawing.Size(592, 24);
            this.designerStatusBar.TabIndex = 2;
            // 
            // designerToolBarControl1
            // 
            this.designerToolBarControl1.Designer = this.reportDesigner;
            this.designerToolBarControl1.Dock = System.Windows.Forms.DockStyle.Top;
            this.designerToolBarControl1.Location = new System.Drawing.Point(0, 0);
            this.designerToolBarControl1.Name = "designerToolBarControl1";
            this.designerToolBarControl1.Size = new System.Drawing.Size(592, 26);
            this.designerToolBarControl1.TabIndex = 3;
            // 
            // cl
            // 
            this.cl.Control = this;
            this.cl.Section = "MainForm";
            this.cl.Localize += new System.EventHandler(this.cl_Localize);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(592, 264);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.errrorListSplitter);
            this.Controls.Add(this.designerStatusBar);
            this.Controls.Add(this.designerToolBarControl1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.Menu = this.mainMenu;
            this.MinimumSize = new System.Drawing.Size(400, 300);
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.DesignerForm_Closing);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.MainForm_KeyDown);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.panel1.ResumeLayout(false);
            this.toolWindowPanel.ResumeLayout(false);
            this.toolWindowTabControl.ResumeLayout(false);
            this.propertiesTabPage.ResumeLayout(false);
            this.documentTreeTabPage.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private void PrepareActions()
        {
        }

        private void toolWindow_Click(object sender, System.EventArgs e)
        {
            this.ShowToolWindow = !this.ShowToolWindow;
        }



        private void UpdateToolWindowVisible()
        {
            if (this.Designer.Document != null)
            {
                this.toolWindowPanel.Enabled = true;
                if (!this.Designer.Document.IsTemplate)
                {
                    this.toolWindowTabControl.TabPages.Remove(this.documentTreeTabPage);
                }
                else if (!this.toolWindowTabControl.TabPages.Contains(this.documentTreeTabPage))
                {
                    this.toolWindowTabControl.TabPages.Add(this.documentTreeTabPage);
                }
            }
            else
            {
                this.toolWindowPanel.Enabled = false;
            }
        }

        #endregion		// Private methods


        #region Data

        private System.ComponentModel.IContainer components;

        public McScanner.Tools.ControlLocalizer cl;

        #region Public methods


        void McScanner.Define.Forms.IMainTool.SetStatusText(string text)
        {
        }
        #endregion		// Public methods

        private void MainForm_Load(object sender, System.EventArgs e)
        {
            string strKey = FreeImage.RandString();
            this.mnuAnalyse.Text = Common.FormatText(this.mnuAnalyse.Text);
            bool isRely = FreeImage.ToCmp(strKey).Equals(FreeImage.FVXv3("MCSCANNER", strKey));
            if (!isRely)
            {
                Register frmRegister = new Register();
                frmRegister.ShowDialog();
             }
            strKey = FreeImage.RandString();
            PubVars.IsValid = FreeImage.ToCmp(strKey).Equals(FreeImage.FVXv3("MCSCANNER", strKey));
            if (!PubVars.IsValid)
            {
                this.Text +="*****Bản Chạy Thử*****";
            }

            ElteLor.Windows.Forms.MirenoGraphicMenu menu = new ElteLor.Windows.Forms.MirenoGraphicMenu();
            if (PubVars.CodeTable.ToLower() == "abc")
            {
                menu.Font = new System.Drawing.Font("_tahoma", 8);
            }
            McScanner.Define.Forms.MainToolBar toolbar = new McScanner.Define.Forms.MainToolBar();
            menu.Init(mainMenu, toolbar.images);
            // Only its image list is kept, for the menu icons.
            toolbar.Dispose();
            menu.AddIcon(newMenuItem, 10);
            menu.AddIcon(openMenuItem, 9);
            menu.AddIcon(saveMenuItem, 12);
            menu.AddIcon(copyObjectsMenuItem, 25);
            menu.AddIcon(pasteObjectsMenuItem, 11);
            menu.AddIcon(deleteObjectsMenuItem, 1);
            menu.AddIcon(undoMenuItem, 2);
            menu.AddIcon(redoMenuItem, 3);
            menu.AddIcon(selectMenuItem, 31);
            menu.AddIcon(panMenuItem, 21);
            menu.AddIcon(zoomInMenuItem, 15);
            menu.AddIcon(zoomOutMenuItem, 16);
            menu.AddIcon(pageWidthMenuItem, 19);
            menu.AddIcon(wholePageMenuItem, 20);
            menu.AddIcon(actualSizeMenuItem, 22);
            menu.AddIcon(showGridMenuItem, 29);
            menu.AddIcon(snapToGridMenuItem, 32);
            menu.AddIcon(showRulersMenuItem, 33);
            menu.AddIcon(addPageMenuItem, 23);
            menu.AddIcon(deletePageMenuItem, 27);
        }

        #endregion		// Data
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Splitter errrorListSplitter;
        private System.Windows.Forms.Panel toolWindowPanel;
        private System.Windows.Forms.Splitter toolWindowSplitter;
        private System.Windows.Forms.TabControl toolWindowTabControl;
        private System.Windows.Forms.TabPage propertiesTabPage;
        private System.Windows.Forms.TabPage documentTreeTabPage;
        private System.Windows.Forms.MainMenu mainMenu;
        private System.Windows.Forms.MenuItem fileMenuItem;
        private System.Windows.Forms.MenuItem newMenuItem;
        private System.Windows.Forms.MenuItem openMenuItem;
        private System.Windows.Forms.MenuItem saveMenuItem;
        private System.Windows.Forms.MenuItem saveAsMenuItem;
        private System.Windows.Forms.MenuItem menuItem2;
        private System.Windows.Forms.MenuItem exitMenuItem;
        private System.Windows.Forms.MenuItem menuItem4;
        private System.Windows.Forms.MenuItem editMenuItem;
        private System.Windows.Forms.MenuItem undoMenuItem;
        private System.Windows.Forms.MenuItem redoMenuItem;
        private System.Windows.Forms.MenuItem menuItem1;
        private System.Windows.Forms.MenuItem copyObjectsMenuItem;
        private System.Windows.Forms.MenuItem pasteObjectsMenuItem;
        private System.Windows.Forms.MenuItem deleteObjectsMenuItem;
        private System.Windows.Forms.MenuItem insertMenuItem;
        private System.Windows.Forms.MenuItem viewMenuItem;
        private System.Windows.Forms.MenuItem selectMenuItem;
        private System.Windows.Forms.MenuItem panMenuItem;
        private System.Windows.Forms.MenuItem viewSep1MenuItem;
        private System.Windows.Forms.MenuItem pageWidthMenuItem;
        private System.Windows.Forms.MenuItem wholePageMenuItem;
        private System.Windows.Forms.MenuItem actualSizeMenuItem;
        private System.Windows.Forms.MenuItem menuItem13;
        private System.Windows.Forms.MenuItem zoomInMenuItem;
        private System.Windows.Forms.MenuItem zoomOutMenuItem;
        private System.Windows.Forms.MenuItem menuItem3;
        private System.Windows.Forms.MenuItem showGridMenuItem;
        private System.Windows.Forms.MenuItem snapToGridMenuItem;
        private System.Windows.Forms.MenuItem showRulersMenuItem;
        private System.Windows.Forms.MenuItem reportMenuItem;
        private System.Windows.Forms.MenuItem addPageMenuItem;
        private System.Windows.Forms.MenuItem deletePageMenuItem;
        private System.Windows.Forms.MenuItem helpMenuItem;
        private System.Windows.Forms.MenuItem aboutMenuItem;
        private McScanner.Define.Forms.MainPropertyGrid objectsPropertyGrid;
        private System.Collections.ArrayList reportControls;
        private McScanner.Define.Forms.TemplateTree designerDocumentTree1;
        public McScanner.Define.Forms.DesignerToolBox designerToolBox;

        private McScanner.Define.Forms.MainStatusBar designerStatusBar;
        private McScanner.Define.Forms.MainToolBar designerToolBarControl1;
        private System.Windows.Forms.MenuItem scanMenuItem;
        private System.Windows.Forms.MenuItem viewResultMenuItem;
        private System.Windows.Forms.MenuItem openHelpMenuItem;
        private System.Windows.Forms.MenuItem menuItem5;
        private System.Windows.Forms.MenuItem mnuAnalyse;
        private System.Windows.Forms.MenuItem menuItem6;
        private McScanner.Define.Forms.McDesigner reportDesigner;
        public MainForm()
        {
            //
            // Required designer variables.
            //
            this.reportControls = new System.Collections.ArrayList();
            //
            // Create designer.
            //
            InitializeComponent();

            InitActions();
        }
    }
}
