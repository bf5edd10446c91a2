using System;
using McScanner.Tools;

namespace McScanner.Define.Objects
{
    /// <summary>
    /// Type Answer for field.
    /// </summary>
    [ExcludeDocumentation]
    public enum TypeAnswer
    {
        /// <summary>
        /// Anpha
        /// </summary>
        Alpha = 0,
        /// <summary>
        /// Number
        /// </summary>
        Number = 1,
        /// <summary>
        /// YesNo
        /// </summary>
        YesNo = 2,
        /// <summary>
        /// Number 2 (Input a number from keyboard, not use X.XXX.XXX,XX)
        /// </summary>
        Number2 = 3
    }
}
