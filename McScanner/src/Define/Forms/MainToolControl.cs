using System.ComponentModel;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// Base of the tool windows around the designer. Setting Designer registers the control in
    /// that designer's Tools, so it receives UpdateTool and SetStatusText.
    /// </summary>
    public class MainToolControl : UserControl, IMainTool
    {
        private McDesigner designer;

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual McDesigner Designer
        {
            get { return designer; }
            set
            {
                if (designer == value) return;
                if (designer != null)
                    designer.Tools.Remove(this);
                designer = value;
                if (designer != null)
                    designer.Tools.Add(this);
            }
        }

        public virtual void UpdateTool(MainToolArgs args)
        {
        }

        public virtual void SetStatusText(string text)
        {
        }
    }
}
