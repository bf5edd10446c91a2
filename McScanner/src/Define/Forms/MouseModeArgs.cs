using System.Windows.Forms;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// A mouse event of the drawing surface together with the modifier keys held at that moment.
    /// </summary>
    internal class MouseModeArgs
    {
        private MouseEventArgs mouse;
        private Keys keys;

        public MouseModeArgs(MouseEventArgs mouse, Keys keys)
        {
            this.mouse = mouse;
            this.keys = keys;
        }

        public int X
        {
            get { return mouse.X; }
        }

        public int Y
        {
            get { return mouse.Y; }
        }

        public MouseButtons Button
        {
            get { return mouse.Button; }
        }

        public int Delta
        {
            get { return mouse.Delta; }
        }

        public Keys Keys
        {
            get { return keys; }
        }
    }
}
