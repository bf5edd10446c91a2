/*
 * An exception that carries the McControl it concerns, along with the usual message and inner
 * exception.
 */
namespace McScanner.Define.Objects
{
	using System;

	public class McControlException: Exception
	{
		public McControlException(McControl control, string message, Exception innerException): 
			base(message, innerException)
		{
			this.control = control;
		}
		
		public McControl Control
		{
			get{ return this.control; }
		}
		
		
		private McControl control;
	}
}
