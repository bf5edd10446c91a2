/*
 * Draws a horizontal strip of slanted tabs by hand on an inner panel, with a scroll bar docked on
 * the left that appears only when the tabs are wider than the panel. Each paint of the panel
 * measures the tab widths from their text, sizes the scroll bar, scrolls the selected tab into
 * view if a change asked for it, and then draws every tab. Setting Index or Tabs, or resizing,
 * sets ensureVisible and invalidates the panel, and the next paint consumes that flag. A left
 * click whose press and release both land on a tab sets Index and raises IndexChanged. Hit testing
 * and position math read tabsWidth, which is filled only while painting.
 */
namespace McScanner.Define.Forms {
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Summary description for MainPageTab.
    /// </summary>
    internal class MainPageTab : UserControl {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Set by Index, Tabs and resize, and cleared by EnsureActiveTabVisible, so the strip jumps
        /// to the selected tab once per change rather than on every paint, which would undo the
        /// user's own scrolling.
        /// </summary>
        private bool ensureVisible;
        private HScrollBar hScrollBar;
        private int index = 0;
        private EventHandler indexChanged;
        /// <summary>
        /// Also sets the slant of each tab edge as Math.Max(1, MinTabWidth / 10), so the default 50
        /// gives a slant of 5 pixels.
        /// </summary>
        private int minTabWidth = 50;
        private bool mousePressed = false;
        /// <summary>
        /// Tab under the pointer at MouseDown, or -1 when the press missed every tab or no press is
        /// pending.
        /// </summary>
        private int startPageIndex = -1;

        private Panel tabPanel;
        private string[] tabs = new string[] { };

        /// <summary>
        /// Pixel width of each tab from the last paint, indexed like Tabs; null until the first
        /// paint with at least one tab.
        /// </summary>
        private int[] tabsWidth;

        /// <summary>
        /// Occurs when IndexChanged is changed.
        /// </summary>
        public event EventHandler IndexChanged {
            add {
                this.indexChanged += value;
            }
            remove {
                this.indexChanged -= value;
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPageTab"/> class.
        /// </summary>
        public MainPageTab() {
            this.InitializeComponent();

            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.DoubleBuffer, true);
            this.SetStyle(ControlStyles.Selectable, true);
        }

        /// <summary>
        /// Gets or sets the index.
        /// </summary>
        /// <value>The index.</value>
        [System.ComponentModel.DefaultValue(0)]
        public int Index {
            get {
                return this.index;
            }
            set {
                if (this.index != value) {
                    // Accepts 0 to TabCount - 1, or any non-negative value while there are no
                    // tabs. Setting Index from code does not raise IndexChanged; only
                    // tabPanel_MouseUp does.
                    if (value >= 0 && (value < this.TabCount || this.TabCount == 0)) {
                        this.index = value;
                        this.ensureVisible = true;
                        this.tabPanel.Invalidate();
                    }
                    else {
                        throw new IndexOutOfRangeException("Tab index must be from 0 to " + (this.Tabs.Length - 1));
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the min width of the tab.
        /// </summary>
        /// <value>The min width of the tab.</value>
        [System.ComponentModel.DefaultValue(50)]
        public int MinTabWidth {
            get {
                return this.minTabWidth;
            }
            set {
                if (this.minTabWidth != value) {
                    this.minTabWidth = value;
                    this.tabPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets the tab count.
        /// </summary>
        /// <value>The tab count.</value>
        public int TabCount {
            get {
                return this.Tabs.Length;
            }
        }

        /// <summary>
        /// Gets or sets the tabs.
        /// </summary>
        /// <value>The tabs.</value>
        public string[] Tabs {
            get {
                return this.tabs;
            }
            set {
                // Compared by reference, so editing the current array in place and assigning it
                // again does not trigger a redraw.
                if (this.tabs != value) {
                    this.tabs = value;
                    // An index past the new end moves to the last tab, or to 0 when there are none.
                    if (this.index >= value.Length) this.index = Math.Max(0, value.Length - 1);
                    this.ensureVisible = true;
                    this.tabPanel.Invalidate();
                }
            }
        }

        /// <summary>
        /// Pads each title with an underscore on each side before measuring, truncates to whole
        /// pixels and raises the result to MinTabWidth; for example, a title measuring 38.7 pixels
        /// gets 50.
        /// </summary>
        private void CalculateTabWidht(Graphics g) {
            this.tabsWidth = new int[this.Tabs.Length];
            for (int i = 0; i < this.TabCount; i++) {
                int width = (int)g.MeasureString("_" + this.Tabs[i] + "_", this.Font).Width;
                if (width < this.MinTabWidth) width = this.MinTabWidth;
                this.tabsWidth[i] = width;
            }
        }

        /// <summary>
        /// Records a press with any button; the button is checked only on release.
        /// </summary>
        private void tabPanel_MouseDown(object sender, MouseEventArgs e) {
            this.mousePressed = true;
            this.startPageIndex = this.GetPageIndex(e.X);
        }

        private void tabPanel_Paint(object sender, PaintEventArgs e) {
            this.DrawTabs(e.Graphics);
        }

        private void designerPageTabResize(object sender, EventArgs e) {
            this.ensureVisible = true;
            this.tabPanel.Invalidate();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The corners form a trapezoid whose bottom is inset by slant on both sides. pos2 adds
        /// slant / 2, so each tab overlaps the next by that much. For example, with widths of 50,
        /// slant 5 and no scroll, tab 1 spans 50 to 102. DrawLines draws three edges and leaves the
        /// top open.
        /// </summary>
        private void DrawTab(Graphics g, int ind, Color tabColor) {
            using (Brush b = new SolidBrush(tabColor)) {
                Pen pen = Pens.Black;
                int slant = Math.Max(1, this.MinTabWidth / 10);
                int pos1 = this.GetStartX() + this.WidthOnTab(ind);
                int pos2 = pos1 + this.tabsWidth[ind] + slant / 2;
                Point[] corners = new Point[] { new Point(pos1, 0), new Point(pos1 + slant, this.Height - 1),
                                       new Point(pos2 - slant, this.Height - 1), new Point(pos2, 0) };

                g.FillPolygon(b, corners);
                g.DrawLines(pen, corners);

                using (StringFormat stringFormat = new StringFormat()) {
                    stringFormat.Alignment = StringAlignment.Center;
                    stringFormat.LineAlignment = StringAlignment.Center;
                    g.DrawString(this.Tabs[ind], this.Font, Brushes.Black, new Rectangle(
                        pos1, 1, pos2 - pos1, this.Height - 2), stringFormat);
                }
            }
        }

        /// <summary>
        /// Widths are computed first because the scroll bar and the visibility check both read
        /// them. Tabs are drawn from last to first so each earlier tab overlaps the one to its
        /// right, and the selected tab is drawn again in white so it lies on top.
        /// </summary>
        private void DrawTabs(Graphics g) {
            if (this.TabCount > 0) {
                this.CalculateTabWidht(g);
                this.UpdateScrollBar();
                this.EnsureActiveTabVisible();

                for (int i = this.TabCount - 1; i >= 0; i--) {
                    this.DrawTab(g, i, this.BackColor);
                }
                this.DrawTab(g, this.Index, Color.White);
            }
        }

        /// <summary>
        /// If the tab's right edge passes the panel, the last tab scrolls to Maximum - LargeChange
        /// + 1, the end a user can scroll to; any other tab scrolls so its right edge plus slant /
        /// 2 meets the panel edge. A tab whose left edge lies before 0 scrolls to its own start.
        /// Both checks use the offset from before this call.
        /// </summary>
        private void EnsureActiveTabVisible() {
            if (!this.ensureVisible) return;

            int slant = Math.Max(1, this.MinTabWidth / 10);
            int pos = this.WidthOnTab(this.Index);
            int pos2 = pos + this.tabsWidth[this.Index] + slant / 2;

            if (pos2 + this.GetStartX() > this.tabPanel.Width) {
                if (this.Index == this.TabCount - 1) {
                    this.hScrollBar.Value = this.hScrollBar.Maximum - this.hScrollBar.LargeChange + 1;
                }
                else {
                    this.hScrollBar.Value = pos2 - this.tabPanel.Width + slant / 2;
                }
            }

            if (pos + this.GetStartX() < 0) {
                this.hScrollBar.Value = this.WidthOnTab(this.Index);
            }

            this.ensureVisible = false;
        }

        /// <summary>
        /// Walks the tab edges from the scrolled start. The comparisons are strict, so a pixel
        /// exactly on a boundary, or past the last tab, gives -1. The hit areas are the plain
        /// widths, without the slant overlap.
        /// </summary>
        private int GetPageIndex(int x) {
            int i;
            int pos = this.GetStartX();
            for (i = 0; i < this.Tabs.Length; i++) {
                if (x > pos && x < pos + this.tabsWidth[i]) {
                    return i;
                }
                else {
                    pos += this.tabsWidth[i];
                }
            }
            return -1;
        }

        /// <summary>
        /// Returns 0 while the bar is hidden, so a leftover Value has no effect.
        /// </summary>
        private int GetStartX() {
            if (!this.hScrollBar.Visible) return 0;
            return -this.hScrollBar.Value;
        }

        private void hScrollBar_Scroll(object sender, ScrollEventArgs e) {
            this.tabPanel.Invalidate();
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.tabPanel = new System.Windows.Forms.Panel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.SuspendLayout();
            // 
            // tabPanel
            // 
            this.tabPanel.AutoScroll = true;
            this.tabPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabPanel.Location = new System.Drawing.Point(32, 0);
            this.tabPanel.Name = "tabPanel";
            this.tabPanel.Size = new System.Drawing.Size(104, 24);
            this.tabPanel.TabIndex = 0;
            this.tabPanel.MouseUp += new System.Windows.Forms.MouseEventHandler(this.tabPanel_MouseUp);
            this.tabPanel.Paint += new System.Windows.Forms.PaintEventHandler(this.tabPanel_Paint);
            this.tabPanel.MouseEnter += new System.EventHandler(this.tabPanel_MouseLeave);
            this.tabPanel.MouseMove += new System.Windows.Forms.MouseEventHandler(this.tabPanel_MouseMove);
            this.tabPanel.MouseLeave += new System.EventHandler(this.tabPanel_MouseLeave);
            this.tabPanel.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tabPanel_MouseDown);
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Left;
            this.hScrollBar.Enabled = false;
            this.hScrollBar.LargeChange = 1;
            this.hScrollBar.Location = new System.Drawing.Point(0, 0);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(32, 24);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // DesignerPageTab
            // 
            this.Controls.Add(this.tabPanel);
            this.Controls.Add(this.hScrollBar);
            this.Name = "DesignerPageTab";
            this.Size = new System.Drawing.Size(136, 24);
            this.Resize += new System.EventHandler(this.designerPageTabResize);
            this.ResumeLayout(false);
        }
        #endregion

        private void tabPanel_MouseLeave(object sender, EventArgs e) {
        }

        private void tabPanel_MouseMove(object sender, MouseEventArgs e) {
        }

        /// <summary>
        /// Needs a recorded press, an enabled control, the left button, and both the press and the
        /// release on some tab, which need not be the same tab. IndexChanged fires even when the
        /// clicked tab was already selected. The press state is reset on any button.
        /// </summary>
        private void tabPanel_MouseUp(object sender, MouseEventArgs e) {
            if (this.mousePressed) {
                if (this.Enabled && e.Button == MouseButtons.Left) {
                    int pageIndex = this.GetPageIndex(e.X);
                    if (this.startPageIndex != -1 && pageIndex != -1) {
                        this.Index = pageIndex;
                        if (this.indexChanged != null) this.indexChanged(this, EventArgs.Empty);
                    }
                }
                this.startPageIndex = -1;
                this.mousePressed = false;
            }
        }

        /// <summary>
        /// WidthOnTab(TabCount) is the total width. For example, 4 tabs of 50, slant 5 and a
        /// 120-pixel panel give an overflow of 85, a Maximum of 85 + 85/4/2 = 95, and a LargeChange
        /// and SmallChange of 95/4/2 = 11. When the bar is hidden, its Enabled state and values
        /// stay as they were.
        /// </summary>
        private void UpdateScrollBar() {
            if (this.WidthOnTab(this.TabCount) > this.tabPanel.Width) {
                this.hScrollBar.Visible = true;
                this.hScrollBar.Enabled = true;
                int overflow = this.WidthOnTab(this.TabCount) + Math.Max(1, this.MinTabWidth / 10) - this.tabPanel.Width;
                this.hScrollBar.Maximum = overflow + overflow / this.TabCount / 2;
                this.hScrollBar.LargeChange = this.hScrollBar.Maximum / this.TabCount / 2;
                this.hScrollBar.SmallChange = this.hScrollBar.Maximum / this.TabCount / 2;
            }
            else {
                this.hScrollBar.Visible = false;
            }
        }

        /// <summary>
        /// Sums the widths of the tabs before ind, which is the left offset of tab ind before
        /// scrolling.
        /// </summary>
        private int WidthOnTab(int ind) {
            int i;
            int pos = 0;
            for (i = 0; i < ind; i++) {
                pos += this.tabsWidth[i];
            }
            return pos;
        }
    } // class
} // namespace
