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
        /// Matches names by substring, and the last matching rule decides the result. An earlier
        /// match with the port is overwritten by a later match without it.
        /// </summary>
        public static bool ruleExists(string ruleName, string port) {
            INetFwPolicy2 firewallPolicy = (INetFwPolicy2) Activator.CreateInstance(
                Type.GetTypeFromProgID("HNetCfg.FwPolicy2"));
            bool exists = false;
            foreach (INetFwRule rule in (IEnumerable) firewallPolicy.Rules) {
                if (rule.Name.IndexOf(ruleName) != -1) {
                    // Contains is a substring test on the port list text, so "80" also matches
                    // "8080".
                    exists = rule.LocalPorts.Contains(port);
                }
            }

            return exists;
        }
    }
}
