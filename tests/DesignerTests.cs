using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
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

        private static void Invoke(McDesigner designer, string method, params object[] args)
        {
            typeof(McDesigner).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance, null,
                Type.GetTypeArray(args), null).Invoke(designer, args);
        }

        [Fact]
        public void VectorArithmeticAndSnapping()
        {
            Vector a = new Vector(14, 16);
            Assert.Equal(new Vector(15, 18), a + new Point(1, 2));
            Assert.Equal(new Vector(-3.5f, -4), (new Vector(7, 8) - a) / 2);
            Assert.Equal(new Vector(28, 32), a * 2);
            Assert.Equal(new Vector(10, 20), a.Quant(10, 10));
            Assert.Equal(new Vector(20, 16), new Vector(17, 16).QuantX(10));
            Assert.Equal(25.4f, new Vector(1, 0).ConvertUnits(Unit.Inch, Unit.Millimeter).X, 3);
        }

        [Fact]
        public void TemplateSurvivesSaveAndLoad()
        {
            McField field;
            McTemplate template = NewTemplate("sheet.jpg", out field);
            template.Pages[0].MarkType = 3;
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
        }

        private static GridItem FindItem(GridItem item, string name)
        {
            if (item.PropertyDescriptor != null && item.PropertyDescriptor.Name == name)
                return item;
            foreach (GridItem child in item.GridItems)
                if (FindItem(child, name) != null)
                    return FindItem(child, name);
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
                designer.OpenTemplate(NewTemplate("sheet.jpg", out field));
                designer.Selection.SelectedObject = field;

                PropertyGrid grid = (PropertyGrid)tool.Controls[0];
                GridItem root = grid.SelectedGridItem;
                while (root.Parent != null)
                    root = root.Parent;
                GridItem options = FindItem(root, "Options");
                options.PropertyDescriptor.SetValue(field, 4);
                typeof(PropertyGrid).GetMethod("OnPropertyValueChanged", BindingFlags.NonPublic | BindingFlags.Instance)
                    .Invoke(grid, new object[] { new PropertyValueChangedEventArgs(options, 1) });

                designer.Undo();
                Assert.Equal(1, field.Options);
                designer.Redo();
                Assert.Equal(4, field.Options);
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
                    g.FillRectangle(Brushes.Black, 772, 30, 25, 25);
                    g.FillRectangle(Brushes.Black, 30, 1115, 25, 25);
                }
                sheet.Save(image, ImageFormat.Jpeg);
            }
            McField field;
            McDesigner designer = new McDesigner();
            designer.OpenTemplate(NewTemplate(image, out field));

            int items = -1;
            Timer answer = new Timer();
            answer.Interval = 100;
            answer.Tick += delegate
            {
                foreach (Form form in new System.Collections.ArrayList(Application.OpenForms))
                {
                    ConfirmSaveMark confirm = form as ConfirmSaveMark;
                    if (confirm != null)
                    {
                        items = confirm.ListCombo[0].Items.Count;
                        confirm.ListCombo[0].SelectedIndex = 1;
                        confirm.DialogResult = DialogResult.OK;
                    }
                    else if (form.Modal)
                        form.Close();
                }
            };
            answer.Start();
            Invoke(designer, "SaveMarks");
            answer.Stop();

            Assert.Equal(2, items);
            Assert.Equal(2, designer.Document.Pages[0].MarkType);
        }
    }
}
