using System.Drawing;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// One attachment of the report: a file (Path and Name) or an image held in memory (no Path).
    /// NewName, when not empty, is the name it gets in the report.
    /// </summary>
    public class AttachmentItem
    {
        public string Name { get; set; } = string.Empty;

        public string NewName { get; set; } = string.Empty;

        public string Path { get; set; } = string.Empty;

        public string Type { get; set; } = string.Empty;

        /// <summary>
        /// The folder in the archive; empty means the attachments folder.
        /// </summary>
        public string ZipPath { get; set; } = string.Empty;

        public Image Image { get; set; }
    }
}
