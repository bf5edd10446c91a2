namespace McScanner.Define.Objects
{
    /// <summary>
    /// Identification marks of a page, as McPage.MarkType stores them.
    /// </summary>
    public enum MarkPositions
    {
        /// <summary>
        /// No mark
        /// </summary>
        None = 0,
        /// <summary>
        /// Top left mark
        /// </summary>
        TopLeft = 1,
        /// <summary>
        /// Top right mark
        /// </summary>
        TopRight = 2,
        /// <summary>
        /// Top left, top right and bottom left marks
        /// </summary>
        Both = 3
    }
}
