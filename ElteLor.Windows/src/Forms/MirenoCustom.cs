using System.Drawing;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Shared defaults for the custom controls; both fields are static and writable, so a change
    /// affects every control that reads them afterwards.
    /// </summary>
    public class MirenoCustom
    {
        //custom font, use for controls
        public static Font DEF_FONT=new Font("Tahoma", 8);
        public static Color DEF_FORECOLOR = Color.Black;
    }
}
