namespace McScanner.Define.Forms
{
    /// <summary>
    /// What changed since the tools were last updated; McDesigner fills it and hands it to each
    /// tool's UpdateTool, then starts a new one.
    /// </summary>
    public class MainToolArgs
    {
        public bool Init { get; set; }
        public bool SelectionChange { get; set; }
        public bool DocumentChanged { get; set; }
        public bool UpdateView { get; set; }
        public bool UpdateActions { get; set; }
    }
}
