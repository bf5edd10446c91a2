using System;

namespace McScanner.Tools
{
    /// <summary>
    /// Marks a class whose static Register() is run by Initializator.InitializeAssembly.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NeedRegisterAttribute : Attribute
    {
        public NeedRegisterAttribute()
        {
        }
    }
}
