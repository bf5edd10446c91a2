/*
 * Localizes one WinForms control and, if needed, mirrors its layout for right-to-left languages.
 * The component subscribes to the static LocalizationManager.Localize event on construction and
 * unsubscribes in Dispose. Whenever that event fires, or the attached control's handle is created,
 * PerformLocalization localizes the control under `section`, mirrors its layout when the
 * right-to-left state changes, and raises this component's own Localize event. GetString looks up
 * single strings in the same section.
 */
#region Using directives

using System;
using System.ComponentModel;
using System.Windows.Forms;


#endregion
namespace McScanner.Tools
{
	[ToolboxItem(false), NeedRegister]
	public class ControlLocalizer : Component
	{
		#region Methods

		/// <summary>
		/// Adding itself to the container lets the container's disposal run Dispose, which detaches
		/// the static event handler.
		/// </summary>
		public ControlLocalizer(IContainer container)
		{
			LocalizationManager.Localize+=new EventHandler(LocalizationChanged);
			container.Add(this);

			InitializeComponent();
		}

		public ControlLocalizer()
		{
			LocalizationManager.Localize+=new EventHandler(LocalizationChanged);

			InitializeComponent();
		}

		#endregion
		#region Fields

		private Container components = null;
		private Control control = null;
		private EventHandler onLocalize;
		private bool needMirror = false;
		/// <summary>
		/// Whether Mirror has been applied an odd number of times, which means the control's layout
		/// is currently flipped.
		/// </summary>
		private bool mirrored = false;
		private string section = string.Empty;

		#endregion
		#region Properties

		public Control Control
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return control; }
			// Moves the HandleCreated subscription to the new control, so localization runs when
			// that control's handle is created. Outside the designer, a Form also gets its
			// RightToLeft set at once.
			set 
			{
				if (value == control) return;
				if (control != null)
				{
					control.HandleCreated -= new System.EventHandler(this.ControlLoad);
				}
				control = value; 
				if (control != null)
				{
					control.HandleCreated += new System.EventHandler(this.ControlLoad);
				}

				if (DesignMode) return;
				if (control is Form)
				{
					((Form) control).RightToLeft = (LocalizationManager.RightToLeft)? RightToLeft.Yes : RightToLeft.No;
				}

			}
		}

		public event EventHandler Localize
		{
			add
			{
				onLocalize += value;
			}
			remove
			{
				onLocalize -= value;
			}
		}

		[DefaultValue(false)]
		public bool NeedMirror
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return needMirror; }
			set { needMirror = value; }
		}

		public string Section
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return section; }
			set { section = value; }
		}	

		#endregion
		#region Event Handlers

		private void ControlLoad(object sender, System.EventArgs e)
		{
			PerformLocalization();
		}

		#endregion
		#region Overrides (Component)

		protected override void Dispose(bool disposing)
		{
			if( disposing )
				LocalizationManager.Localize-=new EventHandler(LocalizationChanged);
			base.Dispose( disposing );
		}
		#endregion
		#region Event Handlers

		private void FormLoad(object sender, System.EventArgs e)
		{
			(control as Form).RightToLeft = RightToLeft.Yes;
		} 

		#endregion
		#region Methods

		public string GetString(string id, string defaultValue)
		{
			return GetString (id, defaultValue, false);
		}

		public string GetString(string id, string defaultValue, bool fontSetting)
		{
			return LocalizationManager.GetString(section, id, defaultValue, fontSetting);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
		}

		/// <summary>
		/// Raised after every PerformLocalization, even when no control is set or in design mode.
		/// </summary>
		protected virtual void OnLocalize()
		{
			if (onLocalize != null)
				onLocalize(this, EventArgs.Empty);

		}

		private void LocalizationChanged(object sender, EventArgs e)
		{
			PerformLocalization();
		}

		/// <summary>
		/// A TabControl's pages are not repositioned themselves; only their contents are. All other
		/// controls flip each child and then recurse into it.
		/// </summary>
		private void Mirror(Control control)
		{
			if (control is TabControl)
			{
				foreach (TabPage page in (control as TabControl).TabPages)
				{
					Mirror(page);
				}
			}
			else
				foreach (Control child in control.Controls)
				{
					MirrorChild(child);
					Mirror(child);
				}
		}


		/// <summary>
		/// Docked children are left alone. Example: parent width 200, child Left 10, Width 50 gives
		/// a new Left of 140. The Left and Right anchors are swapped, so Top|Left becomes
		/// Top|Right, while Top and Bottom are kept.
		/// </summary>
		private void MirrorChild(Control child)
		{
			if (child.Dock != DockStyle.None) return;
			Control parent = child.Parent;
			AnchorStyles anchor = child.Anchor;
			child.Anchor = AnchorStyles.None;
			child.Left = parent.ClientRectangle.Width - child.Left - child.Width;
			AnchorStyles mask = anchor;
			anchor &= AnchorStyles.Top | AnchorStyles.Bottom;
			if ((mask & AnchorStyles.Left) == AnchorStyles.Left)
				anchor |= AnchorStyles.Right;
			if ((mask & AnchorStyles.Right) == AnchorStyles.Right)
				anchor |= AnchorStyles.Left;
			child.Anchor = anchor;
		}
		

		public void PerformLocalization()
		{
			if (control != null && !DesignMode)
			{
				LocalizationManager.LocalizeControl(control, section); 
				// Mirroring is its own inverse, so it runs only when the wanted state changes.
				if ((NeedMirror && LocalizationManager.RightToLeft) != mirrored)
				{
					Mirror(control);
					mirrored = !mirrored;
				}
			}
			OnLocalize();
		}

		#endregion
	}
}
