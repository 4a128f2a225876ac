/*
 * Defines the serializable result of a licensing query: one of three status values, plus a
 * free-text failure reason, both exposed as data members.
 */
using System.Runtime.Serialization;

namespace Ixdalin.Vms.VideoStitcher {
    [DataContract]
    public enum LicensingStatus {
        [EnumMember]
        NotLicensed,

        [EnumMember]
        Licensed,

        [EnumMember]
        LicenseFailure
    }

    [DataContract]
    public class LicensingResult {
        [DataMember]
        public LicensingStatus Status {
            get; set;
        }

        [DataMember]
        public string FailureReason {
            get; set;
        }
    }
}
