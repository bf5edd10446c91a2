/*
 * Collects native entry points and a few static helpers. The FreeImage and GDI imports let
 * LoadBitmap turn PCX files into a managed Bitmap, and every other extension goes straight to the
 * Bitmap constructor. The ElteLorPp.dll imports and the string helpers work with the ProductName
 * and REG_KEY constants. The two-argument FVXv3 passes REG_KEY on and trims the reply.
 */
using System;
using System.Drawing;
using System.Text;
using System.Runtime.InteropServices;

namespace McScanner
{
	public class FreeImage
	{
        /// <summary>
        /// Passed unchanged as the registration key argument by the two-argument FVXv3.
        /// </summary>
        public const string REG_KEY = "CLSID\\E9337934-7AA2-46A8-BEF9-1C59DBB3F865";
        public const string ProductName = "MCSCANNER";
		//
		// Load
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public static extern int FreeImage_Load(FIF format, string filename, int flags);

		//
		// Unload
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public static extern void FreeImage_Unload(int handle);

		//
		// GetInfoHeader
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public static extern IntPtr FreeImage_GetInfoHeader(int handle);

		//
		// Get Info
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public static extern IntPtr FreeImage_GetInfo(int handle);

		//
		// GetBits
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public unsafe static extern byte* FreeImage_GetBits(int handle);

		//
		// Save
		//
		[DllImport("FreeImage.dll", CharSet=CharSet.Ansi,
			 CallingConvention=CallingConvention.StdCall)]
		public static extern bool FreeImage_Save(FIF format, int handle, string filename, int flags);

        [DllImport("gdi32.dll")]
        public static unsafe extern IntPtr CreateDIBitmap(IntPtr hdc, IntPtr lpbmihHandle, uint ini, byte* iniData, IntPtr lpbmiHandle, uint fuUsage);

        [DllImport("gdi32.dll")]
        public static extern Boolean StretchBlt(IntPtr hdcDest, int nXOriginDest, int nYOriginDest, int nWidthDest, int nHeightDest, IntPtr hdcSrc, int nXOriginSrc, int nYOriginSrc, int nWidthSrc, int nHeightSrc, Int64 dwRop);

        [DllImport("gdi32.dll")]
        public static extern IntPtr CreateCompatibleDC(IntPtr hdcScr);

        [DllImport("gdi32.dll")]
        public static extern bool DeleteObject(IntPtr hObject);

        [DllImport("ElteLorPp.dll")]
        public static extern string FVXv3(string pProductID, string pRegKey, string strCtrl);

        [DllImport("ElteLorPp.dll")]
        public static extern string MachineID();

        [DllImport("ElteLorPp.dll")]
        public static extern void Test();

        /// <summary>
        /// Returns null for names shorter than five characters, because the last four characters
        /// are taken as the extension; "a.pcx" qualifies but ".pcx" does not.
        /// </summary>
        public static unsafe Bitmap LoadBitmap(string file)
        {
            if (file.Length < 5)
                return null;
            Bitmap bm = null;

            int dib;
            IntPtr hBitmap;

            string ext = file.Substring(file.Length - 4).ToLower();
            
            if (ext == ".pcx")
            {
                // The FreeImage DIB supplies the header, pixel bits and info from which
                // CreateDIBitmap builds a GDI bitmap, with no device context given.
                dib = FreeImage.FreeImage_Load(FIF.FIF_PCX, file, 0);
                // 4 = CBM_INIT, 0 = DIB_RGB_COLORS
                hBitmap = FreeImage.CreateDIBitmap(IntPtr.Zero, FreeImage.FreeImage_GetInfoHeader(dib), 4u, FreeImage.FreeImage_GetBits(dib), FreeImage.FreeImage_GetInfo(dib), 0u);

                // When the DIB could not be created, bm stays null and the caller receives null.
                // Otherwise the GDI bitmap and its temporary Image are freed once copied.
                if (hBitmap != IntPtr.Zero)
                {
                    using (Image img = Image.FromHbitmap(hBitmap))
                        bm = new Bitmap(img);
                    FreeImage.DeleteObject(hBitmap);
                }
                // The FreeImage DIB is released whether or not the GDI bitmap was created, since
                // bm already holds its own copy of the pixels.
                FreeImage.FreeImage_Unload(dib);
                GC.Collect();
            }
            else
                bm = new Bitmap(file);
            return bm;
        }

        /// <summary>
        /// When the reply contains both "False" (not at its start) and "True", it is cut just after
        /// whichever appears last; "xTrueFalse##" becomes "xTrueFalse". Any other reply is returned
        /// unchanged.
        /// </summary>
        public static string FVXv3(string pProductID, string strCtrl)
        {
            string strRet = FVXv3(pProductID, REG_KEY, strCtrl);
            int pos1 = strRet.LastIndexOf("False"), pos2 = strRet.LastIndexOf("True");
            if (pos1 > 0 && pos2 >= 0)
            {
                if (pos1 > pos2)
                    return strRet.Substring(0, pos1 + 5);
                else
                    return strRet.Substring(0, pos2 + 4);
            }
            else
                return strRet;
        }

        /// <summary>
        /// Returns the Base64 text of random bytes from RNGCryptoServiceProvider, with a length
        /// from 0 to 99 drawn by Next(100). The constant seed gives the same length on every call.
        /// </summary>
        public static string RandString()
        {
            Random x = new Random(10);
            int iCurValue = x.Next(100);
            System.Security.Cryptography.RNGCryptoServiceProvider rng = new System.Security.Cryptography.RNGCryptoServiceProvider();
            byte[] nonce = new byte[iCurValue];
            rng.GetBytes(nonce);
            return Convert.ToBase64String(nonce);
        }

        /// <summary>
        /// Reverses the input and appends "True"; "abc" gives "cbaTrue".
        /// </summary>
        public static string ToCmp(string sRand)
        {
            char[] invChar = sRand.ToCharArray();
            Array.Reverse(invChar);
            string compValue = new string(invChar);

            return compValue + "True";
        }
	}
}
