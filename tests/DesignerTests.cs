using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using McScanner;
using McScanner.Define.Forms;
using McScanner.Define.Objects;
using McScanner.Tools;
using McScanner.Tools.GraphicTools;
using Xunit;

namespace Tests
{
    public class DesignerTests
    {
        /// <summary>
        /// One page holding one field at (120,240), size (300,150). Tests compare loaded and undone
        /// bounds against these numbers.
        /// </summary>
        private static McTemplate NewTemplate(string imageFile, out McField field)
        {
            McTemplate template = new McTemplate();
            McPage page = new McPage();
            page.Name = "mcPage1";
            page.ImageFile = imageFile;
            template.Pages.Add(page);
            field = new McField();
            field.Name = "mcField1";
            field.FieldNum = 0;
            field.Location = new Vector(120, 240);
            field.Size = new Vector(300, 150);
            page.Controls.Add(field);
            return template;
        }

        private static McPage AddSecondPage(McTemplate template)
        {
            McPage second = new McPage();
            second.Name = "mcPage2";
            second.PageOrder = 1;
            template.Pages.Add(second);
            return second;
        }

        /// <summary>
        /// Writes a blank sheet image of A4 at 100 dpi to file; returns file.
        /// </summary>
        private static string BlankSheet(string file)
        {
            using (Bitmap sheet = new Bitmap(827, 1170))
                sheet.Save(file, ImageFormat.Bmp);
            return file;
        }

        private static void Invoke(McDesigner designer, string method, params object[] args)
        {
            // The overload is picked from the runtime types of args, so no argument may be null.
            typeof(McDesigner).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                Type.GetTypeArray(args), null).Invoke(designer, args);
        }

        private static object View(McDesigner designer, string method, params object[] args)
        {
            // ViewController is non-public. Its methods are looked up as public ones on the
            // object's own runtime type.
            object view = typeof(McDesigner).GetProperty("ViewController", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(designer, null);
            return view.GetType().GetMethod(method, Type.GetTypeArray(args)).Invoke(view, args);
        }

        private static void Mouse(McDesigner designer, string method, MouseButtons button, Vector at)
        {
            // MouseEventArgs takes whole pixels, so points are rounded to the nearest one. The
            // designer itself is passed as the sender.
            Invoke(designer, method, designer, new MouseEventArgs(button, 1, (int)Math.Round(at.X), (int)Math.Round(at.Y), 0));
        }

        [Fact]
        public void VectorArithmeticAndSnapping()
        {
            Vector a = new Vector(14, 16);
            // The Point goes through the implicit Point-to-Vector cast: (14,16) + (1,2) = (15,18).
            Assert.Equal(new Vector(15, 18), a + new Point(1, 2));
            // (7,8) - (14,16) = (-7,-8), halved to (-3.5,-4).
            Assert.Equal(new Vector(-3.5f, -4), (new Vector(7, 8) - a) / 2);
            Assert.Equal(new Vector(28, 32), a * 2);
            // 14/10 = 1.4 rounds to 1, giving 10; 16/10 = 1.6 rounds to 2, giving 20.
            Assert.Equal(new Vector(10, 20), a.Quant(10, 10));
            Assert.Equal(new Vector(20, 16), new Vector(17, 16).QuantX(10));
            // Compared to 3 decimal places, since the conversion is done in floats.
            Assert.Equal(25.4f, new Vector(1, 0).ConvertUnits(Unit.Inch, Unit.Millimeter).X, 3);
            // Every side moves out, so width grows by 2×4 = 8 and height by 2×6 = 12.
            Assert.Equal(new VectorRect(-4, -6, 18, 22), new VectorRect(0, 0, 10, 10).Inflate(new Vector(4, 6)));
        }

        [Fact]
        public void TemplateSurvivesSaveAndLoad()
        {
            McField field;
            McTemplate template = NewTemplate("sheet.jpg", out field);
            template.Pages[0].MarkType = 3;
            template.Title = "Test 1";
            field.Options = 4;
            StringWriter text = new StringWriter();
            new XmlSerializationManager().Serialize(template, text);

            McTemplate loaded = (McTemplate)new XmlSerializationManager().DeSerialize(new StringReader(text.ToString()));
            McField back = (McField)loaded.Pages[0].Controls[0];
            Assert.Equal(3, loaded.Pages[0].MarkType);
            Assert.Equal("mcField1", back.Name);
            Assert.Equal(new Vector(120, 240), back.Location);
            Assert.Equal(new Vector(300, 150), back.Size);
            Assert.Equal(4, back.Options);

            MemoryStream binary = new MemoryStream();
            new BinaryFormatter().Serialize(binary, template);
            binary.Position = 0;
            Assert.Equal("Test 1", ((McTemplate)new BinaryFormatter().Deserialize(binary)).Title);

            // An element with no property to fill, a string written as an element and a page of an
            // unknown type are passed over: the pages after them are still read.
            string other = "<Notes><item type=\"Note\" /></Notes><Title /><Pages>" +
                "<item type=\"Note\"><Controls><item type=\"Note\" /></Controls></item>";
            loaded = (McTemplate)new XmlSerializationManager().DeSerialize(new StringReader(text.ToString().Replace("<Pages>", other)));
            // Only the real page is kept, and its MarkType still reads back as 3.
            Assert.Equal(3, ((McPage)Assert.Single(loaded.Pages)).MarkType);
        }

        private static GridItem FindItem(GridItem item, string name)
        {
            // Depth-first, first match wins. Null when no item has a descriptor of that name.
            if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == name)
                return item;
            foreach (GridItem child in item.GridItems)
            {
                GridItem found = FindItem(child, name);
                if (found != null)
                    return found;
            }
            return null;
        }

        /// <summary>
        /// An edit in the main property grid, as the grid makes it: through its property tab's
        /// descriptor, then its PropertyValueChanged.
        /// </summary>
        [Fact]
        public void PropertyChangeUndoesAndRedoes()
        {
            McField field;
            McDesigner designer = new McDesigner();
            MainPropertyGrid tool = new MainPropertyGrid();
            tool.Designer = designer;
            using (Form form = new Form())
            {
                form.Controls.Add(tool);
                form.Controls.Add(designer);
                form.Show();
                McTemplate template = NewTemplate("sheet.jpg", out field);
                McPage second = AddSecondPage(template);
                McField other = new McField();
                other.Name = "mcField2";
                other.Size = new Vector(300, 150);
                second.Controls.Add(other);
                designer.OpenTemplate(template);
                designer.Selection.SelectedObject = field;

                PropertyGrid grid = (PropertyGrid)tool.Controls[0];
                GridItem root = grid.SelectedGridItem;
                // Climb to the root so the search covers every category, not just the selected
                // item's branch.
                while (root.Parent != null)
                    root = root.Parent;
                GridItem options = FindItem(root, "Options");
                // The value is set first and the event raised after, with old value 1. Undo is
                // expected to bring back 1.
                options.PropertyDescriptor.SetValue(field, 4);
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(options, 1) });

                designer.Undo();
                Assert.Equal(1, field.Options);
                designer.Redo();
                Assert.Equal(4, field.Options);

                // A resize on the grid redoes to the bounds it applied.
                designer.Document.SnapToGrid = true;
                VectorRect before = field.Bounds;
                // The press lands on the field's bottom-right corner in screen coordinates.
                Vector corner = ((VectorRect)View(designer, "ObjectBounds2Screen", field)).BottomRight;
                Mouse(designer, "paintBox_MouseDown", MouseButtons.Left, corner);
                Mouse(designer, "paintBox_MouseMove", MouseButtons.Left, corner + new Vector(7, 5));
                Mouse(designer, "paintBox_MouseUp", MouseButtons.Left, corner + new Vector(7, 5));
                VectorRect resized = field.Bounds;
                designer.Undo();
                Assert.Equal(before, field.Bounds);
                designer.Redo();
                Assert.Equal(resized, field.Bounds);

                // Another button in the add mode places nothing, and the next undo is the resize.
                designer.InsertControl(typeof(McField));
                // Middle button in add mode: neither press nor release may add a field or an undo
                // step.
                Mouse(designer, "paintBox_MouseDown", MouseButtons.Middle, corner);
                Mouse(designer, "paintBox_MouseUp", MouseButtons.Middle, corner);
                designer.Undo();
                Assert.Equal(before, field.Bounds);

                // The toolbox picks the field tool while the document is not a template.
                DesignerToolBox toolbox = new DesignerToolBox();
                toolbox.Designer = designer;
                designer.Document.IsTemplate = false;
                toolbox.UpdateTool(new MainToolArgs { Init = true });
                toolbox.SetFieldClick();
                // The mouse mode is only reachable through a non-public property, so it is checked
                // by its runtime type name.
                Assert.Equal("AddMouseMode", typeof(McDesigner).GetProperty("MouseMode", BindingFlags.NonPublic | BindingFlags.Instance)
                    .GetValue(designer, null).GetType().Name);

                // A field of the page not shown, picked as the document tree and the grid's list
                // pick it, brings its page and is the selection alone.
                designer.Selection.SelectedObject = other;
                Assert.Same(second, designer.CurrentPage);
                Assert.Same(other, designer.Selection.Single);
            }
        }

        [Fact]
        public void InitializatorRunsRegister()
        {
            Initializator.InitializeAssembly(typeof(McControl).Assembly);
            Assert.True(McControl.ControlTypes.Contains(typeof(McField)));
        }

        /// <summary>
        /// A sheet with the right and bottom marks but not the left one: the list offers "no
        /// mark" and the right mark, and picking the right mark (index 1) gives MarkType 2.
        /// </summary>
        [Fact]
        public void ConfirmSaveMarkIndexGivesMarkType()
        {
            string image = Path.Combine(Path.GetTempPath(), "designer-marks.jpg");
            using (Bitmap sheet = new Bitmap(827, 1170))
            {
                using (Graphics g = Graphics.FromImage(sheet))
                {
                    g.Clear(Color.White);
                    // Top-right mark: 772 + 25 = 797, leaving 30 px to the 827 edge. Bottom-left
                    // mark: 1115 + 25 = 1140, 30 px above 1170. The top-left corner stays white.
                    g.FillRectangle(Brushes.Black, 772, 30, 25, 25);
                    g.FillRectangle(Brushes.Black, 30, 1115, 25, 25);
                }
                sheet.Save(image, ImageFormat.Jpeg);
            }
            McField field;
            McDesigner designer = new McDesigner();
            designer.OpenTemplate(NewTemplate(image, out field));

            // Stays -1 if no ConfirmSaveMark appears, which fails the check below.
            int items = -1;
            Dialogs.Answering(() => Invoke(designer, "SaveMarks"), form =>
            {
                ConfirmSaveMark confirm = form as ConfirmSaveMark;
                if (confirm != null)
                {
                    items = confirm.ListCombo[0].Items.Count;
                    confirm.ListCombo[0].SelectedIndex = 1;
                }
                // Every dialog shown, not only the mark one, is answered OK.
                form.DialogResult = DialogResult.OK;
            });

            Assert.Equal(2, items);
            Assert.Equal(2, designer.Document.Pages[0].MarkType);
        }

        [Fact]
        public void CopyPasteDeleteAndUndo()
        {
            McField field;
            McDesigner designer = new McDesigner();
            McTemplate template = NewTemplate("sheet.jpg", out field);
            designer.OpenTemplate(template);
            designer.Selection.SelectedObject = field;
            Dialogs.Answering(delegate
            {
                designer.Actions["CopyObjects"].ExecuteAction();
                designer.Actions["PasteObjects"].ExecuteAction();
            }, form => form.Close());
            Assert.Equal(2, template.Pages[0].Controls.Count);
            // The paste selects the new copy.
            Assert.NotSame(field, designer.Selection.Main);

            // Deletes the selected copy, leaving the original.
            designer.Actions["DeleteObjects"].ExecuteAction();
            Assert.Same(field, Assert.Single(template.Pages[0].Controls));
            // First undo brings the deleted copy back, the second undoes the paste.
            designer.Undo();
            Assert.Equal(2, template.Pages[0].Controls.Count);
            designer.Undo();
            Assert.Same(field, Assert.Single(template.Pages[0].Controls));
        }

        [Fact]
        public void PagesSwitchDeleteAndUndo()
        {
            McField field;
            McDesigner designer = new McDesigner();
            McTemplate template = NewTemplate("sheet.jpg", out field);
            McPage second = AddSecondPage(template);
            designer.OpenTemplate(template);

            // Page numbers start at 0.
            designer.PageNumber = 1;
            Assert.Same(second, designer.CurrentPage);
            designer.Actions["DeletePage"].ExecuteAction();
            Assert.Same(template.Pages[0], Assert.Single(template.Pages));
            // Deleting the last page moves to the page before it.
            Assert.Equal(0, designer.PageNumber);
            designer.Undo();
            Assert.Same(second, template.Pages[1]);
            Assert.Equal(1, designer.PageNumber);

            // The page tabs redraw a tab picked from code, and paint when cut below the picked tab.
            Control tabs = (Control)Activator.CreateInstance(typeof(McDesigner).Assembly.GetType("McScanner.Define.Forms.MainPageTab"), true);
            using (Form form = new Form())
            {
                form.Controls.Add(tabs);
                form.Show();
                tabs.GetType().GetProperty("Tabs").SetValue(tabs, new[] { "Trang 1", "Trang 2" }, null);
                // Lets the pending paint messages run before the check.
                Application.DoEvents();
                bool painted = false;
                tabs.Controls[0].Paint += delegate { painted = true; };
                tabs.GetType().GetProperty("Index").SetValue(tabs, 1, null);
                Application.DoEvents();
                Assert.True(painted);
                // Index is still 1 with only one tab left, and DrawTabs must cope with that.
                tabs.GetType().GetProperty("Tabs").SetValue(tabs, new[] { "Trang 1" }, null);
                using (Graphics g = tabs.CreateGraphics())
                    tabs.GetType().GetMethod("DrawTabs", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tabs, new object[] { g });
            }
        }

        [Fact]
        public void ViewZoomsModesAndGrid()
        {
            McField field;
            McDesigner designer = new McDesigner();
            McTemplate template = NewTemplate("sheet.jpg", out field);
            designer.OpenTemplate(template);

            designer.Actions["Zoom200"].ExecuteAction();
            Assert.Equal(2f, designer.Zoom.Scale);
            designer.Actions["WholePage"].ExecuteAction();
            Assert.Equal(ZoomMode.WholePage, designer.Zoom.Mode);
            designer.Actions["PanMode"].ExecuteAction();
            Assert.True(designer.Actions["PanMode"].Checked);
            designer.Actions["ShowGrid"].ExecuteAction();
            Assert.True(template.ShowGrid);
            // ShowGrid is an undoable edit of the template.
            designer.Undo();
            Assert.False(template.ShowGrid);

            // A field taller than the view, made visible while its bottom lies below it, shows its top.
            string image = BlankSheet(Path.Combine(Path.GetTempPath(), "designer-view.bmp"));
            designer = new McDesigner();
            using (Form form = new Form())
            {
                form.Controls.Add(designer);
                form.Show();
                designer.OpenTemplate(NewTemplate(image, out field));
                // Scale 8 makes the field larger than the view can show.
                designer.Zoom = new Zoom(8f);
                View(designer, "EnsureVisible", field);
                // A top at 0 or below it on screen means the field's top edge is visible.
                Assert.True(((VectorRect)View(designer, "ObjectBounds2Screen", field)).Top >= 0);
            }
        }

        /// <summary>
        /// What the window's Closing (and Escape) ask of the designer: a modified template asks,
        /// Cancel keeps it open, No lets it go.
        /// </summary>
        [Fact]
        public void ClosingAModifiedTemplateAsks()
        {
            McField field;
            McDesigner designer = new McDesigner();
            designer.OpenTemplate(NewTemplate("sheet.jpg", out field));
            // An unmodified template closes without asking.
            Assert.True(designer.CheckSaveDocument());
            designer.Actions["ShowGrid"].ExecuteAction();

            bool kept = false, closed = false;
            // Cancel makes CheckSaveDocument return false, No makes it return true.
            Dialogs.Answering(() => kept = !designer.CheckSaveDocument(), form => form.DialogResult = DialogResult.Cancel);
            Dialogs.Answering(() => closed = designer.CheckSaveDocument(), form => form.DialogResult = DialogResult.No);
            Assert.True(kept);
            Assert.True(closed);

            // A saved template whose folder is gone: Yes fails to save, so it stays open and keeps
            // its page image.
            string image = BlankSheet(Path.Combine(Path.GetTempPath(), "designer-close.bmp"));
            // The folder is never created, so the save under Yes has to fail.
            designer.AttachDocument(Path.Combine(Path.GetTempPath(), "designer-gone", "close.xml"), NewTemplate(image, out field));
            designer.Actions["ShowGrid"].ExecuteAction();
            Dialogs.Answering(() => kept = !designer.CheckSaveDocument(), form => form.DialogResult = DialogResult.Yes);
            Assert.True(kept);
            // The failed save leaves the page image path as it was.
            Assert.Equal(image, designer.Document.Pages[0].ImageFile);
        }

        [Fact]
        public void HelpAboutOpens()
        {
            McDesigner designer = new McDesigner();
            Form shown = null;
            Dialogs.Answering(() => designer.Actions["About"].ExecuteAction(), form => { shown = form; form.Close(); });
            Assert.IsType<About>(shown);
        }

        /// <summary>
        /// Saving a template again copies each page image onto itself, which Mono empties.
        /// </summary>
        [Fact]
        public void SavingAgainKeepsThePageImages()
        {
            PubVars.CurrentDir = Path.Combine(Path.GetTempPath(), "designer-save");
            // The template lives in a Templates folder under CurrentDir, beside its page image.
            string file = Path.Combine(PubVars.CurrentDir, "Templates", "again.xml");
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            BlankSheet(file + ".0.bmp");
            // Size taken before saving, since the save copies the image onto itself.
            long size = new FileInfo(file + ".0.bmp").Length;
            McField field;
            McDesigner designer = new McDesigner();
            designer.AttachDocument(file, NewTemplate(file + ".0.bmp", out field));

            Dialogs.Answering(() => designer.SaveDocument(), form => form.Close());
            Assert.Equal(size, new FileInfo(file + ".0.bmp").Length);
            Assert.True(File.Exists(file));

            // Save, undo, then a different edit: no longer the saved template.
            designer.Actions["ShowGrid"].ExecuteAction();
            Dialogs.Answering(() => designer.SaveDocument(), form => form.Close());
            // Undo steps back past the saved state, so the next edit cannot match it.
            designer.Undo();
            designer.Actions["SnapToGrid"].ExecuteAction();
            Assert.True(designer.IsModified);
        }
    }
}
