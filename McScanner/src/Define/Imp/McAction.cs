namespace McScanner.Define.Imp
{
    /// <summary>
    /// Base of an action that runs through Execute.
    /// </summary>
    public abstract class McAction
    {
        public abstract void Execute();
    }
}
