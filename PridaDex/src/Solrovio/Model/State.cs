namespace Solrovio.Model
{
    /// <summary>
    /// Connection state of a camera in the stitch list.
    /// </summary>
    public enum State
    {
        Disconnected,
        Connecting,
        Connected,
        Incompatible
    }
}
