/*
 * A typed list of Action objects, looked up by position or by name, that can be relocalized as a
 * group. The first Localize call records each action's current Text and ToolTip by name. Every
 * call then passes those recorded values to LocalizationManager.GetString as the defaults for that
 * section.
 */
namespace McScanner.Define.Forms
{
	using System;
	using System.Collections;
	using McScanner.Tools;
	
	public class ActionCollection: CollectionBase
	{
		public ActionCollection()
		{
			this.actionTexts = new Hashtable();
		}
		
		/// <summary>
		/// Linear search that returns the first action whose Name matches, or null when none does.
		/// </summary>
		public Action this[string name]
		{
			get
			{
				foreach(Action action in this)
				{
					if(action.Name == name)return action;
				}
				
				return null;
			}
		}
		
		public Action this[int index]
		{
			get{ return this.List[index] as Action; }
		}
		
		public Action Add(Action value)
		{
			this.List.Add(value);
			
			return value;
		}
		
		public void AddRange(Action[] values)
		{
			foreach(var action in values)
			{
				this.Add(action);
			}
		}
		
		public bool Contains(Action value)
		{
			return this.List.Contains(value);
		}
		
		public int IndexOf(Action value)
		{
			return this.List.IndexOf(value);
		}
		
		/// <summary>
		/// Hashtable.Add throws when a key is already present, so two actions with the same Name
		/// make this fail.
		/// </summary>
		private void InitHash()
		{
			foreach(Action action in this)
			{
				this.actionTexts.Add(action.Name, action.Text);
				this.actionTexts.Add(action.Name + "-Tooltip", action.ToolTip);
			}
		}
		
		public void Insert(int index, Action value)
		{
			this.List.Insert(index, value);
		}
		
		public void Localize(string section)
		{
			// The texts are recorded only once, so later calls fall back to the first values seen,
			// not already localized ones. Actions added afterwards have no entry and get null
			// defaults.
			if(this.actionTexts.Count == 0)this.InitHash();
			
			foreach(Action action in this)
			{
				action.Text = LocalizationManager.GetString(section, action.Name + "-Text", 
						(string)this.actionTexts[action.Name], true);
				action.ToolTip = LocalizationManager.GetString(section, action.Name + "-Tooltip", 
						(string)this.actionTexts[action.Name + "-Tooltip"], true);
			}
		}
		
		public void Remove(Action value)
		{
			this.List.Remove(value);
		}
		
		
		private Hashtable actionTexts;
	}
}
