using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Thin subclass so the grid appears with its own name in the toolbox; the container disposes it.
    /// </summary>
    [ToolboxBitmap(typeof(DataGridView))]
    public class MirenoDataGridView : System.Windows.Forms.DataGridView
    {
        public MirenoDataGridView(IContainer container)
        {
            container.Add(this);
        }
    }
}
