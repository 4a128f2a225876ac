/*
 * Shows a step text, a progress bar and a Cancel button in a fixed, topmost dialog. The public
 * methods that change the form check InvokeRequired and re-post themselves with BeginInvoke, so
 * they return at once and the change happens later on the form's own thread. Cancel is only a flag
 * set by the button; nothing here stops work, so the running operation has to poll it. The created
 * and closed events fire after the form is shown and after it is closed, passing the form itself.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The modeless progress window with a cancel button. It runs on its own thread; the public
    /// methods may be called from any thread. With a timer interval the bar moves on by itself.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly Label lblStep = new Label();
        private readonly ProgressBar progressBar = new ProgressBar();
        private readonly Button btnCancel = new Button();
        /// <summary>
        /// This is the Windows Forms timer, so Tick runs on the form's thread and may set the bar
        /// directly.
        /// </summary>
        private readonly Timer timer = new Timer();

        public event ProgressCreatedNotification ProgressCreatedNotification;
        public event ProgressClosedNotification ProgressClosedNotification;

        public ProgressForm()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            ShowInTaskbar = false;
            TopMost = true;
            ClientSize = new Size(420, 110);
            lblStep.SetBounds(12, 12, 396, 34);
            progressBar.SetBounds(12, 50, 396, 18);
            btnCancel.SetBounds(320, 76, 88, 26);
            btnCancel.Text = "Cancel";
            btnCancel.Click += BtnCancelClick;
            timer.Tick += TimerTick;
            Controls.AddRange(new Control[] { lblStep, progressBar, btnCancel });
        }

        /// <summary>
        /// Auto mode: the timer starts at once with the given interval in milliseconds; the
        /// parameterless constructor leaves it off.
        /// </summary>
        public ProgressForm(string captionString, string infoString, int timerInterval) : this()
        {
            Text = captionString;
            lblStep.Text = infoString;
            timer.Interval = timerInterval;
            timer.Enabled = true;
        }

        /// <summary>
        /// Set when the user pressed Cancel.
        /// </summary>
        public bool Cancel { get; set; }

        public bool GetVisibleState()
        {
            return Visible;
        }

        public void SetVisible(bool bShow)
        {
            if (InvokeRequired)
            {
                // Returns without waiting, so Visible may still hold the old value right after
                // this call.
                BeginInvoke(new SetVisibleHandler(SetVisible), bShow);
                return;
            }
            Visible = bShow;
        }

        public void CloseForm(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(CloseForm), sender, e);
                return;
            }
            Close();
        }

        public void BringProgressToFront(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(BringProgressToFront), sender, e);
                return;
            }
            Activate();
        }

        /// <summary>
        /// Shows the step text and caption given; with a total the bar shows the steps done.
        /// </summary>
        public void ShowProgress(object sender, UpdateProgressArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new ShowProgressHandler(ShowProgress), sender, e);
                return;
            }
            // Once cancelled, new step texts are ignored so the cancel message stays visible; the
            // caption and bar still update.
            if (!Cancel && !string.IsNullOrEmpty(e.StepString))
            {
                lblStep.Text = e.StepString;
            }
            if (!string.IsNullOrEmpty(e.CaptionString))
            {
                Text = e.CaptionString;
            }
            // A zero total leaves the bar alone; otherwise the value is clamped to 0..TotalSteps,
            // so 12 of 10 shows 10 and -3 shows 0.
            if (e.TotalSteps > 0)
            {
                // Maximum is set first so a value above the old maximum is accepted.
                progressBar.Maximum = e.TotalSteps;
                progressBar.Value = Math.Min(Math.Max(e.StepsSoFar, 0), e.TotalSteps);
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            ProgressCreatedNotification?.Invoke(this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The timer stops before the base handler and the closed event run, so no further
            // ticks reach the closed form.
            timer.Enabled = false;
            base.OnFormClosed(e);
            ProgressClosedNotification?.Invoke(this);
        }

        private void BtnCancelClick(object sender, EventArgs e)
        {
            Cancel = true;
            // The button is disabled so the cancel can't be pressed again.
            btnCancel.Enabled = false;
            lblStep.Text = Resources.MSG_ReportCancelled;
        }

        private void TimerTick(object sender, EventArgs e)
        {
            // The bar moves 10 per tick and wraps to the minimum once full; with the default range
            // 0..100 it fills in 10 ticks, then restarts from 0.
            progressBar.Value = progressBar.Value >= progressBar.Maximum ? progressBar.Minimum : Math.Min(progressBar.Value + 10, progressBar.Maximum);
        }
    }
}
