namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Button sets of MsgBox; the short names are the same members under the names callers use.
    /// </summary>
    public enum MsgBoxButton
    {
        csOK,
        csYesNo,
        csYesNoCancel,
        OK = csOK,
        YesNo = csYesNo,
        YesNoCancel = csYesNoCancel
    }

    /// <summary>
    /// Icons of MsgBox; the short names are the same members under the names callers use.
    /// </summary>
    public enum MsgBoxIcon
    {
        csExclamation,
        csInformation,
        csQuestion,
        csWaring,
        csError,
        Exclamation = csExclamation,
        Information = csInformation,
        Question = csQuestion,
        Warning = csWaring,
        Error = csError
    }
}
