using Dosadi.EZTwain;
using System.Collections.Generic;

namespace DorbeLia.Utilities
{
    public class ScannerUtils
    {
        /// <summary>
        /// JPEG文件格式代码
        /// </summary>
        private const int JpegFileFormat = 4;

        /// <summary>
        /// Runs once, before the first use of this class, so the licence is registered before any
        /// EZTwain call below.
        /// </summary>
        static ScannerUtils()
        {
            EZTwain.OrganizationLicense("SylaTec", 0);
        }

        /// <summary>
        /// 获取默认扫描设备名称
        /// </summary>
        /// <returns></returns>
        public static string AQScannerDefSourceName()
        {
            return EZTwain.DefaultSourceName();
        }

        /// <summary>
        /// 弹出扫描设备选择框
        /// </summary>
        /// <param name="pFormHandle">窗口句柄</param>
        /// <returns></returns>
        public static bool AQScannerGUISelectSource(System.IntPtr pFormHandle)
        {
            return EZTwain.SelectImageSource(pFormHandle);
        }

        /// <summary>
        /// 枚举所有扫描设备
        /// </summary>
        /// <returns></returns>
        public static List<string> AQScannerEnumSources()
        {
            // The result is empty, never null, when the source list cannot be read; enumeration
            // stops at the first empty name returned.
            var mSourceNames = new List<string>();
            if (EZTwain.GetSourceList())
            {
                for (string device = EZTwain.NextSourceName(); device != ""; device = EZTwain.NextSourceName())
                {
                    mSourceNames.Add(device);
                }
            }
            return mSourceNames;
        }

        /// <summary>
        /// 扫描获取jpeg图像
        /// </summary>
        /// <param name="pSourceName">扫描设备名称</param>
        /// <param name="pFormHandle">窗口句柄</param>
        /// <param name="pIsADF">是否是ADF</param>
        /// <param name="pDuplex">是否双面扫描</param>
        /// <param name="pHideUI">是否隐藏驱动界面</param>
        /// <param name="pPixelType">0 Black and White, 1 Gray, 2 Red,Green and Blue(RGB)</param>
        /// <param name="pResolution">分辨率dpi</param>
        /// <param name="pBitDepth">1 to 1000 level</param>
        /// <returns>返回jpeg byte数组</returns>
        public static List<byte[]> AQScannerScanToJpgs(
            string pSourceName, 
            System.IntPtr pFormHandle, 
            bool pIsADF, 
            bool pDuplex,
            bool pHideUI = true, 
            int pPixelType = 2, 
            int pResolution = 100, 
            int pBitDepth = 16)
        {
            // Stays empty if the source cannot be opened or the first acquire returns no image.
            var mRetJpegs = new List<byte[]>();

            //窗口UI
            EZTwain.SetHideUI(pHideUI);

            //打开设备
            if (EZTwain.OpenSource(pSourceName))
            {
                // The feeder only with ADF, else the flatbed; pIsADF also decides multi-transfer
                // and whether the loop repeats.
                EZTwain.SelectFeeder(pIsADF);
                EZTwain.SetPixelType(pPixelType);      //0 Black and White, 1 Gray, 2 Red,Green and Blue(RGB)
                EZTwain.SetBitDepth(pBitDepth);        //1 to 1000 level
                EZTwain.SetResolution(pResolution);    //dpi
                EZTwain.SetAutoDeskew(1);			   //对齐 	
                // In TWAIN a count of -1 lets the source deliver as many pages as it has.
                EZTwain.SetXferCount(-1);              //传输计数
                EZTwain.SetAutoScan(true);

                EZTwain.EnableDuplex(pDuplex);         //是否双面

                //多页传输
                if (pIsADF)
                {
                    EZTwain.SetMultiTransfer(true);
                }

                //取图片
                do
                {
                    // A zero handle ends the loop, for example when nothing was scanned. Without
                    // ADF exactly one acquire is made; with ADF it repeats until IsDone.
                    System.IntPtr img = EZTwain.Acquire(pFormHandle);
                    if (img == System.IntPtr.Zero)
                    {
                        break;
                    }

                    //图像转jpeg格式
                    int bufSize = 512;
                    var jpgByte = new byte[bufSize];
                    // The first call reports the size it needs; a larger result means the 512-byte
                    // buffer was too small. Example: a 180000-byte page returns 180000, so a
                    // 180000-byte array is allocated and written again.
                    int jpegSize = EZTwain.DIB_WriteToBuffer(img, JpegFileFormat, jpgByte, jpgByte.Length);
                    if (jpegSize > bufSize)
                    {
                        jpgByte = new byte[jpegSize];
                        jpegSize = EZTwain.DIB_WriteToBuffer(img, JpegFileFormat, jpgByte, jpegSize);
                    }

                    mRetJpegs.Add(jpgByte);
                    // The DIB is freed only after its JPEG bytes are copied into the list.
                    EZTwain.DIB_Free(img);
                } while (!EZTwain.IsDone() && pIsADF);

                //关扫描设备
                EZTwain.CloseSource();
            }
            // Reset even when OpenSource failed, so the next call never inherits multi-transfer.
            EZTwain.SetMultiTransfer(false);

            return mRetJpegs;
        }
    }
}
