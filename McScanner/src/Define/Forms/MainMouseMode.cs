/*
 * Base class for the designer's mouse interaction modes: each subclass supplies MouseDown,
 * MouseMove, MouseUp and OnPaint to decide what a drag does. Static properties hand out a new
 * instance of each concrete mode. Designer must be assigned before the mode is used, because
 * Selection, ViewController and Paint all go through it. Paint lets the subclass draw first and
 * then overlays resize handles on the selected controls. PanMouseMode scrolls the view by the
 * distance the pointer moves while the left button is held.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using McScanner.Define;
using McScanner.Tools.GraphicTools;
using McScanner.Define.Objects;


namespace McScanner.Define.Forms
{
    internal abstract class MainMouseMode
    {

        private McDesigner designer;
        public Cursor cursor;

        /// <summary>
        /// Every mode starts with the pan cursor. Subclasses may replace it, and Cursor exposes the
        /// current value so it can change during a drag.
        /// </summary>
        protected MainMouseMode()
        {
            cursor = McCursors.Pan;
        }
        public abstract MainMouseMode Clone();
        public Cursor Cursor
        {
            get
            {
                return cursor;
            }
        }

        internal McDesigner Designer
        {
            get
            {
                return designer;
            }
            set
            {
                designer = value;
            }
        }

        /// <summary>
        /// Each access builds a fresh mode with no Designer set, so the caller must assign one
        /// before use.
        /// </summary>
        public static MainMouseMode Pan
        {
            get
            {
                return new PanMouseMode();
            }
        }

        public static MainMouseMode Select
        {
            get
            {
                return new SelectMouseMode();
            }
        }

        public SelectionGroup Selection
        {
            get
            {
                return Designer.Selection;
            }
        }

        internal ViewController ViewController
        {
            get
            {
                return Designer.ViewController;
            }
        }

        public static MainMouseMode ZoomIn
        {
            get
            {
                return new ZoomInMouseMode();
            }
        }

        public static MainMouseMode ZoomOut
        {
            get
            {
                return new ZoomOutMouseMode();
            }
        }

        /// <summary>
        /// Mouse mode mouse button down
        /// </summary>
        /// <param name="e"></param>
        public abstract void MouseDown(MouseModeArgs e);
        /// <summary>
        /// Mouse mode mouse move
        /// </summary>
        /// <param name="e"></param>
        public abstract void MouseMove(MouseModeArgs e);

        /// <summary>
        /// Mouse mode mouse button up.
        /// </summary>
        /// <param name="e"></param>
        public abstract void MouseUp(MouseModeArgs e);

        /// <summary>
        /// A positive delta passes true; zero and negative deltas pass false.
        /// </summary>
        public virtual void MouseWheel(MouseModeArgs e)
        {
            if (e.Delta > 0)
                ViewController.MouseWheel(true);
            else
                ViewController.MouseWheel(false);
        }

        public abstract void OnPaint(PaintEventArgs e);
        /// <summary>
        /// OnPaint runs first so the handles drawn here land on top of the mode's own drawing. Each
        /// selected control other than a page gets eight handles at its corners and edge midpoints
        /// in screen coordinates. The main selection's corners use a darker colour.
        /// </summary>
        public virtual void Paint(PaintEventArgs e)
        {
            OnPaint(e);
            foreach (McControl control in Selection.Selection)
            {
                if (!(control is McPage))
                {
                    Rectangle bound = (Rectangle)ViewController.ObjectBounds2Screen(control);
                    Color cornerColor = Color.LightSteelBlue;
                    Color edgeColor = Color.Azure;
                    if (control == Selection.Main)
                        cornerColor = Color.SteelBlue;
                    DrawController(e.Graphics, bound.Left, bound.Top, cornerColor);
                    DrawController(e.Graphics, bound.Right, bound.Bottom, cornerColor);
                    DrawController(e.Graphics, bound.Right, bound.Top, cornerColor);
                    DrawController(e.Graphics, bound.Left, bound.Bottom, cornerColor);

                    int midX = bound.Left + (bound.Width / 2);
                    int midY = bound.Top + (bound.Height / 2);

                    DrawController(e.Graphics, bound.Left, midY, edgeColor);
                    DrawController(e.Graphics, bound.Right, midY, edgeColor);
                    DrawController(e.Graphics, midX, bound.Top, edgeColor);
                    DrawController(e.Graphics, midX, bound.Bottom, edgeColor);

                }
            }
        }

        /// <summary>
        /// Draws a 7x7 circle centred on (x, y), filled with the given colour and outlined in
        /// black.
        /// </summary>
        private void DrawController(Graphics g, int x, int y, Color color)
        {
            Rectangle rectangle = new Rectangle(x - 3, y - 3, 7, 7);
            if ((rectangle.Width != 0) && (rectangle.Height != 0))
            {
                using (Brush brush = new SolidBrush(color))
                {
                    g.FillEllipse(brush, rectangle);
                }
                g.DrawEllipse(Pens.Black, rectangle);
            }
        }
    }

    internal class PanMouseMode : MainMouseMode
    {
        private int dragStartX;
        private int dragStartY;

        public PanMouseMode()
        {
            this.cursor = McCursors.Pan;
        }

        /// <summary>
        /// The copy shares the same designer but starts with no drag in progress.
        /// </summary>
        public override MainMouseMode Clone()
        {
            return new PanMouseMode { 
                Designer = base.Designer
            };
        }

        public override void MouseDown(MouseModeArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Remembers where the drag began and shows the pressed cursor until the left
                // button is released.
                this.dragStartX = e.X;
                this.dragStartY = e.Y;
                this.cursor = McCursors.PanPressed;
            }
            
        }

        public override void MouseMove(MouseModeArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // Pans by the distance moved since the previous event, then resets the start
                // point, so panning is incremental. Moving from (100, 50) to (110, 45) pans by
                // (10, -5), and the next move is measured from (110, 45).
                base.ViewController.PanView(e.X - this.dragStartX, e.Y - this.dragStartY);
                this.dragStartX = e.X;
                this.dragStartY = e.Y;
            }
        } 
        public override void MouseUp(MouseModeArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.cursor = McCursors.Pan;
            }
        }

        public override void OnPaint(PaintEventArgs e)
        {
        }
    }

}
