/*
 * Extends the WinForms DataGrid with whole-row highlighting that follows right clicks, sorting,
 * the wheel and the scroll bar, an optional last column stretched to fill the grid, Enter turned
 * into Tab, a confirmation before Delete, and an entry point for a search dialog. Fitting works
 * through WidthChanged handlers on the columns of the first table style. StyleChanged and
 * DataSourceChanged both decide whether to attach or detach those handlers, using a counter to
 * know whether any are attached, and every width change calls SizeEqually. The column styles in
 * the companion file read SingleRowSelect and call Find.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Data;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data.SqlClient;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(DataGrid))]
    public class MirenoDataGrid : DataGrid
    {
        /// <summary>
        /// contain information for search (column header, column number)
        /// structure: object[ object[colINdex,string], object[..., ...]...]
        /// </summary>
        public static object[] findWords;
        private bool _SingleRowSelect = true;
        private bool _AutoFitLastColumn = true;
        private bool _RightClickForSelect = true;
        /// <summary>
        /// Net number of WidthChanged subscriptions made by SetColumnWidthChangedEvent, counted per
        /// column, so attaching to three columns gives 3; StyleChanged reads zero as none attached
        /// and anything above zero as attached.
        /// </summary>
        private int nWidthChangedEventCounter;
        /// <summary>
        /// While true, the default, the column styles only highlight the row in Edit and never open
        /// an editor; set it to false to let writable columns edit.
        /// </summary>
        public bool SingleRowSelect
        {
            get { return _SingleRowSelect; }
            set { _SingleRowSelect = value; }
        }
        /// <summary>
        /// Allow or deny sizing last column to fit the grid
        /// </summary>
        public bool AutoFitLastColumn
        {
            get { return _AutoFitLastColumn; }
            set { _AutoFitLastColumn = value; }
        }
        /// <summary>
        /// change to false for a readonly grid
        /// </summary>
        public bool RightClickForSelect
        {
            get { return _RightClickForSelect; }
            set { _RightClickForSelect = value; }
        }
        /// <summary>
        /// Applied to PreferredRowHeight only in the constructor, so changing the field later has
        /// no effect.
        /// </summary>
        int preferRowHeight = 30;
        public MirenoDataGrid()
        {
            // Runs first so the StyleChanged and DataSourceChanged handlers are wired before any
            // style or source is assigned.
            InitializeComponent();
            RowHeaderWidth = 5;
            PreferredRowHeight = preferRowHeight;
            VertScrollBar.Enabled = true;
            HorizScrollBar.Enabled = true;
        }
        /// <summary>
        /// Adds or removes the width handler on every column style of TableStyles[0] and moves the
        /// counter by one per column. It needs at least one table style, which StyleChanged checks
        /// before calling. Calling it twice with true subscribes each column twice and doubles the
        /// counter.
        /// </summary>
        public void SetColumnWidthChangedEvent(bool bIsAdd)
        {
            for (int i = 0; i < TableStyles[0].GridColumnStyles.Count; i++)
            {
                if (bIsAdd)
                {
                    TableStyles[0].GridColumnStyles[i].WidthChanged += new EventHandler(MirenoDataGrid_ColumnWidthChanged);
                    nWidthChangedEventCounter++;
                }
                else
                {
                    TableStyles[0].GridColumnStyles[i].WidthChanged -= new EventHandler(MirenoDataGrid_ColumnWidthChanged);
                    nWidthChangedEventCounter--;
                }
            }
        }
        #region Resize Column as Grid's shape
        /// <summary>
        /// size last columm to fill the rest of the grid width
        /// </summary>
        /// <param name="ts"></param>
        private void SizeEqually(DataGridTableStyle ts)
        {
            if (ts == null) return;
            // The X of cell (0,0) is where the first column begins, after the row header.
            int right = GetCellBounds(0,0).X;
            GridColumnStylesCollection coll = ts.GridColumnStyles;
            int count = coll.Count;
            // Example: a 500-pixel grid with the first cell at X=6 and a visible 17-pixel vertical
            // bar gives 500-6-4-17=473. If the other columns total 300, the last column gets
            // 473-300-1=172.
            int widthChange = this.Size.Width - right - 4;
            if (IsScrollBarVisible(this))
            {
                widthChange -=SystemInformation.VerticalScrollBarWidth;
            }            
            // Sums every column except the last, so with a single column usedWidth stays 0 and
            // that column takes the whole width. With no columns, last is -1 and the indexer
            // throws.
            int last = count - 1;
            int usedWidth = 0;

            for (int i = 0; i < last; i++)
            {
                usedWidth += coll[i].Width;
            }
            // One pixel stays free: Mono's grid takes a column that ends right at its edge for one
            // cut off, and scrolls to it past the end of its hidden horizontal scroll bar.
            coll[last].Width = widthChange - usedWidth - 1;
        }
        /// <summary>
        /// Reports the Visible flag of the first VScrollBar among the control's direct children,
        /// and false when there is none.
        /// </summary>
        private bool IsScrollBarVisible(System.Windows.Forms.Control aControl)
        {
            foreach (System.Windows.Forms.Control ctrl in aControl.Controls)
            {
                if (ctrl is VScrollBar)
                {
                    return ctrl.Visible;
                }
            }
            return false;
        }
        #endregion

        private void InitializeComponent()
        {
            ((ISupportInitialize)(this)).BeginInit();
            this.DataSourceChanged += new EventHandler(this.MirenoDataGrid_DataSourceChanged);
            this.StyleChanged += new EventHandler(this.MirenoDataGrid_StyleChanged);
            ((ISupportInitialize)(this)).EndInit();
        }

        #region Event on Grid

        /// <summary>
        /// do nothing to prevent row resizing
        /// </summary>
        /// <param name="e"></param>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            if (HitTest(p).Type == DataGrid.HitTestType.RowResize) return;

            base.OnMouseDown(e);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            Point p = new Point(e.X, e.Y);
            // The hit test is taken before the base handler runs, so it describes the point under
            // the mouse as released.
            DataGrid.HitTestInfo d = HitTest(p);
            base.OnMouseUp(e);
            // After a header click, the row at the current row index is highlighted again so a row
            // stays marked after sorting.
            if (d.Type == DataGrid.HitTestType.ColumnHeader && AllowSorting)
            {
                if (CurrentCell.RowNumber >= 0) Select(CurrentCell.RowNumber);
                return;
            }
            // Left clicks end here, as do right clicks when right-click selection is off.
            // Otherwise the old highlight is cleared; a right click on a cell makes it current and
            // highlights its row, and a click elsewhere re-highlights the current row.
            if (!_RightClickForSelect || e.Button != MouseButtons.Right) return;
            if (CurrentCell.RowNumber >= 0)
                UnSelect(CurrentCell.RowNumber);
            if (d.Type == DataGrid.HitTestType.Cell)
            {
                CurrentCell = new DataGridCell(d.Row, d.Column);
                Select(d.Row);
            }
            else
            {
                Select(CurrentCell.RowNumber);
            }
        }
        /// <summary>
        /// Keeps the selection at the same place on screen. A point 4 pixels inside the current
        /// cell is recorded, the base scrolls, and the row now drawn under that point becomes
        /// current and selected. Example: a current cell at (30,60) gives the test point (34,64).
        /// Any exception from the hit test or the cell change is swallowed.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            try
            {
                Point tran = new Point(0, 0);
                if (CurrentCell.RowNumber >= 0)
                {
                    tran = new Point(GetCellBounds(CurrentCell.RowNumber, CurrentCell.ColumnNumber).X + 4, GetCellBounds(CurrentCell.RowNumber, CurrentCell.ColumnNumber).Y + 4);
                    base.OnMouseWheel(e);
                    UnSelect(CurrentCell.RowNumber);

                    DataGrid.HitTestInfo h = HitTest(tran);
                    CurrentCell = new DataGridCell(h.Row, h.Column);
                    Select(h.Row);
                }
                else base.OnMouseWheel(e);
            }
            catch { }
        }

        /// <summary>
        /// Applies the same on-screen re-selection as OnMouseWheel to scroll bar moves; ScrollToRow
        /// calls base.GridVScrolled directly and so skips it.
        /// </summary>
        protected override void GridVScrolled(object sender, ScrollEventArgs se)
        {
            try
            {
                Point tran = new Point(0, 0);
                if (CurrentCell.RowNumber >= 0)
                {
                    tran = new Point(GetCellBounds(CurrentCell.RowNumber, CurrentCell.ColumnNumber).X + 4, GetCellBounds(CurrentCell.RowNumber, CurrentCell.ColumnNumber).Y + 4);
                    base.GridVScrolled(sender, se);
                    UnSelect(CurrentCell.RowNumber);

                    DataGrid.HitTestInfo h = HitTest(tran);
                    CurrentCell = new DataGridCell(h.Row, h.Column);
                    Select(h.Row);
                }
                else base.GridVScrolled(sender, se);
            }
            catch { }
        }

        #endregion

        #region Event on DataGrid
        /// <summary>
        /// Refits the last column after any column of the first table style changes width.
        /// </summary>
        private void MirenoDataGrid_ColumnWidthChanged(object sender, EventArgs e)
        {
            SizeEqually(TableStyles[0]);
        }
        private void MirenoDataGrid_StyleChanged(object sender, EventArgs e)
        {
            // Attaches the handlers when fitting is on and none are attached, or removes them when
            // fitting is off and some are attached; otherwise, or while the grid has no table
            // style, does nothing.
            if (TableStyles.Count > 0 && (_AutoFitLastColumn && nWidthChangedEventCounter == 0 || !_AutoFitLastColumn && nWidthChangedEventCounter > 0))
                SetColumnWidthChangedEvent(_AutoFitLastColumn);
        }

        private void MirenoDataGrid_DataSourceChanged(object sender, EventArgs e)
        {
            // A new data source goes through the same attach-or-detach check as a style change.
            MirenoDataGrid_StyleChanged(sender, e);
        }

        #endregion
        #region Catch function keys

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // WParam holds the bare key code, so Enter with any modifier is consumed and replaced
            // by a Tab keystroke queued through SendKeys; every other key goes to the base.
            if (msg.WParam.ToInt32() == (int)Keys.Enter)
            {
                SendKeys.Send("{Tab}");
                return true;
            }
            else
            {
                return base.ProcessCmdKey(ref msg, keyData);
            }
        }
        #endregion       
        /// <summary>
        /// Builds the shared look and adds it to TableStyles before returning it, so callers
        /// receive a style that is already registered and only need to add column styles. An empty
        /// mapName leaves MappingName untouched.
        /// </summary>
        public DataGridTableStyle GetDefaultStyle(string mapName)
        {
            DataGridTableStyle ts = new DataGridTableStyle();
            if (mapName != "")
            {
                ts.MappingName = mapName;
            }
            ts.GridLineColor = Color.Gray;
            ts.ForeColor = Color.DarkBlue;
            ts.SelectionBackColor = Color.FromArgb(214, 223, 247);
            ts.SelectionForeColor = Color.Blue;
            ts.AlternatingBackColor = Color.WhiteSmoke;
            ts.HeaderForeColor = Color.DarkBlue;
            ts.HeaderFont = new Font("tahoma", 8, FontStyle.Bold);
            ts.RowHeaderWidth = 5;
            this.TableStyles.Add(ts);
            return ts;
        }
        public DataGridTableStyle GetDefaultStyle()
        {
            return GetDefaultStyle("");
        }
        public override bool PreProcessMessage(ref Message msg)
        {
            // The mask strips modifier bits from WParam, leaving only the key code.
            Keys key = ((Keys)((int)msg.WParam)) & Keys.KeyCode;
            // 256 is WM_KEYDOWN. Returning true drops the Delete key unless the user answers Yes;
            // the prompt only shows when the grid is bound through a DataView that allows deletes.
            if (msg.Msg == 256 && key == Keys.Delete)
            {
                DataView view = DataSource == null ? null : ((CurrencyManager)BindingContext[DataSource, DataMember]).List as DataView;
                if (view != null && view.AllowDelete && MsgBox.Show("Xóa các dòng đã chọn?", "Xác nhận", MsgBoxButton.csYesNo) != DialogResult.Yes) return true;
            }
            return base.PreProcessMessage(ref msg);
        }
        /// <summary>
        /// Passes row as the new scroll value straight to the base handler, so the re-selection in
        /// the override above does not happen. With no data source it does nothing.
        /// </summary>
        public void ScrollToRow(int row)
        {
            if (DataSource != null)
            {
                base.GridVScrolled(this, new ScrollEventArgs(ScrollEventType.LargeIncrement, row));
            }
        }
        public void Find()
        {
            // Requires DataSource to resolve through a CurrencyManager to a DataView, otherwise
            // the cast throws, and requires a table style. The dialog receives the row count, the
            // current column index and that column's header text, and is shown modally over this
            // grid.
            DataView view = (DataView)((CurrencyManager)BindingContext[DataSource]).List;
            int column = TableStyles[0].DataGrid.CurrentCell.ColumnNumber;
            MirenoFind f = new MirenoFind(this, view.Count, column, TableStyles[0].GridColumnStyles[column].HeaderText);
            f.ShowDialog(this);
        }
    }

}
