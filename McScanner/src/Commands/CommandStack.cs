namespace McScanner.Commands {
    using System;
    using McScanner.Tools;

    /// <summary>
    /// Summary description for CommandStack.
    /// </summary>
    public class CommandStack {
        /// <summary>
        /// Commands.
        /// </summary>
        private CommandCollection commands;

        /// <summary>
        /// Integer, which contains position of last <see cref="CommandStack.Save"/> method call
        /// (-2 once the commands up to it were thrown away).
        /// </summary>
        private int modifiedPosition;

        /// <summary>
        /// Position of current command.
        /// </summary>
        private int position;

        /// <summary>
        /// Initializes a new instance of the <see cref="CommandStack"/> class.
        /// </summary>
        public CommandStack() {
            this.commands = new CommandCollection();
            this.position = -1;
            this.modifiedPosition = -1;
        }

        /// <summary>
        /// Gets the position.
        /// </summary>
        /// <value>The position.</value>
        public int Position {
            get {
                return this.position;
            }
        }

        /// <summary>
        /// Adds the specified command.
        /// </summary>
        /// <param name="command">The command.</param>
        public void Add(Command command) {
            // A new command throws away any undone commands above the current position, so they
            // can no longer be redone; a saved point among them can no longer be reached.
            if (this.CanRedo()) {
                if (this.modifiedPosition > this.position) this.modifiedPosition = -2;
                this.commands.RemoveRange(this.position + 1, this.commands.Count - this.position - 1);
            }

            this.commands.Add(command);
            this.position = this.commands.Count - 1;
        }

        /// <summary>
        /// Determines whether this instance can redo.
        /// </summary>
        /// <returns><c>true</c> if this instance can redo; otherwise, <c>false</c>.</returns>
        public bool CanRedo() {
            return this.position != this.commands.Count - 1;
        }

        /// <summary>
        /// Determines whether this instance can undo.
        /// </summary>
        /// <returns><c>true</c> if this instance can undo; otherwise, <c>false</c>.</returns>
        public bool CanUndo() {
            return this.position != -1;
        }

        /// <summary>
        /// Clears all commands.
        /// </summary>
        public void Clear() {
            this.commands.Clear();
            this.position = -1;
            this.modifiedPosition = -1;
        }

        /// <summary>
        /// Determines whether this instance is modified.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is modified; otherwise, <c>false</c>.
        /// </returns>
        public bool IsModified() {
            // Modified whenever the position differs from the one saved, so undoing back to the
            // saved point counts as unmodified again.
            return this.modifiedPosition != this.position;
        }

        /// <summary>
        /// Redoes the last command.
        /// </summary>
        public void Redo() {
            if (!this.CanRedo()) throw new InvalidOperationException(LocalizationManager.GetString("CommonStrings", "CantRedo", "Can't redo command"));

            // Moves forward first, then redoes the command at the new position.
            this.commands[++this.position].Redo();
        }

        /// <summary>
        /// Saves this instance.
        /// </summary>
        public void Save() {
            this.modifiedPosition = this.position;
        }

        /// <summary>
        /// Undoes the last command.
        /// </summary>
        public void Undo() {
            if (!this.CanUndo()) throw new InvalidOperationException(LocalizationManager.GetString("CommonStrings", "CantUndo", "Can't undo command"));

            // Undoes the command at the current position, then moves back one.
            this.commands[this.position--].Undo();
        }
    } // class
} // namespace
