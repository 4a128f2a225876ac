namespace OnvifServer.ManagedClasses
{
    /// <summary>
    /// The kind of a request queued by the camera service; it names the queue its payload sits in.
    /// </summary>
    public enum ONVIFREQUEST { ABSOLUTE, RELATIVE, CONTINUOUS, STOP, GOTOPRESET, SETPRESET, REMOVEPRESET };
}
