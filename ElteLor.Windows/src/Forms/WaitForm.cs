using System.Windows.Forms;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Summary description for WaitForm.
    /// </summary>
    public class WaitForm
    {
        #region StartWait
        /// <summary>
        /// Shows a marquee wait window with an empty title and the cancel button disabled; all
        /// calls share one static instance, so a window still open is closed first.
        /// </summary>
        public static void StartWait(Form owner)
        {
            StopWait();
            progress = new StiProgressInformation(owner);
            progress.Start("");
            progress.StartMarquee();
            progress.SetAllowClose(false);
        }
        #endregion
        #region StopWait
        public static void StopWait()
        {
            // Does nothing if StartWait was never called.
            if(progress!=null)
            progress.Close();
        }
        #endregion

        #region SetDesc
        public static void SetDesc(string desc)
        {
            progress.Update(desc);
        }
        #endregion
        #region Var
        static StiProgressInformation progress;
        #endregion
    }
}
