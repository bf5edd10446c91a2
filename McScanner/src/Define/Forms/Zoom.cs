using System.Runtime.InteropServices;

namespace McScanner.Define.Forms
{
	/// <summary>
	/// Zoom presentation
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct Zoom
	{
		private float scale;
		private ZoomMode mode;

		/// <summary>
		/// Zoom presentation constructor by scale and mode
		/// </summary>
		public Zoom(ZoomMode mode, float scale)
		{
			this.scale = scale;
			this.mode = mode;
		}

		/// <summary>
		/// Zoom presentation constructor by scale
		/// </summary>
		public Zoom(float scale)
		{
			this.scale = scale;
			mode = ZoomMode.Scale;
		}

		/// <summary>
		/// Zoom presentation constructor by mode
		/// </summary>
		public Zoom(ZoomMode mode)
		{
			scale = 1f;
			this.mode = mode;
		}

		/// <summary>
		/// Zoom mode
		/// </summary>
		public ZoomMode Mode
		{
			get { return mode; }
		}

		/// <summary>
		/// Scale value
		/// </summary>
		public float Scale
		{
			get { return scale; }
		}
	}
}
