using System;
using System.Windows.Forms;

namespace ElteLor.Windows.Example
{
    /// <summary>
    /// The library's short example: one form that calls the grid, the wait and progress windows,
    /// the localization and the scanner utilities.
    /// </summary>
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new MainForm());
        }
    }
}
