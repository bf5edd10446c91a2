/*
 * Carries a page's move from one position to another as event data, with both positions fixed at
 * construction and readable only through the two properties.
 */
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.Drawing.Imaging;

using McScanner.Tools;
using McScanner.Commands;
using McScanner.Define.Objects;

namespace McScanner.Define.Forms
{
    internal class PageOrderEventArgs : EventArgs
    {
        private int oldPosition;
        private int newPosition;

        /// <summary>
        /// Both values are stored as given, with no range or equality check.
        /// </summary>
        public PageOrderEventArgs(int oldPosition, int newPosition)
        {
            this.oldPosition = oldPosition;
            this.newPosition = newPosition;
        }

        public int NewPosition
        {
            get
            {
                return this.newPosition;
            }
        }

        public int OldPosition
        {
            get
            {
                return this.oldPosition;
            }
        }
    }
}
