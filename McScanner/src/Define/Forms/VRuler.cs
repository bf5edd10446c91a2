/*
 * Paints a vertical ruler. A grey band marks the page extent, with the part inside the margins in
 * white, and a lavender band marks the selection when it is visible. A long tick and numeric label
 * appear every UnitSize * Step from the page start, with shorter ticks for each of the Divisions
 * subdivisions. The FreeSpace strip at the top is painted last to cover ticks that fall there.
 */
using System.Drawing;
using System.Windows.Forms;

namespace McScanner.Define.Forms
{
	internal class VRuler : RulerBase
	{
		public VRuler()
		{
		}

		protected override void Draw(PaintEventArgs e)
		{
			e.Graphics.FillRectangle(SystemBrushes.ScrollBar, 0, FreeSpace+StartPage, Width, PageLenght);
			e.Graphics.FillRectangle(Brushes.White, 0, FreeSpace+StartPage+NearMargin, Width, PageLenght-FarMargin-NearMargin);
			if(SelectionVisible)
			{
				e.Graphics.FillRectangle(Brushes.Lavender, 0, FreeSpace+SelectionStart, Width, SelectionEnd-SelectionStart);
			}
			// The index starts one step before the first tick above the page start, so partly
			// visible ticks are drawn. StartPage 250 with UnitSize * Step of 100 starts at i = -3.
			for(int i=-(int)(StartPage/(UnitSize*Step))-1;i<=(int)((Height-FreeSpace-StartPage)/(UnitSize*Step));i++)
			{
				float y = FreeSpace+StartPage+UnitSize*Step*i;
				string label = (i*Step).ToString();
				float labelY = y-Font.Height/2;
				if(labelY > FreeSpace)
					e.Graphics.DrawString(label, Font, Brushes.Black, 4, labelY, StringFormat.GenericDefault);
				e.Graphics.DrawLine(Pens.Black, Width, y, Width-10, y);
				for(int j=1;j<Divisions;j++)
				{
					float divisionY = y+UnitSize*Step/Divisions*j;
					e.Graphics.DrawLine(Pens.Black, Width, divisionY, Width-6, divisionY);
				}
			}
			if(FreeSpace > 0)
			{
				e.Graphics.FillRectangle(SystemBrushes.ScrollBar, 0, 0, Width-1, FreeSpace);
				e.Graphics.DrawRectangle(Pens.Black, 0, 0, Width-1, FreeSpace);
			}
		}
	}
}
