/*
 * Registers and removes HTTP URLs by running the external HttpManager.exe with --add and --delete
 * options, and builds the ONVIF base URL such a call would register. UpdateUrl quotes each URL,
 * starts the process hidden, waits for it to finish and reports success only for exit code 0.
 */
using System;
using System.Diagnostics;

using NLog;

namespace PridaDex.Model {
    public class HttpManagerWrapper {
        private static Logger logger = LogManager.GetCurrentClassLogger();

        private const string HTTP_EXE = "HttpManager.exe";

        public static string MakeOnvifUrl(string IPAddress, uint port) {
            return String.Format("http://{0}:{1}/onvif/", IPAddress, port);
        }

        private static ProcessStartInfo MakeProcessInfo(string opts) {
            return new ProcessStartInfo(HTTP_EXE, opts)
            {
                CreateNoWindow = true,
                UseShellExecute = true,
                WindowStyle = ProcessWindowStyle.Hidden,
            };
        }

        private static string QuoteArg(string value) {
            // Any double quotes inside the value are dropped before wrapping, so a"b becomes "ab",
            // and null becomes two empty quotes.
            return "\"" + (value ?? "").Replace("\"", "") + "\"";
        }

        public static bool UpdateUrl(string newUrl, string oldUrl) {
            try {
                string args = "--add=" + QuoteArg(newUrl);
                if (oldUrl != "") {
                    args += " --delete=" + QuoteArg(oldUrl);
                }

                ProcessStartInfo startInfo = MakeProcessInfo(args);
                using (Process process = Process.Start(startInfo)) {
                    process.WaitForExit();

                    return (process.ExitCode == 0);
                }
            } catch (Exception e) {
                // Any exception from starting or waiting on the process is logged here, and the
                // method then returns false.
                logger.Error(e, "Could not update URL ACL (new, old) : ({0},{1})", newUrl, oldUrl);
            }

            return false;
        }
    }
}
