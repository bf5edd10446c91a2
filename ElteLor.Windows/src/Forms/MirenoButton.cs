/*
 * Adds no behaviour to Button; the toolbox shows it with Button's bitmap.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(Button))]
    public class MirenoButton : System.Windows.Forms.Button
    {
        public MirenoButton()
        {
        }
    }
}
