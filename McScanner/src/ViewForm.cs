using System;
using System.Windows.Forms;
using McScanner.Define.Forms;
using McScanner.Define.Objects;
using McScanner.Tools;

namespace McScanner
{
    /// <summary>
    /// Shows the images of one recognised sheet in a designer, with the template's fields on them
    /// and each field's recognised value crossed in its cells.
    /// </summary>
    public class ViewForm : Form
    {
        private McDesigner designer;
        private string template = "";
        /// <summary>
        /// The sheet's page image files, in page order.
        /// </summary>
        public string[] ListFiles = new string[0];
        /// <summary>
        /// The recognised value of each field, in FieldN order; applied when the form loads.
        /// </summary>
        public string[] Values = new string[0];

        public ViewForm()
        {
            InitializeComponent();
        }

        public McDesigner Designer
        {
            get { return designer; }
        }

        /// <summary>
        /// Setting it loads the template file into the designer at once, each page showing the
        /// image of ListFiles at its index.
        /// </summary>
        public string Template
        {
            get { return template; }
            set
            {
                template = value;
                McTemplate doc = (McTemplate)new XmlSerializationManager().DeSerialize(value);
                for (int k = 0; k < doc.Pages.Count && k < ListFiles.Length; k++)
                    doc.Pages[k].ImageFile = ListFiles[k];
                designer.Document = doc;
            }
        }

        private void InitializeComponent()
        {
            this.designer = new McDesigner();
            this.SuspendLayout();
            this.designer.Dock = DockStyle.Fill;
            this.designer.Name = "designer";
            this.designer.ShowRulers = false;
            this.ClientSize = new System.Drawing.Size(784, 564);
            this.Controls.Add(this.designer);
            this.Name = "ViewForm";
            this.ShowInTaskbar = false;
            this.Text = "Xem File Ảnh";
            this.WindowState = FormWindowState.Maximized;
            this.Load += new EventHandler(this.ViewForm_Load);
            this.ResumeLayout(false);
        }

        private void ViewForm_Load(object sender, EventArgs e)
        {
            this.Text = Common.FormatText(this.Text);
            designer.paintBox.Enabled = false;
            if (designer.Document == null) return;
            // FieldN numbers the fields page by page, in each page's control order.
            int n = 0;
            foreach (McPage page in designer.Document.Pages)
                foreach (McField f in page.Controls)
                {
                    if (n < Values.Length) f.Value = Values[n];
                    n++;
                }
        }
    }
}
