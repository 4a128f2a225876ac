using System.Collections;
using System;
using NLog;



namespace Solrovio.Helper {
    /// <summary>
    /// Looks up Windows Firewall rules through the HNetCfg.FwPolicy2 COM object.
    /// </summary>
    public class FirewallUtils {
        public const string STITCHER_FIREWALL_IN_RULE = "Stitcher Firewall TCP Inbound";
        public const string STITCHER_FIREWALL_OUT_RULE = "Stitcher Firewall TCP Outbound";

        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Matches names by substring; any matching rule whose port list holds the port makes the
        /// result true.
        /// </summary>
        public static bool ruleExists(string ruleName, string port) {
            INetFwPolicy2 firewallPolicy = (INetFwPolicy2) Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            bool exists = false;
            foreach (INetFwRule rule in (IEnumerable) firewallPolicy.Rules) {
                if (rule.Name.IndexOf(ruleName) != -1) {
                    // LocalPorts is a comma-separated list: the port must be one of its entries.
                    exists = exists || Array.IndexOf(rule.LocalPorts.Split(','), port) != -1;
                }
            }

            return exists;
        }
    }
}
