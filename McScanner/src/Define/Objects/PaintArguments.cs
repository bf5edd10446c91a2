/*
 * Bundles the Graphics surface, the clip rectangle and a flag for drawing object bounds into one
 * read-only object handed to objects when they paint; the two-argument constructor leaves
 * ShowBounds false.
 */
using System.Drawing;
using McScanner.Tools.GraphicTools;

namespace McScanner.Define.Objects
{
	/// <summary>
	/// This class used for transfer parameters to object when it paints.
	/// </summary>
	public class PaintArguments
	{
		private VectorRect clip;
		private Graphics graphics;
		private bool showBounds = false;

		public PaintArguments(Graphics graphics, VectorRect clip, bool showBounds)
		{
			this.graphics = graphics;
			this.clip = clip;
			this.showBounds = showBounds;
		}

		public PaintArguments(Graphics graphics, VectorRect clip)
			: this(graphics, clip, false)
		{
		}

		public VectorRect Clip
		{
			get { return clip; }
		}

		public Graphics Graphics
		{
			get { return graphics; }
		}

		public bool ShowBounds
		{
			get { return showBounds; }
		}
	}
}
