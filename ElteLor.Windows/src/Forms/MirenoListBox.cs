/*
 * Adds no behaviour to ListBox; the toolbox shows it with ListBox's bitmap.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(ListBox))]
    public class MirenoListBox : System.Windows.Forms.ListBox
    {
        public MirenoListBox()
        {
        }
    }
}
