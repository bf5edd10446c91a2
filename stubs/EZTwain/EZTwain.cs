// Stand-in for the Dosadi EZTwain toolkit, which drives a TWAIN scanner (a device that is not
// here). It offers only the calls that DorbeLia.Utilities.ScannerUtils makes: one source whose
// feeder holds a few sheets; each Acquire takes one sheet and gives a blank page of the size of an
// A4 sheet at the resolution and pixel type set, which DIB_WriteToBuffer encodes as JPEG.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace Dosadi.EZTwain
{
    public static class EZTwain
    {
        public const string SourceName = "EZTwain Stand-in Scanner";
        public const int FeederSheets = 3;
        private const int JpegFormat = 4;

        private static bool listing;
        private static bool open;
        private static int sheetsLeft;
        private static int pixelType = 2;
        private static int resolution = 100;
        private static int nextHandle = 1;
        private static readonly Dictionary<IntPtr, Bitmap> dibs = new Dictionary<IntPtr, Bitmap>();

        public static void OrganizationLicense(string organization, int key) { }

        public static string DefaultSourceName() { return SourceName; }

        public static bool SelectImageSource(IntPtr hwnd) { return true; }

        public static bool GetSourceList()
        {
            listing = true;
            return true;
        }

        /// <summary>
        /// The one source after GetSourceList, then "" to end the list.
        /// </summary>
        public static string NextSourceName()
        {
            string name = listing ? SourceName : "";
            listing = false;
            return name;
        }

        /// <summary>
        /// Opens the source by its name, refilling its feeder.
        /// </summary>
        public static bool OpenSource(string name)
        {
            open = name == SourceName;
            sheetsLeft = FeederSheets;
            return open;
        }

        public static void CloseSource() { open = false; }

        public static void SetHideUI(bool hide) { }
        public static void SelectFeeder(bool feeder) { }
        public static void SetPixelType(int type) { pixelType = type; }
        public static void SetBitDepth(int depth) { }
        public static void SetResolution(int dpi) { resolution = dpi; }
        public static void SetAutoDeskew(int mode) { }
        public static void SetXferCount(int count) { }
        public static void SetAutoScan(bool auto) { }
        public static void EnableDuplex(bool duplex) { }
        public static void SetMultiTransfer(bool multi) { }

        /// <summary>
        /// Takes one sheet from the feeder; zero when the source is closed or the feeder empty. The
        /// page is RGB for pixel type 2, else 8-bit gray (JPEG holds no 1-bit black and white).
        /// </summary>
        public static IntPtr Acquire(IntPtr hwnd)
        {
            if (!open || sheetsLeft == 0)
                return IntPtr.Zero;
            sheetsLeft--;
            PixelFormat format = pixelType == 2 ? PixelFormat.Format24bppRgb : PixelFormat.Format8bppIndexed;
            Bitmap page = new Bitmap(resolution * 827 / 100, resolution * 1169 / 100, format);
            page.SetResolution(resolution, resolution);
            if (format == PixelFormat.Format8bppIndexed)
            {
                ColorPalette palette = page.Palette;
                for (int i = 0; i < 256; i++)
                    palette.Entries[i] = Color.FromArgb(i, i, i);
                page.Palette = palette;
            }
            BitmapData data = page.LockBits(new Rectangle(Point.Empty, page.Size), ImageLockMode.WriteOnly, format);
            byte[] white = new byte[data.Stride * data.Height];
            for (int i = 0; i < white.Length; i++)
                white[i] = 255;
            Marshal.Copy(white, 0, data.Scan0, white.Length);
            page.UnlockBits(data);
            IntPtr handle = new IntPtr(nextHandle++);
            dibs[handle] = page;
            return handle;
        }

        public static bool IsDone() { return sheetsLeft == 0; }

        /// <summary>
        /// Writes the page as JPEG into the buffer and gives its length; when the buffer is shorter
        /// than that, writes nothing and gives the length needed. -1 for another format or handle.
        /// </summary>
        public static int DIB_WriteToBuffer(IntPtr hdib, int format, byte[] buffer, int size)
        {
            Bitmap page;
            if (format != JpegFormat || !dibs.TryGetValue(hdib, out page))
                return -1;
            MemoryStream ms = new MemoryStream();
            page.Save(ms, ImageFormat.Jpeg);
            byte[] jpeg = ms.ToArray();
            if (jpeg.Length <= size)
                Array.Copy(jpeg, buffer, jpeg.Length);
            return jpeg.Length;
        }

        public static void DIB_Free(IntPtr hdib)
        {
            Bitmap page;
            if (dibs.TryGetValue(hdib, out page))
            {
                page.Dispose();
                dibs.Remove(hdib);
            }
        }
    }
}
