/*
 * Base for views that map a template onto a screen area. It holds the document, an optional
 * bitmap, the screen DPI and a deferred repaint mechanism, and declares the navigation, zoom,
 * scroll and hit-test members that subclasses implement. Invalidate raises NeedInvalidate through
 * OnNeedInvalidate at once unless BeginUpdate calls are outstanding; in that case it only sets a
 * flag, and the final matching EndUpdate raises the event once. Sync copies the client size, page
 * number and zoom from another controller inside such a batch.
 */
namespace McScanner.Define.Forms
{
    using McScanner.Define.Objects;
    using McScanner.Tools.GraphicTools;
    using System;
    using System.Drawing;
    using System.Runtime.CompilerServices;

    internal abstract class ViewController
    {
        /// <summary>
        /// The limits StandardViewController clamps the scale to, and the views' margin in pixels.
        /// </summary>
        public const float MaxZoom = 100f;    
        public const int MinMargin = 4;
        public const float MinZoom = 0.1f;
        public const int WheelStep = 8;
        private McScanner.Define.Objects.McTemplate document = null;

        /// <summary>
        /// Set when an invalidation arrives during an update batch, and cleared when it is
        /// delivered.
        /// </summary>
        private bool needInvalidate;
        private EventHandler needInvalidateHandler;
        /// <summary>
        /// Stays 96 unless the static constructor reads the real value.
        /// </summary>
        private static float screenDPI = 96f;
        private int updateCount;
        private Bitmap viewedBitmap = null;

        static ViewController()
        {
            // Reads the desktop's horizontal DPI; any failure is swallowed and 96 is kept.
            try
            {
                using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
                {
                    screenDPI = graphics.DpiX;
                }
            }
            catch
            {
            }
        }

        public ViewController(McScanner.Define.Objects.McTemplate document)
        {
            this.document = null;
            this.updateCount = 0;
            this.needInvalidate = false;
            this.document = document;
        }

        public void BeginUpdate()
        {
            // Batches can nest; each call raises the count by one.
            this.updateCount++;
        }

        public abstract void ChangeZoom(Point center, float scale);
        public abstract ViewController Clone();
        public void EndUpdate()
        {
            // Each EndUpdate must match an earlier BeginUpdate: only the count's return to exactly
            // zero flushes a pending invalidation. For example, Begin, Begin, three Invalidate
            // calls, End and End produce one notification, at the second End.
            this.updateCount--;
            if ((this.updateCount == 0) && this.needInvalidate)
            {
                this.needInvalidate = false;
                this.OnNeedInvalidate();
            }
        }

        public void EnsureVisible(McControl control)
        {
            this.EnsureVisible(control, false);
        }

        public abstract void EnsureVisible(McScanner.Define.Objects.McControl control, bool alignTop);
        public abstract McScanner.Define.Objects.McControl GetObjectAt(Point point);
        public abstract bool IsVisible(McScanner.Define.Objects.McControl control);
        public void Invalidate()
        {
            // With no open batch the flag is cleared again and the notification goes out right
            // away.
            this.needInvalidate = true;
            if (this.updateCount == 0)
            {
                this.needInvalidate = false;
                this.OnNeedInvalidate();
            }
        }

        public abstract void MouseWheel(bool upDownFlag);
        protected virtual void OnNeedInvalidate()
        {
            if (this.needInvalidateHandler != null)
            {
                this.needInvalidateHandler(this, EventArgs.Empty);
            }
        }

        public abstract VectorRect ObjectBounds2Screen(McScanner.Define.Objects.McControl control);
        public abstract void PageDown();
        public abstract void PageEnd();
        public abstract void PageHome();
        public abstract void PageUp();
        public abstract void Paint(Graphics g);
        public abstract void PanView(float dx, float dy);
        public abstract Vector PointToScreen(Vector point);
        /// <summary>
        /// The default returns the zero vector for every input; views that support page coordinates
        /// override it.
        /// </summary>
        public virtual Vector ScreenToPage(Vector point)
        {
            return new Vector(0f, 0f);
        }

        public void Sync(ViewController prevController)
        {
            // Batching makes the three writes, each of which can invalidate in
            // StandardViewController, produce at most one notification.
            this.BeginUpdate();
            try
            {
                this.ClientSize = prevController.ClientSize;
                this.PageNumber = prevController.PageNumber;
                this.Zoom = prevController.Zoom;
            }
            finally
            {
                this.EndUpdate();
            }
        }

        public void ZoomIn()
        {
            // The center uses integer division: a client of 801×601 zooms about (400,300).
            this.ZoomIn(new Point(this.ClientSize.Width / 2, this.ClientSize.Height / 2));
        }

        public abstract void ZoomIn(Point center);
        public void ZoomOut()
        {
            this.ZoomOut(new Point(this.ClientSize.Width / 2, this.ClientSize.Height / 2));
        }

        public abstract void ZoomOut(Point center);
        public abstract void ZoomWindow(Rectangle rect);

        public event EventHandler NeedInvalidate
        {
            // The accessors lock on the instance, so concurrent subscriptions do not lose handlers
            // during the read-combine-write.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                this.needInvalidateHandler = (EventHandler)Delegate.Combine(this.needInvalidateHandler, value);
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                this.needInvalidateHandler = (EventHandler)Delegate.Remove(this.needInvalidateHandler, value);
            }
        }

        public abstract Size ClientSize { get; set; }
        public abstract bool HScrollBarActive { get; }
        public abstract float HScrollBarLarge { get; }
        public abstract float HScrollBarMaximum { get; }
        public abstract float HScrollBarPosition { get; set; }
        public abstract float HScrollBarSmall { get; }
        public abstract int PageNumber { get; set; }
        public abstract bool VScrollBarActive { get; }
        public abstract float VScrollBarLarge { get; }
        public abstract float VScrollBarMaximum { get; }
        public abstract float VScrollBarPosition { get; set; }
        public abstract float VScrollBarSmall { get; }
        public abstract Zoom Zoom { get; set; }

        public McScanner.Define.Objects.McTemplate Document
        {
            get
            {
                return this.document;
            }
        }

        public static float ScaleFactor
        {
            get
            {
                // The ratio of screen DPI to 300, for example 0.32 at 96 DPI;
                // StandardViewController multiplies sizes by it and by the zoom scale.
                return (screenDPI / 300f);
            }
        }

        public static float ScreenDPI
        {
            get
            {
                return screenDPI;
            }
        }

        public System.Drawing.Bitmap ViewedBitmap
        {
            get { return viewedBitmap; }
            set
            {
                viewedBitmap = value;
                // Only a non-null bitmap triggers a repaint; clearing it to null does not.
                if (value != null) 
                    Invalidate();
            }
        }    
    }
}
