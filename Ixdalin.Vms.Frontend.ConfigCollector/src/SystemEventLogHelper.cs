using System;
using System.Diagnostics;
using System.IO;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// Exports a Windows event log as text.
    /// </summary>
    public static class SystemEventLogHelper
    {
        private const string AllEntries = "SMARTALL";

        /// <summary>
        /// Writes the entries of the log (all of them for SMARTALL, else those of the named entry
        /// type) to "EventLog_{log}.txt" in the target directory.
        /// </summary>
        public static bool ExportSysEventLog(string targetDirectory, string eventCategory, string eventType)
        {
            Helper.CreateDirectoryEx(targetDirectory);
            using (EventLog eventLog = new EventLog(eventCategory))
            using (StreamWriter sw = new StreamWriter(Path.Combine(targetDirectory, "EventLog_" + eventCategory + ".txt")))
            {
                sw.WriteLine("{0,-22}\t{1,-12}\t{2,-30}\t{3,8}\t{4}", "Time", "Type", "Source", "Event ID", "Message");
                foreach (EventLogEntry entry in eventLog.Entries)
                {
                    if (string.Compare(eventType, AllEntries, StringComparison.OrdinalIgnoreCase) != 0 &&
                        string.Compare(eventType, entry.EntryType.ToString(), StringComparison.OrdinalIgnoreCase) != 0)
                    {
                        continue;
                    }
                    sw.WriteLine("{0,-22}\t{1,-12}\t{2,-30}\t{3,8}\t{4}", entry.TimeGenerated, entry.EntryType, entry.Source,
                        entry.InstanceId, entry.Message);
                }
            }
            return true;
        }
    }
}
