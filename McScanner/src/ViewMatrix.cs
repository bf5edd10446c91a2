/*
 * Shows the darkness matrix of one field at a time. The caller fills the parallel RelMatrix and
 * StdDark lists and the combo box. Choosing an entry rebuilds a DataTable from that field's jagged
 * array, binds it to the grid and writes the matching standard darkness into the read-only text
 * box. Load only formats the title and fits the columns, and the Exit button closes the form.
 */
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using ElteLor.Windows.Forms;
using Control = System.Windows.Forms.Control;

using System;
using System.Collections;

namespace McScanner
{
    public class ViewMatrix : MirenoForm
    {
        private System.ComponentModel.IContainer components = null;
        protected override void Dispose(bool disposing)
        {
            // Only an explicit dispose releases the designer's component container, and
            // base.Dispose runs in both cases.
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
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            this.grdMatrix = new System.Windows.Forms.DataGridView();
            this.Vùng = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.cboField = new System.Windows.Forms.ComboBox();
            this.bnExit = new System.Windows.Forms.Button();
            this.lblStd = new System.Windows.Forms.TextBox();
            this.panelHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatrix)).BeginInit();
            this.SuspendLayout();
            // 
            // panelHeader
            // 
            this.panelHeader.Size = new System.Drawing.Size(455, 20);
            // 
            // stInfo
            // 
            this.stInfo.Location = new System.Drawing.Point(0, 416);
            this.stInfo.Size = new System.Drawing.Size(455, 24);
            // 
            // statusBarPanel2
            // 
            this.statusBarPanel2.Width = 335;
            // 
            // lblTitle
            // 
            this.lblTitle.Size = new System.Drawing.Size(453, 20);
            this.lblTitle.Text = "Ma Trận Độ Đen";
            // 
            // grdMatrix
            // 
            this.grdMatrix.AllowUserToAddRows = false;
            this.grdMatrix.AllowUserToDeleteRows = false;
            this.grdMatrix.AllowUserToResizeColumns = false;
            dataGridViewCellStyle1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(224)))), ((int)(((byte)(224)))), ((int)(((byte)(224)))));
            this.grdMatrix.AlternatingRowsDefaultCellStyle = dataGridViewCellStyle1;
            this.grdMatrix.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.AllCells;
            this.grdMatrix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grdMatrix.Location = new System.Drawing.Point(21, 96);
            this.grdMatrix.Name = "grdMatrix";
            this.grdMatrix.Size = new System.Drawing.Size(414, 301);
            this.grdMatrix.TabIndex = 0;
            // 
            // Vùng
            // 
            this.Vùng.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Vùng.ForeColor = System.Drawing.Color.MediumBlue;
            this.Vùng.Location = new System.Drawing.Point(18, 59);
            this.Vùng.Name = "Vùng";
            this.Vùng.Size = new System.Drawing.Size(87, 23);
            this.Vùng.TabIndex = 118;
            this.Vùng.Text = "Lưu kết quả";
            // 
            // label1
            // 
            this.label1.Font = new System.Drawing.Font("Tahoma", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.ForeColor = System.Drawing.Color.MediumBlue;
            this.label1.Location = new System.Drawing.Point(18, 30);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(87, 23);
            this.label1.TabIndex = 117;
            this.label1.Text = "Độ đen chuẩn";
            // 
            // cboField
            // 
            this.cboField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboField.FormattingEnabled = true;
            this.cboField.Location = new System.Drawing.Point(130, 57);
            this.cboField.Name = "cboField";
            this.cboField.Size = new System.Drawing.Size(243, 21);
            this.cboField.TabIndex = 120;
            this.cboField.SelectedIndexChanged += new System.EventHandler(this.cboField_SelectedIndexChanged);
            // 
            // bnExit
            // 
            this.bnExit.Location = new System.Drawing.Point(360, 405);
            this.bnExit.Name = "bnExit";
            this.bnExit.Size = new System.Drawing.Size(75, 23);
            this.bnExit.TabIndex = 121;
            this.bnExit.Text = "Thoát";
            this.bnExit.UseVisualStyleBackColor = true;
            this.bnExit.Click += new System.EventHandler(this.bnExit_Click);
            // 
            // lblStd
            // 
            this.lblStd.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStd.Location = new System.Drawing.Point(130, 28);
            this.lblStd.Name = "lblStd";
            this.lblStd.ReadOnly = true;
            this.lblStd.Size = new System.Drawing.Size(107, 20);
            this.lblStd.TabIndex = 122;
            // 
            // ViewMatrix
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(455, 440);
            this.Controls.Add(this.bnExit);
            this.Controls.Add(this.cboField);
            this.Controls.Add(this.lblStd);
            this.Controls.Add(this.Vùng);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.grdMatrix);
            this.Name = "ViewMatrix";
            this.Text = "Ma Trận Độ Đen";
            this.Load += new System.EventHandler(this.ViewMatrix_Load);
            this.Controls.SetChildIndex(this.grdMatrix, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.Vùng, 0);
            this.Controls.SetChildIndex(this.lblStd, 0);
            this.Controls.SetChildIndex(this.cboField, 0);
            this.Controls.SetChildIndex(this.panelHeader, 0);
            this.Controls.SetChildIndex(this.stInfo, 0);
            this.Controls.SetChildIndex(this.bnExit, 0);
            this.panelHeader.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.statusBarPanel2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatrix)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        private DataGridView grdMatrix;
        private Label Vùng;
        private Label label1;
        private Button bnExit;
        public ComboBox cboField;
        private TextBox lblStd;
        /// <summary>
        /// The caller must fill RelMatrix and StdDark with one entry per cboField item, in the same
        /// order, before any field is selected. Each RelMatrix entry is a float[][].
        /// </summary>
        public ArrayList RelMatrix;
        /// <summary>
        /// Each entry is shown through ToString, so it must not be null.
        /// </summary>
        public ArrayList StdDark;

        public ViewMatrix()
        {
            InitializeComponent();
        }

        private void ViewMatrix_Load(object sender, EventArgs e)
        {
            this.Text = Common.FormatText(this.Text);
            grdMatrix.AutoResizeColumns();
        }

        /// <summary>
        /// Rebuilds a read-only table for the chosen field: a row-number column, then one column
        /// per cell of that field's darkness matrix.
        /// </summary>
        private void cboField_SelectedIndexChanged(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when the list is cleared or nothing is chosen.
            if (cboField.SelectedIndex < 0) return;
            DataTable tMatrix = new DataTable();
            // An entry of any other type makes this cast throw InvalidCastException.
            float[][] AreaDark = (float[][])RelMatrix[cboField.SelectedIndex];
            tMatrix.Columns.Add("Hàng\\Cột", typeof(int));
            // The column count is taken from row 0, so AreaDark must have at least one row and no
            // row may be longer than the first.
            for (int j = 1; j <= AreaDark[0].Length; j++)
            {
                tMatrix.Columns.Add(j.ToString(), typeof(float));
            }

            for (int i = 0; i < AreaDark.Length; i++)
            {
                DataRow MatrixRow = tMatrix.NewRow();
                // Row numbers count from 1, matching the column headers 1..n.
                MatrixRow[0] = i + 1;
                // A row shorter than the first leaves its remaining cells as DBNull, which the
                // grid shows as empty.
                for (int j = 0; j < AreaDark[i].Length; j++)
                {
                    // Rounded to two decimals for display, e.g. 0.876 * 100 = 87.6, which rounds
                    // to 88 and gives 0.88. Math.Round rounds halves to even, so 12.5 becomes 12.
                    MatrixRow[j + 1] = Math.Round(AreaDark[i][j] * 100) / 100;
                }
                tMatrix.Rows.Add(MatrixRow);
            }
            lblStd.Text = StdDark[cboField.SelectedIndex].ToString();
            // The grid binds through the table's DefaultView, so these flags stop cells from being
            // edited and rows from being deleted there.
            tMatrix.DefaultView.AllowEdit = false;
            tMatrix.DefaultView.AllowDelete = false;
            // Assigning a new table replaces the previous field's columns and rows in one step.
            grdMatrix.DataSource = tMatrix;
            // Here and on load (the first field is chosen before the form shows), the columns are
            // fitted to their cells: Mono fits them only as they are added, before they are filled.
            grdMatrix.AutoResizeColumns();
        }

        private void bnExit_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
