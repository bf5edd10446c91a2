namespace McScanner.Define.Forms
{
    using McScanner.Define.Objects;
    using McScanner.Tools.GraphicTools;
    using System.Drawing;

    /// <summary>
    /// The view while no template is open: it draws nothing, has no scroll bars and no objects,
    /// and ignores zoom, pan and page moves.
    /// </summary>
    internal class NullViewController : ViewController
    {
        /// <summary>
        /// The only state held; it starts as Size.Empty.
        /// </summary>
        private Size clientSize;

        /// <summary>
        /// The base view is given null in place of a document.
        /// </summary>
        public NullViewController() : base(null)
        {
        }

        public override void ChangeZoom(Point center, float scale)
        {
        }

        public override ViewController Clone()
        {
            // The copy is a new instance, so its ClientSize starts empty rather than matching this
            // one.
            return new NullViewController();
        }

        public override void EnsureVisible(McControl control, bool alignTop)
        {
        }

        public override McControl GetObjectAt(Point point)
        {
            // No hit is possible on an empty view, so callers must handle a null result.
            return null;
        }

        public override bool IsVisible(McControl control)
        {
            return false;
        }

        public override void MouseWheel(bool upDownFlag)
        {
        }

        public override VectorRect ObjectBounds2Screen(McControl control)
        {
            // A zero-sized rectangle at the origin, whatever control is passed.
            return new VectorRect(0f, 0f, 0f, 0f);
        }

        public override void PageDown()
        {
        }

        public override void PageEnd()
        {
        }

        public override void PageHome()
        {
        }

        public override void PageUp()
        {
        }

        public override void Paint(Graphics g)
        {
        }

        public override void PanView(float dx, float dy)
        {
        }

        public override Vector PointToScreen(Vector point)
        {
            // Identity mapping: with no zoom or scroll, page and screen coordinates coincide.
            return point;
        }

        public override void ZoomIn(Point center)
        {
        }

        public override void ZoomOut(Point center)
        {
        }

        public override void ZoomWindow(Rectangle rect)
        {
        }

        public override Size ClientSize
        {
            get { return clientSize; }
            set { clientSize = value; }
        }

        public override bool HScrollBarActive
        {
            get { return false; }
        }

        public override float HScrollBarLarge
        {
            get { return 0f; }
        }

        public override float HScrollBarMaximum
        {
            get { return 0f; }
        }

        public override float HScrollBarPosition
        {
            get { return 0f; }
            // The value written is dropped; the getter keeps returning 0.
            set { }
        }

        public override float HScrollBarSmall
        {
            get { return 0f; }
        }

        public override int PageNumber
        {
            get { return 0; }
            set { }
        }

        public override bool VScrollBarActive
        {
            get { return false; }
        }

        public override float VScrollBarLarge
        {
            get { return 0f; }
        }

        public override float VScrollBarMaximum
        {
            get { return 0f; }
        }

        public override float VScrollBarPosition
        {
            get { return 0f; }
            set { }
        }

        public override float VScrollBarSmall
        {
            get { return 0f; }
        }

        public override Zoom Zoom
        {
            // A new 1:1 zoom on each read; assigning a zoom has no effect.
            get { return new Zoom(1f); }
            set { }
        }
    }
}
