/*
 * Plain CheckBox subclass; only its toolbox icon is set, borrowed from CheckBox.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(CheckBox))]
    public class MirenoCheckBox : System.Windows.Forms.CheckBox
    {
        public MirenoCheckBox()
        {
        }
    }
}
