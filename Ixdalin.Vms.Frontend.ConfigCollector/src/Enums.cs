namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Defines what categories a report should contain.
    /// </summary>
    public enum ReportCategory : int
    {
        /// <summary>
        /// Unknown.
        /// </summary>
        Unknown = 0,

        /// <summary>
        /// GARTEVO general.
        /// </summary>
        GartevoGeneral = 1,

        /// <summary>
        /// GARTEVO event.
        /// </summary>
        GartevoEventLog = 2,

        /// <summary>
        /// GARTEVO central server.
        /// </summary>
        GartevoCentralServer = 3,

        /// <summary>
        /// GARTEVO server NVR,
        /// </summary>
        GartevoServerNvr = 4,

        /// <summary>
        /// GARTEVO server VRM,
        /// </summary>
        GartevoServerVrm = 5,

        /// <summary>
        /// GARTEVO client NVR,
        /// </summary>
        GartevoClientNvr = 6,

        /// <summary>
        /// GARTEVO client VRM,
        /// </summary>
        GartevoClientVrm = 7,

        /// <summary>
        /// GARTEVO server VSG,
        /// </summary>
        GartevoServerVsg = 8,

        /// <summary>
        /// Stitcher.
        /// </summary>
        Stitcher = 9,
    }

    /// <summary>
    /// User acknowledgment options.
    /// </summary>
    public enum UserAcknowledgmentOptions
    {
        /// <summary>
        /// Yes / No.
        /// </summary>
        YesNo = 0,

        /// <summary>
        /// Yes / No / Cancel.
        /// </summary>
        YesNoCancel = 1
    }

    /// <summary>
    /// User acknowledgment results.
    /// </summary>
    public enum UserAcknowledgmentResults
    {
        /// <summary>
        /// Yes.
        /// </summary>
        Yes = 0,

        /// <summary>
        /// No.
        /// </summary>
        No = 1,

        /// <summary>
        /// Cancel.
        /// </summary>
        Cancel = 2
    }
}
