using System;
using System.Drawing;

namespace McScanner
{
    // Tham số, biến sử dụng chung trên toàn bộ chương trình
    public class PubVars
    {
        #region Params

        /// <summary>
        /// The most pages a template has.
        /// </summary>
        public const int PageCount = 10;

        //Diện tích trệch tại điểm đánh dấu
        public static int MarkArea = 300;

        //Kích thước cửa sổ xử lý tại điểm đánh dấu mặc định trong chế độ nhận dạng
        public static int MarkSize = 10;
        //Kích thước cửa sổ xử lý tại điểm đánh dấu tối đa trong chế độ nhận dạng
        public static int MarkSizeMax = 20;
        //Độ đen tối thiểu
        public static float MinDark = 20;
        //Tỷ lệ độ đen 
        public static float RatioDark = 0.3F;
        /// <summary>
        /// All of these are mutable statics shared across the program. A change made in one form is
        /// seen by every other reader.
        /// </summary>
        public static float RatioDiff = 1.5F;//Tỷ lệ chênh lệch độ đen tối thiểu GĐ1
        public static float DarkLimited = 200; // Độ đen giới hạn

        public static char Blank = '-';//Không xếp hạng
        public static char Multi = '*';//Ký tự đánh dấu nhiều lựa chọn

        //Tham số điều chỉnh độ tương phản và phân biệt
        public static int CurContrast = 25;
        public static int CurDistinct = 125;

        public static int startIndent = 10;//Điểm bắt đầu xác định khung
        public static int MarkType = 0;//Loại điểm đánh dấu đang xử lý

        public static ErrorCode ErrCode = ErrorCode.None;//Mã lỗi   
        public static float DarkLevel = 0.6F;// Mức độ đen 
        public static float AbsDark = 20F;// Độ đen tối thiểu
        public static float Resolution = 200; // Độ phân giải

        /// <summary>
        /// sbyte, so the count is limited to -128..127.
        /// </summary>
        public static sbyte DemoCount = 0;// Số lần sử dụng dùng thử


        public static bool IsValid = false; // Kiểm tra đăng kí chương trình
        public static string CodeTable = "Uni"; // Kiểu mã hóa
        public static int DhAllow = 10;
        public static int DvAllow = 10;
        public static int MaxDif = 50;
        public static bool AutoShift = true;

        /// <summary>
        /// Colour used to draw marks.
        /// </summary>
        public static Color MarkColor = Color.Red;
        #endregion

        public static String CurrentDir = "";//Thư mục gốc Output
        public static String ProNameBrief = "";//Tiêu đề 
        public static String StringFile = ""; //Tập tin chứa các thông điệp của hệ thống

        #region Danh mục các đối tượng danh dùng chung trên chương trình
        /// <summary>
        /// Stays null until the main form assigns itself here. Readers must not use it before then.
        /// </summary>
        public static MainForm fMain; //MainForm
        #endregion

        #region Danh mục các biến số dùng chung trên chương trình

        public static string curSourcePath = ""; //Đường dẫn thư mục ảnh bài thi
        public static int Npt = 100; //Giá trị danh dấu N (nếu đánh dấu sai tính là ghi nhận 1 điểm dối bài thi)
        public static int Mpt = 0;  //Giá trị danh dấu M (nếu đánh dấu sai tính là không ghi nhận điểm dối bài thi)
        #endregion

        /// <summary>
        /// An exception escaping a static constructor would make every later access to PubVars
        /// throw. The catch prevents that, and ProNameBrief then keeps its empty default.
        /// </summary>
        static PubVars()
        {
            try
            {
                ProNameBrief = Common.FormatText("CT Nhận Dạng Trắc Nghiệm");
            }
            catch { }
        }
    }
}
