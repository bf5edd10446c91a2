using System.ComponentModel;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// The designer's drawing surface. It is double buffered so repaints do not flicker, and it
    /// takes the arrow and Tab keys itself so they reach KeyDown.
    /// </summary>
    [ToolboxItem(false)]
    public class PaintBox : Control
    {
        public PaintBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer
                | ControlStyles.UserPaint | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
        }

        /// <summary>
        /// The whole surface is painted each time: the view switches the page unit, and under
        /// Mono the clip of the paint event would then be read in that unit and cut the page.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.ResetClip();
            base.OnPaint(e);
        }

        protected override bool IsInputKey(Keys keyData)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left:
                case Keys.Right:
                case Keys.Up:
                case Keys.Down:
                case Keys.Tab:
                    return true;
            }
            return base.IsInputKey(keyData);
        }
    }
}
