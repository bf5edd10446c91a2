/*
 * Defines event arguments whose Handled flag starts false, and an abstract link between an action
 * and a UI component. Subclasses implement Bind and Unbind against the Component property, and
 * SetComponent calls them in order whenever the component is replaced.
 */
using System;

namespace McScanner.Define.Forms
{
    public class ExecutingEventArgs : EventArgs
    {
        private bool handled;

        public ExecutingEventArgs()
        {
            handled = false;
        }

        public bool Handled
        {
            get { return handled; }
            set { handled = value; }
        }
    }

    public abstract class ActionBind
    {
        // Fields
        private Action action;
        private object component;

        // Methods
        protected ActionBind()
        {
        }

        protected abstract void Bind();
        protected abstract void Unbind();
        public abstract void Update();

        // Properties
        public Action Action
        {
            get { return action; }
        }

        public object Component
        {
            get { return component; }
        }

        // internal Methods
        internal void SetAction(Action action)
        {
            this.action = action;
        }

        // protected Methods
        protected void SetComponent(object component)
        {
            // Unbind runs while the old component is still stored, so a subclass can detach from
            // it through Component; Bind runs only after the new one is stored, and neither runs
            // for null.
            if (this.component != null)
            {
                this.Unbind();
            }
            this.component = component;
            if (this.component != null)
            {
                this.Bind();
            }
        }
    }
}
