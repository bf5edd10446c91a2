namespace McScanner.Define.Forms {
    using System.Drawing;
    using System.Windows.Forms;
    using McScanner.Define;

    /// <summary>
    /// Represents a class which defines the behavior of the designer when zoom out
    /// cursor is activated.
    /// </summary>
    internal class ZoomOutMouseMode : MainMouseMode {

        /// <summary>
        /// Initializes a new instance of the <see cref="ZoomOutMouseMode"/> class.
        /// </summary>
        public ZoomOutMouseMode()
            : base() {
            // The zoom-out cursor is set once here; Clone builds a new instance, so the copy gets
            // the same cursor.
            this.cursor = McCursors.ZoomOut;
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        /// <returns>Cloned designer mode.</returns>
        public override MainMouseMode Clone() {
            ZoomOutMouseMode result = new ZoomOutMouseMode();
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
            // Only a left-button release zooms out, centered on the release point; other buttons
            // do nothing.
            if (e.Button == MouseButtons.Left) {
                this.Designer.ViewController.ZoomOut(new Point(e.X, e.Y));
            }
        }

        /// <summary>
        /// This method is called when component is painted.
        /// </summary>
        /// <param name="e">Arguments.</param>
        public override void OnPaint(PaintEventArgs e) {
        }
    }
}
