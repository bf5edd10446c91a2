/*
 * Line style values with None at zero, so a default LineStyle means no line, plus an X/Y axis
 * choice.
 */
namespace McScanner.Tools.GraphicTools
{
	public enum LineStyle
	{
		None = 0, Solid, Dot, Dash, DashDot, DashDotDot
	}

	public enum Direction
	{
		X = 0, Y
	}
}
