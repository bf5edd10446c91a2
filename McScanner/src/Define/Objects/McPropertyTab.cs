using System;
using System.Text;
using System.Windows.Forms.Design;
using System.Drawing;
using System.ComponentModel;
using System.Reflection;
using System.IO;
using McScanner.Tools;

namespace McScanner.Define.Objects
{
    /// <summary>
    /// Represents custom tab in the properties dialog.
    /// </summary>
    public class McPropertyTab : PropertyTab
    {
        private ITypeDescriptorContext context;


        /// <summary>
        /// Constructs a new McPropertyTab instance.
        /// </summary>
        public McPropertyTab()
        {
            // Set by the three-argument GetProperties and reused by the two-argument overload.
            context = null;
        }


        /// <summary>
        /// Overrides PropertyTab.Bitmap property.
        /// </summary>
        public override Bitmap Bitmap
        {
            get
            {
                // The icon is drawn onto a new 16 x 16 bitmap. A larger source is cut off at the
                // right and bottom.
                Bitmap bitmap = LoadBitmap();
                Bitmap copy = new Bitmap(16, 16);
                Graphics g = Graphics.FromImage(copy);
                g.DrawImage(bitmap, 0, 0);
                g.Dispose();
                bitmap.Dispose();
                return copy;
            }
        }


        /// <summary>
        /// Overrides PropertyTab.TabName property.
        /// </summary>
        public override string TabName
        {
            get { return LocalizationManager.GetString("PropertyGrid", "Properties", "Properties"); }
        }


        /// <summary>
        /// Overrides PropertyTab.CanExtend method.
        /// </summary>
        /// <param name="extendee">The extendee object.</param>
        /// <returns>Returns true in any case.</returns>
        public override bool CanExtend(object extendee)
        {
            // The tab applies to every object.
            return true;
        }


        /// <summary>
        /// Overrides PropertyTab.GetProperties method.
        /// </summary>
        /// <param name="context"></param>
        /// <param name="component"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object component, Attribute[] attributes)
        {
            // Stores the context so the two-argument overload can pass it on when called later.
            this.context = context;
            return GetProperties(component, attributes);
        }


        /// <summary>
        /// Overrides PropertyTab.GetProperties method.
        /// </summary>
        /// <param name="component"></param>
        /// <param name="attributes"></param>
        /// <returns></returns>
        public override PropertyDescriptorCollection GetProperties(object component, Attribute[] attributes)
        {
            return McPropertyDescriptor.GetProperties(component, attributes, context);
        }


        /// <summary>
        /// This method loads tab icon.
        /// </summary>
        /// <returns>Returns created image.</returns>
        private static Bitmap LoadBitmap()
        {
            Assembly assembly = typeof(McPropertyTab).Assembly;
            // The resource name is resolved against McPropertyTab's namespace. The stream is null
            // when no such resource exists.
            Stream stream = assembly.GetManifestResourceStream(typeof(McPropertyTab), "McPropertyTab.bmp");
            Bitmap bmp = null;
            if (stream != null)
            {
                bmp = new Bitmap(stream);
                stream.Close();
            }
            return bmp;
        }
    }
}
