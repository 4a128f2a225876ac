/*
 * Keeps a list of attachment items and a list view in step. AddFile and AddImage both go through
 * AddItem, which appends the item and a row tagged with that same object, and Remove takes both
 * out again through the tag. Files are stored as a file name plus a full folder path; screenshots
 * are an in-memory bitmap of the primary screen. A rename sets only NewName, leaving Name and the
 * Source column as they were. GetAttachmentList hands out the live list, so a caller sees later
 * changes, and changes it makes don't reach the view.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The list of attachments with buttons to add a file or a screenshot and to remove one. An
    /// item is renamed by editing its name in the list (F2 or a click on the selected item).
    /// </summary>
    public class AttachmentPageControl : UserControl
    {
        private readonly List<AttachmentItem> attachments = new List<AttachmentItem>();
        private readonly ListView lvAttachments = new ListView();

        public AttachmentPageControl()
        {
            lvAttachments.View = View.Details;
            lvAttachments.LabelEdit = true;
            lvAttachments.FullRowSelect = true;
            lvAttachments.Dock = DockStyle.Fill;
            lvAttachments.Columns.Add("Name in report", 200);
            lvAttachments.Columns.Add("Type", 60);
            lvAttachments.Columns.Add("Source", 300);
            lvAttachments.AfterLabelEdit += LvAttachmentsAfterLabelEdit;
            lvAttachments.KeyDown += LvAttachmentsKeyDown;

            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.LeftToRight };
            buttons.Controls.Add(CreateButton("Add file...", BtnAddFileClick));
            buttons.Controls.Add(CreateButton("Add screenshot", BtnAddScreenshotClick));
            buttons.Controls.Add(CreateButton("Remove", BtnRemoveClick));
            Controls.Add(lvAttachments);
            Controls.Add(buttons);
        }

        public List<AttachmentItem> GetAttachmentList()
        {
            return attachments;
        }

        public void AddFile(string filePathName)
        {
            // Name keeps only the file name and Path the folder of the full path, so a relative
            // 'logs\a.txt' becomes Name 'a.txt' with the absolute folder of logs.
            AddItem(new AttachmentItem
            {
                Name = System.IO.Path.GetFileName(filePathName),
                Path = System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(filePathName)),
                Type = "file"
            });
        }

        public void AddImage(Image image, string name)
        {
            AddItem(new AttachmentItem { Name = name, Type = "image", Image = image });
        }

        private void AddItem(AttachmentItem item)
        {
            attachments.Add(item);
            // The three cells match the columns Name in report, Type and Source; an image has an
            // empty Path, so its Source cell is blank.
            ListViewItem lvi = new ListViewItem(new[] { item.Name, item.Type, item.Path }) { Tag = item };
            lvAttachments.Items.Add(lvi);
        }

        private static Button CreateButton(string text, EventHandler click)
        {
            Button button = new Button { Text = text, AutoSize = true };
            button.Click += click;
            return button;
        }

        private void BtnAddFileClick(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    foreach (string fileName in dialog.FileNames)
                    {
                        AddFile(fileName);
                    }
                }
            }
        }

        private void BtnAddScreenshotClick(object sender, EventArgs e)
        {
            Rectangle bounds = Screen.PrimaryScreen.Bounds;
            // The bitmap is not disposed here because the new item keeps it as its Image.
            Bitmap bitmap = new Bitmap(bounds.Width, bounds.Height);
            using (Graphics graphics = Graphics.FromImage(bitmap))
            {
                graphics.CopyFromScreen(bounds.Location, Point.Empty, bounds.Size);
            }
            // Named after the local capture time, e.g. Screenshot_14-30-05.jpg, so two shots taken
            // in the same second get the same name.
            AddImage(bitmap, "Screenshot_" + DateTime.Now.ToString("HH-mm-ss") + ".jpg");
        }

        private void BtnRemoveClick(object sender, EventArgs e)
        {
            // Each selected row's Tag is the item object, so the same object leaves both the list
            // and the view.
            foreach (ListViewItem lvi in lvAttachments.SelectedItems)
            {
                attachments.Remove((AttachmentItem)lvi.Tag);
                lvAttachments.Items.Remove(lvi);
            }
        }

        private void LvAttachmentsKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.F2 && lvAttachments.SelectedItems.Count > 0)
            {
                lvAttachments.SelectedItems[0].BeginEdit();
            }
        }

        private void LvAttachmentsAfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // A null label means the edit ended without a change; an empty one is refused, so the
            // row and NewName keep their earlier values.
            if (string.IsNullOrEmpty(e.Label))
            {
                e.CancelEdit = true;
                return;
            }
            AttachmentItem item = (AttachmentItem)lvAttachments.Items[e.Item].Tag;
            // Only NewName changes; Name still holds the source file name that the file is read
            // from.
            item.NewName = e.Label;
        }
    }
}
