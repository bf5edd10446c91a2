/*
 * Init marks every item below the given menu as owner-drawn and hooks MeasureItem and DrawItem to
 * it, recursing into submenus. Both handlers use the same Font, text layout and IconWidth column,
 * so each size matches its drawing. Icons are looked up in the icons table only at draw time. For
 * that reason AddIcon works whether it is called before or after Init, as long as Init has stored
 * the image list.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Draws the items of a menu owner-drawn, in Font, with the icon that AddIcon gave each item
    /// taken from the image list passed to Init. Top items of a main menu keep their own drawing.
    /// </summary>
    public class MirenoGraphicMenu
    {
        private const int IconWidth = 24;
        private ImageList images;
        /// <summary>
        /// Keys are MenuItem objects and values are boxed image indexes into images.
        /// </summary>
        private Hashtable icons = new Hashtable();
        private Font font = MirenoCustom.DEF_FONT;

        /// <summary>
        /// Used by both MeasureItem and DrawItem. Set it before the menu is first shown, or sizes
        /// and drawing may disagree.
        /// </summary>
        public Font Font
        {
            get { return font; }
            set { font = value; }
        }

        public void Init(Menu menu, ImageList images)
        {
            this.images = images;
            // For a MainMenu only the items under each top item are hooked. The top items
            // themselves stay system-drawn.
            if (menu is MainMenu)
            {
                foreach (MenuItem top in menu.MenuItems)
                    InitItems(top);
            }
            else
                InitItems(menu);
        }

        public void Init(ContextMenu menu)
        {
            // With no image list, no icons are drawn; checked items get the standard check or
            // bullet glyph instead.
            Init(menu, null);
        }

        public void AddIcon(MenuItem item, int imageIndex)
        {
            // A later call for the same item replaces its index.
            icons[item] = imageIndex;
        }

        private void InitItems(Menu menu)
        {
            foreach (MenuItem item in menu.MenuItems)
            {
                item.OwnerDraw = true;
                item.MeasureItem += new MeasureItemEventHandler(MeasureItem);
                item.DrawItem += new DrawItemEventHandler(DrawItem);
                InitItems(item);
            }
        }

        private static string Shortcut(MenuItem item)
        {
            if (!item.ShowShortcut || item.Shortcut == System.Windows.Forms.Shortcut.None)
                return "";
            // Shortcut values are Keys combinations, so the cast lets KeysConverter give text such
            // as Ctrl+S.
            return new KeysConverter().ConvertToString((Keys)item.Shortcut);
        }

        private void MeasureItem(object sender, MeasureItemEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            if (!item.Visible)
            {
                // A height of 0 hides an invisible item, and DrawItem then draws nothing for it.
                e.ItemHeight = 0;
                return;
            }
            // An item whose text is "-" is treated as a separator: 5 pixels high with a line.
            if (item.Text == "-")
            {
                e.ItemHeight = 5;
                e.ItemWidth = 10;
                return;
            }
            // The & marks are removed because they are not drawn as characters. The five spaces
            // keep a gap before the shortcut.
            SizeF size = e.Graphics.MeasureString(item.Text.Replace("&", "") + "     " + Shortcut(item), font);
            // Height is at least 22, and width adds the icon column and 16 pixels. For example,
            // text measuring 80 by 13 gives a height of max(17, 22) = 22 and a width of 24 + 80 +
            // 16 = 120.
            e.ItemHeight = Math.Max((int)size.Height + 4, 22);
            e.ItemWidth = IconWidth + (int)size.Width + 16;
        }

        private void DrawItem(object sender, DrawItemEventArgs e)
        {
            MenuItem item = (MenuItem)sender;
            if (!item.Visible)
                return;
            Graphics g = e.Graphics;
            Rectangle r = e.Bounds;
            // A disabled item never shows the highlight, even when it is hovered.
            bool selected = (e.State & DrawItemState.Selected) != 0 && item.Enabled;
            g.FillRectangle(SystemBrushes.Menu, r);
            // The icon column is painted in the control colour over the whole item height.
            g.FillRectangle(SystemBrushes.Control, r.X, r.Y, IconWidth, r.Height);
            if (item.Text == "-")
            {
                g.DrawLine(SystemPens.ControlDark, r.X + IconWidth + 2, r.Y + 2, r.Right, r.Y + 2);
                return;
            }
            if (selected)
            {
                g.FillRectangle(SystemBrushes.Highlight, r.X + 1, r.Y + 1, r.Width - 2, r.Height - 2);
            }
            object index = icons[item];
            // Indexes past the end of the list are ignored, so a stale index draws no icon rather
            // than failing.
            if (images != null && index != null && (int)index < images.Images.Count)
            {
                Image img = images.Images[(int)index];
                // A checked item with an icon gets a frame around the icon instead of a checkmark.
                if (item.Checked)
                    g.DrawRectangle(SystemPens.Highlight, r.X + 1, r.Y + 1, IconWidth - 3, r.Height - 3);
                if (item.Enabled)
                    g.DrawImage(img, r.X + (IconWidth - img.Width) / 2, r.Y + (r.Height - img.Height) / 2);
                else
                    ControlPaint.DrawImageDisabled(g, img, r.X + (IconWidth - img.Width) / 2, r.Y + (r.Height - img.Height) / 2, SystemColors.Menu);
            }
            else if (item.Checked)
            {
                ControlPaint.DrawMenuGlyph(g, r.X + 4, r.Y + (r.Height - 16) / 2, 16, 16, item.RadioCheck ? MenuGlyph.Bullet : MenuGlyph.Checkmark);
            }
            Brush brush = !item.Enabled ? SystemBrushes.GrayText : selected ? SystemBrushes.HighlightText : SystemBrushes.MenuText;
            StringFormat format = new StringFormat();
            format.LineAlignment = StringAlignment.Center;
            // Show draws the & marker as an underline under the next letter.
            format.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
            RectangleF text = new RectangleF(r.X + IconWidth + 4, r.Y, r.Width - IconWidth - 8, r.Height);
            g.DrawString(item.Text, font, brush, text, format);
            // The same rectangle is reused with far alignment, so the shortcut lines up at the
            // right edge.
            format.Alignment = StringAlignment.Far;
            g.DrawString(Shortcut(item), font, brush, text, format);
        }
    }
}
