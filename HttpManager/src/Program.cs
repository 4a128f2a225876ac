/*
 * Registers or removes HTTP URL reservations and matching TCP firewall rules on Windows by running
 * netsh. Main parses and screens the arguments, then handles any delete URL before any add URL.
 * Each operation turns the URL into a netsh command string, starts netsh through makeNetshInfo and
 * RunProcess, and logs its output and exit code. The firewall steps take their port from the URL
 * with ExtractPort.
 */
using System;
using System.Diagnostics;
using CommandLine;
using Solrovio.Helper;
using NLog;

namespace HttpManager
{
    class Program
    {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Reads all of stdout, then all of stderr, and only after that waits for exit. Start
        /// failures and other exceptions are logged rather than thrown, so the caller goes on to
        /// its next command.
        /// </summary>
        private static void RunProcess(ProcessStartInfo startInfo)
        {
            try
            {
                using (Process NetProc = Process.Start(startInfo))
                {
                    string output = NetProc.StandardOutput.ReadToEnd();
                    string error = NetProc.StandardError.ReadToEnd();

                    if (output.Length > 0)
                    {
                        logger.Info(output);
                    }

                    if (error.Length > 0)
                    {
                        logger.Error(error);
                    }

                    NetProc.WaitForExit();
                    logger.Info("Exit code : " + NetProc.ExitCode);
                }
            }
            catch (Exception e)
            {
                logger.Error(e, "Could not start process");
            }
        }

        /// <summary>
        /// Returns the port text, or an empty string when the URL is null, has no colon, lacks a
        /// "://" separator, or has no explicit port.
        /// </summary>
        public static string ExtractPort(string url)
        {
            string port = "";
            if (url != null && url.Contains (":")) {
                string[] base1 = url.Split(new string[] { @"://" }, StringSplitOptions.None);
                if (base1.Length > 0)
                {
                    if (base1.Length == 2)
                    {
                        string[] verb = base1[1].Split(new string[] { @"@" }, StringSplitOptions.None);
                        if (verb.Length > 0)
                        {
                            string[] portn = verb[verb.Length - 1].Split(new string[] { @":" }, StringSplitOptions.None);
                            if (portn.Length > 0 && portn.Length == 2)
                            {
                                // Drops the path, leaving "8080" from the example above.
                                string[] route = portn[1].Split(new string[] { @"/" }, StringSplitOptions.None);
                                port = route[0];
                            }
                        }
                    }
                }
                else
                {
                    Program.logger.Info("Not a valid URI");
                }
            }
            return port;
        }

        /// <summary>
        /// Rejects values with whitespace or double quotes, because they are pasted into netsh
        /// command lines. A null value passes, since it means the option was not given.
        /// </summary>
        private static bool IsSafeArgument(string value)
        {
            if (value == null)
            {
                return true;
            }
            foreach (char c in value)
            {
                if (char.IsWhiteSpace(c) || c == '"')
                {
                    return false;
                }
            }
            return true;
        }

        private static ProcessStartInfo makeNetshInfo(String arguments)
        {
            logger.Info("Invoking netsh with args: " + arguments);

            // Redirecting output requires UseShellExecute to be false; RunProcess relies on both
            // streams being redirected.
            ProcessStartInfo startInfo = new ProcessStartInfo("netsh", arguments);
            startInfo.RedirectStandardError = true;
            startInfo.RedirectStandardOutput = true;
            startInfo.CreateNoWindow = true;
            startInfo.UseShellExecute = false;
            startInfo.WindowStyle = ProcessWindowStyle.Hidden;

            return startInfo;
        }

        private static void AddFirewallRule(string name, string port, bool inbound)
        {
            string dir = inbound ? "in" : "out";

            // The rule name is quoted because it contains spaces; the port is an empty string if
            // ExtractPort found none.
            string cmd = "advfirewall firewall add rule name=\"" + name + "\" dir=" + dir + " action=allow protocol=TCP localport=" + port;
            ProcessStartInfo startInfo = makeNetshInfo(cmd);
            RunProcess(startInfo);
        }

        private static void DeleteFirewallRule(Options options) {
            string port = ExtractPort (options.Delete);
            logger.Info ("Removing firewall rule, port : " + port);

            // These names must match the ones AddFirewallRule uses, or the delete finds nothing.
            // The delete command filters on the name alone, so the port is used only in the
            // ruleExists check.
            string namein = "Stitcher Firewall TCP Inbound";
            if (FirewallUtils.ruleExists(namein, port)) {
                ProcessStartInfo startInfoDeleteIn = makeNetshInfo("advfirewall firewall delete rule name=\"" + namein + "\"");
                RunProcess(startInfoDeleteIn);
            }
            string nameout = "Stitcher Firewall TCP Outbound";
            if (FirewallUtils.ruleExists(nameout, port)) {
                ProcessStartInfo startInfoDeleteOut = makeNetshInfo("advfirewall firewall delete rule name=\"" + nameout + "\"");
                RunProcess(startInfoDeleteOut);
            }
        }

        private static void AddFirewallRule(Options options)
        {
            string port = ExtractPort(options.Add);
            logger.Info ("Adding firewall rule, port : " + port);

            AddFirewallRule("Stitcher Firewall TCP Inbound", port, true);
            AddFirewallRule("Stitcher Firewall TCP Outbound", port, false);
        }

        private static void AddURLACL(Options options) 
        {
            // The SDDL grants generic-all access on the reservation to the well-known Everyone
            // SID, S-1-1-0.
            string src = "http add urlacl url=" + options.Add + " sddl=D:(A;;GA;;;S-1-1-0)";
            ProcessStartInfo startInfoAdd = makeNetshInfo(src);
            RunProcess(startInfoAdd);
        }

        private static void RemoveURLACL(Options options) 
        {
            string src = "http delete urlacl url=" + options.Delete;
            ProcessStartInfo startInfoDelete = makeNetshInfo(src);
            RunProcess(startInfoDelete);
        }

        static void Main(string[] args)
        {
            Options options = new Options();
            CommandLine.Parser parser = new CommandLine.Parser();
            // The parser fills the existing options instance through the factory. The argument
            // check runs only after a successful parse.
            if (parser.ParseArguments(() => options, args).Tag == ParserResultType.Parsed && IsSafeArgument(options.Add) && IsSafeArgument(options.Delete))
            {
                // The delete runs before the add, so giving the same URL to both options replaces
                // its reservation and rules.
                if (options.Delete != null && options.Delete!="")
                {
                    DeleteFirewallRule(options);
                    RemoveURLACL (options);
                }
                if (options.Add != null && options.Add!="")
                {
                    AddFirewallRule(options);
                    AddURLACL (options);
                }
                logger.Info ("Finished modifying http rules");
                // The tool exits with 0 here even if a netsh command failed; those failures appear
                // only in the log.
                Environment.Exit (0);
            }
            else
            {
                logger.Error ("Wrong parameters");
                Environment.Exit (-1);
            }
        }
    }
}
