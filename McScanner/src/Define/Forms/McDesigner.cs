/*
 * Hosts an interactive editor for scan templates: a paint box, rulers, scroll bars and page tabs
 * display the current page through a ViewController, and the active mouse mode turns mouse input
 * into edits. Edits go onto a CommandStack for undo and redo, and nested BeginCommand/EndCommand
 * calls gather several edits into one composite step. Property-grid changes wait in propsUpdate
 * until UpdateView flushes them, and UpdateView then refreshes the page tabs, sets one-shot flags
 * in toolsArgs and asks the controller to invalidate. The controller's NeedInvalidate handler
 * refreshes the actions, tools, scroll bars and rulers and repaints. Control names stay unique
 * through a name list rebuilt from the page tree, and saving copies page images beside the
 * template, asks which registration marks to keep and stores a darkness reference for each field.
 */
using System;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using ElteLor.Windows.Forms;
using System.Drawing;
using System.Data;
using System.Drawing.Design;
using System.Windows.Forms;
using McScanner.Tools;
using McScanner.Commands;
using McScanner.Tools.GraphicTools;
using McScanner.Define.Objects;
using IContainerControl = McScanner.Define.Objects.IContainerControl;
using System.IO;
using System.Resources;
namespace McScanner.Define.Forms
{
    /// <summary>
    /// The designer is its own service provider and site: GetService hands back this instance for
    /// IMcMainService and IMeasureUnitService, so any component that queries it reports property
    /// changes to ObjectPropertyChanged and reads the document's unit from here.
    /// </summary>
    [ToolboxBitmap(typeof(McDesigner), "ReportDesigner.bmp")]
    public class McDesigner : System.Windows.Forms.UserControl, IMcMainService, IServiceProvider, IMeasureUnitService, ISite
    {
        #region Fields
        /// <summary>
        /// Each Action field is created in PrepareActions with the actions collection as its owner,
        /// and UpdateActions recomputes its Enabled and Checked state on every refresh pass.
        /// </summary>
        private Action aboutAction;
        private Action actualSizeAction;
        private Action copyObjectsAction;
        private Action deleteObjectsAction;
        private Action deletePageAction;
        /// <summary>
        /// Holds every action, including the generated "Zoom&lt;n&gt;" entries that ZoomEvent and
        /// UpdateActions look up by name.
        /// </summary>
        private ActionCollection actions;
        private Action addPageAction;
        private Action newDocumentAction;
        private Action openAction;

        /// <summary>
        /// Raises Localize, which re-runs LocalizeTexts and forces a tools refresh.
        /// </summary>
        private ControlLocalizer cl;
        /// <summary>
        /// Undo history for the current document; it is cleared whenever ResetView runs, and its
        /// Position is compared with lastPos to detect document changes.
        /// </summary>
        private CommandStack commands;
        private System.ComponentModel.Container components = null;
        /// <summary>
        /// The open undo group: non-null only while inCommand is above zero, and AddCommand routes
        /// new commands into it instead of the stack.
        /// </summary>
        private CompositeCommand compositeCommand;
        private MainPageTab designerPageTab;
        /// <summary>
        /// An empty value means the document has no file yet, so SaveDocument falls through to Save
        /// As and UpdateActions keeps Save enabled.
        /// </summary>
        private string docFileName;
        private McTemplate document;
        /// <summary>
        /// Prepared by DragEnter when the drag carries McDragData; while non-null, DragOver accepts
        /// the drop as a copy.
        /// </summary>
        private McField dragTextBox;
        private System.Windows.Forms.HelpProvider helpProvider;
        private HRuler hRuler;
        private System.Windows.Forms.HScrollBar hScrollBar;
        /// <summary>
        /// Nesting depth of BeginCommand calls; each EndCommand lowers it, and the group is pushed
        /// only when it returns to zero.
        /// </summary>
        private int inCommand;
        /// <summary>
        /// The stack position seen by the last UpdateView; starting at -1 makes the first update
        /// report a document change.
        /// </summary>
        private int lastPos;
        /// <summary>
        /// Always a per-designer clone set through the MouseMode property, never one of the shared
        /// MainMouseMode instances itself.
        /// </summary>
        private MainMouseMode mouseMode;
        private MirenoContextMenu mouseModeMenu;
        /// <summary>
        /// Name-to-control map of the whole page tree; MakeNameList rebuilds it from scratch and
        /// SetNewName adds to it as it renames.
        /// </summary>
        private Hashtable nameList;
        /// <summary>
        /// Controls whose name was already claimed when the tree was walked; RenameBadNames gives
        /// each a fresh name.
        /// </summary>
        private ArrayList badNames;
        /// <summary>
        /// Marks a document that has never been written, or whose page image was replaced, so
        /// IsModified reports true even with an unchanged undo stack.
        /// </summary>
        private bool newFile;
        private System.Windows.Forms.Splitter pageTabSplitter;
        private Action pageWidthAction;
        private Action panModeAction;
        private Action redoAction;
        private Action saveAction;
        private Action saveAsAction;
        private Action selectModeAction;
        /// <summary>
        /// Drawing surface for the view; all mouse, key, drag and paint events for the document are
        /// handled from here.
        /// </summary>
        public PaintBox paintBox;
        /// <summary>
        /// Point of the last press in paint-box coordinates; the context menu's add item replays a
        /// click from it.
        /// </summary>
        private System.Drawing.Point location = Point.Empty;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.MenuItem copyMenuItem;
        private System.Windows.Forms.MenuItem panPopUpMenuItem;
        private Action pasteObjectsAction;
        private Action showGridAction;
        private Action showRulersAction;
        private Action snapToGridAction;
        private Action undoAction;
        /// <summary>
        /// Buffers property changes reported through ObjectPropertyChanged; UpdateView pushes it as
        /// one undo step and then sets it back to null.
        /// </summary>
        private CompositeCommand propsUpdate;
        /// <summary>
        /// Its Changed event is wired to SelectionChanged in InitDesigner, which keeps the viewed
        /// page in step with the selection.
        /// </summary>
        private SelectionGroup selection;
        private System.Windows.Forms.MenuItem addMenuItem;
        private Action wholePageAction;
        private Action zoomInModeAction;
        private Action zoomOutModeAction;
        private bool showRulers;
        
        /// <summary>
        /// Percent values; each becomes an action named "Zoom" plus the number, e.g. "Zoom150",
        /// with a matching entry in the zoom menu.
        /// </summary>
        private int[] standardZooms;
        private IMainToolCollection tools;
        /// <summary>
        /// One-shot flags for the tools, replaced by a fresh instance after UpdateTools passes them
        /// on.
        /// </summary>
        private MainToolArgs toolsArgs;
        private System.Windows.Forms.ToolTip toolTip;
        /// <summary>
        /// Never null once the constructor has run: NewViewController supplies a NullViewController
        /// when no document is attached.
        /// </summary>
        private ViewController viewController;
        private VRuler vRuler;
        private System.Windows.Forms.VScrollBar vScrollBar;
        /// <summary>
        /// When false, a right click still reaches the mouse mode but no context menu opens.
        /// </summary>
        public bool ShowContextMenu = true;
        private System.Windows.Forms.MenuItem pasteMenuItem;
        private MirenoContextMenu zoomMenu;
        private MenuItem menuItem1;
        private MenuItem menuItem2;
        private MenuItem menuItem3;
        private MenuItem changeImageMenuItem;
        private MenuItem deleteMenuItem;
        #endregion


        /// <summary>
        /// The order of steps matters: fields are set before InitializeComponent, InitDesigner then
        /// subscribes to controls it created, and PrepareActions runs before ResetView because
        /// UpdateActions, reached from the controller's invalidation handler, dereferences every
        /// action field.
        /// </summary>
        public McDesigner()
        {
            #region McDesigner - Constructor
            // Fields initialization
            showRulers = false;
            tools = new IMainToolCollection();
            mouseMode = MainMouseMode.Pan;
            selection = new SelectionGroup();
            actions = new ActionCollection();
            commands = new CommandStack();
            standardZooms = new int[] { 25, 50, 75, 100, 125, 150, 200, 300, 500 };
            propsUpdate = null;
            nameList = new Hashtable();
            badNames = new ArrayList();
            newFile = false;
            docFileName = string.Empty;
            compositeCommand = null;
            inCommand = 0;
            toolsArgs = new MainToolArgs();
            lastPos = -1;
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // Lets the control take focus, which the key handling in the paint box depends on.
            SetStyle((ControlStyles.Selectable), true);
            // Other
            InitDesigner();
            PrepareActions();
            ResetView();

            // Both context menus are restyled by the same graphic menu; its font is changed only
            // for one particular code table setting.
            MirenoGraphicMenu graphicMenu = new MirenoGraphicMenu();
            if (PubVars.CodeTable.ToLower() == "abc")
                graphicMenu.Font = new Font("_tahoma", 8.0f);
            graphicMenu.Init(mouseModeMenu);
            graphicMenu.Init(zoomMenu);
            #endregion
        }


        #region Public Properties
        public ActionCollection Actions
        {
            get
            {
                #region McDesigner.Actions - Property
                return actions;
                #endregion
            }
        }

        /// <summary>
        /// Indexes the document's pages by the controller's page number, so it follows any page
        /// change made through PageNumber.
        /// </summary>
        [Browsable(false)]
        public virtual McPage CurrentPage
        {
            get
            {
                #region McDesigner.CurrentPage - Property
                if (Document == null) return null;
                return Document.Pages[PageNumber];
                #endregion
            }
        }

        /// <summary>
        /// Assigning a new instance rebuilds the view and clears undo history and selection through
        /// ResetView; assigning the same instance does nothing.
        /// </summary>
        [Browsable(false)]
        public virtual McTemplate Document
        {
            get
            {
                #region McDesigner.Document - Property
                return document;
                #endregion
            }
            set
            {
                #region McDesigner.Document - Property
                if (document != value)
                {
                    document = value;
                    ResetView();
                }
                #endregion
            }
        }

        /// <summary>
        /// Mirrors the document's SnapToGrid flag and reads false while no document is attached.
        /// </summary>
        internal bool GridEnabled
        {
            get
            {
                #region McDesigner.GridEnabled - Property
                if (Document == null) return false;
                return Document.SnapToGrid;
                #endregion
            }
        }

        internal bool GridShowed
        {
            get
            {
                #region McDesigner.GridShowed - Property
                if (Document == null) return false;
                return Document.ShowGrid;
                #endregion
            }
        }

        /// <summary>
        /// Falls back to 0.2 units when no document is attached, so grid-based math still has a
        /// non-zero step.
        /// </summary>
        internal float GridStep
        {
            get
            {
                #region McDesigner.GridStep - Property
                if (Document == null) return 0.2f;
                return Document.GridStep;
                #endregion
            }
        }

        /// <summary>
        /// A document counts as modified either when the undo stack differs from its last saved
        /// point or when it has never been saved.
        /// </summary>
        [Browsable(false)]
        public bool IsModified
        {
            get
            {
                #region McDesigner.IsModified - Property
                if (commands.IsModified() == true)
                    return true;
                return newFile;
                #endregion
            }
        }

        /// <summary>
        /// Setting the same instance is ignored; a different mode is cloned, bound to this designer
        /// and followed by a view refresh.
        /// </summary>
        [DefaultValue(typeof(PanMouseMode), "Pan")]
        [Browsable(false)]
        internal MainMouseMode MouseMode
        {
            get
            {
                #region McDesigner.MouseMode - Property
                return mouseMode;
                #endregion
            }
            set
            {
                #region McDesigner.MouseMode - Property
                if (mouseMode != value)
                {
                    // A clone of the mode is stored so the shared instances such as
                    // MainMouseMode.Select never carry this designer's state.
                    mouseMode = value.Clone();
                    mouseMode.Designer = this;
                    UpdateView();
                }
                #endregion
            }
        }

        /// <summary>
        /// Each read rebuilds the list from the live tree, so the result is never stale but costs a
        /// full walk.
        /// </summary>
        [Browsable(false)]
        internal Hashtable NameList
        {
            get
            {
                #region McDesigner.NameList - Property
                MakeNameList();
                return nameList;
                #endregion
            }
        }

        #region MeasureUnitService Implementation
        /// <summary>
        /// Reports the document's metric unit, or millimetres while no document is attached.
        /// </summary>
        Unit IMeasureUnitService.MeasureUnit
        {
            get
            {
                #region McDesigner.MeasureUnit - Property
                if (Document != null)
                    return Document.MetricUnit;
                return Unit.Millimeter;
                #endregion
            }
        }
        #endregion

        #region ReportService Implementation
        /// <summary>
        /// The control tools treat as the one being edited is the selection's main control.
        /// </summary>
        McControl IMcMainService.ReportControl
        {
            get
            {
                #region McDesigner.ReportControl - Property
                return Selection.Main;
                #endregion
            }
        }
        #endregion


        /// <summary>
        /// The value lives in the view controller; the setter also selects the new page and flags a
        /// selection change so tools rebind to it.
        /// </summary>
        [Browsable(false)]
        public int PageNumber
        {
            get
            {
                #region McDesigner.PageNumber - Property
                return ViewController.PageNumber;
                #endregion
            }
            set
            {
                #region McDesigner.PageNumber - Property
                if (PageNumber != value)
                {
                    ViewController.PageNumber = value;
                    Selection.SelectedObject = CurrentPage;
                    toolsArgs.SelectionChange = true;
                    UpdateView();
                }
                #endregion
            }
        }

        [Browsable(false)]
        public SelectionGroup Selection
        {
            get
            {
                #region McDesigner.Selection - Property

                return selection;
                #endregion
            }
        }

        /// <summary>
        /// The setter shows or hides both rulers together; UpdateRulers skips its work while the
        /// horizontal ruler is hidden.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowRulers
        {
            get
            {
                #region McDesigner.ShowRulers - Property
                return showRulers;
                #endregion
            }
            set
            {
                #region McDesigner.ShowRulers - Property
                if (showRulers != value)
                {
                    showRulers = value;
                    vRuler.Visible = ShowRulers;
                    hRuler.Visible = ShowRulers;
                }
                #endregion
            }
        }

        [Browsable(false)]
        public IMainToolCollection Tools
        {
            get
            {
                #region McDesigner.Tools - Property
                return tools;
                #endregion
            }
        }

        /// <summary>
        /// Rejects null; swapping controllers also calls UpdateView so the new controller is sized
        /// and drawn at once.
        /// </summary>
        [Category("Behavior")]
        internal ViewController ViewController
        {
            get
            {
                #region McDesigner.ViewController - Property

                return viewController;
                #endregion
            }
            // The NeedInvalidate handler moves from the old controller to the new one so a
            // replaced controller no longer repaints this control.
            set
            {
                #region McDesigner.ViewController - Property
                if (value == null) throw new ArgumentNullException();
                if (viewController != value)
                {
                    if (viewController != null)
                        viewController.NeedInvalidate -= new EventHandler(InvalidatePaintBox);
                    viewController = value;
                    if (viewController != null)
                        viewController.NeedInvalidate += new EventHandler(InvalidatePaintBox);
                    UpdateView();
                }
                #endregion
            }
        }

        /// <summary>
        /// Zoom lives in the controller; assigning it leaves repainting to the controller.
        /// </summary>
        [Browsable(false)]
        public Zoom Zoom
        {
            get
            {
                #region McDesigner.Zoom - Property
                return ViewController.Zoom;
                #endregion
            }
            set
            {
                #region McDesigner.Zoom - Property
                ViewController.Zoom = value;
                #endregion
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// A scale of 1.0 is the 100% view, which UpdateActions then shows as checked on the
        /// actual-size action.
        /// </summary>
        private void ActualSizeEvent(object sender, EventArgs e)
        {
            #region McDesigner.ActualSizeEvent - Procedure
            ViewController.Zoom = new Zoom(1.0f);
            #endregion
        }

        /// <summary>
        /// Routes a command into the open composite while BeginCommand/EndCommand are nested, so a
        /// multi-step edit undoes as one step; outside any group it goes straight onto the undo
        /// stack.
        /// </summary>
        internal void AddCommand(Command cmd)
        {
            #region McDesigner.AddCommand - Procedure
            if (compositeCommand == null)
                commands.Add(cmd);
            else
                compositeCommand.Commands.Add(cmd);
            #endregion
        }

        /// <summary>
        /// Walks a control tree and fills nameList; a name already present puts the later control
        /// into badNames rather than overwriting the first owner. Non-container children are listed
        /// but not descended into.
        /// </summary>
        private void AddNames(McControl inContainer)
        {
            #region McDesigner.AddNames - Procedure
            IContainerControl container = inContainer as IContainerControl;
            // The root itself is checked first, so for a page the page name competes with every
            // control name in the document.
            if (nameList.Contains(inContainer.Name))
                badNames.Add(inContainer);
            else
                nameList.Add(inContainer.Name, inContainer);
            if (container != null)
                foreach (McControl child in container.Controls)
                {
                    // Containers are walked recursively, and the recursion applies the same
                    // duplicate check to them and their own children.
                    if (child is IContainerControl)
                        AddNames(child);
                    else
                        if (!nameList.Contains(child.Name))
                        nameList.Add(child.Name, child);
                    else
                        badNames.Add(child);
                }
            #endregion
        }

        /// <summary>
        /// The page is added to the collection before the commands are recorded; the group pairs
        /// the insert with switching to the new page so one undo removes it and returns to the
        /// previous page.
        /// </summary>
        public void AddPage()
        {
            #region McDesigner.AddPage - Procedure
            // Recorded before anything changes so the undo group can switch back to this page.
            int oldPage = PageNumber;
            McPage newPage = new McPage("");
            if (!newPage.CreateError)
            {
                // The type name with its first letter lowered becomes the prefix, and GetNewName
                // appends the first free number.
                newPage.Name = GetNewName(newPage.GetType().Name.Substring(0, 1).ToLower() + newPage.GetType().Name.Substring(1));
                // The new page takes the next PageOrder after all existing pages, so its tab
                // appears last.
                newPage.PageOrder = Document.Pages.Count;
                Document.Pages.Add(newPage);
                BeginCommand();
                AddCommand(new AddCommand(newPage, Document.Pages, Document.Pages.Count - 1));
                AddCommand(new ChangePropertyCommand(this, "PageNumber", Document.Pages.Count - 1, oldPage));
                EndCommand();
                // Set after the group is closed; the setter's UpdateView then sees a new stack
                // position and reports a document change.
                PageNumber = Document.Pages.Count - 1;
            }
            #endregion
        }

        private void AddPageEvent(object sender, EventArgs e)
        {
            #region McDesigner.AddPageEvent - Procedure
            AddPage();
            #endregion
        }

        /// <summary>
        /// The file name is stored before Document is assigned, so the refresh run by the setter
        /// already enables Save from it; passing the instance already shown changes only the file
        /// name.
        /// </summary>
        public void AttachDocument(string fileName, McTemplate document)
        {
            #region McDesigner.AttachDocument - Procedure
            this.docFileName = fileName;
            Document = document;
            #endregion
        }

        /// <summary>
        /// Opens a grouping level; nested calls share the one outer composite and only increment
        /// the depth counter.
        /// </summary>
        internal void BeginCommand()
        {
            #region McDesigner.BeginCommand - Procedure
            if (compositeCommand == null)
                compositeCommand = new CompositeCommand();
            inCommand++;
            #endregion
        }

        /// <summary>
        /// Records a reorder as a delete at the old index followed by an add at the control's
        /// present index, so the control must already sit at its new position when this runs.
        /// </summary>
        private void ChangeZOrderCommand(McControl r, int oldPos)
        {
            #region McDesigner.ChangeZOrderCommand - Procedure
            BeginCommand();
            AddCommand(new DeleteCommand(r, ((r.Parent as IContainerControl).Controls), oldPos));
            AddCommand(new AddCommand(r, (r.Parent as IContainerControl).Controls, GetReportControlPos(r)));
            EndCommand();
            UpdateView();
            #endregion
        }

        /// <summary>
        /// Throws InvalidOperationException when no document is attached.
        /// </summary>
        private void CheckDocument()
        {
            #region McDesigner.CheckDocument - Procedure
            if (Document == null)
                throw new InvalidOperationException("Document is null.");
            #endregion
        }

        /// <summary>
        /// Returns true when the name is free; a control's own present name counts as taken.
        /// </summary>
        internal bool CheckExistName(string objectName)
        {
            #region McDesigner.CheckExistName - Func
            MakeNameList();
            return !nameList.Contains(objectName);
            #endregion
        }

        /// <summary>
        /// Returns false only when the user cancels, or chose to save but the document still counts
        /// as modified afterwards, such as when Save As was dismissed or the save failed; callers
        /// abort their own action on false.
        /// </summary>
        public bool CheckSaveDocument()
        {
            #region McDesigner.CheckSaveDocument - Func
            // With no document, or nothing to lose, there is nothing to ask.
            if (!IsModified || Document == null)
                return true;
            // Yes saves, No returns true and lets the caller discard changes, Cancel returns
            // false.
            DialogResult res = MsgBox.Show("Mẫu chưa lưu, có lưu lại?", PubVars.ProNameBrief,
                MsgBoxButton.YesNoCancel, MsgBoxIcon.Question);
            if (res == DialogResult.Cancel)
                return false;
            if (res == DialogResult.Yes)
            {
                SaveDocument();
                return !IsModified;
            }
            return true;
            #endregion
        }

        #endregion

        #region Protected Methods
        /// <summary>
        /// Action texts are localized again, and a selection change is flagged so the tools rebuild
        /// on the next update.
        /// </summary>
        private void cl_Localize(object sender, EventArgs e)
        {
            #region McDesigner.cl_Localize - Procedure
            LocalizeTexts();
            toolsArgs.SelectionChange = true;
            UpdateView();
            #endregion
        }

        private void CopyObjectsEvent(object sender, EventArgs e)
        {
            #region McDesigner.CopyObjectsEvent - Procedure
            CopyToClipboard();
            #endregion
        }

        /// <summary>
        /// Selected controls are serialized to XML text and placed on the system clipboard as a
        /// string; PasteFromClipboard reads this format back.
        /// </summary>
        private void CopyToClipboard()
        {
            #region McDesigner.CopyToClipboard - Procedure
            if (Selection.IsEmpty) return;
            McClipboard clip = new McClipboard();
            // Only the main selection is copied, so nested controls travel inside their serialized
            // containers.
            foreach (McControl r in Selection.MainSelection)
                clip.Controls.Add(r);
            using (StringWriter writer = new StringWriter())
            {
                new XmlSerializationManager().Serialize(clip, writer);
                // Any text on the clipboard passes the check in UpdateActions, so
                // PasteFromClipboard must cope with text that is not a serialized clipboard.
                Clipboard.SetDataObject(writer.GetStringBuilder().ToString());
            }
            #endregion
        }

        private void DeleteObjectsEvent(object sender, EventArgs e)
        {
            #region McDesigner.DeleteObjectsEvent - Procedure
            DeleteSelectedObjects();
            #endregion
        }

        /// <summary>
        /// The current page is removed and later pages' PageOrder values are closed up, e.g.
        /// deleting order 1 of orders 0,1,2 leaves 0,1. The page number is clamped to the new last
        /// page before the undo group is built, so the recorded PageNumber change goes from the
        /// clamped value back to the old one.
        /// </summary>
        public void DeletePage()
        {
            #region McDesigner.DeletePage - Procedure
            // A document must keep at least one page; UpdateActions also disables the action in
            // this case.
            if (Document.Pages.Count == 1)
                throw new Exception("Don't delete last page in document");

            int oldPageNumber = PageNumber;
            int oldPageOrder = Document.Pages[PageNumber].PageOrder;
            McPage delPage = Document.Pages[PageNumber];
            Document.Pages.RemoveAt(PageNumber);
            // Goes through the property setter, which also selects and redraws; e.g. viewing index
            // 2 of 3 pages leaves 2 pages and moves to index 1, while viewing index 1 keeps 1, now
            // the former third page.
            if (PageNumber > Document.Pages.Count - 1) PageNumber = Document.Pages.Count - 1;
            foreach (McPage p in Document.Pages)
                if (p.PageOrder > oldPageOrder)
                    p.PageOrder--;
            BeginCommand();
            AddCommand(new ChangePropertyCommand(this, "PageNumber", PageNumber, oldPageNumber));
            // Undo replays in reverse, so the page is re-inserted at its old index before the page
            // number is restored.
            AddCommand(new DeleteCommand(delPage, Document.Pages, oldPageNumber));
            EndCommand();
            Selection.SelectedObject = Document.Pages[PageNumber];
            toolsArgs.SelectionChange = true;
            UpdateView();
            #endregion
        }

        private void DeletePageEvent(object sender, EventArgs e)
        {
            #region McDesigner.DeletePageEvent - Procedure
            DeletePage();
            #endregion
        }

        /// <summary>
        /// Fields are renumbered as each is removed: every remaining field on the same page with a
        /// higher FieldNum moves down by one, keeping the numbers contiguous. Pages in the
        /// selection are skipped. Throws on an empty selection, which includes the Delete key with
        /// nothing selected.
        /// </summary>
        public void DeleteSelectedObjects()
        {
            #region McDesigner.DeleteSelectedObjects - Procedure
            if (Selection.IsEmpty) throw new InvalidOperationException("Selection is empty");
            BeginCommand();
            foreach (McControl r in Selection.MainSelection)
            {
                // Pages can sit in the selection next to fields but are never deleted here;
                // DeletePage handles them.
                if (r is McPage) continue;
                // Only controls placed directly on a page are handled: the parent is taken as the
                // page.
                McPage page = r.Parent as McPage;
                int pos = page.Controls.IndexOf(r);
                page.Controls.RemoveAt(pos);
                // Assumes every control on a page is an McField; any other type would fail the
                // cast here.
                foreach (McControl rc in page.Controls)
                    if ((rc as McField).FieldNum > (r as McField).FieldNum)
                        (rc as McField).FieldNum--;
                // The delete is recorded after the removal with its old index so undo re-inserts
                // it at the same place; the FieldNum shifts above are not recorded and are not
                // reversed by undo.
                AddCommand(new DeleteCommand(r, page.Controls, pos));
            }
            EndCommand();
            // After the delete the current page becomes the selection, so the property tools no
            // longer show a removed control.
            Selection.SelectedObject = Document.Pages[PageNumber];
            toolsArgs.SelectionChange = true;
            toolsArgs.DocumentChanged = true;
            toolsArgs.UpdateView = true;
            UpdateView();
            #endregion
        }

        /// <summary>
        /// The guard stops a loop: UpdatePageTabs writes Index back on each refresh and would
        /// otherwise re-enter the PageNumber setter.
        /// </summary>
        private void designerPageTab_IndexChanged(object sender, EventArgs e)
        {
            #region McDesigner.designerPageTab_IndexChanged - Procedure
            if (PageNumber != designerPageTab.Index)
                PageNumber = designerPageTab.Index;
            #endregion
        }

        protected override void Dispose(bool disposing)
        {
            #region McDesigner.Dispose - Procedure
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
            #endregion
        }

        /// <summary>
        /// Selecting the document itself lets the property tools show template-level settings
        /// rather than a page or field.
        /// </summary>
        private void DocumentPropertiesEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.DocumentPropertiesEvent - Procedure
            Selection.SelectedObject = Document;
            toolsArgs.SelectionChange = true;
            UpdateView();
            #endregion
        }

        /// <summary>
        /// Closes one nesting level; only when the count returns to zero is the composite pushed,
        /// and only if it holds at least one command, so empty groups never reach the undo stack.
        /// Every BeginCommand needs exactly one EndCommand or later commands keep collecting into a
        /// stale composite.
        /// </summary>
        internal void EndCommand()
        {
            #region McDesigner.EndCommand - Procedure
            inCommand--;
            if ((compositeCommand != null) && (compositeCommand.Commands.Count != 0) && (inCommand == 0))
                commands.Add(compositeCommand);
            if (inCommand == 0)
                compositeCommand = null;
            #endregion
        }

        /// <summary>
        /// Converts a point from paint-box client coordinates to screen coordinates.
        /// </summary>
        internal Point FromDesignerToScreen(Point p)
        {
            #region McDesigner.FromDesignerToScreen - Func
            return paintBox.PointToScreen(p);
            #endregion
        }

        /// <summary>
        /// In a template the result is the prefix plus the lowest unused positive number, e.g.
        /// "mcPage" with mcPage1 and mcPage2 taken gives "mcPage3". Outside a template the bare
        /// prefix is returned with no uniqueness check.
        /// </summary>
        internal string GetNewName(string prefix)
        {
            #region McDesigner.GetNewName - Func
            // Lowering the first letter again is harmless when the caller has already done it, as
            // AddPage does.
            prefix = prefix.Substring(0, 1).ToLower() + prefix.Substring(1);
            if (Document.IsTemplate)
            {
                MakeNameList();
                // Builds the list once and probes suffixes 1, 2, 3 and so on until a free one is
                // found.
                for (int i = 1; i < int.MaxValue; i++)
                    if (!nameList.ContainsKey(prefix + i.ToString()))
                        return prefix + i.ToString();
            }
            return prefix;
            #endregion
        }

        /// <summary>
        /// The control's index within its parent's child list; the parent must be a container.
        /// </summary>
        private int GetReportControlPos(McControl control)
        {
            #region McDesigner.GetReportControlPos - Func
            IContainerControl container = control.Parent as IContainerControl;
            return container.Controls.IndexOf(control);
            #endregion
        }

        /// <summary>
        /// A left double click toggles the rulers; since the ruler must be visible to be clicked,
        /// in practice this hides them.
        /// </summary>
        private void hRuler_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            #region McDesigner.hRuler_MouseDown - Procedure
            if ((e.Button == MouseButtons.Left) && (e.Clicks == 2))
                ShowRulers = !ShowRulers;
            #endregion
        }

        /// <summary>
        /// The controller takes the new value and decides itself whether to repaint.
        /// </summary>
        private void hScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            #region McDesigner.hScrollBar_Scroll - Procedure
            ViewController.HScrollBarPosition = e.NewValue;
            #endregion
        }

        /// <summary>
        /// The wheel is hooked on the user control, not on the paint box; its handler moves focus
        /// to the paint box first.
        /// </summary>
        private void InitDesigner()
        {
            #region McDesigner.InitDesigner - Procedure
            selection.Changed += new EventHandler(SelectionChanged);
            MouseWheel += new MouseEventHandler(paintBox_MouseWheel);
            designerPageTab.IndexChanged += new EventHandler(designerPageTab_IndexChanged);
            Initializator.InitializeAssembly(typeof(Initializator).Assembly);
            Initializator.InitializeAssembly(typeof(McControl).Assembly);
            #endregion
        }

        /// <summary>
        /// Builds the layout: panel2 fills the control and holds the paint box, both rulers, the
        /// vertical bar and a bottom strip with page tabs, a splitter, the horizontal bar and a
        /// corner spacer. Rulers start hidden to match showRulers, and both scroll bars start
        /// disabled until UpdateScrollBars sets their ranges.
        /// </summary>
        private void InitializeComponent()
        {
            #region McDesigner.InitializeComponent - Procedure
            this.components = new System.ComponentModel.Container();
            this.panel2 = new System.Windows.Forms.Panel();
            this.paintBox = new McScanner.Define.Forms.PaintBox();
            this.vRuler = new McScanner.Define.Forms.VRuler();
            this.hRuler = new McScanner.Define.Forms.HRuler();
            this.vScrollBar = new System.Windows.Forms.VScrollBar();
            this.panel3 = new System.Windows.Forms.Panel();
            this.hScrollBar = new System.Windows.Forms.HScrollBar();
            this.pageTabSplitter = new System.Windows.Forms.Splitter();
            this.panel4 = new System.Windows.Forms.Panel();
            this.designerPageTab = new McScanner.Define.Forms.MainPageTab();
            this.mouseModeMenu = new ElteLor.Windows.Forms.MirenoContextMenu();
            this.addMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem1 = new System.Windows.Forms.MenuItem();
            this.copyMenuItem = new System.Windows.Forms.MenuItem();
            this.pasteMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem2 = new System.Windows.Forms.MenuItem();
            this.deleteMenuItem = new System.Windows.Forms.MenuItem();
            this.menuItem3 = new System.Windows.Forms.MenuItem();
            this.changeImageMenuItem = new System.Windows.Forms.MenuItem();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.zoomMenu = new ElteLor.Windows.Forms.MirenoContextMenu();
            this.panPopUpMenuItem = new System.Windows.Forms.MenuItem();
            this.cl = new McScanner.Tools.ControlLocalizer(this.components);
            this.panel2.SuspendLayout();
            this.panel3.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.paintBox);
            this.panel2.Controls.Add(this.vRuler);
            this.panel2.Controls.Add(this.hRuler);
            this.panel2.Controls.Add(this.vScrollBar);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(512, 300);
            this.panel2.TabIndex = 1;
            // 
            // paintBox
            // 
            this.paintBox.AllowDrop = true;
            this.paintBox.BackColor = System.Drawing.SystemColors.GrayText;
            this.paintBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.paintBox.Location = new System.Drawing.Point(24, 24);
            this.paintBox.Name = "paintBox";
            this.paintBox.Size = new System.Drawing.Size(467, 255);
            this.paintBox.TabIndex = 0;
            this.paintBox.DragOver += new System.Windows.Forms.DragEventHandler(this.paintBox_DragOver);
            this.paintBox.MouseDown += new System.Windows.Forms.MouseEventHandler(this.paintBox_MouseDown);
            this.paintBox.MouseMove += new System.Windows.Forms.MouseEventHandler(this.paintBox_MouseMove);
            this.paintBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.paintBox_DragDrop);
            this.paintBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.paintBox_DragEnter);
            this.paintBox.Resize += new System.EventHandler(this.paintBox_Resize);
            this.paintBox.Paint += new System.Windows.Forms.PaintEventHandler(this.paintBox_Paint);
            this.paintBox.MouseUp += new System.Windows.Forms.MouseEventHandler(this.paintBox_MouseUp);
            this.paintBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.paintBox_KeyDown);
            // 
            // vRuler
            // 
            this.vRuler.Divisions = 0;
            this.vRuler.Dock = System.Windows.Forms.DockStyle.Left;
            this.vRuler.FarMargin = 0F;
            this.vRuler.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.vRuler.Location = new System.Drawing.Point(0, 24);
            this.vRuler.Name = "vRuler";
            this.vRuler.NearMargin = 0F;
            this.vRuler.PageLenght = 0F;
            this.vRuler.SelectionEnd = 0F;
            this.vRuler.SelectionStart = 0F;
            this.vRuler.Size = new System.Drawing.Size(24, 255);
            this.vRuler.StartPage = 0F;
            this.vRuler.Step = 0F;
            this.vRuler.TabIndex = 5;
            this.vRuler.UnitSize = 0F;
            this.vRuler.Visible = false;
            // 
            // hRuler
            // 
            this.hRuler.Divisions = 0;
            this.hRuler.Dock = System.Windows.Forms.DockStyle.Top;
            this.hRuler.FarMargin = 0F;
            this.hRuler.Font = new System.Drawing.Font("Arial", 6F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(204)));
            this.hRuler.FreeSpace = 24;
            this.hRuler.Location = new System.Drawing.Point(0, 0);
            this.hRuler.Name = "hRuler";
            this.hRuler.NearMargin = 0F;
            this.hRuler.PageLenght = 0F;
            this.hRuler.SelectionEnd = 0F;
            this.hRuler.SelectionStart = 0F;
            this.hRuler.Size = new System.Drawing.Size(491, 24);
            this.hRuler.StartPage = 15F;
            this.hRuler.Step = 0F;
            this.hRuler.TabIndex = 4;
            this.hRuler.UnitSize = 0F;
            this.hRuler.Visible = false;
            this.hRuler.MouseDown += new System.Windows.Forms.MouseEventHandler(this.hRuler_MouseDown);
            // 
            // vScrollBar
            // 
            this.vScrollBar.Dock = System.Windows.Forms.DockStyle.Right;
            this.vScrollBar.Enabled = false;
            this.vScrollBar.LargeChange = 1;
            this.vScrollBar.Location = new System.Drawing.Point(491, 0);
            this.vScrollBar.Name = "vScrollBar";
            this.vScrollBar.Size = new System.Drawing.Size(17, 279);
            this.vScrollBar.TabIndex = 1;
            this.vScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.vScrollBar_Scroll);
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.hScrollBar);
            this.panel3.Controls.Add(this.pageTabSplitter);
            this.panel3.Controls.Add(this.panel4);
            this.panel3.Controls.Add(this.designerPageTab);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(0, 279);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(508, 17);
            this.panel3.TabIndex = 0;
            // 
            // hScrollBar
            // 
            this.hScrollBar.Dock = System.Windows.Forms.DockStyle.Fill;
            this.hScrollBar.Enabled = false;
            this.hScrollBar.LargeChange = 1;
            this.hScrollBar.Location = new System.Drawing.Point(101, 0);
            this.hScrollBar.Name = "hScrollBar";
            this.hScrollBar.Size = new System.Drawing.Size(390, 17);
            this.hScrollBar.TabIndex = 1;
            this.hScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(this.hScrollBar_Scroll);
            // 
            // pageTabSplitter
            // 
            this.pageTabSplitter.Location = new System.Drawing.Point(96, 0);
            this.pageTabSplitter.MinExtra = 100;
            this.pageTabSplitter.MinSize = 85;
            this.pageTabSplitter.Name = "pageTabSplitter";
            this.pageTabSplitter.Size = new System.Drawing.Size(5, 17);
            this.pageTabSplitter.TabIndex = 2;
            this.pageTabSplitter.TabStop = false;
            // 
            // panel4
            // 
            this.panel4.Dock = System.Windows.Forms.DockStyle.Right;
            this.panel4.Location = new System.Drawing.Point(491, 0);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(17, 17);
            this.panel4.TabIndex = 0;
            // 
            // designerPageTab
            // 
            this.designerPageTab.Dock = System.Windows.Forms.DockStyle.Left;
            this.designerPageTab.Location = new System.Drawing.Point(0, 0);
            this.designerPageTab.MinTabWidth = 50;
            this.designerPageTab.Name = "designerPageTab";
            this.designerPageTab.Size = new System.Drawing.Size(96, 17);
            this.designerPageTab.TabIndex = 3;
            this.designerPageTab.Tabs = new string[] {
        "page1"};
            // 
            // mouseModeMenu
            // 
            this.mouseModeMenu.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
            this.addMenuItem,
            this.menuItem1,
            this.copyMenuItem,
            this.pasteMenuItem,
            this.menuItem2,
            this.deleteMenuItem,
            this.menuItem3,
            this.changeImageMenuItem});
            // 
            // addMenuItem
            // 
            this.addMenuItem.Index = 0;
            this.addMenuItem.Text = "Thêm vùng";
            // 
            // menuItem1
            // 
            this.menuItem1.Index = 1;
            this.menuItem1.Text = "-";
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.Index = 2;
            this.copyMenuItem.Text = "Chép vùng";
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.Index = 3;
            this.pasteMenuItem.Text = "Dán vùng";
            // 
            // menuItem2
            // 
            this.menuItem2.Index = 4;
            this.menuItem2.Text = "-";
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.Index = 5;
            this.deleteMenuItem.Text = "Xóa vùng";
            // 
            // menuItem3
            // 
            this.menuItem3.Index = 6;
            this.menuItem3.Text = "-";
            // 
            // changeImageMenuItem
            // 
            this.changeImageMenuItem.Index = 7;
            this.changeImageMenuItem.Text = "Thay đổi ảnh mẫu";
            this.changeImageMenuItem.Click += new System.EventHandler(this.changeImageMenuItem_Click);
            // 
            // panPopUpMenuItem
            // 
            this.panPopUpMenuItem.Index = -1;
            this.panPopUpMenuItem.Text = "Pan";
            // 
            // cl
            // 
            this.cl.Control = this;
            this.cl.Section = "McDesigner";
            this.cl.Localize += new System.EventHandler(this.cl_Localize);
            // 
            // McDesigner
            // 
            this.Controls.Add(this.panel2);
            this.Name = "McDesigner";
            this.Size = new System.Drawing.Size(512, 300);
            this.VisibleChanged += new System.EventHandler(this.McDesigner_VisibleChanged);
            this.panel2.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.ResumeLayout(false);
            #endregion
        }

        /// <summary>
        /// Only switches to an add mode for the type; the control is created when the user places
        /// it with the mouse, and any type that is not a McControl subclass is rejected first.
        /// </summary>
        public void InsertControl(Type type)
        {
            #region McDesigner.AddComponent - Procedure

            if (!type.IsSubclassOf(typeof(McControl)))
                throw new ArgumentException("Type mast be derrived from ReportControl");
            MouseMode = new AddMouseMode(type);
            #endregion
        }

        /// <summary>
        /// Handler for the controller's NeedInvalidate event; it flags a view update for the tools
        /// before the full refresh.
        /// </summary>
        private void InvalidatePaintBox(object sender, EventArgs args)
        {
            #region McDesigner.InvalidatePaintBox - Procedure

            toolsArgs.UpdateView = true;
            InvalidatePaintBox();
            #endregion
        }

        /// <summary>
        /// Actions come before tools so the tools read current action states; tools consume and
        /// reset toolsArgs; the paint box is repainted last.
        /// </summary>
        private void InvalidatePaintBox()
        {
            #region McDesigner.InvalidatePaintBox - Procedure
            UpdateActions();
            UpdateTools();
            UpdateScrollBars();
            UpdateRulers();
            paintBox.Invalidate();
            #endregion
        }

        /// <summary>
        /// The controller is given the current paint-box size before it invalidates, so its layout
        /// matches the visible area.
        /// </summary>
        internal void InvalidateView()
        {
            #region McDesigner.InvalidateView - Procedure
            ViewController.ClientSize = paintBox.Size;
            ViewController.Invalidate();
            #endregion
        }

        private void LayoutPage(McPage p)
        {
            #region McDesigner.LayoutPage - Procedure


            #endregion
        }

        /// <summary>
        /// Texts are looked up under the "McDesigner" section, the same section set on the
        /// localizer.
        /// </summary>
        private void LocalizeTexts()
        {
            #region McDesigner.LocalizeTexts - Procedure
            Actions.Localize("McDesigner");
            #endregion
        }

        /// <summary>
        /// Rebuilt from scratch each call, so the lists reflect the live tree; both NameList and
        /// CheckExistName pay this full walk on every access.
        /// </summary>
        private void MakeNameList()
        {
            #region McDesigner.MakeNameList - Procedure
            nameList.Clear();
            badNames.Clear();
            foreach (McPage p in Document.Pages)
                AddNames(p);
            #endregion
        }

        /// <summary>
        /// Builds a template with a single page named "mcPage1"; if that page fails to create,
        /// nothing changes and no message appears.
        /// </summary>
        public void NewDocument()
        {
            #region McDesigner.NewDocument - Procedure

            if (!CheckSaveDocument()) return;
            McTemplate newDocument = new McTemplate();
            newDocument.Name = "Template";
            McPage newPage = new McPage("");
            if (!newPage.CreateError)
            {
                newPage.Name = "mcPage1";
                newDocument.Pages.Add(newPage);
                // The field is assigned directly rather than through Document, so ResetView below
                // is the one place the view is rebuilt.
                document = newDocument;
                docFileName = string.Empty;
                // A new document counts as modified, so closing or opening another one asks first.
                newFile = true;
                PubVars.fMain.Designer.ViewController.ViewedBitmap = null;

                ResetView();
            }


            #endregion
        }

        private void NewDocumentEvent(object sender, EventArgs e)
        {
            #region McDesigner.NewDocumentEvent - Procedure
            NewDocument();
            #endregion
        }

        /// <summary>
        /// Shared by ResetView; the null controller stands in for the view whenever no document is
        /// attached.
        /// </summary>
        private ViewController NewViewController()
        {
            #region McDesigner.NewViewController - Func
            if (Document != null)
                return new MainViewController(document);
            return new NullViewController();
            #endregion
        }

        void IMcMainService.ObjectBindingChanged(object component, string name, string oldValue, string newValue)
        {
            #region McDesigner.ObjectBindingChanged - Procedure


            #endregion
        }

        /// <summary>
        /// The property has already changed when this runs. The change is recorded in propsUpdate,
        /// not pushed directly, and UpdateView flushes it as one undo step. A rejected rename
        /// leaves the old name in place and records nothing.
        /// </summary>
        void IMcMainService.ObjectPropertyChanged(object component, string name, object oldValue, object newValue)
        {
            #region McDesigner.ObjectPropertyChanged - Procedure
            // The BeginCommand/EndCommand pair sits in try/finally so the nesting depth is
            // restored even if a rename check throws.
            BeginCommand();
            try
            {
                bool nameAccepted = true;
                if ((component is McControl) && (name == "Name"))
                {
                    McControl c = component as McControl;
                    string s = (string)newValue;

                    // The old name is put back before the checks so that CheckExistName, which
                    // rebuilds the name list from the live tree, does not find the control's own
                    // new name and reject it as a duplicate.
                    c.Name = (string)oldValue; // to fix check name bug

                    // The syntax check runs before the uniqueness check, so an invalid name is
                    // rejected without building the name list.
                    if (!CheckName(s))
                        nameAccepted = false;
                    else
                        if (!CheckExistName(s))
                        nameAccepted = false;
                    else
                        c.Name = s;
                }
                if (nameAccepted)
                {
                    if (propsUpdate == null)
                        propsUpdate = new CompositeCommand();
                    // The new value comes before the old one, matching every other
                    // ChangePropertyCommand in this class.
                    propsUpdate.Commands.Add(
                        new ChangePropertyCommand(component, name, newValue, oldValue));
                }
            }
            finally
            {
                EndCommand();
            }
            #endregion
        }

        private void OpenEvent(object sender, EventArgs e)
        {
            #region McDesigner.OpenEvent - Procedure
            OpenTemplate();
            #endregion
        }

        /// <summary>
        /// Load errors are shown and the current document is left unchanged.
        /// </summary>
        private void OpenTemplate()
        {
            #region McDesigner.OpenTemplate - Procedure
            if (!CheckSaveDocument()) return;
            // Passing true opens the dialog for opening; SaveDocumentAs passes false for saving.
            OpenSaveTemplate frm = new OpenSaveTemplate(true);
            if (frm.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // The Document setter resets the view once; the explicit ResetView below runs
                    // after the file state is set, so the refreshed actions see the new name and a
                    // clean state.
                    Document = (McTemplate)new XmlSerializationManager().DeSerialize(frm.FileName);
                    docFileName = frm.FileName;
                    newFile = false;
                    PubVars.fMain.Designer.ViewController.ViewedBitmap = null;
                    ResetView();
                }
                catch (Exception ee)
                {
                    // Deserialization or cast errors leave the old document and file name in
                    // place.
                    MsgBox.Show(ee.Message, PubVars.ProNameBrief, MsgBoxButton.OK, MsgBoxIcon.Error);
                }
            }
            #endregion
        }

        /// <summary>
        /// ResetView runs even when the same document is passed, which the Document setter alone
        /// would skip, so the history and selection are always cleared.
        /// </summary>
        public void OpenTemplate(McTemplate doc)
        {
            #region McDesigner.OpenTemplate - Procedure

            Document = doc;
            ResetView();
            #endregion
        }

        /// <summary>
        /// Selects the page shown by the controller so the property tools display its settings.
        /// </summary>
        private void PagePropertiesEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.PagePropertiesEvent - Procedure

            if (Document != null)
                if (Document.Pages.Count > 0)
                    Selection.Select(Document.Pages[ViewController.PageNumber]);
            UpdateView();
            #endregion
        }

        private void PageWidthEvent(object sender, EventArgs e)
        {
            #region McDesigner.PageWidthEvent - Procedure
            // The controller works out the scale that fits the page width into the client area.
            ViewController.Zoom = new Zoom(ZoomMode.PageWidth);
            #endregion
        }

        /// <summary>
        /// Switches to an add mode seeded with the field prepared in DragEnter, then clears
        /// dragTextBox so the next drag starts fresh.
        /// </summary>
        private void paintBox_DragDrop(object sender, System.Windows.Forms.DragEventArgs e)
        {
            #region McDesigner.paintBox_DragDrop - Procedure

            McDragData dragData = (McDragData)e.Data.GetData(typeof(McDragData));
            Point screenCoords = this.PointToClient(new Point(e.X, e.Y));
            MouseMode = new AddMouseMode(dragTextBox);
            dragTextBox = null;
            #endregion
        }

        private void paintBox_DragEnter(object sender, System.Windows.Forms.DragEventArgs e)
        {
            #region McDesigner.paintBox_DragEnter - Procedure

            // Only drags carrying McDragData prepare a field; any other data leaves dragTextBox
            // null and the drop is refused.
            if (e.Data.GetDataPresent(typeof(McDragData)))
            {
                McDragData data = (McDragData)e.Data.GetData(typeof(McDragData));
                dragTextBox = new McField();
                dragTextBox.Text = "";
            }
            else
            {
                dragTextBox = null;
            }
            #endregion
        }

        /// <summary>
        /// Copy is offered only while DragEnter has prepared a field.
        /// </summary>
        private void paintBox_DragOver(object sender, System.Windows.Forms.DragEventArgs e)
        {
            #region McDesigner.paintBox_DragOver - Procedure
            if (this.dragTextBox != null)
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
            #endregion
        }

        /// <summary>
        /// Keys first go to the selected controls in select mode; Tab cycles the selection only if
        /// no control moved. Pan keys act only when no movable selection is active, so arrows
        /// either move controls or pan, never both.
        /// </summary>
        private void paintBox_KeyDown(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            #region McDesigner.paintBox_KeyDown - Procedure
            bool changed = false;
            // Same per-pixel conversion as ProcessKey, used here for Shift+arrow panning.
            float wp1pixel = 1.0f / ViewController.ScaleFactor / ViewController.Zoom.Scale;
            if ((MouseMode is SelectMouseMode) && !Selection.IsEmpty)
            {

                foreach (McControl r in Selection.MainSelection)
                    changed |= ProcessKey(r, e);
                // Tab only cycles the selection when no selected control handled the key.
                if (!changed)
                    switch (e.KeyCode)
                    {
                        case Keys.Tab:
                            if (e.Shift)
                                Selection.Prev();
                            else
                                Selection.Next();
                            break;
                    }
            }
            // Unmodified zoom, page and Escape keys work in any mouse mode.
            if (!e.Shift && !e.Control && !e.Alt)
            {
                switch (e.KeyCode)
                {
                    case Keys.Add:
                        ViewController.ZoomIn();
                        break;
                    case Keys.Subtract:
                        ViewController.ZoomOut();
                        break;
                    // Delete on an empty selection reaches the throw in DeleteSelectedObjects.
                    case Keys.Delete:
                        DeleteSelectedObjects();
                        break;
                    // Page Up and Page Down scroll the view; Home and End jump to the page edges.
                    case Keys.Prior:
                        ViewController.PageUp();
                        break;
                    case Keys.Next:
                        ViewController.PageDown();
                        break;
                    case Keys.End:
                        ViewController.PageEnd();
                        break;
                    case Keys.Home:
                        ViewController.PageHome();
                        break;
                    // Escape climbs one level up the tree from the main selection; with no main
                    // selection it clears the selection.
                    case Keys.Escape:
                        if (Selection.Main == null)
                        {
                            Selection.Clear();
                        }
                        else
                        {
                            Selection.Select(Selection.Main.Parent as McControl);
                        }
                        break;
                    default:
                        break;
                }
            }
            // Arrows pan only outside select mode, with nothing selected, or when the main
            // selection is a page.
            if (!(MouseMode is SelectMouseMode) || Selection.IsEmpty || (Selection.Main is McPage))
            {
                if (!e.Shift && !e.Control && !e.Alt)
                    switch (e.KeyCode)
                    {
                        // An unmodified arrow pans one grid step.
                        case Keys.Left:
                            // Arrow panning is opposite to the key direction in sign: Left passes
                            // a positive offset, moving the view content right.
                            ViewController.PanView(Document.GridStep, 0.0f);
                            break;
                        case Keys.Right:
                            ViewController.PanView(-Document.GridStep, 0.0f);
                            break;
                        case Keys.Up:
                            ViewController.PanView(0.0f, Document.GridStep);
                            break;
                        case Keys.Down:
                            ViewController.PanView(0.0f, -Document.GridStep);
                            break;
                        default:
                            break;
                    }
                else if (e.Shift && !e.Control && !e.Alt)
                    switch (e.KeyCode)
                    {
                        // Shift+arrow pans one screen pixel expressed in document units.
                        case Keys.Left:
                            ViewController.PanView(wp1pixel, 0.0f);
                            break;
                        case Keys.Right:
                            ViewController.PanView(-wp1pixel, 0.0f);
                            break;
                        case Keys.Up:
                            ViewController.PanView(0.0f, wp1pixel);
                            break;
                        case Keys.Down:
                            ViewController.PanView(0.0f, -wp1pixel);
                            break;
                        default:
                            break;
                    }
            }
            // Only control moves trigger a redraw here; the pan and zoom calls leave repainting to
            // the controller.
            if (changed)
                UpdateView();
            #endregion
        }

        private void DoPaintBoxClick(MouseEventArgs e)
        {
            // Focus moves to the paint box so later key presses reach paintBox_KeyDown.
            paintBox.Focus();
            // Stored for the context menu's add item, which replays a click at this point.
            location = e.Location;
            MouseMode.MouseDown(new MouseModeArgs(
                e, ModifierKeys));
            RefreshCursor();
        }

        /// <summary>
        /// Right click first runs the normal mouse-mode press, then opens the context menu: on a
        /// field it offers copy and delete and selects the field unless it is already selected;
        /// elsewhere it offers add and image change.
        /// </summary>
        private void paintBox_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            #region McDesigner.paintBox_MouseDown - Procedure

            DoPaintBoxClick(e);
            if (document != null && e.Button == MouseButtons.Right && ShowContextMenu)
            {
                // Hit-tests the same point the mouse mode just received.
                McControl obj = viewController.GetObjectAt(e.Location);
                if (obj is McField == false)
                {
                    this.copyMenuItem.Enabled = false;
                    this.deleteMenuItem.Enabled = false;
                    this.addMenuItem.Enabled = true;
                    this.changeImageMenuItem.Enabled = true;
                }
                else
                {
                    this.addMenuItem.Enabled = false;
                    this.copyMenuItem.Enabled = true;
                    this.deleteMenuItem.Enabled = true;
                    this.changeImageMenuItem.Enabled = false;
                    if (!this.selection.Selection.Contains(obj))
                    {
                        this.selection.Clear();
                        this.selection.Add(obj);
                    }
                }
                // Unlike UpdateActions, this only checks that the clipboard holds some data, not
                // that it is text.
                this.pasteMenuItem.Enabled = !(Clipboard.GetDataObject() == null);
                mouseModeMenu.Show(paintBox, e.Location);
            }
            #endregion
        }

        private void paintBox_MouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // The cursor is refreshed after every move because the mode may change it while
            // dragging or hovering.
            MouseMode.MouseMove(new MouseModeArgs(
                e, ModifierKeys));
            RefreshCursor();

        }

        private void paintBox_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MouseMode.MouseUp(new MouseModeArgs(
                e, ModifierKeys));
            RefreshCursor();
        }

        private void paintBox_MouseWheel(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            // Focus moves to the paint box first, as with clicks, before the mode handles the
            // wheel.
            paintBox.Focus();
            MouseMode.MouseWheel(new MouseModeArgs(
                e, ModifierKeys));
        }

        private void paintBox_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
        {
            // The mode paints after the controller, so its drawing lies on top of the page.
            ViewController.Paint(e.Graphics);
            MouseMode.Paint(e);
        }

        /// <summary>
        /// A minimized or collapsed box reports an empty size, which is not passed to the view.
        /// </summary>
        private void paintBox_Resize(object sender, System.EventArgs e)
        {
            if (!paintBox.Size.IsEmpty)
                ViewController.ClientSize = paintBox.Size;
        }
        private void PanModeEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.PanModeEvent - Procedure
            // Goes through the MouseMode setter, so the shared Pan instance is cloned before use.
            MouseMode = MainMouseMode.Pan;
            #endregion
        }

        /// <summary>
        /// Pasted controls go into the selected container, else the selection's parent, else the
        /// current page. Every item must accept that container and be accepted by it, or nothing is
        /// pasted. Deserialization or cast failures are caught and shown as a message.
        /// </summary>
        private void PasteFromClipboard()
        {
            #region McDesigner.PasteFromClipboard - Procedure
            IDataObject data = Clipboard.GetDataObject();
            // Empty text or text that is not a string ends the paste silently.
            string text = (string)data.GetData(typeof(string));
            if (text == null || text == string.Empty)
                return;
            McClipboard clip = null;
            try
            {
                using (StringReader reader = new StringReader(text))
                    clip = (McClipboard)new XmlSerializationManager().DeSerialize(reader);

                IContainerControl container = null;
                // E.g. a selected page receives the paste itself, while a selected field hands the
                // paste to its parent page.
                if ((Selection.IsEmpty == false) && (Selection.Main is IContainerControl))
                    container = Selection.Main as IContainerControl;
                else
                    if (Selection.Main != null && (Selection.Main.Parent is IContainerControl))
                    container = Selection.Main.Parent as IContainerControl;
                else container = Document.Pages[PageNumber];
                // All items are validated before anything changes, so a paste is never partly
                // applied.
                bool validForAdd = true;
                foreach (McControl r in clip.Controls)
                    if (!r.IsValidParent((container as McControl)) || !container.IsValidChild(r))
                    {
                        validForAdd = false;
                        break;
                    }
                if (validForAdd)
                {
                    // Cleared before the undo group opens; the pasted controls are selected once
                    // they are in the tree.
                    Selection.Clear();
                    BeginCommand();
                    try
                    {
                        // The pasted items are added to the name list after the existing tree, so
                        // any whose name is already used land in badNames and are renamed after
                        // insertion.
                        MakeNameList();
                        // After the existing tree is listed, AddNames puts each pasted item whose
                        // name is taken into badNames.
                        foreach (McControl r in clip.Controls)
                            AddNames(r);
                        McControl[] pastedControls = new McControl[clip.Controls.Count];
                        int j = 0;
                        foreach (McControl r in clip.Controls)
                        {
                            (r as McField).FieldNum = container.Controls.Count;
                            (r as McField).Index = container.Controls.Count;
                            (r as McField).Text = "";
                            // Each pasted field takes the current child count as its FieldNum and
                            // Index before insertion, so a field pasted into a page of 5 controls
                            // gets 5, and the next gets 6.
                            container.Controls.Add(r);
                            // Count - 1 is the slot just filled by Add, so undo removes exactly
                            // this control.
                            AddCommand(new AddCommand(r, container.Controls, container.Controls.Count - 1));

                            pastedControls[j++] = r;
                        }
                        // Renames run after insertion, so SetNewName sees the live list and the
                        // new names are unique within the document.
                        RenameBadNames();
                        Selection.AddRange(pastedControls);
                        // The clipboard object is emptied so the inserted controls are no longer
                        // held by it.
                        clip.Controls.Clear();

                    }
                    finally
                    {
                        EndCommand();
                    }
                }
                else MsgBox.Show("Tập tin mẫu bị lỗi!", PubVars.ProNameBrief);
            }
            catch
            {
                // Any error in deserializing, validating or inserting ends here; a group already
                // open is still closed by the inner finally.
                MsgBox.Show("Không thể dán được từ clipboard!", PubVars.ProNameBrief);
            }
            // Runs on every path that gets past the empty-text check, so pending flags and the
            // view are refreshed even after a failure.
            UpdateView();
            #endregion
        }

        private void PasteObjectsEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.PasteObjectsEvent - Procedure
            PasteFromClipboard();
            #endregion
        }

        private void PrepareActions()
        {
            #region McDesigner.PrepareActions - Procedure
            // F2 to F5 switch between select, pan, zoom-in and zoom-out modes.
            selectModeAction = new Action(Actions, "SelectMode", "&Select", "Select mode", false, new EventHandler(SelectModeEvent), Shortcut.F2);
            panModeAction = new Action(Actions, "PanMode", "&Pan", "Pan mode", false, new EventHandler(PanModeEvent), Shortcut.F3);
            zoomInModeAction = new Action(Actions, "ZoomInMode", "Zoom &In", "ZoomIn", false, new EventHandler(ZoomInModeEvent), Shortcut.F4);
            zoomOutModeAction = new Action(Actions, "ZoomOutMode", "Zoom &Out", "ZoomOut", false, new EventHandler(ZoomOutModeEvent), Shortcut.F5);
            openAction = new Action(Actions, "Open", "&Open", "Open template",
                false, new EventHandler(OpenEvent), Shortcut.CtrlO);
            saveAction = new Action(Actions, "Save", "&Save", "Save template",
                false, new EventHandler(SaveEvent), Shortcut.CtrlS);
            saveAsAction = new Action(Actions, "SaveAs", "S&ave As...", "Save template as...",
                false, new EventHandler(SaveAsEvent));
            undoAction = new Action(Actions, "Undo", "&Undo", "Undo",
                false, new EventHandler(UndoEvent), Shortcut.CtrlZ);
            redoAction = new Action(Actions, "Redo", "&Redo", "Redo",
                false, new EventHandler(RedoEvent), Shortcut.CtrlShiftZ);
            newDocumentAction = new Action(Actions, "NewDocument", "&New", "New document",
                false, new EventHandler(NewDocumentEvent), Shortcut.CtrlN);
            addPageAction = new Action(Actions, "AddPage", "&Add Page", "Add new page",
                false, new EventHandler(AddPageEvent));
            deletePageAction = new Action(Actions, "DeletePage", "&Delete Page", "Delete current page",
                false, new EventHandler(DeletePageEvent));
            deleteObjectsAction = new Action(Actions, "DeleteObjects", "&Delete Objects", "Delete selected objects",
                false, new EventHandler(DeleteObjectsEvent), Shortcut.CtrlD);
            copyObjectsAction = new Action(Actions, "CopyObjects", "&Copy Objects", "Copy selected objects to clipboard",
                false, new EventHandler(CopyObjectsEvent), Shortcut.CtrlC);
            pasteObjectsAction = new Action(Actions, "PasteObjects", "&Paste Objects", "Paste objects from clipboard",
                false, new EventHandler(PasteObjectsEvent), Shortcut.CtrlV);
            showGridAction = new Action(Actions, "ShowGrid", "Show &Grid", "Show grid",
                false, new EventHandler(ShowGridEvent));
            snapToGridAction = new Action(Actions, "SnapToGrid", "S&nap to Grid", "Snap to grid",
                false, new EventHandler(SnapToGridEvent));
            showRulersAction = new Action(Actions, "ShowRulers", "Show R&ulers", "Show rulers",
                false, new EventHandler(ShowRulersActionEvent));
            wholePageAction = new Action(Actions, "WholePage", "W&hole Page", "Fit to whole page",
                false, new EventHandler(WholePageEvent));
            pageWidthAction = new Action(Actions, "PageWidth", "Page &Width", "Fit to page width",
                false, new EventHandler(PageWidthEvent));
            actualSizeAction = new Action(Actions, "ActualSize", "&Actual Size", "Actual size",
                false, new EventHandler(ActualSizeEvent));
            aboutAction = new Action(Actions, "About", "About", "About",
                false, new EventHandler(ShowAboutEvent));
            // Each standard zoom gets its action bound to a new blank zoom-menu item, and
            // ZoomEvent later recovers the percentage from the action's name.
            foreach (int z in standardZooms)
                (new Action(Actions, "Zoom" + z.ToString(), z.ToString() + "%", z.ToString() + "%",
                     false, new EventHandler(ZoomEvent))).BindControl(
                    zoomMenu.MenuItems.Add(""));
            // A separator is appended after the zoom entries.
            zoomMenu.MenuItems.Add("-");
            PrepareMouseModeMenu();
            #endregion
        }

        /// <summary>
        /// Texts are formatted and click handlers attached here for the four editing items; the
        /// image item's handler is attached in InitializeComponent.
        /// </summary>
        private void PrepareMouseModeMenu()
        {
            #region McDesigner.PrepareMouseModeMenu - Procedure
            addMenuItem.Text = Common.FormatText(addMenuItem.Text);
            copyMenuItem.Text = Common.FormatText(copyMenuItem.Text);
            pasteMenuItem.Text = Common.FormatText(pasteMenuItem.Text);
            deleteMenuItem.Text = Common.FormatText(deleteMenuItem.Text);

            addMenuItem.Click += new EventHandler(addMenuItem_Click);
            copyMenuItem.Click += new EventHandler(copyMenuItem_Click);
            pasteMenuItem.Click += new EventHandler(pasteMenuItem_Click);
            deleteMenuItem.Click += new EventHandler(deleteMenuItem_Click);
            #endregion
        }

        /// <summary>
        /// These menu handlers forward to the action handlers with null arguments, which those
        /// handlers never read.
        /// </summary>
        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            DeleteObjectsEvent(null, null);
        }
        private void pasteMenuItem_Click(object sender, EventArgs e)
        {
            PasteObjectsEvent(null, null);
        }
        private void copyMenuItem_Click(object sender, EventArgs e)
        {
            CopyObjectsEvent(null, null);
        }

        /// <summary>
        /// Simulates a press at the last click point and a release 10 pixels right and down, so the
        /// add tool creates a field of that size. The parent of this control's parent must be the
        /// main form.
        /// </summary>
        private void addMenuItem_Click(object sender, EventArgs e)
        {
            MainForm mainForm = (MainForm)this.Parent.Parent;
            // The toolbox call comes first, so the synthetic press below reaches whatever mouse
            // mode it leaves active.
            mainForm.designerToolBox.SetFieldClick();
            MouseEventArgs mouseArgs = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, this.location.X,
                this.location.Y, 0);
            this.DoPaintBoxClick(mouseArgs);
            mouseArgs = new MouseEventArgs(System.Windows.Forms.MouseButtons.Left, 1, this.location.X + 10,
                this.location.Y + 10, 0);
            this.paintBox_MouseUp(null, mouseArgs);
        }

        /// <summary>
        /// Arrow keys move a control one grid step snapped to the grid; with Control, one screen
        /// pixel in document units; with Shift, the size changes by one pixel instead. Returns true
        /// only if a Location or Size command was recorded.
        /// </summary>
        private bool ProcessKey(McControl r, System.Windows.Forms.KeyEventArgs e)
        {
            #region McDesigner.ProcessKey - Func
            // One screen pixel in document units, e.g. scale factor 4 at 50% zoom gives 1 / 4 /
            // 0.5 = 0.5 units.
            float wp1pixel = 1.0f / ViewController.ScaleFactor / ViewController.Zoom.Scale;
            // Plain arrows move by this step and snap the moved axis to the grid.
            float step = Document.GridStep;
            Vector newPoint = r.Location;
            Vector newSize = r.Size;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (!e.Shift)
                        if (!e.Control)
                            newPoint = new Vector(r.Location.X - step, r.Location.Y).QuantX(step);
                        else
                            newPoint = new Vector(r.Location.X - wp1pixel, r.Location.Y);
                    else newSize = new Vector(r.Size.Width - wp1pixel, r.Size.Height);
                    break;
                case Keys.Right:
                    if (!e.Shift)
                        if (!e.Control)
                            newPoint = new Vector(r.Location.X + step, r.Location.Y).QuantX(step);
                        else
                            newPoint = new Vector(r.Location.X + wp1pixel, r.Location.Y);
                    else newSize = new Vector(r.Size.Width + wp1pixel, r.Size.Height);
                    break;
                case Keys.Up:
                    if (!e.Shift)
                        if (!e.Control)
                            newPoint = new Vector(r.Location.X, r.Location.Y - step).QuantY(step);
                        else
                            newPoint = new Vector(r.Location.X, r.Location.Y - wp1pixel);
                    else
                        newSize = new Vector(r.Size.Width, r.Size.Height - wp1pixel);
                    break;
                case Keys.Down:
                    if (!e.Shift)
                        if (!e.Control)
                            newPoint = new Vector(r.Location.X, r.Location.Y + step).QuantY(step);
                        else
                            newPoint = new Vector(r.Location.X, r.Location.Y + wp1pixel);
                    else
                        newSize = new Vector(r.Size.Width, r.Size.Height + wp1pixel);
                    break;
            }
            BeginCommand();
            // Only properties that actually changed are recorded, so an unrelated key adds no undo
            // entry.
            if (newPoint != r.Location)
                AddCommand(new ChangePropertyCommand(r, "Location", newPoint, r.Location));
            if (newSize != r.Size)
                AddCommand(new ChangePropertyCommand(r, "Size", newSize, r.Size));
            // Read before EndCommand, which clears the composite when this is the outermost group.
            bool result = compositeCommand.Commands.Count > 0;
            // Applied after recording, since the commands captured the current values as their old
            // values.
            r.Location = newPoint;
            r.Size = newSize;
            EndCommand();
            return result;
            #endregion
        }

        public void Redo()
        {
            #region McDesigner.Redo - Procedure
            // Redo may remove controls again, so the selection is checked before the view refresh.
            commands.Redo();
            ValidateSelection();
            toolsArgs.SelectionChange = true;
            UpdateView();
            #endregion
        }

        private void RedoEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.RedoEvent - Procedure
            Redo();
            #endregion
        }

        private void RefreshCursor()
        {
            #region McDesigner.RefreshCursor - Procedure
            // Reads the cursor from whichever mode is active.
            paintBox.Cursor = MouseMode.Cursor;
            #endregion
        }

        private void McDesigner_VisibleChanged(object sender, EventArgs e)
        {
            #region McDesigner.McDesigner_VisibleChanged - Procedure
            // Focus goes to the paint box whenever the designer becomes visible, so keys work at
            // once.
            if (Visible) paintBox.Focus();
            #endregion
        }

        /// <summary>
        /// A document change rebuilds the view controller and clears the undo history and
        /// selection, so undo never crosses documents. Duplicate names are repaired here for
        /// templates before any command is recorded.
        /// </summary>
        private void ResetView()
        {
            #region McDesigner.ResetView - Procedure
            ViewController newController = NewViewController();
            newController.ClientSize = this.paintBox.Size;
            // ClientSize is set before the controller is assigned, because the setter calls
            // UpdateView, which relies on a valid size.
            ViewController = newController;
            // Every document change starts in select mode.
            MouseMode = MainMouseMode.Select;
            RefreshCursor();

            if ((Document != null) && Document.IsTemplate)
                CheckNames();

            // Cleared after CheckNames, so a duplicate-name repair can never be undone.
            commands.Clear();
            Selection.Clear();
            // With nothing selected, the document itself is the selected object shown to tools.
            Selection.SelectedObject = Document;
            toolsArgs.SelectionChange = true;
            // Init and DocumentChanged tell the tools a fresh document is in place.
            toolsArgs.Init = true;
            toolsArgs.DocumentChanged = true;
            // Page tabs are shown only for templates.
            UpdatePageTabVisible();
            UpdateView();
            #endregion
        }

        private void SaveAsEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.SaveAsEvent - Procedure
            SaveDocumentAs();
            #endregion
        }

        /// <summary>
        /// With a file name already set, marks are recomputed from each page's existing MarkType
        /// without asking; otherwise it falls through to Save As, which asks for the mark choice.
        /// </summary>
        public void SaveDocument()
        {
            #region McDesigner.SaveDocument - Procedure
            if (docFileName != string.Empty)
            {
                for (int pageIndex = 0; pageIndex < Document.Pages.Count; pageIndex++)
                {
                    Document.Pages[pageIndex].CalculateForMarks();
                }
                SaveTemplate();
            }
            else
                SaveDocumentAs();
            #endregion
        }

        /// <summary>
        /// The chosen name is kept from this point; SaveTemplate runs only when SaveMarks returns
        /// true.
        /// </summary>
        public void SaveDocumentAs()
        {
            #region McDesigner.SaveDocumentAs - Procedure
            OpenSaveTemplate frm = new OpenSaveTemplate(false);
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                docFileName = frm.FileName;
                if (SaveMarks())
                    SaveTemplate();
            }
            #endregion
        }

        private void SaveEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.SaveEvent - Procedure
            SaveDocument();
            #endregion
        }

        private void SaveTemplate()
        {
            #region McDesigner.SaveTemplate - Procedure
            // UpdateBeforeSave copies images and renumbers fields; a false result stops the save
            // without a message here.
            if (!UpdateBeforeSave()) return;
            try
            {
                new XmlSerializationManager().Serialize(document, docFileName);
                // Marks the current stack position as saved, so IsModified turns false together
                // with newFile.
                commands.Save();
                newFile = false;
                UpdateView();
                MsgBox.Show("Tập Tin Mẫu Đã Lưu!", PubVars.ProNameBrief);
            }
            catch (Exception ex)
            {
                // On a serialization error the stack is not marked, so the document still counts
                // as modified.
                MsgBox.Show(ex.Message, PubVars.ProNameBrief);
            }
            #endregion
        }

        /// <summary>
        /// Keeps the viewed page in step with the selection. Changing PageNumber reselects the
        /// page, so the main control is stored first and selected alone afterwards.
        /// </summary>
        private void SelectionChanged(object sender, System.EventArgs e)
        {
            #region McDesigner.SelectionChanged - Procedure
            toolsArgs.SelectionChange = true;
            // An empty selection falls back to the document.
            if (Selection.IsEmpty)
                Selection.SelectedObject = Document;
            else
                if (Selection.SelectedObject is McPage)
            {
                // Selecting a page on another tab switches the view to it.
                if (CurrentPage != Selection.SelectedObject)
                    PageNumber = Document.Pages.IndexOf((McPage)Selection.SelectedObject);
            }
            else
                    if (Selection.Main.Page != CurrentPage)
            {
                McControl last = Selection.Main;
                PageNumber = Document.Pages.IndexOf(Selection.Main.Page);
                Selection.Select(last);
            }
            UpdateView();
            #endregion
        }

        private void SelectModeEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.SelectModeEvent - Procedure
            MouseMode = MainMouseMode.Select;
            #endregion
        }

        /// <summary>
        /// Takes the lowest free number for the control's type prefix and registers it at once, so
        /// several renames in one pass never hand out the same name.
        /// </summary>
        private void SetNewName(McControl r)
        {
            #region McDesigner.SetNewName - Procedure
            int i;
            string prefix = r.GetType().Name;
            prefix = prefix.Substring(0, 1).ToLower() + prefix.Substring(1);
            // E.g. a McField with mcField1 taken becomes mcField2.
            for (i = 1; (i < int.MaxValue) && (nameList.ContainsKey(prefix + i.ToString()) == true); i++) ;
            r.Name = prefix + i.ToString();
            // Registering the name at once keeps later renames in the same pass from reusing it.
            nameList.Add(r.Name, r);
            #endregion
        }

        internal void SetStatusText(string text)
        {
            #region McDesigner.SetStatusText - Procedure
            // Forwards the text to every registered tool.
            foreach (IMainTool tool in Tools)
                tool.SetStatusText(text);
            #endregion
        }

        private void ShowAboutEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ShowAboutEvent - Procedure
            About frm = new About();
            frm.ShowDialog(this);
            #endregion
        }

        private void ShowGridEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ShowGridEvent - Procedure
            // The flag is toggled first, so the command's new value is the current flag and its
            // old value is the negation.
            if (Document != null)
            {
                Document.ShowGrid = !Document.ShowGrid;
                AddCommand(new ChangePropertyCommand(Document, "ShowGrid", Document.ShowGrid, !Document.ShowGrid));
                UpdateView();
            }
            #endregion
        }

        private void ShowObjectBoundsEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ShowObjectBoundsEvent - Procedure
            // Only the main controller has an object-bounds flag; the null controller ignores the
            // request.
            if (ViewController is MainViewController)
                (ViewController as MainViewController).ShowObjectBounds = !(ViewController as MainViewController).ShowObjectBounds;
            #endregion
        }

        private void ShowRulersActionEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ShowRulersActionEvent - Procedure
            ShowRulers = !ShowRulers;
            #endregion
        }

        /// <summary>
        /// Lets outside controls pop up the zoom menu at a point they choose.
        /// </summary>
        public void ShowZoomMenu(Control owner, Point location)
        {
            #region McDesigner.ShowZoomMenu - Procedure

            zoomMenu.Show(owner, location);
            #endregion
        }

        private void SnapToGridEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.SnapToGridEvent - Procedure
            // Toggled first and then recorded, as in ShowGridEvent; UpdateActions disables the
            // action while no document is attached.
            Document.SnapToGrid = !Document.SnapToGrid;
            AddCommand(new ChangePropertyCommand(Document, "SnapToGrid", Document.SnapToGrid, !Document.SnapToGrid));
            UpdateView();
            #endregion
        }

        /// <summary>
        /// Any service type other than the two interfaces yields null.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType)
        {
            #region McDesigner.GetService - Func
            if (serviceType == typeof(IMcMainService))
                return this;
            if (serviceType == typeof(IMeasureUnitService))
                return this;
            return null;
            #endregion
        }

        /// <summary>
        /// The designer serves as its own component for the site.
        /// </summary>
        IComponent ISite.Component { get { return this; } }

        /// <summary>
        /// Reports runtime mode, so sited components behave as at run time.
        /// </summary>
        bool ISite.DesignMode { get { return false; } }

        public void Undo()
        {
            #region McDesigner.Undo - Procedure
            // Undo may bring back or remove controls, so the selection is checked before the view
            // refresh.
            commands.Undo();
            ValidateSelection();
            toolsArgs.SelectionChange = true;
            UpdateView();
            #endregion
        }

        private void UndoEvent(object sender, EventArgs e)
        {
            #region McDesigner.UndoEvent - Procedure
            Undo();
            #endregion
        }

        private void UpdateActions()
        {
            #region McDesigner.UpdateActions - Procedure
            bool pageAttached = Document != null;
            selectModeAction.Enabled = pageAttached;
            panModeAction.Enabled = pageAttached;
            zoomInModeAction.Enabled = pageAttached;
            zoomOutModeAction.Enabled = pageAttached;
            // Undo and redo also need a document, since history belongs to the attached one.
            undoAction.Enabled = commands.CanUndo() && pageAttached;
            redoAction.Enabled = commands.CanRedo() && pageAttached;
            // Save stays enabled for a document without a file name even when nothing was changed.
            saveAction.Enabled = pageAttached && (IsModified || docFileName == string.Empty);
            saveAsAction.Enabled = pageAttached;
            addPageAction.Enabled = pageAttached;
            // Deleting a page needs at least two pages, matching the check in DeletePage.
            deletePageAction.Enabled = pageAttached && (Document.Pages.Count > 1);
            // Delete and copy need a selection whose main item is not the page being viewed.
            deleteObjectsAction.Enabled = pageAttached
                && (Selection.Selection.Count > 0) && (!(Selection.Main == Document.Pages[this.PageNumber]));
            copyObjectsAction.Enabled = pageAttached
                && (Selection.Selection.Count > 0) && (!(Selection.Main == Document.Pages[this.PageNumber]));
            // Paste needs text on the clipboard; whether the text can be deserialized is only
            // found out by PasteFromClipboard.
            pasteObjectsAction.Enabled = pageAttached && Clipboard.GetDataObject() != null && Clipboard.GetDataObject().GetDataPresent(typeof(string));
            showGridAction.Enabled = pageAttached;
            snapToGridAction.Enabled = pageAttached;
            bool canEditPosition = Selection.IsSingle && pageAttached;
            IContainerControl parent = null;
            if (canEditPosition)
                parent = Selection.Single.Parent as IContainerControl;
            canEditPosition = canEditPosition && (parent != null);
            showRulersAction.Enabled = pageAttached;
            wholePageAction.Enabled = pageAttached;
            pageWidthAction.Enabled = pageAttached;
            actualSizeAction.Enabled = pageAttached;
            foreach (int z in standardZooms)
            {
                Actions["Zoom" + z.ToString()].Enabled = pageAttached;
                // E.g. at scale 1.5 in Scale mode only the "Zoom150" action is checked; the fit
                // modes check none of them.
                Actions["Zoom" + z.ToString()].Checked = pageAttached && (Zoom.Scale == ((float)z) / 100) && (Zoom.Mode == ZoomMode.Scale);
            }
            wholePageAction.Checked = pageAttached && ViewController.Zoom.Mode == ZoomMode.WholePage;
            pageWidthAction.Checked = pageAttached && ViewController.Zoom.Mode == ZoomMode.PageWidth;
            actualSizeAction.Checked = pageAttached && (ViewController.Zoom.Scale == 1.0f) && (ViewController.Zoom.Mode == ZoomMode.Scale);
            showRulersAction.Checked = pageAttached && ShowRulers;
            // Select mode is matched by exact type, so subclasses of SelectMouseMode do not check
            // it; the other modes use is.
            selectModeAction.Checked = (MouseMode.GetType() == typeof(SelectMouseMode)) && pageAttached;
            panModeAction.Checked = (MouseMode is PanMouseMode) && pageAttached;
            zoomInModeAction.Checked = (MouseMode is ZoomInMouseMode) && pageAttached;
            zoomOutModeAction.Checked = (MouseMode is ZoomOutMouseMode) && pageAttached;
            showGridAction.Checked = pageAttached && Document.ShowGrid;
            snapToGridAction.Checked = pageAttached && Document.SnapToGrid;
            #endregion
        }


        /// <summary>
        /// Tab captions are a fixed prefix plus PageOrder + 1, so they follow page order rather
        /// than list position.
        /// </summary>
        private void UpdatePageTabs()
        {
            #region McDesigner.UpdatePageTabs - Procedure
            if (Document != null)
            {
                string[] names = new string[Document.Pages.Count];
                for (int i = 0; i < Document.Pages.Count; i++)
                    names[i] = "Trang " + (Document.Pages[i].PageOrder + 1).ToString();
                designerPageTab.Tabs = names;
                // Writing Index raises IndexChanged, which the guard in
                // designerPageTab_IndexChanged turns into a no-op.
                designerPageTab.Index = PageNumber;
            }
            else
            {
                designerPageTab.Tabs = new string[0];
                designerPageTab.Index = 0;
            }
            #endregion
        }

        /// <summary>
        /// The splitter and tabs are hidden together when no template is attached.
        /// </summary>
        private void UpdatePageTabVisible()
        {
            #region McDesigner.UpdatePageTabVisible - Procedure
            if (Document != null && Document.IsTemplate)
            {
                pageTabSplitter.Visible = true;
                designerPageTab.Visible = true;
            }
            else
            {
                pageTabSplitter.Visible = false;
                designerPageTab.Visible = false;
            }
            #endregion
        }

        private void UpdateRulers()
        {
            #region McDesigner.UpdateRulers - Procedure

            // Skipped when rulers are hidden or no page is shown; the vertical ruler is updated
            // from the same test.
            if (hRuler.Enabled && hRuler.Visible && (CurrentPage != null))
            {

                // Both rulers batch their changes and redraw once in EndUpdate, which the finally
                // block always reaches.
                hRuler.BeginUpdate();
                vRuler.BeginUpdate();
                try
                {
                    hRuler.StartPage = ViewController.ObjectBounds2Screen(CurrentPage).Left;
                    hRuler.PageLenght = ViewController.ObjectBounds2Screen(CurrentPage).Width;
                    // The margin point is converted to the screen and offset by the page's screen
                    // origin, giving pixels measured from the page edge.
                    Vector nearMargins = ViewController.PointToScreen(new Vector(
                                                                  CurrentPage.Margins.Left,
                                                                  CurrentPage.Margins.Top
                                                                  )) - ViewController.ObjectBounds2Screen(CurrentPage).Location;
                    // The right and bottom margin values go through the same conversion and offset
                    // as the left and top ones.
                    Vector farMargins = ViewController.PointToScreen(new Vector(
                                                                  CurrentPage.Margins.Right,
                                                                  CurrentPage.Margins.Bottom
                                                                  )) - ViewController.ObjectBounds2Screen(CurrentPage).Location; ;
                    hRuler.NearMargin = nearMargins.X;
                    hRuler.FarMargin = farMargins.X;
                    hRuler.Divisions = 2;
                    // Screen pixels per measure unit at the current zoom. The ruler step is the
                    // number of units closest to 20 pixels, at least 1; e.g. 4 px per unit gives a
                    // step of 5.
                    float pixelsPerUnit = Document.MetricUnit.K * ViewController.ScaleFactor * Zoom.Scale;
                    float rulerStep = (float)Math.Max(Math.Round(20 / pixelsPerUnit), 1);
                    hRuler.UnitSize = pixelsPerUnit;
                    hRuler.Step = rulerStep;
                    vRuler.StartPage = ViewController.ObjectBounds2Screen(CurrentPage).Top;
                    vRuler.PageLenght = ViewController.ObjectBounds2Screen(CurrentPage).Height;
                    vRuler.NearMargin = nearMargins.Y;
                    vRuler.FarMargin = farMargins.Y;
                    vRuler.Divisions = 2;
                    vRuler.UnitSize = pixelsPerUnit;
                    vRuler.Step = rulerStep;

                }
                finally
                {
                    hRuler.EndUpdate();
                    vRuler.EndUpdate();
                }
            }
            #endregion
        }

        private void UpdateScrollBars()
        {
            #region McDesigner.UpdateScrollBars - Procedure
            // E.g. a controller range of 100 with a large change of 20 gives Maximum 119, so the
            // user can scroll to 100.
            hScrollBar.Enabled = ViewController.HScrollBarActive;
            if (hScrollBar.Enabled)
            {
                // The maximum is raised by LargeChange - 1 because a WinForms scroll bar can only
                // reach Maximum - LargeChange + 1 by user action.
                hScrollBar.Maximum = (int)Math.Round(ViewController.HScrollBarMaximum + ViewController.HScrollBarLarge - 1);
                hScrollBar.LargeChange = (int)Math.Round(ViewController.HScrollBarLarge);
                // SmallChange is kept at 1 or more so the arrow buttons always move the bar.
                hScrollBar.SmallChange = (int)Math.Round(Math.Max(ViewController.HScrollBarSmall, 1));
                hScrollBar.Value = (int)Math.Round(ViewController.HScrollBarPosition);
            }
            hScrollBar.Invalidate();
            vScrollBar.Enabled = ViewController.VScrollBarActive;
            if (vScrollBar.Enabled)
            {
                // The vertical values are clamped to 0 so a negative computed range or position
                // cannot throw when assigned to the scroll bar.
                vScrollBar.Maximum = (int)Math.Max(Math.Round(ViewController.VScrollBarMaximum + ViewController.VScrollBarLarge - 1), 0);
                vScrollBar.LargeChange = (int)Math.Round(ViewController.VScrollBarLarge);
                vScrollBar.SmallChange = (int)Math.Round(Math.Max(ViewController.VScrollBarSmall, 1));
                vScrollBar.Value = (int)Math.Max(Math.Round(ViewController.VScrollBarPosition), 0);
            }
            vScrollBar.Invalidate();
            #endregion
        }

        public void UpdateTools()
        {
            #region McDesigner.UpdateTools - Procedure
            foreach (IMainTool tool in Tools)
                tool.UpdateTool(toolsArgs);
            // The args are one-shot flags: after the tools consume them they are replaced, so each
            // flag only fires on the next update after it was set.
            toolsArgs = new MainToolArgs();
            #endregion
        }

        internal void UpdateView()
        {
            #region McDesigner.UpdateView - Procedure
            // Pending property edits are flushed first so that the position check below sees them
            // and reports the document as changed.
            if (propsUpdate != null)
            {
                if (propsUpdate.Commands.Count > 0)
                    AddCommand(propsUpdate);
                propsUpdate = null;
            }
            // Tabs are refreshed on every update, so renamed, added or reordered pages show at
            // once.
            UpdatePageTabs();
            toolsArgs.UpdateActions = true;
            toolsArgs.UpdateView = true;
            // Tools are told the document changed only when the undo stack position moved since
            // the last view update; lastPos starts at -1 so the first update always reports a
            // change.
            if (lastPos != commands.Position)
            {
                lastPos = commands.Position;
                toolsArgs.DocumentChanged = true;
            }
            // The actual refresh continues through the controller's invalidation, which leads to
            // InvalidatePaintBox.
            InvalidateView();
            #endregion
        }

        internal void UpdateView(MainToolArgs args)
        {
            #region McDesigner.UpdateView - Procedure
            // The caller's flags replace any that were pending, and UpdateView then adds its own.
            toolsArgs = args;
            UpdateView();
            #endregion
        }

        /// <summary>
        /// After undo or redo, a selection that refers to any control no longer in the tree is
        /// dropped entirely rather than partly kept.
        /// </summary>
        private void ValidateSelection()
        {
            #region McDesigner.ValidateSelection - Procedure
            if (Document.IsTemplate)
            {
                MakeNameList();
                foreach (McControl c in Selection.Selection)
                    if (!NameList.ContainsValue(c))
                    {
                        Selection.Clear();
                        break;
                    }
            }
            else
                Selection.Clear();
            #endregion
        }

        private void vScrollBar_Scroll(object sender, System.Windows.Forms.ScrollEventArgs e)
        {
            #region McDesigner.vScrollBar_Scroll - Procedure
            ViewController.VScrollBarPosition = e.NewValue;
            #endregion
        }

        public void WholePageEvent(object sender, EventArgs e)
        {
            #region McDesigner.WholePageEvent - Procedure
            ViewController.Zoom = new Zoom(ZoomMode.WholePage);
            #endregion
        }

        /// <summary>
        /// The percentage is parsed from the action name after its four-letter "Zoom" prefix, e.g.
        /// "Zoom150" gives 1.5.
        /// </summary>
        private void ZoomEvent(object sender, EventArgs e)
        {
            #region McDesigner.ZoomEvent - Procedure
            float scale = int.Parse((sender as Action).Name.Substring(4)) / 100.0f;

            ViewController.Zoom = new Zoom(scale);
            #endregion
        }

        private void ZoomInModeEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ZoomInModeEvent - Procedure
            MouseMode = MainMouseMode.ZoomIn;
            #endregion
        }

        private void ZoomOutModeEvent(object sender, System.EventArgs e)
        {
            #region McDesigner.ZoomOutModeEvent - Procedure
            MouseMode = MainMouseMode.ZoomOut;
            #endregion
        }

        #endregion

        /// <summary>
        /// A valid name is non-empty, contains only letters, digits and underscores, and starts
        /// with a letter or underscore.
        /// </summary>
        internal bool CheckName(string objectName)
        {
            #region McDesigner.CheckName - Func
            bool isValid = !(objectName == null || objectName == string.Empty);
            if (isValid)
                foreach (char c in objectName)
                    isValid = isValid && (char.IsLetterOrDigit(c) || c == '_');
            if (!isValid) return isValid;
            // E.g. "_a1" and "field2" pass, "2field" and "a-b" fail; char.IsLetterOrDigit also
            // accepts letters outside ASCII.
            return isValid
                && (objectName.Substring(0, 1) == "_" || char.IsLetter(objectName, 0));
            #endregion
        }
        /// <summary>
        /// Runs only for templates, from ResetView, before the history is cleared.
        /// </summary>
        private void CheckNames()
        {
            #region McDesigner.CheckNames - Procedure
            MakeNameList();
            if (badNames.Count > 0)
                RenameBadNames();
            #endregion
        }

        /// <summary>
        /// Each duplicate gets a fresh name; the first control that claimed a name keeps it.
        /// </summary>
        private void RenameBadNames()
        {
            #region McDesigner.RenameBadNames - Procedure
            // Relies on badNames and nameList as left by the latest MakeNameList or AddNames pass.
            if (badNames.Count > 0)
                foreach (McControl r in badNames)
                    SetNewName(r);
            #endregion
        }

        /// <summary>
        /// Finds marks 1, 2 and 3 on the page image and fills the choice list with the save options
        /// found. Tag 1 records that the left-mark option is absent, so list indexes after the
        /// first are shifted by one when read back. The list is disabled only when no mark is found
        /// at all.
        /// </summary>
        private void CheckMarks(int page, ref ComboBox cbo)
        {
            #region McDesigner.CheckMarks - Procedure
            // The page image is loaded from its file path only to locate the three marks, then
            // disposed.
            Bitmap bmp = new Bitmap(Document.Pages[page].ImageFile);
            Point leftMark = Helper.IdentifyMark(bmp, 1);
            Point rightMark = Helper.IdentifyMark(bmp, 2);
            Point bottomMark = Helper.IdentifyMark(bmp, 3);
            bmp.Dispose();
            // Tag starts at 0, meaning the left-mark option is present and indexes need no shift.
            cbo.Tag = 0;
            if (!leftMark.Equals(Point.Empty)) cbo.Items.Add("Lưu dấu nhận dạng bên trái");
            else
                cbo.Tag = 1;
            if (!rightMark.Equals(Point.Empty)) cbo.Items.Add("Lưu dấu nhận dạng bên phải");
            // The three-mark option appears only when all three marks were found.
            if (!leftMark.Equals(Point.Empty) && !rightMark.Equals(Point.Empty) && !bottomMark.Equals(Point.Empty)) cbo.Items.Add("Lưu ba dấu nhận dạng");
            if (leftMark.Equals(Point.Empty) && rightMark.Equals(Point.Empty) && bottomMark.Equals(Point.Empty))
            {
                cbo.Enabled = false;
            }
            else cbo.Enabled = true;
            #endregion
        }

        /// <summary>
        /// Only pages where a mark was found get a MarkType; the selected index is shifted by the
        /// Tag from CheckMarks for every index but 0. Cancelling the dialog cancels the save; with
        /// no marks on any page the save proceeds without asking.
        /// </summary>
        private bool SaveMarks()
        {
            #region McDesigner.SaveMarks - Procedure
            // Relies on the form having a combo for every page of the document.
            ConfirmSaveMark frm = new ConfirmSaveMark();
            bool hasOneComboEnabled = false;
            for (int i = 0; i < Document.Pages.Count; i++)
            {
                CheckMarks(i, ref frm.ListCombo[i]);
                // Becomes true once any page has a usable mark, and stays true.
                hasOneComboEnabled = frm.ListCombo[i].Enabled ? true : hasOneComboEnabled;
            }

            if (hasOneComboEnabled)
            {
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    for (int i = 0; i < Document.Pages.Count; i++)
                        if (frm.ListCombo[i].Enabled)
                        {
                            // With all three marks found the items sit at indexes 0, 1 and 2 and
                            // Tag is 0, so MarkType equals the selected index.
                            Document.Pages[i].MarkType = frm.ListCombo[i].SelectedIndex +
                                (frm.ListCombo[i].SelectedIndex > 0 ? (int)frm.ListCombo[i].Tag : 0);
                            Document.Pages[i].CalculateForMarks();
                        }
                }
                else return false;
            }
            return true;
            #endregion
        }

        /// <summary>
        /// Averages the lowest fraction of cell values: all values are sorted ascending and the
        /// first round(count × percent), at least one, are averaged. For 4×5 cells at 0.5, the 10
        /// smallest of 20 are averaged. A percent above 1 is clamped to 1.
        /// </summary>
        private float StandardDark(float[][] std, float percent)
        {
            #region McDesigner.StandardDark - Func
            // The row count times the first row's length gives the cell count, so all rows are
            // taken to be as long as the first.
            Int32 totalCell = std.Length * std[0].Length;
            float[] linearArr = new float[totalCell];
            Single result = 0;
            try
            {
                // Percent is capped at 1, and the Math.Max below keeps at least one cell.
                percent = percent > 1 ? 1 : percent;
                totalCell = Math.Max(1, (Int32)Math.Round(totalCell * percent));
                Int32 ind = 0;
                for (Int32 i = 0; i < std.Length; i++)
                    for (Int32 j = 0; j < std[i].Length; j++)
                    {
                        linearArr[ind] = std[i][j];
                        ind++;
                    }
                // Sorting ascending puts the lowest values first, so the sum below covers only
                // those.
                Array.Sort(linearArr);
                for (Int32 i = 0; i < totalCell; i++)
                    result = result + linearArr[i];
            }
            catch
            {
                // On any error the sum is set to 1. The return still divides by totalCell.
                result = 1;
            }
            return result / totalCell;

            #endregion
        }

        /// <summary>
        /// CellPercent is read as a percentage and falls back to 100, meaning every cell, when the
        /// setting cannot be read.
        /// </summary>
        private float StandardDark(Bitmap b, McField f)
        {
            #region McDesigner.StandardDark = Func
            // The per-cell values come from Helper.CountDark for this field on the page image.
            float[][] std = Helper.CountDark(b, f, 0);
            float percent = 100;
            try
            {
                // A setting of 30 becomes 0.3 below, so the lowest 30% of cells are averaged.
                percent = Common.ReadFloatSetting("CellPercent");
            }
            catch { }
            percent = percent / 100;
            return StandardDark(std, percent);
            #endregion
        }

        /// <summary>
        /// Each page image is copied next to the template file as
        /// "&lt;template&gt;.&lt;page&gt;.&lt;ext&gt;" and the page keeps only the file name, e.g.
        /// page 1 with "scan.jpg" saved as "C:\t\a.mct" copies to "C:\t\a.mct.1.jpg" and stores
        /// "a.mct.1.jpg". Fields are then sorted, renumbered from 0 and given their darkness level.
        /// </summary>
        private bool UpdateBeforeSave()
        {
            #region McDesigner.UpdateBeforeSave - Func
            String file = docFileName;
            McTemplate template = document;
            for (Int32 p = 0; p < template.Pages.Count; p++)
            {
                String oldFile = template.Pages[p].ImageFile;
                // The extension is everything from the last dot of the old path, dot included.
                String newImageFile = file + "." + p.ToString() + oldFile.Substring(oldFile.LastIndexOf("."));
                template.Pages[p].ImageFile = System.IO.Path.GetFileName(newImageFile);
                try
                {   //If source file and target file is the same drop off the error
                    // On a copy error the page keeps its old image. A source equal to the target
                    // (saving again) is not copied: Mono empties such a file.
                    if (oldFile != newImageFile)
                        System.IO.File.Copy(oldFile, newImageFile, true);
                }
                catch { template.Pages[p].ImageFile = oldFile; }
                // The bitmap is read after the copy, so it comes from whatever file the page now
                // points to.
                Bitmap bmp = template.Pages[p].GetBitmap(false);
                McPage pg = template.Pages[p];
                // Sorting first makes the FieldNum values below follow the sorted order on the
                // page.
                Common.SortOnPage(ref pg);
                Int32 i = 0;
                foreach (McField f in pg.Controls)
                {
                    // Numbers restart at 0 on each page and stay contiguous.
                    f.FieldNum = i++;
                    // Each field's darkness reference is measured on this page's image at save
                    // time.
                    f.StdDark = StandardDark(bmp, f);
                }
                bmp.Dispose();
            }
            // Success is decided by the global error code set during the steps above, and the code
            // is reset so the next save starts clean.
            bool success = (PubVars.ErrCode == ErrorCode.None);
            PubVars.ErrCode = ErrorCode.None;
            return success;
            #endregion
        }

        /// <summary>
        /// The replacement image must match the current page's vertical resolution, so existing
        /// field positions still line up. On success the page's marks are reset and the file name
        /// is cleared, so the next save goes through Save As.
        /// </summary>
        private void changeImageMenuItem_Click(object sender, EventArgs e)
        {
            #region McDesigner.changeImageMenuItem_Click - Procedure
            McPage page = CurrentPage;
            OpenFileDialog open = new OpenFileDialog();
            open.Title = "Mở Tập Tin Ảnh Mẫu";
            open.Filter = "JPEG (*.jpg)|*.jpg|Bitmap (*.bmp)|*.bmp|GIF (*.gif)|*.gif|TIFF (*.tif)|*.tif";
            if (open.ShowDialog() == DialogResult.OK)
            {
                Bitmap newImage = null;
                try
                {
                    // Any load failure leaves newImage null and ends in the message below.
                    newImage = new Bitmap(open.FileName);
                }
                catch { }
                if (newImage == null)
                {
                    MsgBox.Show("Không thể mở được file ảnh này!");
                    return;
                }

                // Both bitmaps are disposed after the resolution comparison, whichever way it
                // goes.
                using (newImage)
                using (Bitmap current = page.GetBitmap())
                    if (newImage.VerticalResolution != current.VerticalResolution)
                    {
                        MsgBox.Show("File ảnh này khác độ phân giải!");
                        return;
                    }
                docFileName = string.Empty;
                newFile = true;
                page.MarkType = 0;
                // The full chosen path is stored; the next save copies the file beside the
                // template.
                page.ImageFile = open.FileName;
                // ResetView rebuilds the view for the new image and clears the undo history, so
                // the image change cannot be undone.
                ResetView();
            }
            #endregion
        }

    }
}
