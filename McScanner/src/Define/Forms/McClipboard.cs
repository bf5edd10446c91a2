/*
 * Holds an McControlCollection that is created empty with the clipboard, exposed read-only, and
 * stored in Entity mode.
 */
namespace McScanner.Define.Forms
{
	using McScanner.Define.Objects;
	using McScanner.Tools;
	using McScanner.Tools.GraphicTools;

	public class McClipboard : Atom
	{
		public McClipboard()
		{
			this.controls = new McControlCollection();
		}

		[Stored(StoredModes.Entity)]
		public McControlCollection Controls
		{
			get{ return this.controls; }
		}


		private McControlCollection controls;
	}
}
