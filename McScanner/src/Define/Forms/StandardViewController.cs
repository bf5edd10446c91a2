/*
 * Maps a document page onto a client area using a screen origin and a zoom scale, and keeps scroll
 * bars, panning and zooming consistent with that mapping. Changes go through Invalidate, whose
 * handler reruns CalculateZoom (refitting the scale in WholePage or PageWidth mode and clamping it
 * to MinZoom..MaxZoom) and then CalculateOrigin (centering the area on an axis where it fits, or
 * else clamping the origin) before listeners are notified. Zooms anchored at a screen point
 * rescale the origin about that point, so the page point under it stays put. Subclasses supply the
 * visible area sizes, object bounds and an optional vertical gap.
 */
namespace McScanner.Define.Forms
{
    using McScanner.Define.Objects;
    using McScanner.Tools.GraphicTools;
    using System;
    using System.Drawing;

    internal abstract class StandardViewController : ViewController
    {
        private Size clientSize;
        /// <summary>
        /// Screen position of the visible area's top-left corner, as the centering in
        /// CalculateOrigin shows.
        /// </summary>
        private Vector origin;
        private ZoomMode zoomMode;
        private float zoomScale;

        public StandardViewController(McScanner.Define.Objects.McTemplate document) : base(document)
        {
            // Starts fitted to page width; the scale of 1 is only a placeholder until
            // CalculateZoom refits it at the first invalidation.
            this.zoomMode = ZoomMode.PageWidth;
            this.zoomScale = 1f;
            this.origin = new Vector(MinMargin, MinMargin);
        }

        /// <summary>
        /// Any explicit zoom switches to Scale mode, so CalculateZoom stops refitting. The scale is
        /// clamped to 0.1..100 before the origin is shifted for it.
        /// </summary>
        public override void ChangeZoom(Point center, float scale)
        {
            this.zoomMode = ZoomMode.Scale;
            this.ChangeZoomScale(center, Math.Min(MaxZoom, Math.Max(MinZoom, scale)));
            this.Invalidate();
        }

        private void CalculateOrigin()
        {
            // Centers when the area fits: client width 801 and area 600 give origin.X = 400 - 300
            // = 100, with the halving of the width done in integer division.
            if ((this.ClientSize.Width - MinMargin) > this.VisibleAreaSizeToScreen.X)
            {
                this.origin.X = (this.ClientSize.Width / 2) - (this.VisibleAreaSizeToScreen.X / 2f);
            }
            else
            {
                // Otherwise the origin is kept between the margin and the far limit: width 800 and
                // area 1000 give a range of -204 to 4, so the page never pulls more than MinMargin
                // away from either edge.
                this.origin.X = Math.Min(MinMargin, this.Origin.X);
                this.origin.X = Math.Max((this.ClientSize.Width - MinMargin) - this.VisibleAreaSizeToScreen.X, this.origin.X);
            }
            if ((this.ClientSize.Height - MinMargin) > this.VisibleAreaSizeToScreen.Y)
            {
                this.origin.Y = (this.ClientSize.Height / 2) - (this.VisibleAreaSizeToScreen.Y / 2f);
            }
            else
            {
                this.origin.Y = Math.Min(MinMargin, this.Origin.Y);
                this.origin.Y = Math.Max((this.ClientSize.Height - MinMargin) - this.VisibleAreaSizeToScreen.Y, this.origin.Y);
            }
        }

        private void CalculateZoom()
        {
            ZoomMode mode = this.zoomMode;
            if (mode == ZoomMode.WholePage)
            {
                // WholePage takes the smaller fit: client 808×608, page 2500×3500 and ScaleFactor
                // 0.32 give width 1.0 and height about 0.536, so 0.536 is chosen.
                float widthScale = ((this.ClientSize.Width - 8) / this.MaxPageSize.Width) / ScaleFactor;
                float heightScale = ((this.ClientSize.Height - 8) / this.MaxPageSize.Height) / ScaleFactor;
                this.ChangeZoomScale(Math.Min(widthScale, heightScale));
            }
            else if (mode == ZoomMode.PageWidth)
            {
                // PageWidth fits only the width, using VisibleAreaSize instead of MaxPageSize; the
                // height then scrolls.
                this.ChangeZoomScale(((this.ClientSize.Width - 8) / this.VisibleAreaSize.Width) / ScaleFactor);
            }
            // Clamping runs in every mode, Scale included, so scales stored without going through
            // ChangeZoom, such as those from ZoomWindow or the Zoom setter, are brought into range
            // here.
            if (this.zoomScale < MinZoom)
            {
                this.zoomScale = MinZoom;
            }
            if (this.zoomScale > MaxZoom)
            {
                this.zoomScale = MaxZoom;
            }
        }

        private void ChangeZoomScale(float newZoomScale)
        {
            // Fit modes pivot on the margin point (4,4), so the page's top-left corner stays near
            // the margin while the scale changes.
            this.ChangeZoomScale(new Point(MinMargin, MinMargin), newZoomScale);
        }

        protected virtual void ChangeZoomScale(Point center, float newZoomScale)
        {
            // Adding the gap before scaling and taking it off afterward keeps that vertical offset
            // fixed in screen pixels instead of scaling it.
            int gap = this.GapHeight(center);
            this.origin.Y += gap;
            // Zoom.Scale still holds the old scale here, so the ratio is new over old: center
            // (400,300), origin (100,50) and a change from 1 to 2 give an origin of (-200,-200),
            // leaving the page point under the center where it was.
            this.origin = new Vector(center) - ((new Vector(center) - this.Origin) * (newZoomScale / this.Zoom.Scale));
            this.zoomScale = newZoomScale;
            this.origin.Y -= gap;
        }

        protected virtual int GapHeight(Point center)
        {
            // The default adds no gap; subclasses override it to supply one for a given center.
            return 0;
        }

        private float GetHScrollK()
        {
            // Scroll units per pixel of horizontal panning: client 800 and area 1600 give 800/808,
            // about 0.99; an area that fits makes the denominator negative, and the result is
            // floored to 0.
            return Math.Max((float)(this.ClientSize.Width / (this.VisibleAreaSizeToScreen.Width - this.ClientSize.Width + 8f)), (float)0f);
        }

        protected void MakeVisible(McControl control, bool alignTop)
        {
            // The Origin assignments below are batched, so listeners get one notification, and
            // CalculateOrigin may still clamp the result when it runs.
            this.BeginUpdate();
            try
            {
                VectorRect rect = this.ObjectBounds2Screen(control);
                VectorRect rect2 = new VectorRect(new Vector(0f, 0f), this.ClientSize);
                Vector origin = this.Origin;
                // Bottom and right are corrected first and top and left afterward, so an object
                // taller than the client ends with its top at 0. For example, client height 600
                // and an object from 100 to 900 give a shift of -300, then +200.
                if (rect.Bottom > rect2.Bottom)
                {
                    origin.Y -= rect.Bottom - rect2.Bottom;
                }
                if (rect.Right > rect2.Right)
                {
                    origin.X -= rect.Right - rect2.Right;
                }
                // The object moves with the origin, so top and left are checked where it now is.
                rect.Location += origin - this.Origin;
                if (rect.Top < rect2.Top)
                {
                    origin.Y -= rect.Top - rect2.Top;
                }
                if (rect.Left < rect2.Left)
                {
                    origin.X -= rect.Left - rect2.Left;
                }
                this.Origin = origin;
                rect = this.ObjectBounds2Screen(control);
                // The bounds are read again after the Origin assignment; alignTop then puts the
                // object's top at y = MinMargin and resets X to the margin.
                if (alignTop)
                {
                    origin.Y -= rect.Top - MinMargin;
                    origin.X = MinMargin;
                }
                this.Origin = origin;
            }
            finally
            {
                this.EndUpdate();
            }
        }

        protected override void OnNeedInvalidate()
        {
            // Zoom is settled first because ChangeZoomScale moves the origin; CalculateOrigin then
            // centers or clamps that origin before listeners are told.
            this.CalculateZoom();
            this.CalculateOrigin();
            base.OnNeedInvalidate();
        }

        public override void PanView(float dx, float dy)
        {
            // The move is not final: the Invalidate below reruns CalculateOrigin, so a pan along
            // an axis where the area fits is undone by recentering, and otherwise it stops at the
            // margin limits.
            this.origin += new Vector(dx, dy);
            this.Invalidate();
        }

        public Vector Size2Screen(Vector size)
        {
            // A size of 300 at ScaleFactor 0.32 and zoom 2 becomes 192 screen pixels.
            return ((size * ScaleFactor) * this.Zoom.Scale);
        }

        public override void ZoomIn(Point center)
        {
            // Each step goes through ChangeZoom, so it switches to Scale mode and is clamped; one
            // step in and one out give 1.1 × 0.9 = 0.99 of the start.
            this.ChangeZoom(center, this.Zoom.Scale * 1.1f);
        }

        public override void ZoomOut(Point center)
        {
            this.ChangeZoom(center, this.Zoom.Scale * 0.9f);
        }

        public override void ZoomWindow(Rectangle rect)
        {
            int gap = this.GapHeight((Point)new VectorRect(rect).Center);
            // t is how much the rectangle must shrink to fill the client: 200×100 in 800×600 gives
            // max(0.25, 0.167) = 0.25, so the scale becomes four times larger.
            float t = Math.Max((float)(((float)rect.Width) / ((float)this.ClientSize.Width)), (float)(((float)rect.Height) / ((float)this.ClientSize.Height)));
            // Only the upper limit is enforced here, by choosing t so that the new scale is
            // exactly MaxZoom; the lower limit is left to CalculateZoom.
            if ((this.Zoom.Scale / t) > MaxZoom)
            {
                t = this.Zoom.Scale / MaxZoom;
            }
            this.origin.Y += gap;
            // The resulting origin places the rectangle's center at the client center: a rectangle
            // at (100,100) of size 200×100, with origin (0,0), ends with origin (-400,-300) at
            // scale 4.
            this.origin = this.origin - new Vector(rect.Location);
            this.origin /= t;
            this.origin += new Vector(this.ClientSize) / 2f - new Vector(rect.Size) / 2f / t;
            this.origin.Y -= gap;
            this.zoomMode = ZoomMode.Scale;
            this.zoomScale = this.Zoom.Scale / t;
            this.Invalidate();
        }

        public override Size ClientSize
        {
            get
            {
                return this.clientSize;
            }
            set
            {
                // Only a real change invalidates, so repeated resizes to the same size cause no
                // refit.
                if (this.clientSize != value)
                {
                    this.clientSize = value;
                    this.Invalidate();
                }
            }
        }

        protected McPage CurrentPage
        {
            get
            {
                // Reads the document's page list at PageNumber; an index out of range throws from
                // the collection's indexer.
                return this.Document.Pages[this.PageNumber];
            }
        }

        public override bool HScrollBarActive
        {
            get
            {
                // Active exactly when CalculateOrigin is clamping rather than centering the X
                // axis, which also keeps GetHScrollK's denominator above zero.
                return ((this.ClientSize.Width - MinMargin) < this.VisibleAreaSizeToScreen.X) && (this.ClientSize.Width > 0);
            }
        }

        public override float HScrollBarLarge
        {
            get
            {
                // One client width of panning in scroll units.
                return (this.ClientSize.Width * this.GetHScrollK());
            }
        }

        public override float HScrollBarMaximum
        {
            get
            {
                if (!this.HScrollBarActive)
                {
                    return 0f;
                }
                return this.ClientSize.Width;
            }
        }

        public override float HScrollBarPosition
        {
            get
            {
                if (!this.HScrollBarActive)
                {
                    return 0f;
                }
                // Scroll units run from 0 to the client width: with client 800 and area 1600,
                // origin.X goes from 4 to -804, and (4 - origin.X) × 800/808 goes from 0 to 800.
                return ((MinMargin - this.origin.X) * this.GetHScrollK());
            }
            set
            {
                if (this.HScrollBarActive)
                {
                    if (value < 0f)
                    {
                        value = 0f;
                    }
                    if (value > this.HScrollBarMaximum)
                    {
                        value = this.HScrollBarMaximum;
                    }
                    // The inverse of the getter, applied after clamping the value to
                    // 0..HScrollBarMaximum; assigning through Origin triggers the invalidation.
                    this.Origin = new Vector(MinMargin - (value / this.GetHScrollK()), this.Origin.Y);
                }
            }
        }

        public override float HScrollBarSmall
        {
            get
            {
                // One pixel of panning, expressed in scroll units.
                return this.GetHScrollK();
            }
        }

        protected virtual Vector MaxPageSize
        {
            get
            {
                // Used only by the WholePage fit; subclasses can override it to fit something
                // other than the current page.
                return this.CurrentPage.Size;
            }
        }

        public Vector Origin
        {
            get
            {
                return this.origin;
            }
            set
            {
                // Unlike the direct field writes in PanView and the zoom methods, this setter only
                // invalidates when the value changes.
                if (this.origin != value)
                {
                    this.origin = value;
                    this.Invalidate();
                }
            }
        }

        public override Zoom Zoom
        {
            get
            {
                return new Zoom(this.zoomMode, this.zoomScale);
            }
            set
            {
                // In a fit mode the incoming scale is ignored, because CalculateZoom recomputes
                // it; a new scale counts only in Scale mode.
                if ((this.zoomMode != value.Mode) || ((value.Mode == ZoomMode.Scale) && (this.zoomScale != value.Scale)))
                {
                    this.zoomMode = value.Mode;
                    if (value.Mode == ZoomMode.Scale)
                    {
                        // The scale pivots on the margin point through ChangeZoomScale, and it is
                        // clamped later by CalculateZoom.
                        this.ChangeZoomScale(value.Scale);
                    }
                    this.Invalidate();
                }
            }
        }

        protected abstract Vector VisibleAreaSize { get; }
        protected abstract Vector VisibleAreaSizeToScreen { get; }

    }
}
