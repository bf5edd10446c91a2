/*
 * The constructor builds the header panel with its docked title label and the two-panel status
 * bar, then adds both to the form. Subclasses such as About call their own InitializeComponent
 * after this constructor has run, set lblTitle.Text, and lay their controls out between the header
 * and the status bar.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Base dialog: a header panel holding the title label on top and a status bar with two
    /// panels at the bottom. Subclasses size and fill them in their own InitializeComponent.
    /// </summary>
    public class MirenoForm : System.Windows.Forms.Form
    {
        protected System.Windows.Forms.Panel panelHeader;
        protected System.Windows.Forms.Label lblTitle;
        protected System.Windows.Forms.StatusBar stInfo;
        protected System.Windows.Forms.StatusBarPanel statusBarPanel1;
        protected System.Windows.Forms.StatusBarPanel statusBarPanel2;

        public MirenoForm()
        {
            this.panelHeader = new System.Windows.Forms.Panel();
            this.lblTitle = new System.Windows.Forms.Label();
            this.stInfo = new System.Windows.Forms.StatusBar();
            this.statusBarPanel1 = new System.Windows.Forms.StatusBarPanel();
            this.statusBarPanel2 = new System.Windows.Forms.StatusBarPanel();
            // Layout is suspended while the controls are configured and resumed without forcing a
            // layout pass, leaving that to the subclass.
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = DockStyle.Fill;
            this.lblTitle.Font = new Font("Tahoma", 8.25F, FontStyle.Bold);
            this.lblTitle.ForeColor = Color.White;
            this.lblTitle.TextAlign = ContentAlignment.MiddleLeft;
            this.lblTitle.Name = "lblTitle";
            // 
            // panelHeader
            // 
            this.panelHeader.BackColor = Color.SteelBlue;
            // Docked to the top at 20 pixels high, so subclass controls placed below y = 20 stay
            // clear of it.
            this.panelHeader.Dock = DockStyle.Top;
            this.panelHeader.Height = 20;
            this.panelHeader.Name = "panelHeader";
            this.panelHeader.Controls.Add(this.lblTitle);
            // 
            // stInfo
            // 
            this.statusBarPanel1.Width = 120;
            this.statusBarPanel2.AutoSize = StatusBarPanelAutoSize.Spring;
            this.stInfo.Panels.AddRange(new StatusBarPanel[] { this.statusBarPanel1, this.statusBarPanel2 });
            this.stInfo.ShowPanels = true;
            this.stInfo.Name = "stInfo";
            // 
            // MirenoForm
            // 
            this.Font = MirenoCustom.DEF_FONT;
            // The status bar is not given a Dock here; StatusBar docks to the bottom by default.
            this.Controls.Add(this.panelHeader);
            this.Controls.Add(this.stInfo);
            this.ResumeLayout(false);
        }
    }
}
