/*
 * Attaches a System.Version to code as metadata, built by whichever constructor matches two, three
 * or four integer parts; negative parts make the Version constructor throw.
 */
using System;

namespace Ixdalin.Vms.VideoStitcher {
    public class ContractVersionAttribute : Attribute {
        /// <summary>
        /// Set only by the constructors; unspecified parts read as -1, so (1, 0) gives Build and
        /// Revision of -1.
        /// </summary>
        public Version Version { get; private set; }

        public ContractVersionAttribute(int vMajor, int vMinor) {
            Version = new Version(vMajor, vMinor);
        }
        public ContractVersionAttribute(int vMajor, int vMinor, int vBuild) {
            Version = new Version(vMajor, vMinor, vBuild);
        }
        public ContractVersionAttribute(int vMajor, int vMinor, int vBuild, int vRev) {
            Version = new Version(vMajor, vMinor, vBuild, vRev);
        }
    }
}
