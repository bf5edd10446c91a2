/*
 * Base for reversible edits: Redo applies a change, Undo reverses it.
 */
namespace McScanner.Commands
{
    public abstract class Command
    {
        protected Command()
        {
        }

        public abstract void Redo();
        public abstract void Undo();
    }
}
