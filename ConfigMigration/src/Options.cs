/*
 * Command-line options read by the CommandLine parser: at most one positional file path, plus a
 * required file type (-m) and a required target version (-t).
 */
using System;
using System.Collections.Generic;
using CommandLine;

namespace ConfigMigration
{
    class Options
    {
        [Value(0, Max = 1)]
        public IList<string> Open
        {
            get;
            set;
        }

        [Option('m', "type", Required = true, HelpText = "File type MODE to migrate: [SCENE/SCFG]")]
        public string Type
        {
            get;
            set;
        }

        [Option('t', "version", Required = true, HelpText = "Migration target version")]
        public string Version
        {
            get;
            set;
        }
    }
}
