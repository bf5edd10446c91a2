using System;

namespace ElteLor.Windows.Localization
{
    /// <summary>
    /// Marks a class whose static Register() must run when its assembly is initialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NeedRegisterAttribute : Attribute
    {
    }
}
