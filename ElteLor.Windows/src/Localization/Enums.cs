namespace ElteLor.Windows.Localization
{
    /// <summary>
    /// How a stored property is written.
    /// </summary>
    public enum StoredModes
    {
        Value,
        Entity
    }

    /// <summary>
    /// Where a stored property is written; All takes in every kind.
    /// </summary>
    [System.Flags()]
    public enum StoredTypes
    {
        None = 0,
        File = 1,
        Clipboard = 2,
        Code = 4,
        Copy = 8,
        All = 15
    }

    /// <summary>
    /// The kind of constructor an AutoConstructorAttribute marks.
    /// </summary>
    public enum AutoConstructorKind
    {
        Standart,
        Special
    }
}
