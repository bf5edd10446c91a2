using System.Collections;

namespace McScanner.Commands
{
	/// <summary>
	/// Command for adding object.
	/// </summary>
	public class AddCommand : Command
    {
        private object target;
        private IList list;
        private int position;


        /// <summary>
        /// Constructs a new AddCommand instance.
        /// </summary>
        /// <param name="target">The target object.</param>
        /// <param name="list">The list, in which target object will be added.</param>
        /// <param name="position">The position, at which target object will be added.</param>
        public AddCommand(object target, IList list, int position)
		{
			this.target = target;
			this.list = list;
			this.position = position;
		}


        /// <summary>
        /// Overrides Command.Redo method.
        /// </summary>
        public override void Redo()
		{
			// Inserts at the index recorded when the command was built.
			list.Insert(position, target);
		}


        /// <summary>
        /// Overrides Command.Undo method.
        /// </summary>
        public override void Undo()
		{
			// Removes by index, so the list must hold the same order as right after the add.
			list.RemoveAt(position);
		}
	}
}
