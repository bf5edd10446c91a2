/*
 * A docked status bar with four panels: page, zoom, a spring-sized text panel and measurement
 * unit. UpdateTool fills the panels from Designer and its Document. The display patterns come from
 * the cl localizer under section "DesignerStatusBar", and the built-in texts are used when no
 * localized string exists. Clicking the zoom panel opens the designer's zoom menu. Resizing
 * toggles the sizing grip.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace McScanner.Define.Forms
{
	/// <summary>
	/// Main Status Bar
	/// </summary>
	[ToolboxItem(true)]
	[ToolboxBitmap(typeof(MainStatusBar))]
	public class MainStatusBar : MainToolControl
	{
		private System.Windows.Forms.StatusBar statusBar;
		private System.Windows.Forms.StatusBarPanel pagesStatusPanel;
		private System.Windows.Forms.StatusBarPanel zoomStatusPanel;
		private System.Windows.Forms.StatusBarPanel textStatusPanel;
		private McScanner.Tools.ControlLocalizer cl;
		private System.Windows.Forms.StatusBarPanel unitStatusPanel;
		private System.ComponentModel.IContainer components;

		#region contructor & destructor
		public MainStatusBar()
		{
			InitializeComponent();
			Init();
		}

		/// <summary> Clean up any resources being used. </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		#region initialize
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.statusBar = new System.Windows.Forms.StatusBar();
			this.pagesStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.zoomStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.textStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.unitStatusPanel = new System.Windows.Forms.StatusBarPanel();
			this.cl = new McScanner.Tools.ControlLocalizer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.pagesStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.zoomStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.textStatusPanel)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.unitStatusPanel)).BeginInit();
			this.SuspendLayout();
			//
			// statusBar
			//
			this.statusBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.statusBar.Location = new System.Drawing.Point(0, 0);
			this.statusBar.Name = "statusBar";
			this.statusBar.Panels.AddRange(new System.Windows.Forms.StatusBarPanel[] {
				this.pagesStatusPanel,
				this.zoomStatusPanel,
				this.textStatusPanel,
				this.unitStatusPanel});
			this.statusBar.ShowPanels = true;
			this.statusBar.Size = new System.Drawing.Size(392, 24);
			this.statusBar.TabIndex = 0;
			this.statusBar.PanelClick += new System.Windows.Forms.StatusBarPanelClickEventHandler(this.statusBar_PanelClick);
			//
			// pagesStatusPanel
			//
			this.pagesStatusPanel.MinWidth = 100;
			//
			// textStatusPanel
			//
			this.textStatusPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Spring;
			this.textStatusPanel.Width = 66;
			//
			// unitStatusPanel
			//
			this.unitStatusPanel.AutoSize = System.Windows.Forms.StatusBarPanelAutoSize.Contents;
			this.unitStatusPanel.MinWidth = 110;
			this.unitStatusPanel.Width = 110;
			//
			// cl
			//
			this.cl.Control = this;
			this.cl.Section = "DesignerStatusBar";
			//
			// DesignerStatusBar
			//
			this.Controls.Add(this.statusBar);
			this.Name = "DesignerStatusBar";
			this.Size = new System.Drawing.Size(392, 24);
			this.Resize += new System.EventHandler(this.DesignerStatusBar_Resize);
			((System.ComponentModel.ISupportInitialize)(this.pagesStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.zoomStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.textStatusPanel)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.unitStatusPanel)).EndInit();
			this.ResumeLayout(false);

		}

		void Init()
		{
		}
		#endregion
		#region event processors
		/// <summary>
		/// The grip shows only while the parent form is not maximized. Before the control has a
		/// parent form, the grip is left as it is.
		/// </summary>
		private void DesignerStatusBar_Resize(object sender, EventArgs e)
		{
			Form parentForm = ParentForm;
			if (parentForm!=null)
			{
				statusBar.SizingGrip = (parentForm.WindowState != FormWindowState.Maximized);
			}
		}

		#endregion

		#region -- MainToolControl --

		public override void UpdateTool(MainToolArgs args)
		{
			if (Designer != null && Designer.Document != null)
			{
				// Nothing changes when Designer or its Document is null. Panels are cleared only
				// when both exist and args.UpdateView is false.
				if (args.UpdateView)
				{
					// PageNumber is zero-based, so it is shown plus one: PageNumber 0 with 3 pages
					// gives "1" and "3". A Zoom.Scale of 1.25 is shown as 125.
					pagesStatusPanel.Text = string.Format(cl.GetString("PageNumPattern", "Trang {0} / {1}"), (Designer.PageNumber + 1).ToString(), Designer.Document.Pages.Count.ToString());
					zoomStatusPanel.Text = string.Format(cl.GetString("ZoomPattern", "Hiển thị: {0}%"), Math.Round((Designer.Zoom.Scale*100)).ToString());
					unitStatusPanel.Text = "Đơn vị: " + cl.GetString(Designer.Document.MetricUnit.ToString(),Designer.Document.MetricUnit.ToString());
				}
				else
				{
                    pagesStatusPanel.Text = "";
					zoomStatusPanel.Text = "";
					unitStatusPanel.Text = "";
				}
			}
		}

        public override void SetStatusText(string text)
		{
		}
		#endregion

		/// <summary>
		/// Only the zoom panel reacts. The screen mouse position is converted to client coordinates
		/// for the menu.
		/// </summary>
		private void statusBar_PanelClick(object sender, System.Windows.Forms.StatusBarPanelClickEventArgs e)
		{
		    if (Designer != null && Designer.Document != null)
		    {
		        if (e.StatusBarPanel == zoomStatusPanel)
		        {
		            Designer.ShowZoomMenu(this, this.PointToClient(Control.MousePosition));
		        }
		    }
		}
	}
}
