/*
 * Shows a PropertyGrid for the designer's current selection, above which sits a combo box that,
 * for template documents only, lists the document's objects. UpdateTool is the entry point, and
 * becoming visible calls it with Init and SelectionChange set. It does nothing while the panel is
 * hidden, rebuilds the object list on Init or DocumentChanged, and pushes the selection into the
 * grid and the combo. updateFlag keeps a programmatic change of the combo from being sent back
 * into the designer's selection. objects holds the same items in the same order as the combo, so a
 * combo index maps straight to an object.
 */
namespace McScanner.Define.Forms {
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Drawing;
    using System.Windows.Forms;
    using McScanner.Define.Objects;
    using McScanner.Tools;
    using IContainerControl = McScanner.Define.Objects.IContainerControl;

    /// <summary>
    /// Summary description for MainPropertyGrid.
    /// </summary>
    [ToolboxBitmap(typeof(MainPropertyGrid))]
    [ToolboxItem(true)]
    public class MainPropertyGrid : MainToolControl {
        private ControlLocalizer cl;
        private ComboBox comboBox;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Same order as the combo items; the combo's SelectedIndex is used directly as an index
        /// into it.
        /// </summary>
        private ArrayList objects;
        private McComponent[] objectsArray;
        private PropertyGrid propertyGrid;
        private bool updateFlag;


        /// <summary>
        /// A PropertyGrid whose own default tab is McPropertyTab: Mono puts its default tab back and
        /// keeps it selected when Init removes it, so the properties were never listed through
        /// McPropertyTab there.
        /// </summary>
        private class McPropertyGrid : PropertyGrid {
            /// <summary>
            /// Init removes the type of the tab that is selected when the grid is built, which this
            /// override makes McPropertyTab, and then adds McPropertyTab back as a static tab.
            /// </summary>
            protected override Type DefaultTabType {
                get { return typeof(McPropertyTab); }
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MainPropertyGrid"/> class.
        /// </summary>
        public MainPropertyGrid() {
            this.updateFlag = false;
            this.objects = new ArrayList();
            this.objectsArray = null;

            // Init has to run after InitializeComponent because it reads propertyGrid.
            this.InitializeComponent();
            this.Init();
        }

        /// <summary>
        /// Gets or sets the designer.
        /// </summary>
        /// <value>The designer.</value>
        override public McDesigner Designer {
            get {
                return base.Designer;
            }
            set {
                base.Designer = value;
            }
        }

        /// <summary>
        /// Reads through Designer, so Designer must be set first.
        /// </summary>
        private SelectionGroup Selection {
            get {
                return this.Designer.Selection;
            }
        }

        /// <summary>
        /// Walks depth first. A container is listed unless its exact type is McTemplate, and it
        /// comes before its children. Leaf controls are listed, while nested containers recurse
        /// instead. Every item of Controls must be an McComponent for the foreach cast to succeed.
        /// </summary>
        private void BuildList(IContainerControl container) {
            if (container.GetType() != typeof(McTemplate)) {
                this.objects.Add(container);
            }

            foreach (McComponent control in container.Controls) {
                if (!(control is IContainerControl)) {
                    this.objects.Add(control);
                }
                else {
                    this.BuildList(control as IContainerControl);
                }
            }
        }

        private void cl_Localize(object sender, EventArgs e) {
        }

        /// <summary>
        /// Skipped while this class is itself changing the combo. Otherwise the flag stays set
        /// while the designer reacts, so the resulting selection update does not come back round
        /// into this handler.
        /// </summary>
        private void comboBox_SelectedIndexChanged(object sender, EventArgs e) {
            if (!this.updateFlag) {
                this.updateFlag = true;
                this.Designer.Selection.SelectedObject = this.objects[this.comboBox.SelectedIndex];
                this.updateFlag = false;
            }
        }

        /// <summary>
        /// UpdateTool ignores calls while the panel is hidden, so a full refresh is done when it is
        /// shown again.
        /// </summary>
        private void MainPropertyGrid_VisibleChanged(object sender, EventArgs e) {
            if (!this.Visible) return;
            if (this.Designer == null) return;

            MainToolArgs args = new MainToolArgs();
            args.Init = true;
            args.SelectionChange = true;
            this.UpdateTool(args);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (this.components != null) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void Init() {
            this.propertyGrid.PropertyTabs.RemoveTabType(this.propertyGrid.SelectedTab.GetType());
            this.propertyGrid.PropertyTabs.AddTabType(typeof(McPropertyTab), PropertyTabScope.Static);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new Container();
            this.propertyGrid = new McPropertyGrid();
            this.comboBox = new ComboBox();
            this.cl = new ControlLocalizer(this.components);
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = DockStyle.Fill;
            this.propertyGrid.HelpVisible = false;
            this.propertyGrid.LineColor = SystemColors.ScrollBar;
            this.propertyGrid.Location = new Point(2, 23);
            this.propertyGrid.Name = "propertyGrid";
            this.propertyGrid.Size = new Size(188, 223);
            this.propertyGrid.TabIndex = 0;
            this.propertyGrid.PropertyValueChanged += new PropertyValueChangedEventHandler(this.propertyGrid_PropertyValueChanged);
            // 
            // comboBox
            // 
            this.comboBox.Dock = DockStyle.Top;
            this.comboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBox.Location = new Point(2, 2);
            this.comboBox.Name = "comboBox";
            this.comboBox.Size = new Size(188, 21);
            this.comboBox.TabIndex = 1;
            this.comboBox.SelectedIndexChanged += new EventHandler(this.comboBox_SelectedIndexChanged);
            // 
            // cl
            // 
            this.cl.Control = this;
            this.cl.Section = "DesignerPropertyGrid";
            this.cl.Localize += new EventHandler(this.cl_Localize);
            // 
            // MainPropertyGrid
            // 
            this.Controls.Add(this.propertyGrid);
            this.Controls.Add(this.comboBox);
            this.Name = "MainPropertyGrid";
            this.Padding = new Padding(2);
            this.Size = new Size(192, 248);
            this.VisibleChanged += new EventHandler(this.MainPropertyGrid_VisibleChanged);
            this.ResumeLayout(false);
        }
        #endregion

        private void localizeMenuItem_Click(object sender, EventArgs e) {
            // Flips the property-grid localization switch and reloads the last localization so the
            // change takes effect.
            LocalizationManager.LocalizePropertyGrid = LocalizationManager.LocalizePropertyGrid == false;
            LocalizationManager.LoadLastLocalization();
        }

        private void propertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e) {
            this.Designer.UpdateView();
        }

        private void UpdateComboBox() {
            // Labels are chosen by exact type. McPage shows its name from the seventh character
            // on, so a page name shorter than 6 characters throws ArgumentOutOfRangeException;
            // McField shows its Text, and anything else, including the document, gets a fixed root
            // label.
            if (this.Designer.Document.IsTemplate == false) return;

            this.updateFlag = true;
            this.comboBox.BeginUpdate();
            this.comboBox.Items.Clear();

            foreach (McComponent control in this.objectsArray) {
                if (control.GetType() == typeof(McPage)) {
                    this.comboBox.Items.Add("Trang  " + control.Name.Substring(6));
                }
                else if (control.GetType() == typeof(McField)) {
                    this.comboBox.Items.Add("Vùng:  " + ((McField)control).Text);
                }
                else {
                    this.comboBox.Items.Add("+Gốc");
                }
            }
            this.comboBox.EndUpdate();

            this.updateFlag = false;
        }

        /// <summary>
        /// The document always comes first. Templates then list every value of Designer.NameList,
        /// and other documents walk the pages through BuildList. Converting to an McComponent array
        /// throws if any item is of another type; objects is then refilled from the array so both
        /// keep the same order.
        /// </summary>
        private void UpdateControlList() {
            this.objects.Clear();

            if (this.Designer.Document != null) {
                // мы делаем слдующее: берем список имен, на случай, если в документе есть страницы, не
                // обнаруженные каким-либо компонентом
                this.objects.Add(this.Designer.Document);

                if (this.Designer.Document.IsTemplate) {
                    foreach (McComponent component in this.Designer.NameList.Values) {
                        this.objects.Add(component);
                    }
                }
                else {
                    foreach (McPage page in this.Designer.Document.Pages) {
                        this.BuildList(page);
                    }
                }

                this.objectsArray = (McComponent[])this.objects.ToArray(typeof(McComponent));
                this.objects.Clear();
                this.objects.AddRange(this.objectsArray);
            }

            this.UpdateComboBox();
        }

        /// <summary>
        /// Gives each selected component the designer as its site before handing the selection to
        /// the grid. The combo shows objects.IndexOf of the grid's object, which is -1 (nothing
        /// shown) when that object is not in the list. The flag keeps this change from altering the
        /// selection.
        /// </summary>
        private void UpdateSelectedObject() {
            this.updateFlag = true;
            foreach (IComponent component in this.Designer.Selection.SelectedObjects)
                component.Site = this.Designer;
            this.propertyGrid.SelectedObjects = this.Designer.Selection.SelectedObjects;
            if (this.comboBox.Visible) {
                this.comboBox.SelectedIndex = this.objects.IndexOf(this.propertyGrid.SelectedObject);
            }
            this.updateFlag = false;
        }

        private void UpdateTabVisible() {
        }

        /// <summary>
        /// Apply changes to MainPropertyGrid.
        /// </summary>
        /// <param name="args">The args.</param>
        public override void UpdateTool(MainToolArgs args) {
            // On Init both branches run, so the selection is pushed twice. A document change
            // rebuilds the list first so that the combo indexes match before the selection is set.
            if (!this.Visible) return;
            this.UpdateTabVisible();

            if (this.Designer == null || this.Designer.Document == null) return;

            this.comboBox.Visible = this.Designer.Document.IsTemplate;
            if (args.Init || args.DocumentChanged) {
                this.UpdateControlList();
                this.UpdateSelectedObject();
            }
            if (args.Init || args.SelectionChange) {
                this.UpdateSelectedObject();
            }
        }
    }
}
