using System;
using System.Collections.Generic;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The command-line arguments as name=value pairs. Names are matched ignoring case; an
    /// argument without '=' is kept with an empty value.
    /// </summary>
    public class Arguments
    {
        private readonly Dictionary<string, string> parameters = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public Arguments(string[] args)
        {
            foreach (string arg in args)
            {
                int pos = arg.IndexOf('=');
                string name = pos < 0 ? arg : arg.Substring(0, pos);
                parameters[name.Trim()] = pos < 0 ? string.Empty : arg.Substring(pos + 1).Trim('"');
            }
        }

        /// <summary>
        /// The value of the named argument, or null when it was not passed.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return parameters.TryGetValue(name, out value) ? value : null;
            }
        }
    }
}
