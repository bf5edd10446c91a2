namespace McScanner.Define.Forms {
    using System.Drawing;
    using System.Windows.Forms;
    using McScanner.Define;

    /// <summary>
    /// Represents a class which defines the behavior of the designer when zoom in
    /// cursor is activated.
    /// </summary>
    internal class ZoomInMouseMode : MainMouseMode {

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomInMouseMode"/> class.
        /// </summary>
        public ZoomInMouseMode()
            : base() {
            // The zoom-in cursor is set once here; Clone builds a new instance, so the copy gets
            // the same cursor.
            this.cursor = McCursors.ZoomIn;
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Cloned designer mode.</returns>
        public override MainMouseMode Clone() {
            ZoomInMouseMode result = new ZoomInMouseMode();
            // A clone shares the designer of the original so it acts on the same view.
            result.Designer = this.Designer;
            return result;
        }

        /// <summary>
        /// This method is called when mouse button is down.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void MouseDown(MouseModeArgs e) {
        }

        /// <summary>
        /// This method is called when mouse pointer is moved.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void MouseMove(MouseModeArgs e) {
        }

        /// <summary>
        /// This method is called when mouse button is up.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void MouseUp(MouseModeArgs e) {
            // Only a left-button release zooms in, centered on the release point; other buttons do
            // nothing.
            if (e.Button == MouseButtons.Left) {
                this.ViewController.ZoomIn(new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// This method is called when componet is painted.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void OnPaint(PaintEventArgs e) {
        }
    }
}
