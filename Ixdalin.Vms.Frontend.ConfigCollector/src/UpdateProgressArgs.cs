using System;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    ///    Descriptor class containing the progress information. Used in event UpdateProgressDisplay of 
    ///    IDisplayProgressUi.
    /// </summary>
    public class UpdateProgressArgs : EventArgs
    {
        /// <summary>
        ///     Constructor.
        /// </summary>
        /// 
        /// <param name="stepString">
        ///     The message of the progress UI (i.e. output mask).
        /// </param>
        /// 
        /// <param name="captionString">
        ///     The title of the progress display (i.e. of output mask).
        /// </param>
        /// 
        /// <param name="totalSteps">
        ///     The total steps for this progress (if not processing recursively due to move or copy step).
        /// </param>
        /// 
        /// <param name="stepsSoFar">
        ///     The current step of the work done (if not processing recursively due to move or copy step).
        /// </param>
        public UpdateProgressArgs(string stepString, string captionString, int totalSteps, int stepsSoFar)
        {
            this.StepString     = stepString;
            this.TotalSteps     = totalSteps;
            this.StepsSoFar     = stepsSoFar;
            this.CaptionString  = captionString;
        }

        public string StepString;
        
        public int TotalSteps;
        
        public int StepsSoFar;
        
        public string CaptionString;
        
        /// <summary>
        /// Not set by the constructor, so it starts false. The helper reads cancellation from the
        /// progress UI, not from this field.
        /// </summary>
        public bool Cancel;
    }
}
