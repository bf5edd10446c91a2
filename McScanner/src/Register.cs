/*
 * A registration dialog that shows this machine's id and stores the key the user types. On
 * Register the key is written to the registry, and the licence check is then run again. A passing
 * check closes the dialog; a failing one leaves it open with an error.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using ElteLor.Windows.Forms;

namespace McScanner
{
    /// <summary>
    /// Registration dialog: shows the machine id, stores the key typed where the licence library
    /// reads it (FreeImage.REG_KEY under classes root) and checks the licence again.
    /// </summary>
    public class Register : MirenoForm
    {
        private MirenoLabel lblMachine;
        private MirenoTextBox txtMachine;
        private MirenoLabel lblKey;
        private MirenoTextBox txtKey;
        private MirenoButton bnRegister;
        private MirenoButton bnClose;

        public Register()
        {
            InitializeComponent();
            // Shown read-only so it can be copied but not edited.
            this.txtMachine.Text = FreeImage.MachineID();
        }

        private void InitializeComponent()
        {
            this.lblMachine = new MirenoLabel();
            this.txtMachine = new MirenoTextBox();
            this.lblKey = new MirenoLabel();
            this.txtKey = new MirenoTextBox();
            this.bnRegister = new MirenoButton();
            this.bnClose = new MirenoButton();
            this.SuspendLayout();
            this.lblTitle.Text = "Đăng Ký Sử Dụng";
            this.lblMachine.Location = new Point(12, 36);
            this.lblMachine.Size = new Size(90, 20);
            this.lblMachine.Text = "Mã máy:";
            this.txtMachine.Location = new Point(104, 34);
            this.txtMachine.Size = new Size(300, 20);
            this.txtMachine.ReadOnly = true;
            this.lblKey.Location = new Point(12, 66);
            this.lblKey.Size = new Size(90, 20);
            this.lblKey.Text = "Mã đăng ký:";
            this.txtKey.Location = new Point(104, 64);
            this.txtKey.Size = new Size(300, 20);
            this.bnRegister.Location = new Point(248, 96);
            this.bnRegister.Size = new Size(75, 24);
            this.bnRegister.Text = "Đăng &Ký";
            this.bnRegister.Click += new EventHandler(this.bnRegister_Click);
            this.bnClose.Location = new Point(329, 96);
            this.bnClose.Size = new Size(75, 24);
            this.bnClose.Text = "&Đóng";
            this.bnClose.DialogResult = DialogResult.Cancel;
            this.AcceptButton = this.bnRegister;
            this.CancelButton = this.bnClose;
            this.ClientSize = new Size(416, 156);
            this.Controls.AddRange(new Control[] { this.lblMachine, this.txtMachine, this.lblKey, this.txtKey, this.bnRegister, this.bnClose });
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.Text = PubVars.ProNameBrief;
            this.ResumeLayout(false);
        }

        private void bnRegister_Click(object sender, EventArgs e)
        {
            // Creates the key if it is missing and stores the trimmed text under the
            // FreeImage.ProductName value; an earlier key is overwritten.
            using (RegistryKey key = Registry.ClassesRoot.CreateSubKey(FreeImage.REG_KEY))
                key.SetValue(FreeImage.ProductName, txtKey.Text.Trim());
            // The check compares ToCmp of a fresh random string with FVXv3 of the product name and
            // the same string; the result decides which message appears.
            string strKey = FreeImage.RandString();
            if (FreeImage.ToCmp(strKey).Equals(FreeImage.FVXv3(FreeImage.ProductName, strKey)))
            {
                MsgBox.Show("Đăng ký thành công!", PubVars.ProNameBrief, MsgBoxIcon.Information);
                Close();
            }
            else
                MsgBox.Show("Mã đăng ký không đúng!", PubVars.ProNameBrief, MsgBoxIcon.Error);
        }
    }
}
