/*
 * Hosts an attachment list control on a tab page and copies its attachments into a report.
 * CopyAttachments reads the control's list, then handles each item in turn while pushing progress
 * to the UI. An item with no path is held in memory: an image is saved as JPEG into the temp
 * directory, and any other type is recorded as a failure in the report configuration. An item with
 * a path is added to the archive as a file. The cancel flag is checked after each item.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector;

public class AttachmentPage : TabPage, IReportAttachments
{
    private AttachmentPageControl attachmentPageControl;
    private IContainer components;

    public AttachmentPage()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Valid once the control's list holds at least one attachment.
    /// </summary>
    public bool IsValid()
    {
        return Attachments.Count > 0;
    }

    public void CopyAttachments(
        string pathTempDirectory, 
        ZipArchive archive, 
        IReportConfiguration uiBugConfiguration,
        IDisplayProgressUi uiProgress
    )
    {
        var attachments = attachmentPageControl.GetAttachmentList();
        // Nothing happens if there is nothing to copy or any collaborator is missing, and the temp
        // directory is not created in that case.
        if (attachments.Count == 0 || 
            string.IsNullOrEmpty(pathTempDirectory) ||
            archive == null ||
            uiBugConfiguration == null ||
            uiProgress == null)
        {
            return;
        }

        Helper.CreateDirectoryEx(pathTempDirectory);

        // The total is the attachment count, and StepsSoFar is raised before each display, so
        // three items show steps 1, 2 and 3.
        var progressData = new UpdateProgressArgs(string.Empty, string.Empty, attachments.Count, 0);
        foreach (var attachmentItem in attachments)
        {
            progressData.StepsSoFar++;
            try
            {
                uiProgress.UpdateProgressDisplay(progressData);
                // A non-empty NewName replaces the original name for both the saved image and the
                // archive entry.
                var fileName = attachmentItem.NewName != string.Empty ? attachmentItem.NewName : attachmentItem.Name;
                if (string.IsNullOrEmpty(attachmentItem.Path))
                {
                    // Save image
                    if (string.Compare(attachmentItem.Type, "image", true) == 0)
                    {
                        // change extension -> save as jpg
                        fileName = Path.ChangeExtension(fileName, ".jpg");
                        // StepString is set after this item's UpdateProgressDisplay call, so the
                        // text appears with the next item's update.
                        progressData.StepString = string.Format(Resources.INFO_CopyAttachment, fileName);
                        attachmentItem.Image.Save(Path.Combine(pathTempDirectory, fileName), ImageFormat.Jpeg);
                    }
                    else
                    {
                        progressData.StepString = string.Format(Resources.MSG_ERR_CopyAttachmentFailed, attachmentItem.Name);

                        uiBugConfiguration.AddInfo(Resources.MSG_ERR_CopyAttachmentFailed, attachmentItem.Name);
                    }
                }
                else
                {
                    string filePath = Path.Combine(attachmentItem.Path, attachmentItem.Name);
                    progressData.StepString = string.Format(Resources.INFO_CopyAttachment, filePath);

                    // The archive folder is the item's ZipPath when given, else a fixed
                    // Attachments subfolder.
                    var destFolder = !string.IsNullOrEmpty(attachmentItem.ZipPath) ? attachmentItem.ZipPath : Path.Combine("GartevoConfigCollection", "Attachments");
                    archive.AddFile(filePath, destFolder, fileName);
                }
            }
            catch (UnauthorizedAccessException exc)
            {
                // Only access errors are caught. They are logged to the report configuration, and
                // the loop moves on to the next item.
                progressData.StepString = string.Format(Resources.MSG_ERR_CopyAttachmentFailed, exc.Message);
                uiBugConfiguration.AddInfo(Resources.MSG_ERR_CopyAttachmentFailed, attachmentItem.Name);
            }
            // Cancel is polled only between items, so the current item always completes, and
            // entries already added stay in the archive.
            if (uiProgress.Cancel)
            {
                return;
            }
        }
    }

    /// <summary>
    /// The list is fetched from the control on each access, so it reflects current edits.
    /// </summary>
    public System.Collections.Generic.List<AttachmentItem> Attachments => attachmentPageControl.GetAttachmentList();

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        var resources = new ComponentResourceManager(typeof(AttachmentPage));
        attachmentPageControl = new AttachmentPageControl();
        SuspendLayout();
        // 
        // attachmentPageControl
        // 
        resources.ApplyResources(attachmentPageControl, "attachmentPageControl");
        attachmentPageControl.Name = "attachmentPageControl";
        Controls.Add(attachmentPageControl);
        resources.ApplyResources(this, "$this");
        Name = "tpAttachments";
        ResumeLayout(false);
    }
}
