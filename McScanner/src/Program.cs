/*
 * Starts the program. It sets up visual styles, loads common parameters, and takes the first
 * argument as the Debug flag that PrepareExec compares with "1". It then runs MainForm, also kept
 * in PubVars.fMain.
 */
using System;
using System.Windows.Forms;

namespace McScanner
{
    static class Program
    {
        public static string Debug = "";
        public static bool Debuging = false;

        /// <summary>
        /// Chương trình chính
        /// </summary>
        [STAThread]
        static void Main(string[] arg)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Common.LoadCommonParams();
            if (arg.Length >= 1)
                Debug = arg[0];

            PubVars.fMain = new MainForm();
            Application.Run(PubVars.fMain);
        }
    }
}
