/*
 * Plain ContextMenu subclass with no added behavior; only its toolbox icon is set.
 */
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    [ToolboxBitmap(typeof(ContextMenu))]
    public class MirenoContextMenu : System.Windows.Forms.ContextMenu
    {
        public MirenoContextMenu()
        {
        }
    }
}
