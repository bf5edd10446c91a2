/*
 * Shows a designer document as a tree and keeps the tree in step with the designer's document and
 * selection. The root node is tagged with Designer.Document, and UpdateNode recursively rebuilds
 * child nodes from page lists and container control lists, matching nodes to objects by reference
 * through their Tag. UpdateTool is the entry point; while the control is hidden it only records an
 * Init request in `init`, and VisibleChanged replays a full refresh once the control is shown.
 * Choosing a node pushes its Tag into Designer.Selection, and `updateFlag` keeps that from echoing
 * while UpdateTool moves the selection itself.
 */
#region    Using directives

using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using McScanner.Define.Objects;
using McScanner.Define;
using McScanner.Tools;


#endregion
namespace McScanner.Define.Forms
{
	[ToolboxItem(true), ToolboxBitmap(typeof(TemplateTree))]
	public class TemplateTree : MainToolControl
	{
		#region    Methods

		/// <summary>
		/// InitializeComponent must run before Init, because Init adds images to imageList, which
		/// only exists afterwards. If Designer is not yet set, Init leaves the tree empty.
		/// </summary>
		public TemplateTree()
		{
		updateFlag = false;
		init = false;
		InitializeComponent();
		Init();
		}

		#endregion
		#region    Fields

		private ControlLocalizer cl;
		private IContainer components;
		private GroupBox documentTreeGroupBox;
		private ImageList imageList;
		/// <summary>
		/// Set when UpdateTool is asked to initialize while hidden, and consumed on the next show.
		/// </summary>
		private bool init;
		private TreeView treeView;
		/// <summary>
		/// True only inside UpdateTool, so AfterSelect ignores selection changes made by the
		/// refresh itself.
		/// </summary>
		private bool updateFlag;

		#endregion
		#region	Properties

		[DefaultValue("Document Tree")]
		public string Caption
		{
			get { return documentTreeGroupBox.Text; }
			set { documentTreeGroupBox.Text = value; }
		}

		#endregion
		#region    Event Handlers

		/// <summary>
		/// Updates are skipped while the control is hidden, so on becoming visible it requests a
		/// full document and selection refresh. It passes on, and then clears, any Init request
		/// that was deferred.
		/// </summary>
		private void DesignerDocumentTree_VisibleChanged(object sender, EventArgs e)
		{
			if (this.Visible && Designer != null)
			{
				MainToolArgs args = new MainToolArgs();
				args.DocumentChanged = true;
				args.SelectionChange = true;
				args.Init |= init;
				init = false;
				UpdateTool(args);
			}
		}

		#endregion
		#region Overrides (Component)

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion
		#region    Methods

		/// <summary>
		/// Depth-first search from root that compares Tags by reference; returns null when obj is
		/// not in the subtree.
		/// </summary>
		private TreeNode FindNode(TreeNode root, object obj)
		{
			if (root.Tag == obj)
				return root;

			foreach (TreeNode node in root.Nodes)
			{
				TreeNode next = FindNode(node, obj);
				if (next != null)
					return next;
			}

			return null;
		}

		/// <summary>
		/// Searches direct children only; UpdateNode calls it once per level.
		/// </summary>
		private TreeNode GetNode(TreeNode parentNode, McControl control)
		{
			foreach (TreeNode node in parentNode.Nodes)
			{
				if (node.Tag == control)
					return node;

			}

			return null;
		}

		/// <summary>
		/// Appends one image per control type that has a toolbox bitmap, after the images loaded
		/// from resources. UpdateNode relies on this order when it computes image indexes.
		/// </summary>
		private void Init()
		{
			foreach (Type type in McControl.ControlTypes)
			{
				object[] att = type.GetCustomAttributes(typeof(System.Drawing.ToolboxBitmapAttribute), true);
				if (att.Length > 0)
				{
					ToolboxBitmapAttribute toolBitmap = (ToolboxBitmapAttribute) att[0];
					Image image = toolBitmap.GetImage(type);
					if (image != null)
						imageList.Images.Add(image, Color.White);
				}
			}

			InitTreeView();
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TemplateTree));
			this.treeView = new System.Windows.Forms.TreeView();
			this.imageList = new System.Windows.Forms.ImageList(this.components);
			this.documentTreeGroupBox = new System.Windows.Forms.GroupBox();
			this.cl = new McScanner.Tools.ControlLocalizer(this.components);
			this.documentTreeGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// treeView
			// 
			this.treeView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.treeView.HideSelection = false;
			this.treeView.ImageIndex = 0;
			this.treeView.ImageList = this.imageList;
			this.treeView.Location = new System.Drawing.Point(3, 16);
			this.treeView.Name = "treeView";
			this.treeView.SelectedImageIndex = 0;
			this.treeView.Size = new System.Drawing.Size(162, 197);
			this.treeView.TabIndex = 0;
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.KeyDown += new System.Windows.Forms.KeyEventHandler(this.treeView_KeyDown);
			// 
			// imageList
			// 
			this.imageList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
			this.imageList.TransparentColor = System.Drawing.Color.Magenta;
			this.imageList.Images.SetKeyName(0, "");
			this.imageList.Images.SetKeyName(1, "");
			// 
			// documentTreeGroupBox
			// 
			this.documentTreeGroupBox.Controls.Add(this.treeView);
			this.documentTreeGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
			this.documentTreeGroupBox.Location = new System.Drawing.Point(0, 0);
			this.documentTreeGroupBox.Name = "documentTreeGroupBox";
			this.documentTreeGroupBox.Size = new System.Drawing.Size(168, 216);
			this.documentTreeGroupBox.TabIndex = 1;
			this.documentTreeGroupBox.TabStop = false;
			this.documentTreeGroupBox.Text = "Cây Cấu Trúc Mẫu";
			// 
			// cl
			// 
			this.cl.Control = this;
			this.cl.Section = "DesignerDocumentTree";
			// 
			// DesignerDocumentTree
			// 
			this.Controls.Add(this.documentTreeGroupBox);
			this.Name = "DesignerDocumentTree";
			this.Size = new System.Drawing.Size(168, 216);
			this.VisibleChanged += new System.EventHandler(this.DesignerDocumentTree_VisibleChanged);
			this.documentTreeGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private void InitTreeView()
		{
			this.treeView.Nodes.Clear();
			if (Designer == null || Designer.Document == null)
				return;

			// Image index -1 gives the root no icon. Its label is replaced only if the document is
			// a page or field.
			TreeNode node = new TreeNode("+", -1, -1);
			node.Tag = this.Designer.Document;
			this.treeView.Nodes.Add(node);
		}

		/// <summary>
		/// If obj is not in the tree, node is null and the current selection is cleared.
		/// </summary>
		private void SelectNode(object obj)
		{
			if (treeView.Nodes != null && treeView.Nodes.Count > 0)
			{
				TreeNode node = FindNode(treeView.Nodes[0], obj);
				if (treeView.SelectedNode != node)
					treeView.SelectedNode = node;
			}
		}

		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{
			// Skipped during UpdateTool and when the designer already has this object as its main
			// selection, which avoids a selection loop.
			if (!this.updateFlag && this.treeView.SelectedNode != null && Designer.Selection.Main != this.treeView.SelectedNode.Tag)
			{
				Designer.Selection.SelectedObject = this.treeView.SelectedNode.Tag;
				if (this.treeView.SelectedNode.Tag is McPage)
				{
					Designer.PageNumber = Designer.Document.Pages.IndexOf(this.treeView.SelectedNode.Tag as McPage);
				}
				else if (this.treeView.SelectedNode.Tag is McControl)
				{
					Designer.ViewController.EnsureVisible(this.treeView.SelectedNode.Tag as McControl);
				}
				else
				{
					// Covers nodes that are neither pages nor controls, such as the document root,
					// and resets the selection to the document.
					Designer.Selection.SelectedObject= Designer.Document;
				}
			}
		}

		private void treeView_KeyDown(object sender, KeyEventArgs e)
		{
			if (e.KeyCode == Keys.Delete && this.treeView.SelectedNode != null && !this.Designer.Selection.IsEmpty)
			{
				this.Designer.DeleteSelectedObjects();
			}
		}

		/// <summary>
		/// Labels page and field nodes, then reconciles this node's children with the object's
		/// Pages or Controls list. Stale children are removed, existing ones are moved to their
		/// list position, missing ones are created, and each child is recursed into.
		/// </summary>
		private void UpdateNode(TreeNode node)
		{
			if (node.Tag is McPage)
				node.Text = "Trang " + ((node.Tag as McPage).PageOrder + 1);

			if (node.Tag is McField)
				node.Text = "Vùng: " + ((node.Tag as McField).Text);
			

			IList ctrls = null;
			if (node.Tag is McTemplate)
				ctrls = (node.Tag as McTemplate).Pages;
			else  if (node.Tag is McScanner.Define.Objects.IContainerControl)
			{
				ctrls = (node.Tag as McScanner.Define.Objects.IContainerControl).Controls;
			}
				

			if (ctrls == null) return;

			// Remove nodes
			ArrayList removeList = new ArrayList();
			// Removals are collected first, because removing from node.Nodes while enumerating it
			// would break the foreach.
			foreach (TreeNode child in node.Nodes)
			{
				if (!ctrls.Contains(child.Tag))
				{
					removeList.Add(child);
				}
			}
			foreach (TreeNode child in removeList)
			{
				node.Nodes.Remove(child);
			}

			// Add nodes
			foreach (McControl ctrl in ctrls)
			{
				TreeNode nodeChild = GetNode(node, ctrl);
				if (nodeChild != null)
				{
					// Example: the list is [A, B] and the nodes are [B, A]. For A, the node index
					// 1 differs from 0, so A's node is moved to 0, giving [A, B].
					if (node.Nodes.IndexOf(nodeChild) != ctrls.IndexOf(ctrl))
					{
						node.Nodes.Remove(nodeChild);
						node.Nodes.Insert(ctrls.IndexOf(ctrl), nodeChild);
					}
				}
				else
				{
					nodeChild = new TreeNode(ctrl.Name);
					nodeChild.Tag = ctrl;
					if (ctrl is McPage)
						nodeChild.ImageIndex = 1;
					else
						nodeChild.ImageIndex = McControl.ControlTypes.IndexOf(ctrl.GetType()) + 2;

					nodeChild.SelectedImageIndex = nodeChild.ImageIndex;
					node.Nodes.Insert(ctrls.IndexOf(ctrl), nodeChild);
				}
				this.UpdateNode(nodeChild);
			}
		}

		/// <summary>
		/// BeginUpdate and EndUpdate bracket the changes so the tree repaints once.
		/// </summary>
		public override void UpdateTool(MainToolArgs args)
		{
			if (Visible)
			{
				this.treeView.BeginUpdate();
				this.updateFlag = true;
				if (args.DocumentChanged || args.Init)
				{
					// The tree is rebuilt from scratch only when it is empty or on Init; otherwise
					// the existing nodes are reconciled in place.
					if (this.treeView.Nodes.Count == 0 || args.Init)
						this.InitTreeView();

					if (this.Designer.Document != null)
						this.UpdateNode(this.treeView.Nodes[0]);

					if (this.Designer.Selection.SelectedObject != null)
						this.SelectNode(this.Designer.Selection.SelectedObject);
				}

				if (args.SelectionChange && this.Designer.Selection.SelectedObject != null)
					SelectNode(this.Designer.Selection.SelectedObject);

				this.updateFlag = false;
				this.treeView.EndUpdate();
			}
			else
			{
				// Hidden: the Init request is kept with OR so that a later non-Init call cannot
				// drop it.
				init |= args.Init;
			}
		}

		#endregion
	}
}
