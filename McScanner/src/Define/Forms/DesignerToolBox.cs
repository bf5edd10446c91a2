/*
 * Hosts a docked toolbar that offers a single tool for adding fields in the page designer. The
 * constructor builds the controls, hooks drag detection and fills the toolbar. After that,
 * UpdateTool (driven by its caller) rebuilds the buttons when the document's template flag changes
 * and refreshes their enabled and pushed state. Clicking the field button, or calling
 * SetFieldClick, puts the designer into an add mode for McField. UpdateView releases the button
 * once the designer has left that mode. The controlType and sectionIncluded fields are the state
 * these paths share.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using McScanner.Define.Objects;
using McScanner.Tools;

namespace McScanner.Define.Forms
{
	/// <summary>
	/// Summary description for DesignerToolbox.
	/// </summary>
	[ToolboxBitmap(typeof(DesignerToolBox))]
	[ToolboxItem(true)]
	public class DesignerToolBox : McScanner.Define.Forms.MainToolControl
	{
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ImageList controlsImageList;
		/// <summary>
		/// The type being added, or null when no add tool is active; UpdateView pushes each button
		/// whose Tag equals it.
		/// </summary>
		private System.Type controlType;
		private System.Windows.Forms.ToolBar objectsToolBar;
		/// <summary>
		/// Caches the document's last seen IsTemplate value. It starts true so a fresh toolbar
		/// shows the field button, and while it is false InitControlList leaves the toolbar empty.
		/// </summary>
		private bool sectionIncluded;
		public DesignerToolBox()
		{
			controlType = null;
			sectionIncluded = true;
			
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// Attached only after InitializeComponent, because objectsToolBar is created there.
			objectsToolBar.MouseMove += new MouseEventHandler(objectsToolBar_MouseMove);
			Init();	
		}

		private void DesignerToolBox_DockChanged(object sender, System.EventArgs e)
		{
			// Docks the toolbar to the same edge as this control, so the buttons line up along
			// whichever side the box is placed.
			this.objectsToolBar.Dock = this.Dock; 
		}
		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void Init()
		{

			InitControlList();

		}

		private void InitControlList()
		{			
			this.objectsToolBar.DropDownArrows = false;
			this.objectsToolBar.Appearance = ToolBarAppearance.Flat;
			int iSpace = 0;
            objectsToolBar.Buttons.Clear();
			// The loop variable hides the controlType field. Only McField among the registered
			// types gets a button; every other type is skipped.
			foreach (Type controlType in McControl.ControlTypes)
			{
				if (controlType != typeof(McField))
				{
					continue;
				}
				// For a non-template document the loop stops before adding anything, so the
				// toolbar stays cleared.
				if (!sectionIncluded)
				{
					break;
				}
				// Before the first real button, four disabled spacer buttons tagged with the int 0
				// are inserted; UpdateView recognises them by that int Tag and leaves their state
				// alone.
				if (objectsToolBar.Buttons.Count == 0)
				{
					for (int j = 0; j < 4;j++)
					{
						this.objectsToolBar.Buttons.Add("");
						this.objectsToolBar.Buttons[j].Enabled=false;
                        this.objectsToolBar.Buttons[j].Tag=0;
					}
				}
				// Image 0 is used when the type has no ToolboxBitmap attribute or its image comes
				// back null.
				int imageIndex = 0;
				object[] attrs = controlType.GetCustomAttributes(typeof(ToolboxBitmapAttribute), true);
				if (attrs.Length != 0)
				{
					ToolboxBitmapAttribute attr = (ToolboxBitmapAttribute)attrs[0];
					Image image = attr.GetImage(controlType);
					if (image != null)
					{
						// Fuchsia pixels in the bitmap become transparent, and the returned
						// position in the image list becomes the button's ImageIndex.
						imageIndex = this.controlsImageList.Images.Add(image, Color.Fuchsia);
					}
				}
                
				ToolBarButton tbButton = new ToolBarButton();
				tbButton.Style = ToolBarButtonStyle.ToggleButton;
				tbButton.ImageIndex = imageIndex;
				// The Tag holds the Type so that UpdateView can compare it with controlType to
				// decide the pushed state.
				tbButton.Tag = controlType;
				tbButton.ToolTipText = LocalizationManager.GetString("Controls", controlType.Name, "Định Nghĩa Vùng Cần Lấy Dữ Liệu (Field)");
				objectsToolBar.Buttons.Add(tbButton);
                iSpace = iSpace + 1;
				
						
			}
            
			// Sets the enabled and pushed states of the newly built buttons at once.
			UpdateView();
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.controlsImageList = new System.Windows.Forms.ImageList(this.components);
			this.objectsToolBar = new System.Windows.Forms.ToolBar();
			this.SuspendLayout();
			// 
			// controlsImageList
			// 
			this.controlsImageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
			this.controlsImageList.ImageSize = new System.Drawing.Size(16, 16);
			this.controlsImageList.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// objectsToolBar
			// 
			this.objectsToolBar.Divider = false;
			this.objectsToolBar.Dock = System.Windows.Forms.DockStyle.Left;
			this.objectsToolBar.DropDownArrows = true;
			this.objectsToolBar.ImageList = this.controlsImageList;
			this.objectsToolBar.Location = new System.Drawing.Point(0, 0);
			this.objectsToolBar.Name = "objectsToolBar";
			this.objectsToolBar.ShowToolTips = true;
			this.objectsToolBar.Size = new System.Drawing.Size(39, 104);
			this.objectsToolBar.TabIndex = 0;
			this.objectsToolBar.ButtonClick += new System.Windows.Forms.ToolBarButtonClickEventHandler(this.objectsToolBar_ButtonClick);
			this.objectsToolBar.Resize += new System.EventHandler(this.objectsToolBar_Resize);
			// 
			// DesignerToolBox
			// 
			this.Controls.Add(this.objectsToolBar);
			this.Name = "DesignerToolBox";
			this.Size = new System.Drawing.Size(40, 104);
			this.DockChanged += new System.EventHandler(this.DesignerToolBox_DockChanged);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

		private void objectsToolBar_ButtonClick(object sender, System.Windows.Forms.ToolBarButtonClickEventArgs e)
		{
			// The pressed button is not consulted: every click selects McField and gives the
			// designer an AddMouseMode for it.
			controlType = typeof(McField);
			Designer.MouseMode = new AddMouseMode(controlType);
			Designer.UpdateView();
			
		}
		public void SetFieldClick()
		{
			// The click handler ignores which button was pressed and always selects McField, so no
			// button is passed; the toolbar has none while the document is not a template.
			objectsToolBar_ButtonClick(this, new ToolBarButtonClickEventArgs(null));
		}
		private void objectsToolBar_MouseMove(object sender, MouseEventArgs e)
		{
			// A button pressed and dragged out of the toolbar carries a field to the page, where
			// the designer's DragDrop starts adding it.
			if (e.Button == MouseButtons.Left && !objectsToolBar.ClientRectangle.Contains(e.Location))
				objectsToolBar.DoDragDrop(new McDragData(), DragDropEffects.Copy);
		}
		private void objectsToolBar_Resize(object sender, System.EventArgs e)
		{
			// The control takes the toolbar's size, so the box grows or shrinks with the buttons
			// it holds.
			this.Size = objectsToolBar.Size;
		}

		private void TestUpdateControlList()
		{
            // Rebuilds only when a document is open and its template flag differs from the cached
            // one, so repeated Init calls with no change leave the buttons untouched.
            if (Designer.Document != null && this.sectionIncluded != Designer.Document.IsTemplate)
			{
				sectionIncluded = Designer.Document.IsTemplate;
				this.InitControlList();
			}
		}
		public override void UpdateTool(MainToolArgs args)
		{
            if (args.Init)
			{
				this.TestUpdateControlList();
			}
			if (args.UpdateView)
			{
				UpdateView();
			}


		}
		private void UpdateView()
		{
            // Without a designer or a document, every typed button is disabled; spacer buttons,
            // whose Tag is an int, keep the state set in InitControlList.
            bool hasDocument = (Designer != null) && (Designer.Document != null);
			foreach(ToolBarButton button in objectsToolBar.Buttons)
			{
                if (button.Tag.GetType() != typeof(int))
                    button.Enabled = hasDocument;
			}
			if (hasDocument)
			{
				// Once the designer is in any mode other than AddMouseMode, the selection is
				// cleared so the field button pops back up.
				if (this.Designer.MouseMode.GetType() != typeof(AddMouseMode))
				{
					controlType = null;
				}
				foreach (ToolBarButton button in this.objectsToolBar.Buttons)
				{
                    if (button.Tag.GetType() != typeof(int))
                    {
                        bool pushed = (this.controlType == (Type)button.Tag);
                        if (button.Pushed != pushed)
                        {
                            button.Pushed = pushed;
                        }
                    }
				}
			}
		}

	}
}
