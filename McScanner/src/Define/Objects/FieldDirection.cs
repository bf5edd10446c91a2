using McScanner.Tools;

namespace McScanner.Define.Objects
{
    /// <summary>
    /// Sort method for fields.
    /// </summary>
    [ExcludeDocumentation]
    public enum FieldDirection
    {
        /// <summary>
        /// Horizontal
        /// </summary>
        Hor = 0,
        /// <summary>
        /// Vertical
        /// </summary>
        Ver = 1
    }
}
