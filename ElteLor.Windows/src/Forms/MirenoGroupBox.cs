using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Group box of radio buttons whose Value is the Tag of the checked one ("" when none is).
    /// </summary>
    [ToolboxBitmap(typeof(GroupBox))]
    public class MirenoGroupBox : System.Windows.Forms.GroupBox
    {
        public MirenoGroupBox()
        {
        }

        /// <summary>
        /// Setting it checks the radio button whose Tag reads the same, and unchecks the others.
        /// </summary>
        public string Value
        {
            get
            {
                foreach (Control c in Controls)
                {
                    RadioButton rb = c as RadioButton;
                    if (rb != null && rb.Checked)
                        return rb.Tag == null ? "" : rb.Tag.ToString();
                }
                return "";
            }
            set
            {
                foreach (Control c in Controls)
                {
                    RadioButton rb = c as RadioButton;
                    if (rb != null)
                        rb.Checked = rb.Tag != null && rb.Tag.ToString() == value;
                }
            }
        }
    }
}
