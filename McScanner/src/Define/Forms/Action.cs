using System;
using System.Collections;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
	/// <summary>
	/// Command that can be bound to menu items and toolbar buttons
	/// </summary>
	public class Action
	{
		public delegate void ExecutingEventHandler(object sender, ExecutingEventArgs e);

		// These fields represent the state of this action
		private ArrayList binds = new ArrayList();
		private bool _checked = false;
		private bool enabled = true;
		private bool visible = true;
		private string name = string.Empty;
		private string text = string.Empty;
		private string toolTip = string.Empty;
		private bool showTextInToolBar = false;
		private Shortcut shortcut = Shortcut.None;

		/// <summary>
		/// Create an Action object.
		/// Passing associated ActionCollection to the constructor 
		/// will automatically add this Action to the ActionCollection.
		/// </summary>
		/// <param name="collection">The ActionCollection to which to add this Action</param>
		/// <param name="name">Name for this Action</param>
		/// <param name="text">Text of this Action</param>
		/// <param name="toolTip">Tooltip for this Action</param>
		/// <param name="showTextInToolBar">Whether toolbar buttons show the text of this Action</param>
		/// <param name="execute">Handler executed by this Action</param>
		/// <param name="shortcut">Shortcut for this Action</param>
		public Action(ActionCollection collection, string name, string text
			, string toolTip, bool showTextInToolBar, EventHandler execute, Shortcut shortcut)
		{
			// add this action to the associated ActionCollection, if any
			if (collection != null)
				collection.Add(this);

			// store off the rest of the parameters
			this.name = name;
			this.text = text;
			this.toolTip = toolTip;
			this.showTextInToolBar = showTextInToolBar;
			// The handler is added to the Execute event, so further handlers can still be attached
			// later.
			Execute += execute;
			this.shortcut = shortcut;
		}


		/// <summary>
		/// Create an Action object.
		/// Passing associated ActionCollection to the constructor 
		/// will automatically add this Action to the ActionCollection.
		/// </summary>
		/// <param name="collection">The ActionCollection to which to add this Action</param>
		/// <param name="name">Name for this Action</param>
		/// <param name="text">Text of this Action</param>
		/// <param name="toolTip">Tooltip for this Action</param>
		/// <param name="showTextInToolBar">Whether toolbar buttons show the text of this Action</param>
		/// <param name="execute">Handler executed by this Action</param>
		public Action(ActionCollection collection, string name, string text
			, string toolTip, bool showTextInToolBar, EventHandler execute)
			: this(collection, name, text, toolTip, showTextInToolBar, execute, Shortcut.None)
		{
		}

		/// <summary>
		/// Constructor for empty action
		/// </summary>
		public Action()
		{
		}

		/// <summary>
		/// True if this mode has been set for this action
		/// Causes associated controls to refresh if changed
		/// </summary>
		public bool Checked
		{
			get { return _checked; }
			set
			{
				if (_checked != value)
				{
					_checked = value;
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// True if this action is enabled
		/// Causes associated controls to refresh if changed
		/// </summary>
		public bool Enabled
		{
			get { return enabled; }
			set
			{
				if (enabled != value)
				{
					enabled = value;
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// Name of this action
		/// </summary>
		public string Name
		{
			get { return name; }
			set { name = value; }
		}

		/// <summary>
		/// Shortcut of this action
		/// </summary>
		public Shortcut Shortcut
		{
			get { return shortcut; }
			set { shortcut = value; }
		}

		/// <summary>
		/// True if toolbar buttons show the text of this action
		/// </summary>
		public bool ShowTextInToolBar
		{
			get { return showTextInToolBar; }
			set { showTextInToolBar = value; }
		}

		/// <summary>
		/// Text of this action
		/// Causes associated controls to refresh if changed
		/// </summary>
		public string Text
		{
			get { return text; }
			set
			{
				if (text != value)
				{
					text = value;
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// Tooltip of this action
		/// Causes associated controls to refresh if changed
		/// </summary>
		public string ToolTip
		{
			get { return toolTip; }
			set
			{
				if (toolTip != value)
				{
					toolTip = value;
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// True if this action is visible
		/// Causes associated controls to refresh if changed
		/// </summary>
		public bool Visible
		{
			get { return visible; }
			set
			{
				if (visible != value)
				{
					visible = value;
					UpdateControls();
				}
			}
		}

		/// <summary>
		/// Bind a control implementing the ActionBind class to this action
		/// </summary>
		public void Bind(ActionBind bind)
		{
			binds.Add(bind);
			bind.SetAction(this);
			UpdateControls();
		}

		/// <summary>
		/// Try to bind a control to this action
		/// </summary>
		public void BindControl(object control)
		{
			if (control is ToolBarButton)
				Bind(new ToolBarButtonActionBind((ToolBarButton)control));
			else
				if (control is MenuItem)
				Bind(new MenuItemActionBind((MenuItem)control));
			else
				throw new ArgumentException(
					"Object should be cast to ToolBarButton or MenuItem\nPlease use Bind function.");
		}

		/// <summary>
		/// Executing handlers run first and can set Handled to stop Execute from running.
		/// </summary>
		public void ExecuteAction()
		{
			ExecutingEventArgs e = new ExecutingEventArgs();

			if (Executing != null)
			{
				Executing(this, e);
			}

			if (Execute != null && !e.Handled)
			{
				Execute(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Matches by reference against the wrapped component; returns null when the control is not
		/// bound.
		/// </summary>
		private ActionBind GetBind(object control)
		{
			foreach (ActionBind bind in binds)
			{
				if (bind.Component == control)
					return bind;
			}
			return null;
		}

		/// <summary>
		/// Retrieves string "Ctrl+A" from Shortcut.CtrlA.
		/// Used to create tooltip for controls.
		/// </summary>
		private string ShortcutText(Shortcut s)
		{
			// For example, Shortcut.CtrlA becomes "Ctrl+A". Other modifier names, such as Shift,
			// are returned unchanged.
			string text = s.ToString();

			if (text.StartsWith("Ctrl"))
				return text.Insert(4, "+");
			else if (text.StartsWith("Alt"))
				return text.Insert(3, "+");
			else
				return text;
		}

		/// <summary>
		/// Unbind a command (a specific subclass of ActionBind) already bound to this action
		/// </summary>
		public void Unbind(ActionBind bind)
		{
			// Clearing the action first detaches the bind from the control before the bind is
			// dropped from the list.
			bind.SetAction(null);
			binds.Remove(bind);
			UpdateControls();
		}

		/// <summary>
		/// Unbind all commands bound to this action
		/// </summary>
		public void Unbind()
		{
			// Controls keep their last displayed state; no update is pushed after unbinding.
			foreach (ActionBind bind in binds)
			{
				bind.SetAction(null);
			}
			binds.Clear();
		}

		/// <summary>
		/// Try to unbind a given control from this action
		/// Searches for an ActionBind which is bound to that control
		/// </summary>
		public void UnbindControl(object control)
		{
			ActionBind bind = GetBind(control);
			if (bind != null)
				Unbind(bind);
		}

		private void UpdateControls()
		{
			foreach (ActionBind bind in binds)
			{
				bind.Update();
			}
		}

		#region ActionBind Subclasses

		/// <summary>
		/// Relays menu clicks to the action and mirrors text, visibility, enabled state, check mark
		/// and shortcut onto the menu item.
		/// </summary>
		private class MenuItemActionBind : ActionBind
		{
			public MenuItemActionBind(MenuItem menuItem)
			{
				SetComponent(menuItem);
			}

			private MenuItem MenuItem
			{
				get { return Component as MenuItem; }
			}

			protected override void Bind()
			{
				MenuItem.Click += new EventHandler(MenuItem_Click);
			}

			private void MenuItem_Click(object sender, EventArgs e)
			{
				if (Action != null)
					Action.ExecuteAction();
			}

			protected override void Unbind()
			{
				MenuItem.Click -= new EventHandler(MenuItem_Click);
			}

			public override void Update()
			{
				if (Action == null)
					return;

				MenuItem menuItem = MenuItem;
				// Failures while setting menu properties are ignored, so one menu item cannot stop
				// the other binds from updating.
				try
				{
					menuItem.Text = Action.Text;
					menuItem.Visible = Action.Visible;
					menuItem.Enabled = Action.Enabled;
					menuItem.Checked = Action.Checked;
					menuItem.Shortcut = Action.Shortcut;
				}
				catch {}
			}
		}

		private class ToolBarButtonActionBind : ActionBind
		{
			public ToolBarButtonActionBind(ToolBarButton toolBarButton)
			{
				SetComponent(toolBarButton);
			}

			private ToolBarButton ToolBarButton
			{
				get { return Component as ToolBarButton; }
			}

			/// <summary>
			/// Button clicks arrive on the parent ToolBar, so the button must already belong to a
			/// toolbar when it is bound.
			/// </summary>
			protected override void Bind()
			{
				ToolBarButton.Parent.ButtonClick +=
					new ToolBarButtonClickEventHandler(Parent_ButtonClick);
			}

			private void Parent_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
			{
				// The parent raises the event for every button, so only clicks on this button run
				// the action.
				if (ToolBarButton == e.Button && Action != null)
					Action.ExecuteAction();
			}

			protected override void Unbind()
			{
				ToolBarButton.Parent.ButtonClick -=
					new ToolBarButtonClickEventHandler(Parent_ButtonClick);
			}

			/// <summary>
			/// The button text is only overwritten when ShowTextInToolBar is set; otherwise the
			/// button keeps its own text.
			/// </summary>
			public override void Update()
			{
				if (Action == null)
					return;

				ToolBarButton button = ToolBarButton;
				button.Pushed = Action.Checked;
				button.Visible = Action.Visible;
				button.Enabled = Action.Enabled;
				button.ToolTipText = Action.ToolTip;
				if (Action.ShowTextInToolBar)
				{
					button.Text = Action.Text;
				}

				button.ToolTipText = Action.ToolTip;
				// The shortcut is appended to the tooltip, for example "Open Ctrl+O".
				if (Action.Shortcut != Shortcut.None)
				{
					button.ToolTipText += " " + Action.ShortcutText(Action.Shortcut);
				}
			}
		}

		#endregion
		
		public event EventHandler Execute;
		public event ExecutingEventHandler Executing;
	}
}
