using System.Drawing;

namespace McScanner.Tools.GraphicTools
{
	/// <summary>
	/// The outline of a control, drawn with one BorderLine on all four sides.
	/// </summary>
	public class Border
	{
		private BorderLine line;

		public Border(BorderLine line)
		{
			this.line = line;
		}

		/// <summary>
		/// The pen is sized for 300 dpi, the internal unit the page is painted in. LineStyle.None
		/// draws nothing.
		/// </summary>
		public void DrawBorder(Graphics g, RectangleF rect)
		{
			using (Pen pen = line.CreatePen())
			{
				if (pen != null)
					g.DrawRectangle(pen, rect.X, rect.Y, rect.Width, rect.Height);
			}
		}
	}
}
