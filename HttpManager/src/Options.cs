/*
 * Declares the two command-line options, each holding one URL, for the tool to add or to remove;
 * GetUsage returns text built from an empty builder.
 */
using System.Text;
using CommandLine;

namespace HttpManager
{
    class Options
    {
        [Option('a', "add", Required = false, HelpText = "Url to add.")]
        public string Add { get; set; }

        [Option('d', "delete", Required = false, HelpText = "Url to delete.")]
        public string Delete { get; set; }

        public string GetUsage()
        {
            var usage = new StringBuilder();
            return usage.ToString();
        }
    }
}
