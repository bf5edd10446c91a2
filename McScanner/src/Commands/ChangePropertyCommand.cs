using System.Reflection;

namespace McScanner.Commands
{
    /// <summary>
    /// Command for changing object's property
    /// </summary>
    public class ChangePropertyCommand : Command
    {
        private object target;
        private string propertyName;
        private object newValue;
        private object oldValue;


        /// <summary>
        /// Constructs a new ChangePropertyCommand instance.
        /// </summary>
        /// <param name="target">The object which property will be changed.</param>
        /// <param name="propertyName">The property name.</param>
        /// <param name="newValue">The new value.</param>
        /// <param name="oldValue">The old value.</param>
        public ChangePropertyCommand(object target, string propertyName, object newValue, object oldValue)
        {
            // Values are stored as given. Undo and Redo write them back to the named property by
            // reflection.
            this.target = target;
            this.propertyName = propertyName;
            this.newValue = newValue;
            this.oldValue = oldValue;
        }


        /// <summary>
        /// Overrides Command.Redo method.
        /// </summary>
        public override void Redo()
        {
            SetProperty(newValue);
        }


        /// <summary>
        /// Sets new property value.
        /// </summary>
        /// <param name="value">New property value.</param>
        void SetProperty(object value)
        {
            // propertyName must name a public settable property of the target's runtime type, and
            // the value must fit that property's type, or this throws.
            PropertyInfo pi = target.GetType().GetProperty(propertyName);
            pi.SetValue(target, value, null);
        }


        /// <summary>
        /// Overrides Command.Undo method.
        /// </summary>
        public override void Undo()
        {
            SetProperty(oldValue);
        }
    }
}
