/*
 * An McAction subclass whose Execute override is empty and does nothing.
 */
using System.Windows.Forms;
using McScanner.Define.Imp;
using ElteLor.Utilities;

namespace McScanner
{
    class ScanFileAction : McAction
    {
        public override void Execute()
        {
        }
    }
}
