/*
 * Holds two channel counts and a start time as public fields.
 */
using System;

namespace BelraRo.ManagedClasses
{
    public class LicenceData
    {
        public int nStitchingChannels;
        public int nAugmentedRealityChannels;
        public DateTime start;
    }
}
