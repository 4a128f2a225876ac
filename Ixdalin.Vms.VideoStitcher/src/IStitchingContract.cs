using System;
using System.ServiceModel;

namespace Ixdalin.Vms.VideoStitcher {
    /// <summary>
    /// Attribute version 1.0 is metadata only; GetVersion is the call through which clients query
    /// the version over WCF.
    /// </summary>
    [ContractVersion(1, 0)]
    [ServiceContract]
    public interface IStitchingContract {
        // Gets the version of the current contract
        [OperationContract]
        Version GetVersion();

        // Gets the Session Id for the current stitching contract.
        [OperationContract]
        byte[] GetSessionId();

        /// <summary>
        /// Sets how many stitching and augmented-reality channels the given license key allows.
        /// </summary>
        [OperationContract]
        void SetChannels(string key, int maxCountStitchingChannels, int maxCountAugmentedRealityChannels);

        [OperationContract]
        LicensingResult GetLicenseStatus();
    }
}
