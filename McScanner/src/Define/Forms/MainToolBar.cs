using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// The main form's toolbar: one button for each designer action, bound through
    /// Designer.Actions once Designer is set. The images list, one 16 x 16 image per index, also
    /// gives the menu items their icons.
    /// </summary>
    [ToolboxItem(true)]
    public class MainToolBar : MainToolControl
    {
        /// <summary>
        /// Action name and image index of each button, in toolbar order; "-" is a separator. The
        /// indexes are the ones the main form gives the same actions' menu items.
        /// </summary>
        private static readonly object[] buttons = {
            "NewDocument", 10, "Open", 9, "Save", 12, "-", 0,
            "Undo", 2, "Redo", 3, "-", 0,
            "CopyObjects", 25, "PasteObjects", 11, "DeleteObjects", 1, "-", 0,
            "SelectMode", 31, "PanMode", 21, "ZoomInMode", 15, "ZoomOutMode", 16, "-", 0,
            "PageWidth", 19, "WholePage", 20, "ActualSize", 22, "-", 0,
            "ShowGrid", 29, "SnapToGrid", 32, "ShowRulers", 33, "-", 0,
            "AddPage", 23, "DeletePage", 27 };

        /// <summary>
        /// Actions that show a checked state, so their buttons stay pushed while checked.
        /// </summary>
        private const string toggles = "|SelectMode|PanMode|ZoomInMode|ZoomOutMode|PageWidth|WholePage|ActualSize|ShowGrid|SnapToGrid|ShowRulers|";

        public ImageList images;
        private ToolBar toolBar;

        public MainToolBar()
        {
            images = new ImageList();
            images.ColorDepth = ColorDepth.Depth32Bit;
            images.ImageSize = new Size(16, 16);
            // The strip holds the images side by side, 16 pixels apart.
            using (Stream stream = typeof(MainToolBar).Assembly.GetManifestResourceStream(typeof(MainToolBar), "MainToolBar.png"))
            {
                if (stream != null)
                    images.Images.AddStrip(new Bitmap(stream));
            }

            toolBar = new ToolBar();
            toolBar.Appearance = ToolBarAppearance.Flat;
            toolBar.Divider = false;
            toolBar.Dock = DockStyle.Fill;
            toolBar.ImageList = images;
            toolBar.ShowToolTips = true;
            Controls.Add(toolBar);
            Name = "MainToolBar";
            Size = new Size(592, 26);
        }

        public override McDesigner Designer
        {
            get { return base.Designer; }
            set
            {
                base.Designer = value;
                if (value != null && toolBar.Buttons.Count == 0)
                    AddButtons();
            }
        }

        private void AddButtons()
        {
            for (int i = 0; i < buttons.Length; i += 2)
            {
                string name = (string)buttons[i];
                ToolBarButton button = new ToolBarButton();
                toolBar.Buttons.Add(button);
                if (name == "-")
                {
                    button.Style = ToolBarButtonStyle.Separator;
                    continue;
                }
                button.ImageIndex = (int)buttons[i + 1];
                if (toggles.IndexOf("|" + name + "|") >= 0)
                    button.Style = ToolBarButtonStyle.ToggleButton;
                // The button must be on the toolbar before binding, which listens on its parent.
                Designer.Actions[name].BindControl(button);
            }
        }
    }
}
