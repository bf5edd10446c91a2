using System;

namespace McScanner.Tools
{
    /// <summary>
    /// Marker attribute with no data: the member is left out of the generated documentation.
    /// </summary>
    [AttributeUsage(AttributeTargets.All)]
    public class ExcludeDocumentationAttribute : Attribute
    {
        public ExcludeDocumentationAttribute()
        {
        }
    }
}
