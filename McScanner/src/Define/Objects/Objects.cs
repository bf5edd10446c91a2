/*
 * Models a page's control tree. McContainer holds child McControls, paints each one in its own
 * translated coordinate space, and answers hit tests and parent lookups by asking children from
 * last to first. McPage is the root container, sized by a template image whose path it keeps
 * relative to CurrentDir\Templates where it can. It also stores up to three mark points found in
 * that image, which are shifted by the container's Diff offset when drawn onto a bitmap copy.
 */
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Printing;

using McScanner.Define.Forms;
using McScanner.Tools;
using McScanner.Define.Objects;
using McScanner.Commands;
using Unit = McScanner.Tools.GraphicTools.Unit;
using Vector = McScanner.Tools.GraphicTools.Vector;
using VectorRect = McScanner.Tools.GraphicTools.VectorRect;

namespace McScanner.Define.Objects
{
    #region McContainer

    /// <summary>
    /// Represents a <see cref="McControl"/> that capable of containing child McControls.
    /// </summary>
    public class McContainer : McControl, IContainerControl
    {
        /// <summary>
        /// Built with this container passed in and exposed read-only through Controls.
        /// </summary>
        private McControlCollection controls;
        /// <summary>
        /// Offset in points added to each child's location when painting, after conversion to the
        /// internal unit, and to the mark points in GetBitmap.
        /// </summary>
        public Point Diff = Point.Empty;

        public McContainer()
        {
            this.controls = new McControlCollection(this);
        }


        /// <summary>
        /// Gets a collection containing the first order child McControls of this McControl.
        /// </summary>
        [Stored(StoredModes.Entity)]
        [Browsable(false)]
        public virtual McControlCollection Controls
        {
            get { return this.controls; }
        }

        /// <summary>
        /// Gets the top level McControl that covers the cursor.
        /// </summary>
        /// <param name="point">Current cursor location, in McControl coordinate.</param>
        /// <returns>Top level McControl which cover the cursor.</returns>
        public override McControl ControlAt(PointF point)
        {
            // The point is in the parent's coordinates; a miss on the bounds rejects the whole
            // subtree before any child is asked.
            if (!this.Bounds.Contains(point))
                return null;

            // Children hold locations relative to this container, so the point is shifted by its
            // Location; (50,40) with Location (10,10) is tested as (40,30).
            PointF localPoint = new PointF(point.X - Location.X, point.Y - Location.Y);

            // Last to first, so the most recently added child, which is painted over the others,
            // wins; if none hits, the container itself is returned.
            foreach (McControl c in new ListReverser(Controls))
            {
                McControl found = c.ControlAt(localPoint);
                if (found != null)
                    return found;
            }

            return this;
        }

        /// <summary>
        /// Depth-first search with this control checked before its children; the first match wins,
        /// so a duplicate name resolves to the earliest one in that order.
        /// </summary>
        public override McControl ControlByName(string controlName)
        {
            if (this.Name == controlName)
                return this;

            foreach (McControl c in Controls)
            {
                McControl found = c.ControlByName(controlName);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// Checkes if the specified McControls fits into this McControl.
        /// 
        /// The default behaviour checks if the McControl's page location is inside, 
        /// but derived classes can change the behaviour.
        /// 
        /// After that this function call's the child's <code>FindParent</code> function.
        /// </summary>
        /// <param name="c">The McControl which will be tread as child.</param>
        /// <returns>The final parent for that McControl</returns>
        public override IContainerControl FindParent(McControl c)
        {
            // Tested in page coordinates, so nesting depth does not matter; a child's answer takes
            // precedence over this container.
            if (!this.PageBounds.Contains(c.PageLocation))
                return null;

            foreach (McControl child in new ListReverser(Controls))
            {
                IContainerControl found = child.FindParent(c);

                if (found != null)
                    return found;
            }

            return this;
        }

        /// <summary>
        /// Checks if a specified McControl type is supported as child.
        /// </summary>
        /// <param name="c">The McControl.</param>
        /// <returns>true if supported as a child McControl, false otherwise.</returns>
        public virtual bool IsValidChild(McControl c)
        {
            // Accepts every control here; subclasses can narrow it.
            return true;
        }

        protected override void OnPaint(PaintArguments args)
        {
            Graphics g = args.Graphics;
            PointF p;
            foreach (McControl c in this.controls)
            {
                // Each child gets its own graphics container, so EndContainer undoes its unit and
                // transform before the next child is drawn.
                GraphicsContainer container = g.BeginContainer();
                g.PageUnit = GraphicsUnit.Document;

                p = c.Location;
                // Diff is in points and is converted to the internal unit before it is added.
                p.X += Unit.Convert(this.Diff.X, Unit.Point, Unit.InternalUnit);
                p.Y += Unit.Convert(this.Diff.Y, Unit.Point, Unit.InternalUnit);

                g.TranslateTransform(p.X, p.Y);
                // The clip is moved by the same offset so it stays in the child's local
                // coordinates; clip X 100 with p.X 30 becomes 70.
                RectangleF clip = args.Clip;
                clip.X -= p.X;
                clip.Y -= p.Y;
                c.Paint(new PaintArguments(g, clip, args.ShowBounds));
                g.EndContainer(container);
            }
        }
    }

    #endregion

    #region McPage
    /// <summary>
    /// Root container whose bounds come from the template image rather than a stored location.
    /// </summary>
    public class McPage : McContainer
    {
        private Margins margins;
        private Vector templateSize;
        /// <summary>
        /// Image size in the internal unit. It is set when ImageFile is assigned and the image
        /// loads, and stays (0,0) otherwise, which leaves Bounds empty.
        /// </summary>
        private Vector ImageSize = new Vector(0, 0);
        private string imageFile = "";
        /// <summary>
        /// Set by the image constructor when the dialog is cancelled or the chosen file does not
        /// open as a Bitmap.
        /// </summary>
        private bool createError;

        #region Page Order
        private int pageOrder;

        [Browsable(false)]
        [Stored(StoredModes.Value)]
        [Category("Layout")]
        public int PageOrder
        {
            get { return pageOrder; }
            set { pageOrder = value; }
        }
        #endregion
        #region Mark Project
        /// <summary>
        /// 1 uses the left mark, 2 the right mark and 3 all three; any other value uses none in
        /// CalculateForMarks and GetBitmap.
        /// </summary>
        private int markType;
        /// <summary>
        /// Pixel positions returned by Helper.IdentifyMark, which returns Point.Empty when no mark
        /// is found.
        /// </summary>
        private Point leftMark, rightMark, bottMark;

        [Browsable(false)]
        [Stored(StoredModes.Value)]
        public int MarkType
        {
            get { return markType; }
            set { markType = value; }
        }
        [Browsable(false)]
        [Stored(StoredModes.Value)]
        public Point LeftMark
        {
            get { return leftMark; }
            set { leftMark = value; }
        }
        [Browsable(false)]
        [Stored(StoredModes.Value)]
        public Point RightMark
        {
            get { return rightMark; }
            set { rightMark = value; }
        }
        [Browsable(false)]
        [Stored(StoredModes.Value)]
        public Point BottMark
        {
            get { return bottMark; }
            set { bottMark = value; }
        }
        [Browsable(false)]
        public Boolean CreateError
        {
            get { return createError; }
        }
        #endregion

        public McPage()
        {
            margins = new Margins(20, 20, 20, 20);
            templateSize = new Vector(0, 0);
        }

        /// <summary>
        /// For a null or empty name, a file dialog is shown. The picked file is opened once only to
        /// check that it loads as a Bitmap, and it is released before ImageFile is set. A given
        /// name is assigned without that check.
        /// </summary>
        public McPage(string image)
        {
            margins = new Margins(20, 20, 20, 20);
            templateSize = new Vector(0, 0);
            if (image == null || image == "")
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.Title = "Mở Tập Tin Ảnh Mẫu";
                openFileDialog.Filter = "JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
                if (openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    Bitmap image1 = null;
                    try
                    {
                        image1 = new Bitmap(openFileDialog.FileName);
                    }
                    catch { }
                    if (image1 == null)
                    {
                        createError = true;
                        return;
                    }
                    image1.Dispose();
                    ImageFile = openFileDialog.FileName;
                }
                else
                    createError = true;
            }
            else
                ImageFile = image;
        }

        /// <summary>
        /// Always anchored at (0,0) and sized by the image.
        /// </summary>
        [Browsable(false)]
        public override VectorRect Bounds
        {
            get
            {
                return new VectorRect(new PointF(0f, 0f), PageSize);
            }
        }

        [Browsable(false)]
        [Stored(StoredModes.Value)]
        public string ImageFile
        {
            get
            {
                // Rooted paths are treated as absolute. Any other value is resolved under
                // CurrentDir\Templates.
                if (Path.IsPathRooted(imageFile))
                    return imageFile;
                else
                {
                    return Path.Combine(PubVars.CurrentDir, "Templates", imageFile);

                }
            }
            set
            {
                imageFile = value;
                // Keeps only the file name when the folder is the one the getter resolves names in
                // (CurrentDir\Templates) or the file does not exist.
                if (value.LastIndexOf(Path.DirectorySeparatorChar) > 0)
                {
                    // The comparison ignores case. With CurrentDir C:\App, C:\App\Templates\a.jpg
                    // is stored as a.jpg, while an existing file in another folder keeps its full
                    // path.
                    string vDir = Path.GetDirectoryName(value);
                    if (vDir.ToLower() == Path.Combine(PubVars.CurrentDir, "Templates").ToLower() || !File.Exists(value))
                        imageFile = Path.GetFileName(value);
                }
                // The image is read through the getter, so a stored bare name loads from the
                // Templates folder; a load failure leaves ImageSize unchanged.
                try
                {
                    Bitmap img = new Bitmap(ImageFile);
                    // Pixel counts are treated as points, so a 1000-pixel-wide image gives the
                    // internal-unit equivalent of 1000 points whatever its resolution.
                    this.ImageSize = new Vector(Unit.Convert(img.Size.Width, Unit.Point, Unit.InternalUnit), Unit.Convert(img.Size.Height, Unit.Point, Unit.InternalUnit)); //Convert to logic unit
                    img.Dispose();
                }
                catch { }
            }
        }

        #region PrinterSettings

        [Category("Page Settings")]
        [Browsable(false)]
        public Margins Margins
        {
            // Falls back to zero margins if null was assigned.
            get
            {
                if (margins == null)
                    margins = new Margins(0, 0, 0, 0);
                return margins;
            }
            set
            {
                margins = value;
            }
        }

        /// <summary>
        /// Returns page print area size.
        /// </summary>
        [Browsable(false)]
        private Vector PageSize
        {
            get
            {
                return this.ImageSize;
            }
        }

        [Category("Page Settings")]
        [Browsable(false)]
        public Vector TemplateSize
        {
            get
            {
                // Each axis is the larger of the stored template size and the image size;
                // templateSize starts at (0,0), so by default this equals the image size.
                return new Vector(Math.Max(templateSize.Width, PageSize.Width), Math.Max(templateSize.Height, PageSize.Height));
            }
        }
        #endregion

        #region Code for layout

        [Category("Layout")]
        [Stored(StoredModes.Value)]
        [Browsable(false)]
        public Vector Location
        {
            // The setter discards its value, so reading always gives the Bounds origin, (0,0).
            get
            {
                return Bounds.Location;
            }
            set
            {
            }
        }

        [Category("Layout")]
        [Stored(StoredModes.Value)]
        [Browsable(false)]
        public Vector Size
        {
            get
            {
                return Bounds.Size;
            }
            set
            {
            }
        }

        /// <summary>
        /// Reports the number of direct children; assignments have no effect.
        /// </summary>
        [Category("")]
        public int Fields
        {
            get
            {
                return Controls.Count;
            }
            set
            {
            }
        }

        /// <summary>
        /// Unlike the base class, there is no bounds check: any point resolves to a child or to the
        /// page, never to null.
        /// </summary>
        public override McControl ControlAt(PointF point)
        {
            PointF localPoint = new PointF(point.X - base.Location.X, point.Y - base.Location.Y);
            foreach (McControl c in new ListReverser(base.Controls))
            {
                McControl found = c.ControlAt(localPoint);
                if (found != null)
                    return found;
            }

            return this;
        }

        /// <summary>
        /// Accepts any page location inside a TemplateSize rectangle at the inherited location, so
        /// a template set larger than the image widens the accepted area.
        /// </summary>
        public override IContainerControl FindParent(McControl c)
        {
            if (!new VectorRect(base.Location, TemplateSize).Contains(c.PageLocation))
                return null;

            foreach (McControl child in new ListReverser(base.Controls))
            {
                IContainerControl found = child.FindParent(c);

                if (found != null)
                    return found;
            }

            return this;
        }

        /// <summary>
        /// Uses the image size minus the margins on both sides; a 600x800 page with 20 on every
        /// side gives (20, 20) with size 560x760.
        /// </summary>
        public VectorRect GetInternalRectangle()
        {
            float left = margins.Left;
            float top = margins.Top;
            float right = PageSize.Width;
            float bottom = PageSize.Height;
            return new VectorRect(left, top, right - margins.Right - margins.Left, bottom - margins.Bottom - margins.Top);
        }

        protected override void OnPaint(PaintArguments args)
        {
            base.OnPaint(args);
        }
        #endregion

        #region Conditional Serialize
        protected override void PopulateProperties(McControl production)
        {
            base.PopulateProperties(production);
        }

        /// <summary>
        /// Returning false from this ShouldSerialize method keeps the component model from writing
        /// CustomSize.
        /// </summary>
        public bool ShouldSerializeCustomSize()
        {
            return false;
        }

        public bool ShouldSerializeTemplateSize()
        {
            return PageSize.Width < TemplateSize.Width || PageSize.Height < PageSize.Height;
        }
        #endregion

        #region Identify Mark
        /// <summary>
        /// Opens the template image and searches the whole image, with no start hint, for only the
        /// marks that markType selects; marks that are not selected keep their previous values.
        /// </summary>
        public void CalculateForMarks()
        {
            Bitmap b = new Bitmap(ImageFile);
            if (markType == 1 || markType == 3)
                leftMark = Helper.IdentifyMark(b, 1);
            if (markType == 2 || markType == 3)
                rightMark = Helper.IdentifyMark(b, 2);
            if (markType == 3)
                bottMark = Helper.IdentifyMark(b, 3);
            b.Dispose();
        }

        /// <summary>
        /// Has the shape of an Image.GetThumbnailImageAbort callback and always returns false.
        /// </summary>
        public bool ThumbnailCallback()
        {
            return false;
        }

        public Bitmap GetBitmap()
        {
            return GetBitmap(false);
        }

        private Point AddPoint(Point root, Point added)
        {
            return new Point(root.X + added.X, root.Y + added.Y);
        }

        /// <summary>
        /// Returns a new Bitmap that the caller must dispose. With drawMark set, the file's bitmap
        /// is copied through a PictureBox into a fresh Bitmap and released, and then the selected
        /// marks are painted red at their positions shifted by Diff.
        /// </summary>
        public Bitmap GetBitmap(bool drawMark)
        {
            Bitmap b = new Bitmap(ImageFile);
            if (drawMark)
            {
                PictureBox pb = new PictureBox();
                pb.Bounds = new Rectangle(0, 0, b.Width, b.Height);
                pb.Image = (Bitmap)b.Clone();
                b.Dispose();
                b = new Bitmap(pb.Image);
                pb.Image.Dispose();
                pb.Dispose();
                // DrawMark type 0 fills to the right of and below the point, type 1 to its left
                // and type 2 above it, which matches the side of the square that IdentifyMark1, 2
                // and 3 check.
                if (markType == 3)
                {
                    Helper.DrawMark(ref b, AddPoint(leftMark, this.Diff), 0, Color.Red);
                    Helper.DrawMark(ref b, AddPoint(rightMark, this.Diff), 1, Color.Red);
                    Helper.DrawMark(ref b, AddPoint(bottMark, this.Diff), 2, Color.Red);
                }
                else if (markType == 1)
                    Helper.DrawMark(ref b, AddPoint(leftMark, this.Diff), 0, Color.Red);
                else if (markType == 2)
                    Helper.DrawMark(ref b, AddPoint(rightMark, this.Diff), 1, Color.Red);
            }
            return b;
        }
        #endregion
    }
    #endregion
}
