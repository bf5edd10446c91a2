using System;
using System.Runtime.InteropServices;

namespace McScanner
{
    /// <summary>
    ///     Contains methods for unmanaged code
    /// </summary>
    public class ApiLib
    {
        // API Stuff
        /// <summary>
        ///     Some static constants
        /// </summary>
        public const int SM_CXSCREEN = 0;
        /// <summary>
        /// Index values for GetSystemMetrics, giving the primary screen width and height.
        /// </summary>
        public const int SM_CYSCREEN = 1;
        /// <summary>
        /// Raster operation codes passed to BitBlt and StretchBlt as the dwRop argument.
        /// </summary>
        public enum TernaryRasterOperations
        {
            SRCCOPY     = 0x00CC0020, /* dest = source                   */
            SRCPAINT    = 0x00EE0086, /* dest = source OR dest           */
            SRCAND      = 0x008800C6, /* dest = source AND dest          */
            SRCINVERT   = 0x00660046, /* dest = source XOR dest          */
            SRCERASE    = 0x00440328, /* dest = source AND (NOT dest )   */
            NOTSRCCOPY  = 0x00330008, /* dest = (NOT source)             */
            NOTSRCERASE = 0x001100A6, /* dest = (NOT src) AND (NOT dest) */
            MERGECOPY   = 0x00C000CA, /* dest = (source AND pattern)     */
            MERGEPAINT  = 0x00BB0226, /* dest = (NOT source) OR dest     */
            PATCOPY     = 0x00F00021, /* dest = pattern                  */
            PATPAINT    = 0x00FB0A09, /* dest = DPSnoo                   */
            PATINVERT   = 0x005A0049, /* dest = pattern XOR dest         */
            DSTINVERT   = 0x00550009, /* dest = (NOT dest)               */
            BLACKNESS   = 0x00000042, /* dest = BLACK                    */
            WHITENESS   = 0x00FF0062, /* dest = WHITE                    */
        };

        /// <summary>
        /// Modes for SetStretchBltMode, which must be set before StretchBlt to control how pixels
        /// are merged when the image is shrunk.
        /// </summary>
        public enum StretchMode:int
        {
            STRETCH_ANDSCANS	= 1,
            STRETCH_ORSCANS = 2,
            STRETCH_DELETESCANS = 3,
            STRETCH_HALFTONE = 4,
        }

        #region BitBlt
            // This dll seems specific to picture tasks / windows 9x.  Any raster operations not supported 
            // directly by the dll must be completed using a P/Invoke on another dll that does provide the 
            // required functionality (i.e., gdi32.dll).  %Get the WIN32 API declaration for this method on the web 
            // (found on www.pinvoke.net for free)
            [DllImport("gdi32.dll")]
            public static extern bool BitBlt (  IntPtr hdcDest, // handle to destination DC (device context)
                                                int xDest,  // x-coord of destination upper-left corner
                                                int yDest,  // y-coord of destination upper-left corner
                                                int wDest,  // width of destination rectangle
                                                int hDest,  // height of destination rectangle
                                                IntPtr hdcSource,   // handle to source DC
                                                int xSrc,   // x-coordinate of source upper-left corner
                                                int ySrc,    // y-coordinate of source upper-left corner
                                                TernaryRasterOperations RasterOp  // raster operation code
                                                );
            // Support for StretchBlt with various parameters
            [DllImport("gdi32.dll")]
            public static extern bool StretchBlt(
                                        IntPtr hdcDest,      // handle to destination DC
                                        int nXOriginDest,   // x-coord of destination upper-left corner
                                        int nYOriginDest,   // y-coord of destination upper-left corner
                                        int nWidthDest,     // width of destination rectangle
                                        int nHeightDest,    // height of destination rectangle
                                        IntPtr hdcSrc,       // handle to source DC
                                        int nXOriginSrc,    // x-coordinate of source upper-left corner
                                        int nYOriginSrc,    // y-coordinate of source upper-left corner
                                        int nWidthSrc,      // width of source rectangle
                                        int nHeightSrc,     // height of source rectangle
                                        TernaryRasterOperations dwRop   // raster operation code
                                        );
            // This is for special bitblt (mask/stretch) absent in dll
            [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr CreateCompatibleDC (IntPtr hdc);
            /// <summary>
            /// A DC created with CreateCompatibleDC must be freed with DeleteDC.
            /// </summary>
            [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
            public static extern bool DeleteDC (IntPtr hdc);
            /// <summary>
            /// SelectObject returns the object it replaced; that object should be selected back
            /// before the DC is deleted.
            /// </summary>
            [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
            public static extern IntPtr SelectObject (IntPtr hdc, IntPtr hgdiobj);
            /// <summary>
            /// A bitmap must not be selected into a DC when it is deleted.
            /// </summary>
            [DllImport("gdi32.dll", ExactSpelling=true, SetLastError=true)]
            public static extern bool DeleteObject (IntPtr hObject);
            [DllImport("gdi32.dll")]
            public static extern bool SetStretchBltMode (IntPtr hdc, StretchMode iStretchMode);
        #endregion
        
        #region BitBlt
            /// <summary>
            /// This overload takes the raster code as a plain int, for values outside
            /// TernaryRasterOperations.
            /// </summary>
            [DllImport("gdi32.dll",EntryPoint="BitBlt")]
            public static extern bool BitBlt (  IntPtr hdcDest, // handle to destination DC
                                                int xDest,  // x-coord of destination upper-left corner
                                                int yDest,  // y-coord of destination upper-left corner
                                                int wDest,  // width of destination rectangle
                                                int hDest,  // height of destination rectangle
                                                IntPtr hdcSource,   // handle to source DC
                                                int xSrc,   // x-coordinate of source upper-left corner
                                                int ySrc,   // y-coordinate of source upper-left corner
                                                int RasterOp  // raster operation code
                                                );
        #endregion    
        
        // The following are API declarations used to get a session screen image.  The first creates
        // a memory compatible bitmap based on an external device context (screen)
        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleBitmap( IntPtr hdc,     // handle to DC
	                                                        int nWidth,     // width of bitmap, in pixels
                                                            int nHeight);   // height of bitmap, in pixels
        /// <summary>
        /// GetDesktopWindow together with GetDC or GetWindowDC gives a screen DC, which must be
        /// released with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetDesktopWindow ();
        [DllImport("user32.dll")]
        public static extern IntPtr GetDC(IntPtr hWnd);
        /// <summary>
        /// Pass SM_CXSCREEN or SM_CYSCREEN.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int GetSystemMetrics(int nIndex);	
        /// <summary>
        /// The handle is declared as Int32 here, unlike the IntPtr used elsewhere, so it is limited
        /// to 32-bit values.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern IntPtr GetWindowDC(Int32 hWnd);
        [DllImport("user32.dll")]
        public static extern IntPtr ReleaseDC(IntPtr hWnd,IntPtr hDc);	
    }
}
