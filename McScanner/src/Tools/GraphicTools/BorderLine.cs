/*
 * Value type that describes a border by style, color and width in points. It builds a GDI+ Pen
 * scaled to a given resolution, and equality compares all three fields.
 */
#region Using directives

using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Drawing.Drawing2D;


#endregion
namespace McScanner.Tools.GraphicTools
{
	[TypeConverter(typeof(BorderLineConverter))]
	public struct BorderLine
	{
		#region Methods

		public BorderLine(LineStyle style, Color color, float width)
		{
			this.style = style;
			this.color = color;
			this.width = width;
		}

		#endregion
		#region Fields

		private float width;
		private Color color;
		private LineStyle style;

		#endregion
		#region Properties

		public LineStyle Style
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return style; }
			set { style = value; }
		}

		public float Width
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return width; }
			set { width = value; }
		}

		public Color Color
		{
			[System.Diagnostics.DebuggerStepThrough]
			get { return color; }
			set { color = value; }
		}
		#endregion
		#region Overrides

		/// <summary>
		/// Every value returns the same hash code, so hash-based collections fall back entirely on
		/// Equals.
		/// </summary>
		public override int GetHashCode()
		{
			return 0;
		}

		public override bool Equals(object o)
		{
			if (!(o is BorderLine)) return false;
			BorderLine line = (BorderLine) o;
			if (line.Color != this.Color) return false;
			if (line.Style != this.Style) return false;
			if (line.Width != this.Width) return false;

			return true;
		}
		#endregion
		#region  Methods

		/// <summary>
		/// Assumes a resolution of 300 dots per inch.
		/// </summary>
		public Pen CreatePen()
		{
			return CreatePen(300f);
		}

		/// <summary>
		/// Converts points to device units as width × resolution / 72; for example, width 2 at 300
		/// gives about 8.33. Width 0 is drawn as one point, about 4.17 at 300. LineStyle.None
		/// returns null, so callers must check for it, and styles not listed keep the Pen's default
		/// solid dash.
		/// </summary>
		public Pen CreatePen(float resolution)
		{
			
			if (this.Style == LineStyle.None) return null;

			Pen pen;
			if (this.width == 0f) 
				pen =  new Pen(this.Color, resolution / 72);
			else 
				pen =  new Pen(this.Color, this.Width * resolution / 72) ;

			switch (Style)
			{
				case LineStyle.Dot :
					pen.DashStyle = DashStyle.Dot; break;
				case LineStyle.Dash :
					pen.DashStyle = DashStyle.Dash; break;
				case LineStyle.DashDot :
					pen.DashStyle = DashStyle.DashDot; break;
				case LineStyle.DashDotDot :
					pen.DashStyle = DashStyle.DashDotDot; break;
			}
			return pen;
		}



		/// <summary>
		/// Returns only the type name, not the field values.
		/// </summary>
		public override string ToString()
		{
			return GetType().Name ;
		}

		#endregion
		#region Operators

		/// <summary>
		/// Compares the same three fields as Equals; != is its exact negation.
		/// </summary>
		public static bool operator ==(BorderLine line1, BorderLine line2)
		{
			if (line1.Style != line2.Style) return false;
			if (line1.Width != line2.Width) return false;
			return (line1.Color == line2.Color);
		}

		public static bool operator !=(BorderLine line1, BorderLine line2)
		{
			if (line1.Style != line2.Style) return true;
			if (line1.Width != line2.Width) return true;
			return (line1.Color != line2.Color);
		}

		#endregion
	}
}
