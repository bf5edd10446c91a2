/*
 * Handles the main window's menu and key events. Scanning repeats passes through a Progress
 * dialog. Viewing loads a saved text result into Progress. Help opens the PDF guide with a viewer,
 * after checking that both files exist in PubVars.CurrentDir. Escape first closes the open
 * document, asking about unsaved changes, and only exits the application when no document is open.
 */
using System;
using System.IO;
using System.Windows.Forms;

using McScanner.Define.Forms;
using ElteLor.Windows.Forms;
using ElteLor.Utilities;
using ElteLor.Utilities.FontConvert;
using System.Diagnostics;
using System.Data.OleDb;

namespace McScanner
{
    public partial class MainForm
    {
        private void DoScanning(object s, EventArgs e)
        {
            Progress frmProgress;
            // Each pass builds a fresh Progress dialog and shows it modally; another pass starts
            // only while the last dialog reports Continued.
            do
            {
                frmProgress = new Progress();
                frmProgress.ShowDialog();
            }
            while (frmProgress.Continued);
        }

        private void DoViewing(object s, EventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Text File|*.txt";
            if (dlg.ShowDialog() == DialogResult.OK)
            {
                // Progress gets the chosen .txt path, so it opens saved results instead of
                // starting a scan.
                Progress frmProgress = new Progress(dlg.FileName);
                frmProgress.ShowDialog();
            }
        }

        private void openHelpMenuItem_Click(object sender, System.EventArgs e)
        {
            // Each missing file shows its full path in a message and stops before any process
            // starts.
            if (!System.IO.File.Exists(System.IO.Path.Combine(PubVars.CurrentDir, "SumatraPDF.exe")))
            {
                MsgBox.Show("Không tìm thấy file: " + System.IO.Path.Combine(PubVars.CurrentDir, "SumatraPDF.exe") + "!");
                return;
            }
            if (!System.IO.File.Exists(System.IO.Path.Combine(PubVars.CurrentDir, "HuongDan_mcScanner.pdf")))
            {
                MsgBox.Show("Không tìm thấy file: " + System.IO.Path.Combine(PubVars.CurrentDir, "HuongDan_mcScanner.pdf") + "!");
                return;
            }
            Process p = new Process();
            p.StartInfo.FileName = "SumatraPDF.exe";
            p.StartInfo.Arguments = "HuongDan_mcScanner.pdf";
            p.Start();
        }

        /// <summary>
        /// KeyPreview lets Escape reach the form from any child control.
        /// </summary>
        private void MainForm_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyData == Keys.Escape)
            {
                if (Designer.Document != null)
                {
                    if (Designer.IsModified)
                    {
                        // Yes saves and then closes the document, No closes it without saving, and
                        // Cancel returns with the document left open.
                        DialogResult answer = MsgBox.Show("Mẫu chưa lưu, có lưu lại?", PubVars.ProNameBrief, MsgBoxButton.YesNoCancel, MsgBoxIcon.Question);
                        if (answer == System.Windows.Forms.DialogResult.Yes)
                            Designer.SaveDocument();
                        else if (answer == System.Windows.Forms.DialogResult.Cancel)
                            return;
                    }
                    // Clearing Document closes it, so the next Escape, with no document open,
                    // exits the application.
                    Designer.Document = null;

                }
                else
                    Application.Exit();
            }

        }

        private void showRulersMenuItem_Click(object sender, System.EventArgs e)
        {

        }


        /// <summary>
        /// Shows DoScanFile modally, with this form as its owner.
        /// </summary>
        private void mnuAnalyse_Click(object sender, EventArgs e)
        {
            DoScanFile dlg = new DoScanFile();
            dlg.ShowDialog(this);
        }


    }
}
