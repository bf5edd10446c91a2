/*
 * Records the removal of one list item so it can be repeated or reversed: Redo removes whatever is
 * at the stored position, and Undo puts the stored object back at that same index, so the list
 * must be in the matching state for each call.
 */
using System.Collections.Generic;
using System.Collections;

namespace McScanner.Commands
{
    public class DeleteCommand : Command
    {
        IList list;
        int position;
        object target;

        public DeleteCommand(object target, IList list, int position)
        {
            this.target = target;
            this.list = list;
            this.position = position;
        }

        public override void Redo()
        {
            this.list.RemoveAt(this.position);
        }

        public override void Undo()
        {
            this.list.Insert(this.position, this.target);
        }
    }
}
