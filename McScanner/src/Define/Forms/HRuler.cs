/*
 * Draws a horizontal ruler: RulerBase holds the layout values (page start and length, margins,
 * selection, unit size, step, divisions, free space) and repaints when any of them changes, while
 * HRuler's Draw turns them into a shaded page, a white area between the margins, an optional
 * selection band and labelled ticks. Several changes can be grouped between BeginUpdate and
 * EndUpdate so the control repaints once.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
	[ToolboxItem(false)]
	internal class RulerBase : Control
	{
		protected const int BorderWidth = 0;
		/// <summary>
		/// Set when a change arrives during an update block, so EndUpdate knows a repaint is owed.
		/// </summary>
		private bool delayedInvalidate;
		private int divisions;
		private float farMargin;
		private int freeSpace;
		private float nearMargin;
		private float pageLenght;
		private float selectionEnd;
		private float selectionStart;
		private bool selectionVisible;
		private float startPage;
		private float step;
		private float unitSize;
		private int updateCount;

		public RulerBase()
		{
			freeSpace = 0;
			selectionVisible = false;
			updateCount = 0;
			delayedInvalidate = false;
			// ResizeRedraw repaints the whole ruler on resize, which matters because tick
			// positions depend on Width; DoubleBuffer draws off-screen to limit flicker.
			SetStyle(ControlStyles.ResizeRedraw, true);
			SetStyle(ControlStyles.DoubleBuffer, true);
		}

		[Category("Appearance")]
		public int Divisions
		{
			get { return divisions; }
			set
			{
				if (value != divisions)
				{
					divisions = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float FarMargin
		{
			get { return farMargin; }
			set
			{
				if (value != farMargin)
				{
					farMargin = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance"), DefaultValue(0)]
		public int FreeSpace
		{
			get { return freeSpace; }
			set
			{
				if (value != freeSpace)
				{
					freeSpace = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float NearMargin
		{
			get { return nearMargin; }
			set
			{
				if (value != nearMargin)
				{
					nearMargin = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float PageLenght
		{
			get { return pageLenght; }
			set
			{
				if (value != pageLenght)
				{
					pageLenght = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float SelectionEnd
		{
			get { return selectionEnd; }
			set
			{
				if (value != selectionEnd)
				{
					selectionEnd = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float SelectionStart
		{
			get { return selectionStart; }
			set
			{
				if (value != selectionStart)
				{
					selectionStart = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance"), DefaultValue(false)]
		public bool SelectionVisible
		{
			get { return selectionVisible; }
			set
			{
				if (value != selectionVisible)
				{
					selectionVisible = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float StartPage
		{
			get { return startPage; }
			set
			{
				if (value != startPage)
				{
					startPage = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float Step
		{
			get { return step; }
			set
			{
				if (value != step)
				{
					step = value;
					InternalInvalidate();
				}
			}
		}

		[Category("Appearance")]
		public float UnitSize
		{
			get { return unitSize; }
			set
			{
				if (value != unitSize)
				{
					unitSize = value;
					InternalInvalidate();
				}
			}
		}

		public void BeginUpdate()
		{
			++updateCount;
		}

		protected virtual void Draw(PaintEventArgs e)
		{
		}

		public void EndUpdate()
		{
			// With two nested BeginUpdate calls, the first EndUpdate leaves the count at one, so
			// InternalInvalidate only keeps the flag set; the second one repaints.
			--updateCount;
			if (delayedInvalidate)
				InternalInvalidate();
		}

		protected void InternalInvalidate()
		{
			if (updateCount == 0)
			{
				Invalidate();
				delayedInvalidate = false;
			}
			else
				delayedInvalidate = true;
		}

		/// <summary>
		/// Exceptions thrown by Draw are swallowed, so an unusable layout value leaves the ruler
		/// partly drawn instead of failing the paint; base.OnPaint still raises the Paint event.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			try
			{
				Draw(e);
			}
			catch
			{
			}
			base.OnPaint(e);
		}
	}

	internal class HRuler : RulerBase
	{
		public HRuler()
		{
		}

		protected override void Draw(PaintEventArgs e)
		{
			Graphics g = e.Graphics;

			g.FillRectangle(SystemBrushes.ScrollBar, FreeSpace + StartPage, 0f, PageLenght, Height);
			g.FillRectangle(Brushes.White, FreeSpace + StartPage + NearMargin, 0f,
				PageLenght - FarMargin - NearMargin, Height);

			if (SelectionVisible)
				g.FillRectangle(Brushes.Lavender, FreeSpace + SelectionStart, 0f,
					SelectionEnd - SelectionStart, Height);

			// Pixels between two labelled ticks. Example: UnitSize 10 and Step 2 give 20; with
			// StartPage 50, FreeSpace 0 and Width 300, first is -(int)(50/20) - 1 = -3 and last is
			// (int)(250/20) = 12, so ticks run from x = -10 to x = 290, labelled -6 to 24.
			float unitStep = UnitSize * Step;
			int first = -(int)(StartPage / unitStep) - 1;
			int last = (int)((Width - FreeSpace - StartPage) / unitStep);

			for (int i = first; i <= last; i++)
			{
				float x = FreeSpace + StartPage + unitStep * i;
				string label = (i * Step).ToString();
				float labelX = x - g.MeasureString(label, Font).Width / 2f;
				// Labels are centred on their tick and skipped when their left edge would fall
				// into the free-space strip.
				if (labelX > FreeSpace)
					g.DrawString(label, Font, Brushes.Black, labelX, 4f, StringFormat.GenericDefault);

				g.DrawLine(Pens.Black, x, 5 + Font.Height, x, Height);

				// Divisions minus one shorter ticks split each step evenly; a Divisions value of 0
				// or 1 draws none.
				for (int j = 1; j < Divisions; j++)
				{
					float divisionX = x + unitStep / Divisions * j;
					g.DrawLine(Pens.Black, divisionX, 8 + Font.Height, divisionX, Height);
				}
			}

			// The free-space strip is painted last so it covers any ticks or page shading that
			// reached into it.
			if (FreeSpace > 0)
			{
				g.FillRectangle(SystemBrushes.ScrollBar, 0, 0, FreeSpace, Height - 1);
				g.DrawRectangle(Pens.Black, 0, 0, FreeSpace, Height - 1);
			}
		}
	}
}
