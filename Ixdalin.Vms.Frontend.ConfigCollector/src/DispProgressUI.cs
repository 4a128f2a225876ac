/*
 * Shows a progress form on its own background thread with a separate message loop, so it stays
 * responsive while the caller works. StartProgressBar blocks on an AutoResetEvent until the form
 * reports that it was created. FinishProgressBar drops the shared form reference, asks the form to
 * close, waits for its closed notification, then joins the thread. Between those calls, callers
 * poll Cancel and send updates that reach the form only while it exists. Activating the main
 * window brings a visible progress form to the front.
 */
using System;
using System.Threading;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector;

public class DispProgressUi : IDisplayProgressUi
{
    private Thread _trd;
    private ProgressForm _progressForm;
    private AutoResetEvent _ev;
    private bool _autoProgress;
    private string _szCaption;
    private string _szInfo;
    private int _timerInterval;

    public DispProgressUi(IWindowsApplicationEvents mainForm)
    {
        // Each activation of the main window is forwarded so the progress window is not left
        // behind it.
        mainForm.ActivateAppEvent += MainForm_Activated;
    }

    /// <summary>
    /// False when no form exists, so callers polling before start or after finish continue.
    /// </summary>
    public bool Cancel => _progressForm != null && _progressForm.Cancel;

    public bool Visible
    {
        get => _progressForm != null && _progressForm.GetVisibleState();
        set
        {
            if (_progressForm != null)
            {
                _progressForm.SetVisible(value);
            }
        }
    }

    public void StartProgressBar()
    {
        // The event exists before the thread starts, so the created notification cannot be missed.
        // The caller returns only once the form is up.
        _ev = new AutoResetEvent(false);
        _trd = new Thread(ThreadTask)
        {
            IsBackground = true
        };
        _trd.Start();
        _ev.WaitOne();
        _ev.Dispose();
        _ev = null;
    }

    public void StartAutoProgressBar(string captionString, string infoString, int timerInterval)
    {
        // These fields are read by ThreadTask on the new thread to choose the timed form
        // constructor.
        _autoProgress = true;
        _timerInterval = timerInterval;
        _szCaption = captionString;
        _szInfo = infoString;
        StartProgressBar();
    }

    public void ProgressForm_ProgressCreatedNotification(object sender)
    {
        // Notifications are ignored when no start or finish call is waiting.
        if (_ev != null)
        {
            _ev.Set();
        }
    }

    public void ProgressForm_ProgressClosedNotification(object sender)
    {
        if (_ev != null)
        {
            _ev.Set();
        }
    }

    public void FinishProgressBar()
    {
        var sender = Thread.CurrentThread;
        var e = new EventArgs();
        var pf = _progressForm;
        // Clearing the reference first stops UpdateProgressDisplay, Cancel and Visible from
        // reaching the closing form from other threads.
        _progressForm = null;
        if (pf != null)
        {
            _ev = new AutoResetEvent(false);
            pf.CloseForm(sender, e);
            _ev.WaitOne();
            // Waits up to 10 seconds for the UI thread to exit. Otherwise it requests close again,
            // waits another 10 seconds, then aborts the thread.
            if (!_trd.Join(10000))
            {
                pf.CloseForm(sender, e);
                if (!_trd.Join(10000))
                {
                    _trd.Abort();
                }
            }
            _ev.Dispose();
            _ev = null;
        }
    }

    public void UpdateProgressDisplay(UpdateProgressArgs progressData)
    {
        if (_progressForm != null)
        {
            var sender = Thread.CurrentThread;
            _progressForm.ShowProgress(sender, progressData);
        }
    }

    private void ThreadTask()
    {
        // The form is created here so that this thread owns its window and message loop.
        _progressForm = _autoProgress ? new ProgressForm(_szCaption, _szInfo, _timerInterval) : new ProgressForm();
        _progressForm.Cancel = false;
        _progressForm.ProgressCreatedNotification += ProgressForm_ProgressCreatedNotification;
        _progressForm.ProgressClosedNotification += ProgressForm_ProgressClosedNotification;
        // Associates a new Windows message loop with the current thread,
        // and starts the Windows Forms message loop on the current thread.
        // This makes the progress dialog a modeless one.
        //
        // After Application.Run returns, we need to make sure
        // that the (now useless) progress object is also destroyed.
        // We don't want any more access to the object
        // from another thread.
        Application.Run(_progressForm);
        _progressForm = null;
    }

    private bool MainForm_Activated(object sender, EventArgs e)
    {
        if (_progressForm != null && _progressForm.Visible)
        {
            _progressForm.BringProgressToFront(sender, e);
        }
        // Always returns true.
        return true;
    }
}
