/*
 * Drives a StiProgressForm from any thread. Each public method first checks that a form exists. It
 * then either posts the work to the form's thread with BeginInvoke or, when already on that
 * thread, runs it directly and calls Application.DoEvents so the change paints at once. The two
 * read-only properties use Invoke instead and block until the form's thread answers. Start creates
 * and shows the form and must come first; every other call does nothing while progressForm is
 * null, and Close disposes the form and clears the field so a later Start builds a new one.
 */
using System;

namespace ElteLor.Windows.Forms
{
    /// <summary>
    /// Summary description for StiProgressInformation.
    /// </summary>
    public sealed class StiProgressInformation
    {
        #region Fields

        /// <summary>
        /// Optional owner. When set, Start registers the progress form as an owned form and
        /// CloseMethod unregisters it.
        /// </summary>
        internal System.Windows.Forms.Form ownerForm = null;
        /// <summary>
        /// Null before Start and after CloseMethod, and every public method tests it before
        /// touching the form.
        /// </summary>
        internal StiProgressForm progressForm = null;

        #endregion

        #region Constructors

        /// <summary>
        /// Chains to the owner constructor with null, so the form gets no owner.
        /// </summary>
        public StiProgressInformation():this(null)
        {
        }

        public StiProgressInformation(System.Windows.Forms.Form ownerForm)
        {
            this.ownerForm = ownerForm;
        }

        #endregion

        #region Methods

        /// <summary>
        /// When called from another thread, the close is only queued. progressForm stays non-null
        /// until CloseMethod runs on the form's thread, so a Start made in between is skipped.
        /// </summary>
        public void Close()
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    CloseDelegate CloseMethodHandler = new CloseDelegate(CloseMethod);
                    progressForm.BeginInvoke(CloseMethodHandler);
                }
                else
                {
                    CloseMethod();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Stops the marquee before closing, detaches the form from its owner, disposes it and
        /// clears the field. Clearing the field is what lets a later Start create a fresh form.
        /// </summary>
        private void CloseMethod()
        {
            progressForm.progressBar.StopMarquee();
            progressForm.Close();

            if (ownerForm != null)
            {
                this.ownerForm.RemoveOwnedForm(progressForm);
            }

            progressForm.Dispose();
            progressForm = null;
        }

        /// <summary>
        /// From another thread it invokes itself synchronously; on the form's thread InvokeRequired
        /// is false, so the nested call reads IsBreaked directly. Returns false when no form
        /// exists.
        /// </summary>
        private bool GetIsBreaked()
        {
            bool result = false;

            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    GetIsBreakedDelegate GetIsBreakedHandler = new GetIsBreakedDelegate(GetIsBreaked);
                    result = (bool)progressForm.Invoke(GetIsBreakedHandler);
                }
                else
                    result = progressForm.IsBreaked;
            }

            return result;
        }

        /// <summary>
        /// Uses the same self-invoking pattern as GetIsBreaked to read the form's Visible flag, and
        /// returns false when no form exists.
        /// </summary>
        private bool GetIsVisible()
        {
            bool result = false;

            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    GetIsVisibleDelegate GetIsVisibleHandler = new GetIsVisibleDelegate(GetIsVisible);
                    result = (bool)progressForm.Invoke(GetIsVisibleHandler);
                }
                else
                    result = progressForm.Visible;
            }

            return result;
        }

        public void Hide()
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    HideDelegate HideMethodHandler = new HideDelegate(HideMethod);
                    progressForm.BeginInvoke(HideMethodHandler);
                }
                else
                {
                    HideMethod();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void HideMethod()
        {
            progressForm.Visible = false;
        }

        public void HideProgressBar()
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    HideProgressBarDelegate HideProgressBarMethodHandler = new HideProgressBarDelegate(HideProgressBarMethod);
                    progressForm.BeginInvoke(HideProgressBarMethodHandler);
                }
                else
                {
                    HideProgressBarMethod();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void HideProgressBarMethod()
        {
            progressForm.progressBar.Visible = false;
        }

        /// <summary>
        /// Enables or disables the form's btCancel button. The argument reaches the form's thread
        /// inside the object array passed to BeginInvoke.
        /// </summary>
        public void SetAllowClose(bool allows)
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    SetAllowCloseDelegate SetAllowCloseMethodHandler = new SetAllowCloseDelegate(SetAllowCloseMethod);
                    progressForm.BeginInvoke(SetAllowCloseMethodHandler, new object[] {allows});
                }
                else
                {
                    SetAllowCloseMethod(allows);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void SetAllowCloseMethod(bool allows)
        {
            progressForm.btCancel.Enabled = allows;
        }

        public void SetProgressBar(int value, int maximum)
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    SetProgressBarDelegate SetProgressBarMethodHandler = new SetProgressBarDelegate(SetProgressBarMethod);
                    progressForm.BeginInvoke(SetProgressBarMethodHandler, new object[] {value, maximum});
                }
                else
                {
                    SetProgressBarMethod(value, maximum);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        /// <summary>
        /// Maximum is set before Value because ProgressBar rejects a Value outside
        /// Minimum..Maximum. With maximum 100 and value 50, a call with (150, 200) works in this
        /// order but would throw if Value came first.
        /// </summary>
        private void SetProgressBarMethod(int value, int maximum)
        {
            progressForm.progressBar.Maximum = maximum;
            progressForm.progressBar.Value = value;
        }

        /// <summary>
        /// Posts itself to the form's thread when needed. There it shows and activates the form and
        /// puts focus on btCancel. Unlike the other setters, it does not call DoEvents.
        /// </summary>
        public void Show()
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    ShowDelegate ShowMethodHandler = new ShowDelegate(Show);
                    progressForm.BeginInvoke(ShowMethodHandler);
                }
                else
                {
                    progressForm.Show();
                    progressForm.Activate();
                    progressForm.btCancel.Focus();
                }
            }
        }

        public void ShowProgressBar()
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    ShowProgressBarDelegate ShowProgressBarMethodHandler = new ShowProgressBarDelegate(ShowProgressBarMethod);
                    progressForm.BeginInvoke(ShowProgressBarMethodHandler);
                }
                else
                {
                    this.ShowProgressBarMethod();
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void ShowProgressBarMethod()
        {
            progressForm.progressBar.Visible = true;
        }

        public void Start(string title)
        {
            this.Start(title, -1);
        }

        /// <summary>
        /// Does nothing when a form already exists, so a second Start keeps the first title and
        /// maximum.
        /// </summary>
        public void Start(string title, int progressMaximum)
        {
            if (progressForm == null)
            {
                progressForm = new StiProgressForm();

                // Reading Handle creates the window handle now. Without a handle, InvokeRequired
                // can report false from a worker thread and BeginInvoke has no window to post to.
                progressForm.Handle.ToString();

                if (this.ownerForm != null)
                {
                    this.ownerForm.AddOwnedForm(progressForm);
                }

                progressForm.Text = title;
                progressForm.TopLevel = true;
                progressForm.ProgressText = title;

                // -1 keeps the progress bar's existing maximum, and Start(title) always passes -1.
                if (progressMaximum != -1)
                {
                    progressForm.progressBar.Maximum = progressMaximum;
                }

                progressForm.progressBar.Minimum = 0;
                this.Show();
            }
        }

        /// <summary>
        /// Any exception thrown on the calling thread while posting or running the marquee start is
        /// swallowed. An exception inside the posted call on the form's thread is not caught here.
        /// </summary>
        public void StartMarquee()
        {
            try
            {
                if (progressForm != null)
                {
                    if (progressForm.InvokeRequired)
                    {
                        StartMarqueeDelegate StartMarqueeMethodHandler = new StartMarqueeDelegate(StartMarqueeMethod);
                        progressForm.BeginInvoke(StartMarqueeMethodHandler);
                    }
                    else
                    {
                        StartMarqueeMethod();
                        System.Windows.Forms.Application.DoEvents();
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Checks for a form again because a posted call can run after CloseMethod has cleared
        /// progressForm.
        /// </summary>
        private void StartMarqueeMethod()
        {
            if (progressForm != null && progressForm.progressBar != null)
            {
                progressForm.progressBar.StartMarquee();
            }
        }

        public void Update(string value)
        {
            this.Update(value, -1);
        }

        /// <summary>
        /// A progressValue of -1 updates only the text; any other value must lie within the bar's
        /// current range.
        /// </summary>
        public void Update(string value, int progressValue)
        {
            if (progressForm != null)
            {
                if (progressForm.InvokeRequired)
                {
                    UpdateDelegate UpdateMethodHandler = new UpdateDelegate(UpdateMethod);
                    progressForm.BeginInvoke(UpdateMethodHandler, new object[] {value, progressValue});
                }
                else
                {
                    UpdateMethod(value, progressValue);
                    System.Windows.Forms.Application.DoEvents();
                }
            }
        }

        private void UpdateMethod(string value, int progressValue)
        {
            progressForm.ProgressText = value;
            if (progressValue != -1)
            {
                progressForm.progressBar.Value = progressValue;
            }
        }

        #endregion

        #region Delegates

        /// <summary>
        /// There is one delegate per marshaled call. Each signature matches its target method,
        /// because BeginInvoke and Invoke pass the object array as that method's arguments.
        /// </summary>
        private delegate void CloseDelegate();

        private delegate bool GetIsBreakedDelegate();

        private delegate bool GetIsVisibleDelegate();

        private delegate void HideDelegate();

        private delegate void HideProgressBarDelegate();

        private delegate void SetAllowCloseDelegate(bool allows);

        private delegate void SetProgressBarDelegate(int value, int maximum);

        private delegate void ShowDelegate();

        private delegate void ShowProgressBarDelegate();

        private delegate void StartMarqueeDelegate();

        private delegate void UpdateDelegate(string value, int progressValue);
        #endregion

        #region Properties

        /// <summary>
        /// Reads the form's IsBreaked flag on the form's thread, and is false while no form exists.
        /// </summary>
        public bool IsBreaked
        {
            get
            {
                return this.GetIsBreaked();
            }
        }

        public bool IsVisible
        {
            get
            {
                return this.GetIsVisible();
            }
        }

        #endregion

        #region Subclasses

        /// <summary>
        /// Carries no message or data; only a parameterless constructor is declared.
        /// </summary>
        public class StopProgressException : Exception
        {
            #region Constructors
            public StopProgressException()
            {
            }
            #endregion
        }

        #endregion
    }
}
