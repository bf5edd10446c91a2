namespace McScanner.Define.Objects
{
    /// <summary>
    /// Defines a method and property which make object breakable.
    /// </summary>
    /// <exclude/>
    public interface IBreakable
    {
        /// <summary>
        /// Gets a value that determines whether the slice was rendered.
        /// </summary>
        bool Rendered
        {
            // Only a getter is declared, so callers cannot reset it. The implementer decides when
            // it becomes true.
            get;
        }


        /// <summary>
        /// Gets a value that determines whether control can be broken.
        /// </summary>
        bool CanBreak { get;}


        /// <summary>
        /// Gets slice count.
        /// </summary>
        int SliceCount { get;}


        /// <summary>
        /// Renders the specified height of the slice.
        /// </summary>
        /// <param name="height">Height to render.</param>
        /// <returns>Returns the actual slice height.</returns>
        float RenderSlice(float height);


        /// <summary>
        /// Gets the height of the slice.
        /// </summary>
        /// <param name="freeHeight">Free height to render.</param>
        /// <returns>Returns the new slice height.</returns>
        float GetSliceHeight(float freeHeight);
    }
}
