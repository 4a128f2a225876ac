using System;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Thrown when the user cancelled the report; the run is cleaned up silently.
    /// </summary>
    public class CancelException : Exception
    {
    }

    /// <summary>
    /// Thrown when the report can't go on; its message is shown to the user.
    /// </summary>
    public class AbortException : Exception
    {
        public AbortException(string message) : base(message)
        {
        }
    }
}
