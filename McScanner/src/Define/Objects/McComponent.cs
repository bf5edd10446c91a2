/*
 * Base for named design-time objects: it implements IComponent so a property grid can reach
 * services through the site, and it raises PropertyChanged only when Name really changes.
 * Subclasses report their own changes through RaisePropertyChanged, which passes the event to the
 * overridable OnPropertyChanged.
 */
namespace McScanner.Define.Objects {
    using System.ComponentModel;

    using McScanner.Tools;

    public class McComponent : Atom, IComponent {
        private string name;
        private PropertyChangedEventHandler propertyChangedHandler;
        private ISite site;

        public McComponent() {
            this.name = string.Empty;
        }

        [Stored(StoredModes.Value)]
        [Browsable(false)]
        public string Name {
            get { return name; }
            set {
                // String comparison is by value, so setting the same text again raises nothing.
                if (name != value) {
                    name = value;
                    RaisePropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// Overrides can intercept every notification; with no subscribers, nothing happens.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs e) {
            if (this.propertyChangedHandler != null)
                this.propertyChangedHandler(this, e);
        }

        public event PropertyChangedEventHandler PropertyChanged {
            // Synchronized locks on this instance, so concurrent add and remove calls do not lose
            // handlers.
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add {
                this.propertyChangedHandler += value;
            }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove {
                this.propertyChangedHandler -= value;
            }
        }

        protected void RaisePropertyChanged(string propertyName) {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The property grid asks the selected object's site for services (IMcMainService,
        /// IMeasureUnitService); MainPropertyGrid sets it to the designer.
        /// </summary>
        ISite IComponent.Site {
            get { return site; }
            set { site = value; }
        }

        /// <summary>
        /// Subscriptions are dropped and Dispose does nothing, so this event is never raised.
        /// </summary>
        event System.EventHandler IComponent.Disposed { add { } remove { } }

        void System.IDisposable.Dispose() {
        }
    }
}
