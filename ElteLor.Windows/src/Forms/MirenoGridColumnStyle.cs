/*
 * Supplies DataGrid column styles for a MirenoDataGrid. Each Edit first moves the row highlight to
 * the edited row, and it opens an editor only when the grid's SingleRowSelect is off and the
 * column is writable. The text column keeps the base text box and adds a search shortcut. The
 * masked and radio-group columns place a caller-supplied control inside the base text box, copy
 * the cell value into it in Edit and write it back in Commit; an inEdit flag decides whether
 * Commit writes the value or only hides the control. The join column shows a value reached through
 * a chain of parent relations.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

namespace ElteLor.Windows.Forms
{
    public class MirenoGridTextBoxColumn : DataGridTextBoxColumn
    {
        /// <summary>
        /// The row this column last highlighted, or -1 before the first Edit; each Edit unselects
        /// it before selecting the new row.
        /// </summary>
        private int SelectedRow = -1;
        public MirenoGridTextBoxColumn()
        {
            this.NullText = "";
            TextBox.BorderStyle = BorderStyle.None;
            TextBox.KeyDown += new KeyEventHandler(TextBoxKeyDown);
        }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            MirenoDataGrid dgrid = (MirenoDataGrid)DataGridTableStyle.DataGrid;
            // A stored index above the list count, for example after rows were removed, is skipped
            // rather than unselected.
            if (SelectedRow > -1 && SelectedRow < source.List.Count + 1)
            {
                DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
            }
            SelectedRow = rowNum;
            DataGridTableStyle.DataGrid.Select(SelectedRow);
            // With SingleRowSelect on or the column read-only, Edit ends after highlighting and no
            // text box appears.
            if (!dgrid.SingleRowSelect && !ReadOnly)
            {
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                // The editor uses the selection fore color, and the caret goes after the text
                // instead of selecting all of it.
                TextBox.ForeColor = this.DataGridTableStyle.SelectionForeColor;
                TextBox.Select(TextBox.Text.Length, 0);
            }
        }

        private void TextBoxKeyDown(object s, KeyEventArgs e)
        {
            if (e.Control)
            {
                // Ctrl+F inside the cell opens the grid's search dialog.
                // KeyCode, since Mono's KeyValue keeps the modifier bits.
                if (e.KeyCode == Keys.F)
                {
                    ((MirenoDataGrid)DataGridTableStyle.DataGrid).Find();
                }
            }
        }

    }

    
    /// <summary>
    /// Edits through a caller's MaskedTextBox nested in the base TextBox, which stays hidden except
    /// between Edit and Commit or Abort.
    /// </summary>
    public class MirenoGridMaskedColumn : DataGridTextBoxColumn
    {
        private MaskedTextBox text;
        /// <summary>
        /// Set only after the masked box is shown in Edit. When it is clear, Commit acts like Abort
        /// and still reports success.
        /// </summary>
        private bool inEdit;
        private int SelectedRow = -1;
        public MirenoGridMaskedColumn(MaskedTextBox text)
        {
            this.NullText = "";
            this.text = text;
            text.Visible = false;
            text.BorderStyle = BorderStyle.None;

            TextBox.Controls.Add(text);
            text.KeyDown += new KeyEventHandler(text_KeyDown);
        }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {
            MirenoDataGrid dgrid = (MirenoDataGrid)DataGridTableStyle.DataGrid;
            if (SelectedRow > -1 && SelectedRow <= source.List.Count + 1)
            {
                DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
            }
            SelectedRow = rowNum;
            DataGridTableStyle.DataGrid.Select(SelectedRow);
            if (!dgrid.SingleRowSelect && !ReadOnly)
            {

                // A cell that is out of view gets the highlight but no editor.
                if (!cellIsVisible)
                    return;
                inEdit = true;
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                try
                {
                    // If the read throws, the box is emptied; DBNull shows as NullText, which the
                    // constructor sets to empty.
                    text.Text = GetText(GetColumnValueAtRow(source, rowNum));
                }
                catch
                {
                    text.Text = "";
                }

                text.Visible = true;
                text.ForeColor = this.DataGridTableStyle.SelectionForeColor;
                text.Focus();
                // Puts the caret at the start so typing fills the mask from its first position.
                text.Select(0, 0);
            }
        }
        protected override void Abort(int rowNum)
        {
            // Hides the box and drops the edit flag without writing anything back.
            inEdit = false;
            text.Visible = false;
        }
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            if (!inEdit)
            {
                Abort(rowNum);
                return true;
            }
            try
            {
                object val = text.Text;
                // Text equal to NullText is stored as DBNull, so an emptied box clears the field
                // instead of storing an empty string.
                if (val.ToString().Equals(NullText) || val == null)
                    val = Convert.DBNull;
                SetColumnValueAtRow(dataSource, rowNum, val);
            }
            catch { return false; }
            finally
            {
                // The finally block runs whether or not the store throws, so the box never stays
                // visible after a commit attempt, even when false is returned.
                inEdit = false;
                text.Visible = false;
                base.Commit(dataSource, rowNum);
            }
            return true;
        }

        private string GetText(object val)
        {
            if (val == System.DBNull.Value) return this.NullText;
            if (val != null) return val.ToString();
            return string.Empty;
        }

        private void text_KeyDown(object s, KeyEventArgs e)
        {
            // Escape undoes the last change in the masked box.
            if (e.KeyValue == (int)Keys.Escape) text.Undo();
        }

    }

    
    public class MirenoGridRadioListColumn : DataGridTextBoxColumn
    {
        private MirenoGroupBox radGroup;
        private bool inEdit;
        private int SelectedRow = -1;
        public MirenoGridRadioListColumn(DataGridTableStyle ts, MirenoGroupBox radGroup)
        {
            this.NullText = "";
            this.radGroup = radGroup;
            radGroup.Visible = false;
            // The column takes the group's width, and the row height is set on the style passed
            // in, which affects every row of that style.
            this.Width = radGroup.Width;
            ts.PreferredRowHeight = radGroup.Height;
            TextBox.Controls.Add(radGroup);
        }
        protected override void Edit(CurrencyManager source, int rowNum, Rectangle bounds, bool readOnly, string instantText, bool cellIsVisible)
        {            
            MirenoDataGrid dgrid = (MirenoDataGrid)DataGridTableStyle.DataGrid;
            if (SelectedRow > -1 && SelectedRow <= source.List.Count + 1)
            {
                DataGridTableStyle.DataGrid.UnSelect(SelectedRow);
            }
            SelectedRow = rowNum;
            DataGridTableStyle.DataGrid.Select(SelectedRow);
            if (!dgrid.SingleRowSelect && !ReadOnly)
            {

                if (!cellIsVisible)
                    return;
                base.Edit(source, rowNum, bounds, readOnly, instantText, cellIsVisible);
                // Set after base.Edit: focusing the box there can re-enter Edit, whose Select would
                // commit the group before it holds this row's value.
                inEdit = true;
                try
                {
                    // If the read throws, the group keeps whatever value it held before, unlike
                    // the masked column, which clears its box.
                    radGroup.Value = GetText(GetColumnValueAtRow(source, rowNum));
                }
                catch { }
                radGroup.Visible = true;
                radGroup.Focus();
            }
        }
        protected override void Abort(int rowNum)
        {
            inEdit = false;
            radGroup.Visible = false;
        }
        protected override bool Commit(CurrencyManager dataSource, int rowNum)
        {
            // Without an edit in progress this only hides the group and reports success.
            if (!inEdit)
            {
                Abort(rowNum);
                return true;
            }
            try
            {
                object val = radGroup.Value;
                if (val.ToString().Equals(NullText) || val == null)
                    val = Convert.DBNull;
                SetColumnValueAtRow(dataSource, rowNum, val);
            }
            catch { return false; }
            finally
            {
                inEdit = false;
                radGroup.Visible = false;
                base.Commit(dataSource, rowNum);
            }
            return true;
        }

        private string GetText(object val)
        {
            if (val == System.DBNull.Value) return this.NullText;
            if (val != null) return val.ToString();
            return string.Empty;
        }

    }
    /// <summary>
    /// A display-only column: both constructors set base.ReadOnly, so the inherited Edit never
    /// opens the text box, and Commit refuses every write.
    /// </summary>
    public class MirenoGridJoinTextBoxColumn : MirenoGridTextBoxColumn
    {
        private DataColumn parentField;
        /// <summary>
        /// Names of relations, walked from the last entry back to the first; the single-string
        /// constructor makes a one-step chain.
        /// </summary>
        ArrayList lstRelation = new ArrayList();
        public MirenoGridJoinTextBoxColumn(String pRelate, DataColumn ParentField)
        {
            lstRelation.Add(pRelate);
            parentField = ParentField;
            base.ReadOnly = true;
        }
        public MirenoGridJoinTextBoxColumn(ArrayList parent, DataColumn ParentField)
        {
            // The caller's list is kept by reference, so later changes to it alter the chain.
            lstRelation = parent;
            parentField = ParentField;
            base.ReadOnly = true;
        }
        protected override object GetColumnValueAtRow(CurrencyManager cm, int RowNum)
        {
            string value = "";
            try
            {
                // Example: with relations [A, B], the row's parent through B is fetched first,
                // then that row's parent through A, and parentField is read from the result. The
                // list must be a DataView, and any failure along the chain, such as a missing
                // parent, yields the empty string.
                DataRow row = ((DataView)cm.List)[RowNum].Row.GetParentRow(lstRelation[lstRelation.Count - 1].ToString());
                for (int i = lstRelation.Count - 2; i >= 0; i--)
                {
                    row = row.GetParentRow(lstRelation[i].ToString());
                }
                value = row[parentField].ToString();
            }
            catch { }
            return value;
        }

        protected override bool Commit(CurrencyManager cm, int RowNum)
        {
            // Returns false without storing anything, because the shown value belongs to a parent
            // row.
            return false;
        }
        /// <summary>
        /// Declared with new, so it hides the base property instead of overriding it; code that
        /// holds the column as a DataGridColumnStyle reads base.ReadOnly, which the constructors
        /// set to true.
        /// </summary>
        public new bool ReadOnly
        {
            get { return true; }
        }
    }
}
