namespace McScanner
{
    /// <summary>
    /// FreeImage's image format numbers, as FreeImage_Load takes them.
    /// </summary>
    public enum FIF
    {
        FIF_PCX = 10
    }
}
