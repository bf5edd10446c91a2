namespace McScanner.Define.Forms
{
    /// <summary>
    /// Drag data of a field dragged onto the page; the designer only checks its type.
    /// </summary>
    public class McDragData
    {
    }
}
