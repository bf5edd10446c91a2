/*
 * The constructor builds a fixed dialog around a grid, a row count and a column index from the
 * caller. Pressing Find, or Enter, runs FindNext on the typed text. On a hit it moves the grid's
 * current cell and selection to that row; otherwise it shows a message. The dialog does not close
 * on a hit, so repeated presses step through the matches. Close, or Escape, ends it with Cancel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Find dialog of MirenoDataGrid: looks for the typed text in one column, starting after the
    /// current row and wrapping round, and makes the next matching row the current one.
    /// </summary>
    public class MirenoFind : System.Windows.Forms.Form
    {
        private MirenoDataGrid grid;
        /// <summary>
        /// Fixed when the dialog is made, so rows added to the grid later are not searched.
        /// </summary>
        private int rowCount;
        private int column;
        private MirenoTextBox txtFind;
        private MirenoButton bnFind;
        private MirenoButton bnClose;
        private MirenoLabel lblColumn;

        public MirenoFind(MirenoDataGrid grid, int rowCount, int column, string headerText)
        {
            this.grid = grid;
            this.rowCount = rowCount;
            this.column = column;
            this.lblColumn = new MirenoLabel();
            this.txtFind = new MirenoTextBox();
            this.bnFind = new MirenoButton();
            this.bnClose = new MirenoButton();
            this.lblColumn.Location = new Point(8, 10);
            this.lblColumn.Size = new Size(100, 20);
            this.lblColumn.Text = headerText;
            this.txtFind.Location = new Point(110, 8);
            this.txtFind.Size = new Size(180, 20);
            this.bnFind.Location = new Point(134, 38);
            this.bnFind.Size = new Size(75, 24);
            this.bnFind.Text = "&Tìm";
            // bnFind has no DialogResult, so clicking it leaves the dialog open.
            this.bnFind.Click += new EventHandler(this.bnFind_Click);
            this.bnClose.Location = new Point(215, 38);
            this.bnClose.Size = new Size(75, 24);
            this.bnClose.Text = MsgBox.csOK;
            this.bnClose.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.bnFind;
            this.CancelButton = this.bnClose;
            this.ClientSize = new Size(300, 72);
            this.Controls.AddRange(new Control[] { this.lblColumn, this.txtFind, this.bnFind, this.bnClose });
            this.Font = MirenoCustom.DEF_FONT;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = headerText;
        }

        /// <summary>
        /// Returns the next row after the current one whose cell holds the text (case ignored),
        /// or -1 when no row does.
        /// </summary>
        public int FindNext(string text)
        {
            int current = grid.CurrentCell.RowNumber;
            // With rowCount 0 the loop never runs and -1 comes back, so the modulo below never
            // divides by zero.
            for (int i = 1; i <= rowCount; i++)
            {
                // Rows wrap round and the current row is checked last. For example, with 5 rows
                // and current row 3, the order is 4, 0, 1, 2, 3.
                int row = (current + i) % rowCount;
                object value = grid[row, column];
                // Null cells are skipped. A match is any substring, so "an" finds "Lan".
                if (value != null && value.ToString().IndexOf(text, StringComparison.CurrentCultureIgnoreCase) >= 0)
                    return row;
            }
            return -1;
        }

        private void bnFind_Click(object sender, EventArgs e)
        {
            int row = FindNext(txtFind.Text);
            if (row < 0)
            {
                MsgBox.Show("Không tìm thấy \"" + txtFind.Text + "\"", MsgBoxIcon.csInformation);
                return;
            }
            // The row that was current is unselected first, so it does not stay highlighted next
            // to the found row.
            if (grid.CurrentCell.RowNumber >= 0)
                grid.UnSelect(grid.CurrentCell.RowNumber);
            // The current cell moves to the searched column of the found row.
            grid.CurrentCell = new DataGridCell(row, column);
            grid.Select(row);
        }
    }
}
