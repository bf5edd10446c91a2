using System;
using System.Text;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Imaging;
using McScanner.Define.Objects;
using McScanner.Tools.GraphicTools;
using McScanner.Tools;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// Class for working with pages in Design Time.
    /// </summary>
    class MainViewController : StandardViewController
    {
        private int pageNumber;
        private bool showObjectBounds;

        /// <summary>
        /// Constructs a new MainViewController instance.
        /// </summary>
        /// <param name="document">Report to edit.</param>
        public MainViewController(McTemplate document) : base(document)
        {
            showObjectBounds = false;
            pageNumber = 0;
        }


        /// <summary>
        /// Overrides ViewController.PageNumber property.
        /// </summary>
        public override int PageNumber
        {
            get { return pageNumber; }
            set
            {
                // Invalidate only on a real change.
                if (pageNumber != value)
                {
                    pageNumber = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets or sets a value that determines whether object's bounds are showed.
        /// </summary>
        public bool ShowObjectBounds
        {
            get { return showObjectBounds; }
            set
            {
                if (showObjectBounds != value)
                {
                    showObjectBounds = value;
                    Invalidate();
                }
            }
        }


        /// <summary>
        /// Overrides the VisibleAreaSize property.
        /// </summary>
        protected override Vector VisibleAreaSize
        {
            get { return CurrentPage.TemplateSize; }
        }


        /// <summary>
        /// Overrides the VisibleAreaSizeToScreen property.
        /// </summary>
        protected override Vector VisibleAreaSizeToScreen
        {
            get { return Size2Screen(VisibleAreaSize); }
        }


        /// <summary>
        /// Overrides VScrollBarActive
        /// </summary>
        public override bool VScrollBarActive
        {
            get
            {
                // The page is drawn 4 pixels below the client top, as PageHome sets Origin.Y to 4.
                // The scroll bar is shown when the page is taller than the client less that
                // margin, or when the client has no height.
                if (ClientSize.Height - MinMargin < VisibleAreaSizeToScreen.Height ||
                    ClientSize.Height <= 0)
                    return true;
                return false;
            }
        }


        /// <summary>
        /// Overrides VScrollBarLarge
        /// </summary>
        public override float VScrollBarLarge
        {
            get
            {
                if (VScrollBarActive)
                    return ClientSize.Height * GetVScrollK();
                return 1;
            }
        }


        /// <summary>
        /// Overrides VScrollBarMaximum
        /// </summary>
        public override float VScrollBarMaximum
        {
            get
            {
                // The scroll range is always 0 to ClientSize.Height. GetVScrollK maps that range
                // onto the page's overflow.
                if (VScrollBarActive)
                    return ClientSize.Height;
                return 0f;
            }
        }


        /// <summary>
        /// Overrides VScrollBarPosition
        /// </summary>
        public override float VScrollBarPosition
        {
            get
            {
                if (VScrollBarActive)
                    return Math.Max((MinMargin - Origin.Y) * GetVScrollK(), 0);
                return 0f;
            }
            set
            {
                if(VScrollBarActive)
                {
                    if (value < 0)
                        value = 0;
                    if (value > VScrollBarMaximum)
                        value = VScrollBarMaximum;
                    // Inverse of the getter. Example: client 400, page 800 screen pixels, so K =
                    // 400 / 408. A value of 400 gives Origin.Y = 4 - 408 = -404, and the page
                    // bottom lands at 396, 4 pixels above the client bottom, the same as PageEnd.
                    Origin = new Vector(Origin.X, MinMargin - value / GetVScrollK());
                }
            }
        }


        /// <summary>
        /// Overrides VScrollBarSmall
        /// </summary>
        public override float VScrollBarSmall
        {
            get
            {
                if (VScrollBarActive)
                    return GetVScrollK();
                return 1;
            }
        }


        /// <summary>
        /// Overrides ViewController.Clone method.
        /// </summary>
        /// <returns>Returns the clone of this object.</returns>
        public override ViewController Clone()
        {
            // The clone copies document, size, page, zoom and origin. It does not copy
            // ShowObjectBounds.
            MainViewController viewController = new MainViewController(Document);
            viewController.ClientSize = ClientSize;
            viewController.PageNumber = PageNumber;
            viewController.Zoom = base.Zoom;
            viewController.Origin = Origin;
            return viewController;
        }


        /// <summary>
        /// Draws grid on the report.
        /// </summary>
        /// <param name="g">Graphics used for drawing.</param>
        private void DrawGrid(Graphics g)
        {
            float x;
            float y;

            float gridStep = Document.GridStep;
            Pen pen = new Pen(Color.Lavender, 1f / g.DpiX);

            try
            {
                // Lines start one step in, so none is drawn on the page edges. GridStep must be
                // positive or the loop never ends.
                for (x = gridStep; x < CurrentPage.TemplateSize.Width; x += gridStep)
                    g.DrawLine(pen, x, 0, x, CurrentPage.TemplateSize.Height);

                for (y = gridStep; y < CurrentPage.TemplateSize.Height; y += gridStep)
                    g.DrawLine(pen, 0, y, CurrentPage.TemplateSize.Width, y);
                    
            }
            finally
            {
                pen.Dispose();
            }
        }


        /// <summary>
        /// Draws margins on the report.
        /// </summary>
        /// <param name="g">Graphics used for drawing.</param>
        private void DrawMargins(Graphics g)
        {
            Pen pen = new Pen(Color.Pink, 1f / g.DpiX);
            try
            {
                g.DrawLine(pen, CurrentPage.Margins.Left, 0, CurrentPage.Margins.Left, CurrentPage.TemplateSize.Height);
                g.DrawLine(pen, CurrentPage.Size.Width - CurrentPage.Margins.Right, 0, CurrentPage.Size.Width - CurrentPage.Margins.Right, CurrentPage.Size.Height);
                g.DrawLine(pen, 0, CurrentPage.Margins.Top, CurrentPage.TemplateSize.Width, CurrentPage.Margins.Top);
                g.DrawLine(pen, 0, CurrentPage.Size.Height - CurrentPage.Margins.Bottom, CurrentPage.Size.Width, CurrentPage.Size.Height - CurrentPage.Margins.Bottom);
            }
            finally
            {
                pen.Dispose();
            }
        }


        /// <summary>
        /// Ensures that specified control is visible.
        /// </summary>
        /// <param name="control">Control to make visible.</param>
        /// <param name="alignTop">If true, control is placed at the top of visible area.</param>
        public override void EnsureVisible(McControl control, bool alignTop)
        {
            // Sets the field directly, so the page change itself does not go through the
            // PageNumber setter or its Invalidate.
            if (control.Page != CurrentPage)
                pageNumber = Document.Pages.IndexOf(control.Page);
            MakeVisible(control, alignTop);
        }


        /// <summary>
        /// Overrides ViewController.Equals method.
        /// </summary>
        /// <param name="o"></param>
        /// <returns></returns>
        public override bool Equals(object o)
        {
            // Equal means same zoom scale and mode, origin, page number and document. ClientSize
            // and ShowObjectBounds are ignored.
            MainViewController viewController = o as MainViewController;
            if (viewController == null)
                return false;
            if (viewController.Zoom.Scale != Zoom.Scale)
                return false;
            if (viewController.Zoom.Mode != Zoom.Mode)
                return false;
            if (viewController.Origin != Origin)
                return false;
            if (viewController.PageNumber != PageNumber)
                return false;
            return viewController.Document == Document;
        }


        /// <summary>
        /// Overrides ViewController.GetHashCode method.
        /// </summary>
        public override int GetHashCode()
        {
            // A constant hash keeps equal instances hashing alike, because every value Equals
            // compares can change after construction.
            return 0;
        }


        /// <summary>
        /// Overrides ViewController.GetObjectAt method.
        /// </summary>
        /// <param name="point">Position of the object.</param>
        /// <returns>Returns found object.</returns>
        public override McControl GetObjectAt(Point point)
        {
            return CurrentPage.ControlAt(Point2Page(point));
        }


        /// <summary>
        /// Gets VScroll coefficient.
        /// </summary>
        /// <returns>Returns coefficient.</returns>
        private float GetVScrollK()
        {
            // Client height divided by the page's overflow plus both 4-pixel margins. Example:
            // client 400 and page 800 give 400 / 408. The result is clamped at 0 when the page
            // fits.
            return Math.Max(ClientSize.Height / (VisibleAreaSizeToScreen.Height - ClientSize.Height + 8f), 0);
        }


        /// <summary>
        /// Overrides the IsVisible method.
        /// </summary>
        /// <param name="control">Control to check.</param>
        /// <returns>Returns true if specified object is visible.</returns>
        public override bool IsVisible(McControl control)
        {
            if (control.Page != CurrentPage)
                return false;
            // A control counts as visible if any part of its screen bounds overlaps the client
            // area.
            VectorRect visibleRect = new VectorRect(new Vector(0, 0), ClientSize);
            VectorRect objRect = ObjectBounds2Screen(control);
            return !(visibleRect & objRect).IsEmpty;
        }


        /// <summary>
        /// Overrides MouseWheel method.
        /// </summary>
        /// <param name="upDownFlag">Scroll direction.</param>
        public override void MouseWheel(bool upDownFlag)
        {
            // Each wheel notch scrolls one eighth of the client height.
            PageScroll(upDownFlag, WheelStep);
        }


        /// <summary>
        /// Overrides ObjectBounds2Screen method.
        /// </summary>
        /// <param name="control">Object to find.</param>
        /// <returns>Returns screen bounds.</returns>
        public override VectorRect ObjectBounds2Screen(McControl control)
        {
            if (control == null)
                new ArgumentException("Control can't be null", "control");
            if (control is McPage && control != CurrentPage)
                new ArgumentException("Can't find bounds of invisible control", "control");
            if (!(control is McPage) && control.Page != CurrentPage)
                new ArgumentException("Can't find bounds of invisible control", "control");
            VectorRect r = control.PageBounds;
            // Page units to screen: scale by ScaleFactor times zoom, then shift by Origin.
            // ScreenToPage reverses this.
            r.Location = r.Location * (ViewController.ScaleFactor * Zoom.Scale);
            r.Size = r.Size * (ViewController.ScaleFactor * Zoom.Scale);
            r.Location += Origin;

            return r;
        }


        /// <summary>
        /// Overrides PageDown method.
        /// </summary>
        public override void PageDown()
        {
            PageScroll(false, 1);
        }


        /// <summary>
        /// Overrides PageEnd method.
        /// </summary>
        public override void PageEnd()
        {
            // Places the page bottom 4 pixels above the client bottom.
            Origin = new Vector(Origin.X, ClientSize.Height - MinMargin - VisibleAreaSizeToScreen.Height);
        }


        /// <summary>
        /// Overrides PageHome method.
        /// </summary>
        public override void PageHome()
        {
            Origin = new Vector(Origin.X, MinMargin);
        }


        /// <summary>
        /// This method complements PageDown and PageUp methods.
        /// </summary>
        /// <param name="up">If true, scrolls to next page, else to previous page.</param>
        /// <param name="step">Scroll step.</param>
        private void PageScroll(bool up, int step)
        {
            // The Origin change is batched between BeginUpdate and EndUpdate. finally makes sure
            // EndUpdate runs.
            BeginUpdate();
            try
            {
                if (up)
                {
                    // Moves by client height / step while the top is above its home position.
                    // Otherwise it snaps to PageHome.
                    if (Origin.Y < MinMargin) Origin += new Vector(0, ClientSize.Height / step);
                    else PageHome();
                }
                else
                {
                    // Moves by client height / step while the bottom is below its end position.
                    // Otherwise it snaps to PageEnd.
                    if (Origin.Y + MinMargin > ClientSize.Height - VisibleAreaSizeToScreen.Height) Origin -= new Vector(0, ClientSize.Height / step);

                    else PageEnd();
                }
            }
            finally
            {
                EndUpdate();
            }
        }


        /// <summary>
        /// Overrides PageUp method.
        /// </summary>
        public override void PageUp()
        {
            PageScroll(true, 1);
        }


        /// <summary>
        /// Overrides ViewController.Paint method.
        /// </summary>
        /// <param name="g">Surface to draw view controller on.</param>
        public override void Paint(Graphics g)
        {
            McPage page = CurrentPage;
            if (page == null)
                return;
            // The container keeps the unit and transforms set below local to this paint.
            // EndContainer restores the caller's state.
            GraphicsContainer container = g.BeginContainer();
            g.PageUnit = GraphicsUnit.Document;
            // Origin is in screen pixels. Dividing by ScaleFactor turns it into document units
            // before the zoom scale applies.
            g.TranslateTransform(Origin.X / ScaleFactor, Origin.Y / ScaleFactor);
            g.ScaleTransform(Zoom.Scale, Zoom.Scale);

            Pen pen = new Pen(Color.Black, 1 / g.DpiX);
            RectangleF rect;
            Bitmap image;
            try
            {
                rect = new VectorRect(CurrentPage.Location, CurrentPage.TemplateSize);

                // ViewedBitmap, when set, is drawn in place of the page's own bitmap.
                image = (ViewedBitmap == null) ? page.GetBitmap(true) : ViewedBitmap;
                // The drawn size comes from the image's pixel size, taken as points and converted
                // to internal units, not from TemplateSize.
                rect = new RectangleF(CurrentPage.Location.X, CurrentPage.Location.Y, Unit.Convert(image.Size.Width, Unit.Point, Unit.InternalUnit), Unit.Convert(image.Size.Height, Unit.Point, Unit.InternalUnit));

                try
                {
                    g.DrawImage(image, 0, 0, rect.Width, rect.Height);
                }
                catch
                {
                    // If drawing fails, the page's own bitmap is drawn instead.
                    using (Bitmap pageImage = page.GetBitmap(true))
                        g.DrawImage(pageImage, 0, 0, rect.Width, rect.Height);
                }
                finally
                {
                    image.Dispose();
                }
                // Drawing order: image, grid, margins, frames, then the page's controls on top.
                if (Document.ShowGrid)
                    DrawGrid(g);
                DrawMargins(g);
                g.DrawRectangle(pen, 0, 0, CurrentPage.Bounds.Width, CurrentPage.Bounds.Height);
                g.DrawRectangle(pen, 0, 0, rect.Width, rect.Height);
                page.Paint(new PaintArguments(g, Rectangle.Empty, ShowObjectBounds));
                g.EndContainer(container);
            }
            finally
            {
                pen.Dispose();
            }
        }


        /// <summary>
        /// Converts the point in screen coordinates to document coordinates.
        /// </summary>
        /// <param name="point">The point to convert.</param>
        /// <returns>Returns converted point.</returns>
        public Vector Point2Page(Vector point)
        {
            return (point - Origin) / ScaleFactor / Zoom.Scale;
        }


        /// <summary>
        /// Overrides PointToScreen method.
        /// </summary>
        /// <param name="point"></param>
        /// <returns></returns>
        public override Vector PointToScreen(Vector point)
        {
            Vector p = point;
            p *= ScaleFactor * Zoom.Scale;
            return p + Origin;
        }


        /// <summary>
        /// Overrides ScreenToPage method.
        /// </summary>
        /// <param name="point">Point in screen coordinates.</param>
        /// <returns>Returns the point in page coordinates.</returns>
        public override Vector ScreenToPage(Vector point)
        {
            Vector p = point;
            p -= Origin;
            return p / (ScaleFactor * Zoom.Scale);
        }
    }
}
