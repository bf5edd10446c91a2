/*
 * Places a new control on the current design page with the mouse. Before the button goes down, the
 * pending object follows the pointer, and the cursor shows whether the container under it accepts
 * the object. A left press inserts the object into that container and starts a bottom-right resize
 * drag. Release then fixes a zero size and snaps to the grid. The insert and any size change are
 * recorded between Designer.BeginCommand in MouseDown and Designer.EndCommand in MouseUp, so they
 * undo as one step. The drag flag links the two handlers.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;
using McScanner.Define.Objects;
using McScanner.Tools.GraphicTools;
using McScanner.Tools;
using McScanner.Commands;
using ElteLor.Windows.Forms;
using IContainerControl = McScanner.Define.Objects.IContainerControl;

namespace McScanner.Define.Forms
{
    /// <summary>
    /// Class used to add new controls to report.
    /// </summary>
    class AddMouseMode : SelectMouseMode
    {
        /// <summary>
        /// Used to build the default name of the placed object, and passed to the type-based
        /// constructor when Clone finds no pending object.
        /// </summary>
        private Type controlType;
        protected McControl newObject;
        /// <summary>
        /// Size right after insertion; MouseUp compares against it to decide whether a Size change
        /// must be recorded, and uses it as the undo value.
        /// </summary>
        private Vector oldSize;


        /// <summary>
        /// Constructs a new AddMouseMode instance.
        /// </summary>
        /// <param name="controlType">The type of site to add.</param>
        public AddMouseMode(Type controlType)
        {
            cursor = McCursors.Pen;
            this.controlType = controlType;
            // Requires a public parameterless constructor on controlType, because GetConstructor
            // returns null without one; InitNew is then run on the fresh instance.
            newObject = (McControl)controlType.GetConstructor(new Type[] { }).Invoke(null);
            newObject.InitNew();
        }


        /// <summary>
        /// Constructs a new AddMouseMode instance.
        /// </summary>
        /// <param name="newObject">The new object to add.</param>
        public AddMouseMode(McControl newObject)
        {
            // Reuses the given instance as is, without calling InitNew.
            cursor = McCursors.Pen;
            this.newObject = newObject;
            this.controlType = newObject.GetType();
        }

        
        /// <summary>
        /// Overrides MainMouseMode.Clone method.
        /// </summary>
        /// <returns>Returns clone of this mode.</returns>
        public override MainMouseMode Clone()
        {
            AddMouseMode mode;
            // The clone receives the same pending object instance, not a copy.
            if (newObject != null)
                mode = new AddMouseMode(newObject);
            else
                mode = new AddMouseMode(controlType);
            // Neither constructor sets Designer, so the clone must copy it here.
            mode.Designer = Designer;
            return mode;
        }


        /// <summary>
        /// Overrides MainMouseMode.MouseDown method.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void MouseDown(MouseModeArgs e)
        {
            if (e.Button != MouseButtons.Left)
                return;

            // The location must be set before FindParent so the container is looked up under the
            // cursor.
            Vector MousePos = ViewController.ScreenToPage(new Point(e.X, e.Y)); // mouse pos in document coordinates
            newObject.PageLocation = MousePos;
            IContainerControl parent = Designer.Document.Pages[Designer.PageNumber].FindParent(newObject);
            if (parent != null && parent.IsValidChild(newObject) && newObject.IsValidParent(parent as McControl))
            {
                ((McField)newObject).FieldNum = parent.Controls.Count;

                parent.Controls.Add(newObject);
                // The base name is the type name with its first letter lowercased, e.g. McField
                // gives mcField, which GetNewName turns into a unique name.
                newObject.Name = Designer.GetNewName(controlType.Name.Substring(0, 1).ToLower() + controlType.Name.Substring(1));
                
                if(Designer.GridEnabled)
                    newObject.PageLocation = MousePos.Quant(Designer.GridStep, Designer.GridStep);
                else
                    newObject.PageLocation = MousePos;

                oldSize = newObject.Size;

                // Opens the command group that MouseUp closes; Count - 1 is the index the object
                // was just added at, so Undo removes exactly it.
                Designer.BeginCommand();
                Designer.AddCommand(new AddCommand(newObject, parent.Controls, parent.Controls.Count - 1));

                // Enters a bottom-right resize so the base MouseMove grows the object from the
                // press point, kept in screen pixels.
                drag = true;
                dragMode = DragMode.ReSizeBR;

                Selection.Select(newObject);
                resizeRect = newObject.Bounds;

                dragStartX = e.X;
                dragStartY = e.Y;
                
            }
            else if (parent != null)
                MsgBox.Show(String.Format(LocalizationManager.GetString("CommonStrings","InvalidContainer", "{0} is not valid container for {1}"), parent.GetType().Name, newObject.GetType().Name), PubVars.ProNameBrief, MsgBoxButton.OK, MsgBoxIcon.Warning);
        }


        /// <summary>
        /// Overrides MainMouseMode.MouseMove method.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void MouseMove(MouseModeArgs e)
        {
            // While the left button is held, the base class drives the resize; otherwise the
            // object only previews under the pointer.
            if (e.Button == MouseButtons.Left)
            {
                base.MouseMove(e);
                return;
            }
            newObject.Location = this.ViewController.ScreenToPage(new Point(e.X, e.Y));
            IContainerControl parent = Designer.Document.Pages[Designer.PageNumber].FindParent(newObject);
            if (parent != null && parent.IsValidChild(newObject) && newObject.IsValidParent(parent as McControl))
                cursor = McCursors.Pen;
            else
                cursor = Cursors.No;
        }


        /// <summary>
        /// Overrides MainMouseMode.MouseUp method.
        /// </summary>
        /// <param name="e">Event arguments.</param>
        public override void MouseUp( MouseModeArgs e)
        {
            // A MouseDown that placed nothing began no command group and added no object.
            bool placed = drag;
            // Returns to Select after every release, so each activation places at most one object.
            base.MouseUp(e);
            Designer.MouseMode = MainMouseMode.Select;
            if (!placed)
                return;
            
            // If the size of object is zero we set some other value
            if (newObject.Size.Width == 0 || newObject.Size.Height == 0)
                newObject.Size = new Vector(2, 1).ConvertUnits(Unit.Centimeter,Unit.InternalUnit);

            if (Designer.GridEnabled)
                newObject.Size = newObject.Size.Quant(Designer.GridStep, Designer.GridStep);
            // ChangePropertyCommand sets Size by reflection, from oldSize on undo and the final
            // size on redo.
            if (oldSize != newObject.Size)
                Designer.AddCommand(new ChangePropertyCommand(newObject, "Size", newObject.Size, oldSize));

            // Closes the group opened in MouseDown, so the insert and the resize undo together.
            Designer.EndCommand();
            Designer.UpdateView();
        }
    }
}
