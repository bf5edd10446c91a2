/*
 * Base for positioned items on a page: each control keeps a bounding rectangle, a Tag string and a
 * parent component. It walks up that parent chain to find its McTemplate document, its McPage and
 * its position in page coordinates. Location and Size are both views onto Bounds, so setting
 * either one rebuilds the whole rectangle and raises a "Bounds" change. Location also clamps
 * itself to non-negative values and to the parent page. Paint wraps the overridable OnPaint in a
 * saved graphics state, applying the document's rendering settings first and optionally drawing
 * corner marks. A static registry lists control types, and Register adds McField to it once.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Drawing2D;

using McScanner.Tools;
using McScanner.Tools.GraphicTools;

namespace McScanner.Define.Objects {
    [NeedRegister]
    public class McControl : McComponent {
        /// <summary>
        /// Shared list of control types filled by Register and RegisterControlType; Register locks
        /// on it, so it also serves as the lock object.
        /// </summary>
        public static readonly ArrayList ControlTypes = new ArrayList();
        private static bool isRegistered = false;

        private McComponent parent;
        private VectorRect bounds;
        private string tag; 
		public McControl() {
            tag = string.Empty;
		}

        [Browsable(false)]
        public virtual VectorRect Bounds {
            get {
                // Each read passes the stored rectangle through ReCalculateBounds and keeps the
                // result, so a subclass can adjust its bounds lazily; this write raises no
                // property change.
                bounds = ReCalculateBounds(bounds);
                return bounds;
            }
            set {
                // Equal rectangles are ignored, so reassigning the same value raises no "Bounds"
                // notification.
                if(bounds != value) {
                    bounds = value;
                    RaisePropertyChanged("Bounds");
                }
            }
        }

        [Browsable(false)]
        public McTemplate Document {
            // Walks up through McControl parents until a McTemplate is met; a chain ending in any
            // other component, or in null, gives null.
            get {
                if(parent == null)
                    return null;
                if(parent is McTemplate)
                    return parent as McTemplate;
                if (parent is McControl) {
                    return (parent as McControl).Document;
                }
                return null;
            }
        }

        [Stored(StoredModes.Value), Category("Vị trí")]
        public Vector Location {
            get {
                return Bounds.Location;
            }
            set {
                if(value != Bounds.Location) {
                    // Clamping example: on a page 100 wide, a control 30 wide moved to X = 80 ends
                    // at X = 70, and X = -5 becomes 0.
                    Vector _value = value;
                    if(value.X < 0) {
                        _value.X = 0;
                    }
                    if(value.Y < 0) {
                        _value.Y = 0;
                    }
                    // The page clamp applies only when the direct parent is a McPage; any other
                    // parent makes the cast or the null page access throw, the exception is
                    // swallowed and only the non-negative clamp remains.
                    try {
                        McPage parentPage = (McPage)parent;
                        if(_value.X + Size.X > parentPage.Size.X) {
                            _value.X = parentPage.Size.X - Size.X;
                        }
                        if(_value.Y + Size.Y > parentPage.Size.Y) {
                            _value.Y = parentPage.Size.Y - Size.Y;
                        }
                    }
                    catch {}
                    // Assigning Bounds raises "Bounds" as well, so listeners see both "Bounds" and
                    // "Location".
                    Bounds = new VectorRect(_value, Size);
                    RaisePropertyChanged("Location");
                }
            }
        }

        [Browsable(false)]
        public McPage Page {
            // Same upward walk as Document, stopping at the first McPage.
            get {
                if(parent == null)
                    return null;
                if(parent is McPage)
                    return parent as McPage;
                if (parent is McControl) {
                    return (parent as McControl).Page;
                }
                return null;
            }
        }

        [Browsable(false)]
        public VectorRect PageBounds {
            get {
                return new VectorRect(PageLocation, Size);
            }
            set {
                PageLocation = value.Location;
                Size = value.Size;
            }
        }

        [Browsable(false)]
        public Vector PageLocation {
            // Adds the Location of every McControl ancestor; the first parent that is not a
            // control ends the sum, and its own position is not included.
            get {
                if(Parent == null)
                    return Location;
                if(Parent is McControl)
                    return Location + (Parent as McControl).PageLocation;
                return Location;
            }
            set {
                // PageLocation - Location is the summed offset of the ancestors, so adding value
                // to its negation gives the local Location. For example, with ancestors at (10,
                // 5), setting (30, 20) stores Location (20, 15), which then passes through the
                // Location clamps.
                Location = -(PageLocation - Location) + value;
            }
        }

        [Browsable(false)]
        public McComponent Parent {
            get {
                return parent;
            }
            set {
                parent = value;
            }
        }

        [Category("Kích thước"), Stored(StoredModes.Value)]
        public Vector Size {
            get {
                return Bounds.Size;
            }
            set {
                if(value != Bounds.Size) {
                    // Keeps the current Location and raises only "Bounds", not a "Size"
                    // notification.
                    Bounds = new VectorRect(Location, value);
                }
            }
        }
        [Stored(StoredModes.Value), DefaultValue(""), Browsable(false)]
		public string Tag {
			get { 
                return tag; 
            }
			set { 
                tag = value; 
            }
		}

        /// <summary>
        /// Returns this control when point lies inside Bounds, otherwise null; the point is
        /// compared in the same coordinates as Bounds.
        /// </summary>
        public virtual McControl ControlAt(System.Drawing.PointF point) {
            if(!Bounds.Contains(point))
                return null;
            return this;
        }

        public virtual McControl ControlByName(string controlName) {
            if(Name != controlName)
                return null;
            return this;
        }

        /// <summary>
        /// Tries, in order: returning value unchanged when its type is or derives from
        /// destinationType, then the TypeConverter of value's type, then Convert.ChangeType for
        /// IConvertible values; a result of any other type gives null.
        /// </summary>
        private object ConvertType(object value, Type destinationType) {
            if(value.GetType().IsSubclassOf(destinationType)) {
                return value;
            }
            else if(value.GetType() == destinationType) {
                return value;
            }
            TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
            if((converter != null) && converter.CanConvertTo(destinationType)) {
                return converter.ConvertTo(value, destinationType);
            }
            if(!(value is IConvertible))
                return null;
            object convertedValue = Convert.ChangeType(value, destinationType);
            if(convertedValue.GetType().IsSubclassOf(destinationType)) {
                return convertedValue;
            }
            else if(convertedValue.GetType() == (destinationType)) {
                return convertedValue;
            }
            else {
                return null;
            }
        }

        public virtual IContainerControl FindParent(McControl c) {
            return null;
        }

        public virtual void InitNew() {}

        public virtual bool IsValidParent(McControl c) {
            return true;
        }

        protected virtual void OnPaint(PaintArguments args) {
        }

        public void Paint(PaintArguments args) {
            // The state is restored in finally, so rendering settings from PrepareGraphics and any
            // changes made by OnPaint do not carry over to the next control, even when painting
            // throws.
            System.Drawing.Drawing2D.GraphicsState state = args.Graphics.Save();
            try {
                PrepareGraphics(args.Graphics);
                OnPaint(args);
                if(args.ShowBounds) {
                    PaintBounds(args.Graphics);
                }
            }
            finally {
                args.Graphics.Restore(state);
            }
        }

        private void PaintBounds(System.Drawing.Graphics g) {
            // Marks are drawn in local coordinates starting at (0, 0). Each corner gets two gray
            // ticks of length min(20, a third of that side): a control 30 wide gets horizontal
            // ticks 10 long, and one 300 wide gets ticks 20 long.
            VectorRect r = new VectorRect(0, 0, Bounds.Width, Bounds.Height);
            Vector vx, vy;
            System.Drawing.Pen p = System.Drawing.Pens.Gray;
            vy = new Vector(0, Math.Min(20f, r.Height / 3));
            vx = new Vector(Math.Min(20f, r.Width / 3), 0);
            g.DrawLine(p, r.TopLeft, r.TopLeft + vx);
            g.DrawLine(p, r.TopLeft, r.TopLeft + vy);

            g.DrawLine(p, r.BottomLeft, r.BottomLeft + vx);
            g.DrawLine(p, r.BottomLeft, r.BottomLeft - vy);

            g.DrawLine(p, r.TopRight, r.TopRight - vx);
            g.DrawLine(p, r.TopRight, r.TopRight + vy);

            g.DrawLine(p, r.BottomRight, r.BottomRight - vx);
            g.DrawLine(p, r.BottomRight, r.BottomRight - vy);
        }

        /// <summary>
        /// Copies Name and Tag onto production; overrides can add their own properties.
        /// </summary>
        protected virtual void PopulateProperties(McControl production) {
            production.Name = Name;
            production.Tag = Tag;
        }

        private void PrepareGraphics(System.Drawing.Graphics g) {
            // Without a document or its settings, the Graphics keeps its current quality modes.
            if((Document != null) && (Document.GraphicsSettings != null)) {
                g.CompositingQuality = Document.GraphicsSettings.CompositingQuality;
                g.InterpolationMode = Document.GraphicsSettings.InterpolationMode;
                g.SmoothingMode = Document.GraphicsSettings.SmoothingMode;
                g.TextRenderingHint = Document.GraphicsSettings.TextRenderingHint;
            }
        }

        protected virtual VectorRect ReCalculateBounds(VectorRect currentBounds) {
            return currentBounds;
        }

        public static void Register() {
            // Locked so that concurrent callers add McField only once.
            lock(ControlTypes) {
                if(!isRegistered) {
                    isRegistered = true;
                    RegisterControlType(typeof(McField));
                }
            }
        }

        public static void RegisterControlType(Type ControlType) {
            // Appends without checking for duplicates, so registering a type twice lists it twice.
            ControlTypes.Add(ControlType);
        }
	}
}
