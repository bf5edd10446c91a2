using System.Collections.Generic;
using System.Text;

namespace ElteLor.Utilities.FontConvert
{
    /// <summary>
    /// Converts Vietnamese text between Unicode and the ABC (TCVN3) code table of the ".Vn" fonts.
    /// </summary>
    public class FontConvert
    {
        /// <summary>
        /// The Vietnamese letters of Unicode, and at the same index their ABC (TCVN3) codes.
        /// </summary>
        private const string Unicode = "àảãáạăằẳẵắặâầẩẫấậđèẻẽéẹêềểễếệìỉĩíịòỏõóọôồổỗốộơờởỡớợùủũúụưừửữứựỳỷỹýỵĂÂÊÔƠƯĐ";
        private const string Abc = "\u00B5\u00B6\u00B7\u00B8\u00B9\u00A8\u00BB\u00BC\u00BD\u00BE\u00C6\u00A9\u00C7\u00C8\u00C9\u00CA\u00CB\u00AE\u00CC\u00CE\u00CF\u00D0\u00D1\u00AA\u00D2\u00D3\u00D4\u00D5\u00D6\u00D7\u00D8\u00DC\u00DD\u00DE\u00DF\u00E1\u00E2\u00E3\u00E4\u00AB\u00E5\u00E6\u00E7\u00E8\u00E9\u00AC\u00EA\u00EB\u00EC\u00ED\u00EE\u00EF\u00F1\u00F2\u00F3\u00F4\u00AD\u00F5\u00F6\u00F7\u00F8\u00F9\u00FA\u00FB\u00FC\u00FD\u00FE\u00A1\u00A2\u00A3\u00A4\u00A5\u00A6\u00A7";

        private static readonly Dictionary<char, char> toAbc = new Dictionary<char, char>();

        static FontConvert()
        {
            for (int i = 0; i < Unicode.Length; i++)
                toAbc[Unicode[i]] = Abc[i];
        }

        /// <summary>
        /// Gives the ABC text of a Unicode one. ABC has no capitals with a tone mark, so these
        /// take the code of their small letter; other characters stay as they are.
        /// </summary>
        public static string UniToAbc(string text)
        {
            StringBuilder result = new StringBuilder(text.Length);
            foreach (char c in text.Normalize(NormalizationForm.FormC))
            {
                char code;
                if (toAbc.TryGetValue(c, out code) || toAbc.TryGetValue(char.ToLowerInvariant(c), out code))
                    result.Append(code);
                else
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
