/*
 * Mouse mode for selecting, moving and resizing controls on the designer's current page. MouseDown
 * picks one of three gestures: grabbing a selection handle to resize, starting a lasso (Ctrl held
 * or a press on the page itself), or picking a control and dragging it. MouseMove applies the move
 * or resize live, or tracks the lasso and sets the cursor. MouseUp groups the outcome into one
 * designer command with ChangePropertyCommand entries and ends the gesture. The fields carry
 * gesture state from one call to the next, so MouseMove and MouseUp depend on what MouseDown set
 * up.
 */
namespace McScanner.Define.Forms
{
	using System;
	using System.Collections;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using McScanner.Commands;
	using McScanner.Tools;
	using McScanner.Define;
	using McScanner.Define.Objects;
	using McScanner.Tools.GraphicTools;

	internal class SelectMouseMode : MainMouseMode
	{
		public SelectMouseMode() 
		{
			this.controlType = null;
			this.drag = false;
			this.dragMode = DragMode.None;
			this.lassoMode = false;
			this.controlList = new ArrayList();
			this.boundRect = RectangleF.Empty;
			this.cursor = Cursors.Arrow;
		}

		/// <summary>
		/// The control type is kept for Clone; this constructor differs from the default one only
		/// in the pen cursor.
		/// </summary>
		public SelectMouseMode(Type controlType)
		{
			this.controlType = null;
			this.drag = false;
			this.dragMode = DragMode.None;
			this.lassoMode = false;
			this.controlList = new ArrayList();
			this.boundRect = RectangleF.Empty;
			this.cursor = McCursors.Pen;
			this.controlType = controlType;
		}
		
		/// <summary>
		/// Only Designer, the control type and the cursor carry over; all drag and lasso state
		/// starts fresh from the parameterless constructor.
		/// </summary>
		public override MainMouseMode Clone()
		{
			return new SelectMouseMode()
				{
					Designer = this.Designer,
					controlType = this.controlType,
					// A mode made for a control type shows the pen, as that constructor sets it.
					cursor = (this.controlType == null) ? Cursors.Arrow : McCursors.Pen
				};
		}

		/// <summary>
		/// Recursive walk that collects every control whose screen bounds lie wholly inside
		/// boundRect. Containers are searched whether or not they match themselves, so children can
		/// be picked from a partly covered container, and a fully covered container adds both
		/// itself and its children.
		/// </summary>
		private void GetControlList(McContainer container)
		{
			foreach (McControl control in container.Controls)
			{
				if (this.boundRect.Contains((RectangleF)this.ViewController.ObjectBounds2Screen(control)))
				{
					this.controlList.Add(control);
				}
				if (control is McContainer)
				{
					this.GetControlList(control as McContainer);
				}
			}
		}

		public override void MouseDown(MouseModeArgs e)
		{
			// Only the left button starts a gesture; other presses leave all state unchanged.
			if(e.Button != MouseButtons.Left)
			{
				return;
			}
			bool shift = (e.Keys & Keys.Shift) != Keys.None;
			bool ctrl = (e.Keys & Keys.Control) != Keys.None;
			McControl objectAt = this.ViewController.GetObjectAt(new Point(e.X, e.Y));
			McControl handleControl = null;
			Vector point = this.ViewController.ScreenToPage(new Vector(e.X,e.Y));
			DragMode mode;
			// The hit tolerance is 4 screen pixels converted to page units. With ScaleFactor 2 and
			// zoom scale 2, a handle counts as hit within 1 page unit.
			if (Selection.IsControllerPoint(point, out handleControl, out mode, 4f / ViewController.ScaleFactor / this.ViewController.Zoom.Scale))
			{
				// Resizing works on the handle's control as Main; resizeRectOld keeps its starting
				// bounds so MouseUp can record the change.
				Selection.Main = handleControl;
				this.dragMode = mode;
				this.resizeRectOld = handleControl.Bounds;
				this.resizeRect = handleControl.Bounds;
				this.drag = true;
				this.dragStartX = e.X;
				this.dragStartY = e.Y;
				this.UpdateStatusBar();
			}
			else
			{
				// From and to both start at the press point, so MouseUp can tell a plain click
				// (zero size) from a lasso drag.
				if (ctrl || (objectAt is McPage))
				{
					this.fromSelection = new PointF(e.X, e.Y);
					this.toSelection = new PointF(e.X, e.Y);
					this.lassoMode = true;
				}
				else
				{		
					if (objectAt != null)
					{
						// An unselected control is selected, with shift passed on, unless the page
						// is Main; then it replaces the page, so the page is never combined with
						// controls here.
						if (!Selection.Selection.Contains(objectAt))
						{
							if (!(Selection.Main is McPage))
							{
								Selection.Select(objectAt, shift);
							}
							else
							{
								Selection.Select(objectAt);
							}
						}
						else if (Selection.Main != objectAt)
						{
							if (!shift)
							{
								Selection.Main = objectAt;
							}
							else
							{
								Selection.Select(objectAt, shift);
							}
						}
						else if (shift && Selection.Selection.Count <= 1)
						{
							Selection.Select(Designer.Document.Pages[this.Designer.PageNumber]);
						}
						else if (shift && Selection.Selection.Count > 1)
						{
							Selection.Select(objectAt, shift);
						}
						// Any press on a control that leaves a selection starts a move.
						// firstLocation is kept to work out the total displacement at MouseUp.
						if(Selection.Selection.Count > 0)
						{
							this.drag = true;
							this.firstLocation = Selection.Main.Location;
							this.movePoint = Selection.Main.Location;
							this.dragMode = DragMode.Move;
							this.dragStartX = e.X;
							this.dragStartY = e.Y;
							this.UpdateStatusBar();
							this.Designer.UpdateView();
						}
					}
				}
			}
		}

		public override void MouseMove(MouseModeArgs e)
		{
			if (!this.drag)
			{
				DragMode mode;
				McControl control;
				
				Vector point = ViewController
						.ScreenToPage(new Vector(e.X, e.Y));
				
				// With no drag or lasso in progress, the cursor shows which handle is under the mouse.
				if (!this.lassoMode && Selection.IsControllerPoint(point, out control, out mode, 
						4f / ViewController.ScaleFactor / this.ViewController.Zoom.Scale))
				{
					switch(mode)
					{
						case DragMode.ReSizeT:
						case DragMode.ReSizeB:
							this.cursor = Cursors.SizeNS;
							break;
						case DragMode.ReSizeL:
						case DragMode.ReSizeR:
							this.cursor = Cursors.SizeWE;
							break;
						case DragMode.ReSizeTL:
						case DragMode.ReSizeBR:
							this.cursor = Cursors.SizeNWSE;
							break;
						case DragMode.ReSizeTR:
						case DragMode.ReSizeBL:
							this.cursor = Cursors.SizeNESW;
							break;
					}
					return;
				}
				
				// The lasso end follows the mouse, and InvalidateView makes OnPaint redraw the
				// dotted rectangle.
				if(this.lassoMode)
				{
					this.toSelection = new PointF(e.X, e.Y);
					this.Designer.InvalidateView();
				}
				
				// The move cursor shows only over a selected control that is not the page; this
				// path then falls through to the status text.
				McControl objectAt = this.ViewController.GetObjectAt(new Point(e.X, e.Y));
				if ((objectAt is McPage) || !Selection.Selection.Contains(objectAt))
				{
					this.cursor = Cursors.Arrow;
				}
				else
				{
					this.cursor = Cursors.SizeAll;
				}
			}
			else
			{
				if (this.dragMode == DragMode.Move)
				{
					// Pixel deltas become page units; 10 pixels at ScaleFactor 1 and zoom 2 give 5
					// units.
					float num = ((float)(e.X - this.dragStartX)) 
							/ ViewController.ScaleFactor / this.ViewController.Zoom.Scale;
					float num2 = ((float)(e.Y - this.dragStartY)) 
							/ ViewController.ScaleFactor / this.ViewController.Zoom.Scale;
					if((num != 0f) || (num2 != 0f))
					{
						// movePoint builds up unsnapped, and only the running total is snapped.
						// Small steps below GridStep therefore add up instead of being lost.
						this.movePoint += new Vector(num, num2);
						McPage page = Designer.Document.Pages[Designer.PageNumber];
						if(Designer.GridEnabled)
						{
							Selection.Move(movePoint.Quant(Designer.GridStep, Designer.GridStep));
						}
						else
						{
							Selection.Move(movePoint);
						}
						// The drag start is reset after every applied step, so each delta is
						// measured from the last handled position.
						this.dragStartX = e.X;
						this.dragStartY = e.Y;
						this.UpdateStatusBar();
						this.Designer.UpdateView();
						return;
					}
				}
				else
				{
					// In Copy mode the move is ignored.
					if (this.dragMode != DragMode.Copy)
					{
						float dW = (e.X - this.dragStartX) / ViewController.ScaleFactor 
								/ this.ViewController.Zoom.Scale;
						float dH = (e.Y - this.dragStartY) / ViewController.ScaleFactor 
								/ this.ViewController.Zoom.Scale;
						// Right and bottom handles only grow the size. Left and top handles shift
						// the origin and shrink the size by the same amount, so the opposite edge
						// stays put. ReSizeL with dW = 3 gives X + 3 and Width − 3.
						if(dragMode == DragMode.ReSizeR || dragMode == DragMode.ReSizeTR 
								|| dragMode == DragMode.ReSizeBR)
						{
							this.resizeRect.Width += dW;
						}
						if(dragMode == DragMode.ReSizeL || dragMode == DragMode.ReSizeTL 
								|| dragMode == DragMode.ReSizeBL)
						{
							this.resizeRect.X += dW;
							this.resizeRect.Width -= dW;
						}
						if(dragMode == DragMode.ReSizeB || dragMode == DragMode.ReSizeBR 
								|| dragMode == DragMode.ReSizeBL)
						{
							this.resizeRect.Height += dH;
						}
						if(dragMode == DragMode.ReSizeT || dragMode == DragMode.ReSizeTR 
								|| dragMode == DragMode.ReSizeTL)
						{
							this.resizeRect.Y += dH;
							this.resizeRect.Height -= dH;
						}
						// resizeRect itself stays unsnapped and unnormalized, so later deltas keep
						// adding to the raw rectangle.
						VectorRect newBounds = this.resizeRect.PositiveRectangle();
						if(!Designer.GridEnabled)
						{
							Selection.Main.Bounds = newBounds;
						}
						else
						{
							// Only the axes the handle moves are snapped: left and right handles
							// on X, top and bottom on Y, corners on both.
							if(dragMode == DragMode.ReSizeR || dragMode == DragMode.ReSizeL 
									|| dragMode == DragMode.ReSizeBL || dragMode == DragMode.ReSizeBR
									|| dragMode == DragMode.ReSizeTL || dragMode == DragMode.ReSizeTR)
							{
								newBounds = newBounds.QuantX(Designer.GridStep);
							}
							if(dragMode == DragMode.ReSizeT || dragMode == DragMode.ReSizeB 
									|| dragMode == DragMode.ReSizeBL || dragMode == DragMode.ReSizeBR
									|| dragMode == DragMode.ReSizeTL || dragMode == DragMode.ReSizeTR)
							{
								newBounds = newBounds.QuantY(Designer.GridStep);
							}
							Selection.Main.Bounds = newBounds;
						}
						this.dragStartX = e.X;
						this.dragStartY = e.Y;
						this.UpdateStatusBar();
						this.Designer.UpdateView();
						return;
					}
					return;
				}
				return;
			}
			// Reached only when no drag is under way and no handle is under the mouse, because
			// every drag path returns earlier.
			McControl hovered = this.ViewController.GetObjectAt(new Point(e.X, e.Y));
			if (hovered != null)
			{
				this.Designer.SetStatusText(hovered.Name);
			}
			else
			{
				this.Designer.SetStatusText("");
			}
		}

		public override void MouseUp(MouseModeArgs e)
		{
			// Everything recorded before EndCommand forms one command group.
			this.Designer.BeginCommand();
			if (this.lassoMode)
			{
				toSelection = new Point(e.X, e.Y);

				// A lasso with no size is a click; it selects only when it lands on the page.
				if (((0f == (this.toSelection.X - this.fromSelection.X))
						&& (0f == (this.toSelection.Y - this.fromSelection.Y))))
				{
					McControl control = this.ViewController
							.GetObjectAt(new Point(e.X, e.Y));

					if (control is McPage)
					{
						Selection.Select(control);
					}
				}
				else
				{
					this.toSelection = new PointF(e.X, e.Y);
					// Shift keeps the current selection and adds to it; otherwise the lasso result
					// replaces it.
					this.SelectObjects((e.Keys & Keys.Shift) == Keys.None);
				}
				this.lassoMode = false;
			}
			if (this.drag)
			{
				Vector vector;
				if(dragMode != DragMode.Move)
				{
					// The resize has already been applied live, made positive and snapped; this
					// only records the old and the applied bounds for undo.
					if(resizeRectOld != Selection.Main.Bounds)
					{
						this.Designer.AddCommand(
							new ChangePropertyCommand(Selection.Main, "Bounds", 
								Selection.Main.Bounds, resizeRectOld)
						);
					}
				}
				else
				{
					// The controls have already moved live, so each command records the current
					// location as new and the location minus the total displacement as old. With
					// firstLocation (10,10) and a snapped end of (30,10), the vector is (20,0),
					// and a control now at (30,10) records (10,10) as its old location.
					if(Designer.GridEnabled)
					{
						vector = movePoint.Quant(Designer.GridStep, Designer.GridStep)
								- this.firstLocation;
					}
					else
					{
						vector = movePoint - this.firstLocation;
					}
					if(!vector.IsEmpty)
					{
						foreach(McControl control in Selection.Selection)
						{
							this.Designer.AddCommand(new ChangePropertyCommand(control, "Location", 
								control.Location, control.Location - vector));
						}				
					}
				}
				this.drag = false;
			}
			this.Designer.EndCommand();
			this.Designer.UpdateView();
		}

		public override void OnPaint(PaintEventArgs e)
		{
			if(this.lassoMode)
			{
				using(Pen pen = new Pen(System.Drawing.Color.Black))
				{
					pen.DashStyle = DashStyle.Dot;
					// Min and Abs normalize the corners, so a lasso dragged up or left still draws
					// with positive width and height.
					float x = Math.Min(this.fromSelection.X, this.toSelection.X);
					float y = Math.Min(this.fromSelection.Y, this.toSelection.Y);
					float width = Math.Abs((float)(this.toSelection.X - this.fromSelection.X));
					float height = Math.Abs((float)(this.toSelection.Y - this.fromSelection.Y));
					e.Graphics.DrawRectangle(pen, x, y, width, height);
				}
			}
			// During a drag, each selected control other than the page gets a half-transparent
			// hatch. Red guide lines run across the whole view along its four edges.
			if (this.drag)
			{
				foreach(McControl control in Selection.Selection)
				{
					if(!(control is McPage))
					{
						VectorRect rect = ViewController
								.ObjectBounds2Screen(control);
						using(HatchBrush brush = new HatchBrush(HatchStyle.Percent25, 
								System.Drawing.Color.FromArgb(0x80, System.Drawing.Color.Black), 
								System.Drawing.Color.FromArgb(0x80, System.Drawing.Color.White)))
						{
							e.Graphics.FillRectangle(brush, (RectangleF)rect);
						}
						e.Graphics.DrawLine(System.Drawing.Pens.Red, rect.Left, 0f,
								rect.Left, ViewController.ClientSize.Height);
						e.Graphics.DrawLine(System.Drawing.Pens.Red, rect.Right, 0f, 
								rect.Right, ViewController.ClientSize.Height);
						e.Graphics.DrawLine(System.Drawing.Pens.Red, 0f, rect.Top, 
								ViewController.ClientSize.Width, rect.Top);
						e.Graphics.DrawLine(System.Drawing.Pens.Red, 0f, rect.Bottom, 
								ViewController.ClientSize.Width, rect.Bottom);
					}
				}
			}
		}

		private void SelectObjects(bool clearSelection)
		{
			// The lasso rectangle and the control bounds are compared in screen coordinates.
			float x = Math.Min(this.fromSelection.X, this.toSelection.X);
			float y = Math.Min(this.fromSelection.Y, this.toSelection.Y);
			float width = Math.Abs((float)(this.toSelection.X - this.fromSelection.X));
			float height = Math.Abs((float)(this.toSelection.Y - this.fromSelection.Y));
			McPage page = ViewController.Document.Pages[ViewController.PageNumber];
			this.boundRect = new RectangleF(x, y, width, height);
			this.GetControlList(page);
			if (this.controlList.Count > 0)
			{
				if (clearSelection)
				{
					Selection.Select((McControl[])
						this.controlList.ToArray(typeof(McControl)));
				}
				else
				{
					Selection.AddRange((McControl[])
						this.controlList.ToArray(typeof(McControl)));
				}
				// The list is cleared after use so the next lasso starts empty.
				this.controlList.Clear();
			}
			else if (Selection.IsEmpty || clearSelection)
			{
				Selection.Select(this.Designer.CurrentPage);
			}
		}

		private void UpdateStatusBar()
		{
			// Bounds are converted from internal units to the document's metric unit and formatted
			// with the localized pattern, by default with three decimals.
			if (!Selection.IsEmpty)
			{
				VectorRect rect = Selection.SelectionBounds;
				rect = rect.ConvertUnits(Unit.InternalUnit, Designer.Document.MetricUnit);
				string format =	LocalizationManager.GetString("McDesigner", "NumFormat", "#####0.000");
				object[] args = new object[] { rect.X.ToString(format), 
						rect.Y.ToString(format), rect.Width.ToString(format), rect.Height.ToString(format) };
				this.Designer.SetStatusText(string.Format(
						LocalizationManager.GetString("McDesigner", "LocationSizePattern", 
						"Location ({0}; {1}) Size ({2}; {3})"), args));
			}
			else
			{
				this.Designer.SetStatusText("");
			}
		}

		/// <summary>
		/// True from a handle or control press until MouseUp. While set, MouseMove moves or resizes
		/// instead of tracking hover.
		/// </summary>
		internal bool drag;
		internal DragMode dragMode;
		/// <summary>
		/// Last handled mouse position in screen pixels, updated after every applied step.
		/// </summary>
		internal int dragStartX;
		internal int dragStartY;
		/// <summary>
		/// resizeRect is the unsnapped running rectangle; resizeRectOld holds the bounds at the
		/// press.
		/// </summary>
		internal VectorRect resizeRect, resizeRectOld;
		private RectangleF boundRect;
		private ArrayList controlList;
		private Type controlType;
		private Vector firstLocation;
		private PointF fromSelection;
		private bool lassoMode;
		/// <summary>
		/// Unsnapped running location of Main during a move; firstLocation is its value at the
		/// press.
		/// </summary>
		private Vector movePoint;
		private PointF toSelection;
	}
}
