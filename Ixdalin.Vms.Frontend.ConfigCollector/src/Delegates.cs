namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    using System.Windows.Forms;

    /// <summary>
    /// Raised with only the sender and no event data, so a handler learns which progress window was
    /// created but gets no progress state from this call.
    /// </summary>
    public delegate void ProgressCreatedNotification(object sender);

    /// <summary>
    /// Counterpart to ProgressCreatedNotification; subscribers that track open progress windows can
    /// pair the two by comparing the sender object.
    /// </summary>
    public delegate void ProgressClosedNotification(object sender);

    /// <summary>
    /// Raised when the application is activated. Returns true when the activation was handled.
    /// </summary>
    public delegate bool ActivateAppHandler(object sender, System.EventArgs e);

    // \defgroup  DotNetCtrlLib  DotNet Control Library
    // \ingroup   DotNetLibGroup
    // @{

    //Summary:
    //    Implements events raised by a user interface class.
    public interface IWindowsApplicationEvents
    {
        //Summary:
        //    Activation event.
        //Remarks:
        //    Occurs when one or more forms in your application becomes the active window.
        //    The main form will receive activation events.
        //
        //    If an event handler for the ActivateApp event was not specified, but an event
        //    handler for the Activated event was specified, ActivateApp will be raised in
        //    place of the Activated event.
        event ActivateAppHandler ActivateAppEvent;
    }
    // @}

    /// <summary>
    /// Implements a handler to set layer control visible status.
    /// </summary>
    /// <param name="bShow">The new visible state. true (default) to show the form; otherwise, false.</param>
    internal delegate void SetVisibleHandler(bool bShow);

    /// <summary>
    /// Implements a handler to update progress.
    /// </summary>
    /// <param name="sender">The sender object.</param>
    /// <param name="e">The parameters send to the handler.</param>
    internal delegate void ShowProgressHandler(object sender, UpdateProgressArgs e);
}
