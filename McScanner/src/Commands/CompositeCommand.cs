/*
 * Groups commands so several can be redone and undone as one: CompositeCommand owns a
 * CommandCollection, replays its children in insertion order on Redo and walks them backwards on
 * Undo, and CommandCollection is a Command-typed list built on CollectionBase.
 */
using System;
using System.Collections;

namespace McScanner.Commands
{
	public class CompositeCommand : Command
	{
		private CommandCollection commands;
		public CompositeCommand()
		{
			commands = new CommandCollection();
		}
		
		public CommandCollection Commands
		{
			get{return commands;}	
		}
		
		public override void Redo()
		{
			for ( int i = 0; i < Commands.Count; i++)
				Commands[i].Redo();
		}
		
		/// <summary>
		/// Walking backwards reverts each later child before the earlier ones whose results it may
		/// have built on.
		/// </summary>
		public override void Undo()
		{
			for ( int i = Commands.Count - 1; i >= 0; i-- )
				Commands[i].Undo();
		}
	}

	public class CommandCollection : System.Collections.CollectionBase
	{
		public CommandCollection()
		{
		}
		
		public Command this[int index]
		{
			get 
			{
				return this.List[index] as Command;
			}
			set
			{
				this.List[index] = value;
			}
		}
		
		public void Add(Command[] values)
		{
			foreach(Command c in values) 
			{
				this.Add(c);
			}
		}

		public Command Add(Command value)
		{
			this.List.Add(value);
			return value;
		}
		
		public bool Contains(Command value) 
		{
			return List.Contains(value);
		}
		
		public int IndexOf(Command value) 
		{
			return List.IndexOf(value);
		}
		
		public void Insert(int index, Command value)
		{
			List.Insert(index, value);
		}
		
		public void Remove(Command value)
		{
			List.Remove(value);
		}
		
		/// <summary>
		/// Removes at the same index count times, because each RemoveAt shifts the rest down; index
		/// 2 with count 3 removes the original items 2, 3 and 4.
		/// </summary>
		public void RemoveRange(int index, int count)
		{
			for ( int i=index; i<index+count; i++)
				List.RemoveAt(index);
		}
	}
}
