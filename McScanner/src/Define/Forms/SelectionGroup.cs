/*
 * Holds the designer's current selection. It is an ordered list of controls whose last entry is
 * the main control or, when no control is selected, a single stored object of any type. Changes
 * raise Changed; inside AddRange, the addRange flag holds back each Add's event so that one event
 * is raised at the end. MainSelection narrows the list to controls sharing the main control's
 * parent, and Move and SelectedObjects work on that subset. IsControllerPoint hit-tests the eight
 * resize handles of the selected controls in page coordinates.
 */
using System;
using McScanner.Tools.GraphicTools;
using McScanner.Define.Objects;

namespace McScanner.Define.Forms
{
	public class SelectionGroup
	{
        public event EventHandler Changed;

		public SelectionGroup()
		{
			selectedObjects = new McControlCollection();
			selectedObject = null;
			addRange = false;
		}

        public bool IsEmpty
        {
            get
            {
                return (selectedObjects.Count == 0);
            }
        }

        public bool IsSingle
        {
            get
            {
                return (selectedObjects.Count == 1);
            }
        }

        public McControl Main
        {
            get
            {
                if (selectedObjects.Count > 0)
                    return selectedObjects[selectedObjects.Count - 1];
                else
                    return null;
            }
            // Makes the control main by moving it to the end of the list. A control not yet
            // selected is appended through Add, so in that case Changed fires twice: once from Add
            // and once here.
            set
            {
                if (selectedObjects.Contains(value))
                {
                    selectedObjects.Remove(value);
                    selectedObjects.Add(value);
                }
                else
                    Add(value);
                RaiseSelectedChanged();
            }
        }

        /// <summary>
        /// Includes Main itself and is rebuilt on every access; controls selected under a different
        /// parent are left out.
        /// </summary>
        public McControlCollection MainSelection
        {
            get
            {
                McControlCollection result = new McControlCollection();
                McControl control = Main;
                if (control != null)
                {
                    foreach (McControl c2 in selectedObjects)
                    {
                        if (control.Parent == c2.Parent)
                        {
                            result.Add(c2);
                        }
                    }
                }
                return result;
            }
        }

        /// <summary>
        /// Returns Main when any control is selected, otherwise the stored non-control object.
        /// Setting a control selects it alone; setting anything else, including null, clears the
        /// control list and stores the value.
        /// </summary>
        public object SelectedObject
        {
            get
            {
                if (Main == null)
                {
                    return selectedObject;
                }
                else
                {
                    return Main;
                }
            }
            set
            {
                if (value is McControl)
                {
                    Select(value as McControl);
                }
                else
                {
                    Clear();
                    selectedObject = value;
                }
            }
        }

        /// <summary>
        /// Returns the controls sharing Main's parent, else the single stored object, else an empty
        /// array when nothing is selected.
        /// </summary>
        public object[] SelectedObjects
        {
            get
            {
                if (MainSelection.Count > 0)
                {
                    object[] result = new object[MainSelection.Count];
                    int index = 0;
                    foreach (McControl control in MainSelection)
                    {
                        result[index++] = control;
                    }
                    return result;
                }
                else
                {
                    if (SelectedObject != null)
                    {
                        return new object[] { SelectedObject };
                    }
                    else
                    {
                        return new object[0];
                    }
                }
            }
        }

        public McControlCollection Selection
        {
            get
            {
                return selectedObjects;
            }
        }

        /// <summary>
        /// Union of the page bounds of every selected control, not only those under Main's parent.
        /// Seeding with Main's bounds rather than a zero rectangle keeps the origin out of the
        /// union. With nothing selected the result is a zero rectangle.
        /// </summary>
        public VectorRect SelectionBounds
        {
            get
            {
                if (Selection.Count > 0)
                {
                    VectorRect bounds = Main.PageBounds;
                    foreach (McControl control in Selection)
                    {
                        bounds |= control.PageBounds;
                    }
                    return bounds;
                }
                else
                {
                    return new VectorRect(0, 0, 0, 0);
                }
            }
        }

        public McControl Single
        {
            get
            {
                if (selectedObjects.Count != 1)
                {
                    return null;
                }
                else
                {
                    return selectedObjects[0];
                }
            }
        }

        /// <summary>
        /// Duplicates are ignored and raise no event. Adding a control drops any stored non-control
        /// object, so the two kinds of selection never coexist after an Add.
        /// </summary>
        public void Add(McControl control)
        {
            if (!selectedObjects.Contains(control))
            {
                selectedObjects.Add(control);
                selectedObject = null;
                if (!addRange)
                {
                    RaiseSelectedChanged();
                }
            }
        }

        /// <summary>
        /// Raises Changed exactly once at the end, even when every control was already selected.
        /// </summary>
        public void AddRange(McControl[] controls)
        {
            addRange = true;
            foreach (McControl control in controls)
            {
                Add(control);
            }
            addRange = false;
            RaiseSelectedChanged();
        }

        public void Clear()
        {
            // Raises Changed only when there was something to clear, either controls or a stored
            // object.
            if (!IsEmpty || selectedObject != null)
            {
                selectedObjects.Clear();
                selectedObject = null;
                RaiseSelectedChanged();
            }
        }

        /// <summary>
        /// For each selected non-page control in list order, checks its handles in the order
        /// bottom-right, bottom, bottom-left, right, left, top-right, top, top-left, and reports
        /// the first one within rad of dest. dest must be in page coordinates, like PageBounds.
        /// With no hit, c is null and t is DragMode.None.
        /// </summary>
        internal bool IsControllerPoint(Vector dest, out McControl c, out DragMode t, float rad)
        {
            foreach (McControl control in selectedObjects)
            {
                if (!(control is McPage))
                {
                    VectorRect bounds = control.PageBounds;
                    Vector vector = bounds.BottomRight;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeBR;
                        return true;
                    }
                    vector = bounds.BottomCenter;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeB;
                        return true;
                    }
                    vector = bounds.BottomLeft;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeBL;
                        return true;
                    }
                    vector = bounds.RightCenter;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeR;
                        return true;
                    }
                    vector = bounds.LeftCenter;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeL;
                        return true;
                    }
                    vector = bounds.TopRight;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeTR;
                        return true;
                    }
                    vector = bounds.TopCenter;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeT;
                        return true;
                    }
                    vector = bounds.TopLeft;
                    if (TestControllerPoint(vector, dest, rad))
                    {
                        c = control;
                        t = DragMode.ReSizeTL;
                        return true;
                    }
                }
            }
            t = DragMode.None;
            c = null;
            return false;
        }

        /// <summary>
        /// Moves every control under Main's parent by the offset that brings Main to mainPosition.
        /// Main at (10, 20) with mainPosition (15, 18) gives an offset of (5, -2) for all of them.
        /// Main must not be null.
        /// </summary>
        public void Move(Vector mainPosition)
        {
            Vector offset = mainPosition - Main.Location;
            foreach (McControl control in MainSelection)
            {
                control.Location = control.Location + offset;
            }
        }

        /// <summary>
        /// Rotates forward: the first control becomes main through the Main setter, which moves it
        /// to the end. [A, B, C] with main C becomes [B, C, A] with main A.
        /// </summary>
        internal void Next()
        {
            if (Selection.Count > 0)
            {
                Main = Selection[0];
            }
        }

        /// <summary>
        /// Rotates backward: the main control moves from the end to the front. [A, B, C] with main
        /// C becomes [C, A, B] with main B.
        /// </summary>
        internal void Prev()
        {
            if (Selection.Count > 0)
            {
                McControl control = Main;
                selectedObjects.RemoveAt(Selection.Count - 1);
                selectedObjects.Insert(0, control);
                RaiseSelectedChanged();
            }
        }

        protected void RaiseSelectedChanged()
        {
            if (Changed != null)
            {
                Changed(this, new EventArgs());
            }
        }

        public void Remove(McControl control)
        {
            if (selectedObjects.Contains(control))
            {
                selectedObjects.Remove(control);
                RaiseSelectedChanged();
            }
        }

        /// <summary>
        /// Replaces the list with the array as given, without filtering duplicates, and always
        /// raises Changed.
        /// </summary>
        public void Select(McControl[] controls)
        {
            selectedObjects.Clear();
            selectedObjects.AddRange(controls);
            RaiseSelectedChanged();
        }

        /// <summary>
        /// Does nothing when the control is already the only selection; passing null clears the
        /// list. The stored non-control object is left as it is.
        /// </summary>
        public void Select(McControl control)
        {
            if (Single != control)
            {
                selectedObjects.Clear();
                if (control != null)
                {
                    selectedObjects.Add(control);
                }
                RaiseSelectedChanged();
            }
        }

        /// <summary>
        /// In xor mode the control's membership is toggled, and an added control becomes main. A
        /// null control in xor mode changes nothing and raises no event.
        /// </summary>
        public void Select(McControl control, bool xormode)
        {
            if (!xormode)
            {
                Select(control);
            }
            else if (control != null)
            {
                if (selectedObjects.Contains(control))
                {
                    selectedObjects.Remove(control);
                }
                else
                {
                    selectedObjects.Add(control);
                }
                RaiseSelectedChanged();
            }
        }

        /// <summary>
        /// True when the two points lie strictly inside a square of side 2 * rad centred on the
        /// handle; rad 4 accepts offsets up to just under 4 on each axis.
        /// </summary>
        private bool TestControllerPoint(Vector v1, Vector v2, float rad)
        {
            if (Math.Abs(v1.X - v2.X) >= rad)
            {
                return false;
            }
            else
            {
                return Math.Abs(v1.Y - v2.Y) < rad;
            }
        }
		#region Fields
        /// <summary>
        /// Set only during AddRange, to hold back Add's individual Changed events.
        /// </summary>
        private bool addRange;
        /// <summary>
        /// A non-control object selected through SelectedObject; Add and Clear reset it to null.
        /// </summary>
        private object selectedObject;
        /// <summary>
        /// Ordered selection; the last element is Main.
        /// </summary>
        private McControlCollection selectedObjects; 
		#endregion
	}
}
