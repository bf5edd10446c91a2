/*
 * Loads a fixed set of custom cursors from resources embedded in the assembly and exposes them
 * through static read-only properties. The loading happens once, in the static field initializers,
 * when the class is first used. Each resource name is resolved relative to the namespace of the
 * McCursors type, so the .cur files must be embedded under that namespace. A missing resource
 * leaves its cursor null instead of throwing, so the matching property then returns null.
 */
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
    internal class McCursors
    {
        /// <summary>
        /// Static initializers run in the order written, each calling LoadCursor once; the values
        /// are then shared by every caller.
        /// </summary>
        private static Cursor dynamicZoom = LoadCursor("DynamicZoom.cur");
        private static Cursor pan = LoadCursor("Pan.cur");
        private static Cursor panPressed = LoadCursor("Pan_Pressed.cur");
        private static Cursor pen = LoadCursor("Pen.cur");
        private static Cursor windowZoom = LoadCursor("WindowZoom.cur");
        private static Cursor zoom = LoadCursor("Zoom.cur");
        private static Cursor zoomIn = LoadCursor("ZoomPlus.cur");
        private static Cursor zoomOut = LoadCursor("ZoomMinus.cur");

        /// <summary>
        /// Private so no instance is made; only the static members are used.
        /// </summary>
        private McCursors()
        {
        }

        private static Cursor LoadCursor(string cursorName)
        {
            Stream manifestResourceStream = typeof(McCursors).Assembly.GetManifestResourceStream(typeof(McCursors), cursorName);
            Cursor cursor = null;
            if (manifestResourceStream != null)
            {
                cursor = new Cursor(manifestResourceStream);
                manifestResourceStream.Close();
            }
            return cursor;
        }

        public static Cursor DynamicZoom
        {
            get
            {
                return dynamicZoom;
            }
        }

        public static Cursor Pan
        {
            get
            {
                return pan;
            }
        }

        public static Cursor PanPressed
        {
            get
            {
                return panPressed;
            }
        }

        public static Cursor Pen
        {
            get
            {
                return pen;
            }
        }

        public static Cursor WindowZoom
        {
            get
            {
                return windowZoom;
            }
        }

        public static Cursor Zoom
        {
            get
            {
                return zoom;
            }
        }

        public static Cursor ZoomIn
        {
            get
            {
                return zoomIn;
            }
        }

        public static Cursor ZoomOut
        {
            get
            {
                return zoomOut;
            }
        }
    }
}
