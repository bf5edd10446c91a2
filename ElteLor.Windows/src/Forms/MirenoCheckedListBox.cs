/*
 * Plain CheckedListBox subclass with no added behavior; only its toolbox icon is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(CheckedListBox))]
    public class MirenoCheckedListBox : System.Windows.Forms.CheckedListBox
    {
        public MirenoCheckedListBox()
        {
        }
    }
}
