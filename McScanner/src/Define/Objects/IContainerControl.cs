using McScanner.Tools.GraphicTools;

namespace McScanner.Define.Objects
{
    /// <summary>
    /// Interface to be implemented by a containable control.
    /// </summary>
    public interface IContainerControl
    {
        /// <summary>
        /// Gets a collection of controls contained by this control.
        /// </summary>
        McControlCollection Controls
        {
            // Only a getter is declared. Callers change the returned collection directly, as
            // AddMouseMode does when it adds a control.
            get;
        }


        /// <summary>
        /// Checks whether specified control can be placed in a container.
        /// </summary>
        /// <param name="c">The control to check.</param>
        /// <returns>Returns true if specified control can be a child.</returns>
        bool IsValidChild(McControl c);
    }
}
