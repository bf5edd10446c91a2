/*
 * Declares a service contract that exposes a measure unit, which callers can read but not set.
 */
using System.Windows.Forms;

namespace McScanner.Tools.GraphicTools
{
	public interface IMeasureUnitService
	{
		Unit MeasureUnit
		{
			get;
		}
	}
}
