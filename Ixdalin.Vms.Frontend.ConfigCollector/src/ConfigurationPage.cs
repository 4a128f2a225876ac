/*
 * Lets the user pick the archive path, switch configured actions on and off and watch the protocol
 * grow. InitTreeNode builds one node per category with the action rows beneath as node tags;
 * checking a node writes straight into that row's Enabled, so GetCurrentConfiguration returns the
 * edited data set itself. AddInfo appends each line to a locked StringBuilder that GetAllInfo
 * reads whole, and mirrors it into the list box on the UI thread.
 */
using System;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The tab with the target archive, the configured actions as a checkable tree (category,
    /// then action) and the progress protocol of the report.
    /// </summary>
    public class ConfigurationPage : TabPage, IReportConfiguration
    {
        private readonly TextBox txtPathFileName = new TextBox();
        private readonly TreeView treeActions = new TreeView();
        private readonly ListBox lstProtocol = new ListBox();
        private readonly StringBuilder protocol = new StringBuilder();
        /// <summary>
        /// Starts empty so the query methods work before InitTreeNode; afterwards it is the
        /// caller's set, edited in place through the tree.
        /// </summary>
        private DSConfig dsConfig = new DSConfig();

        public ConfigurationPage()
        {
            Padding = new Padding(4);
            Panel top = new Panel { Dock = DockStyle.Top, Height = 30 };
            Label label = new Label { Text = "Report file:", AutoSize = true, Location = new System.Drawing.Point(0, 6) };
            Button btnBrowse = new Button { Text = "...", Width = 32, Dock = DockStyle.Right };
            txtPathFileName.SetBounds(80, 3, 300, 22);
            txtPathFileName.Anchor = AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Top;
            btnBrowse.Click += BtnBrowseClick;
            top.Controls.AddRange(new Control[] { label, txtPathFileName, btnBrowse });
            // Keeps the text box filling the width between the 80-pixel label area and the browse
            // button, leaving 4 pixels spare.
            top.Resize += (s, e) => txtPathFileName.Width = top.Width - 80 - btnBrowse.Width - 4;

            treeActions.CheckBoxes = true;
            treeActions.Dock = DockStyle.Fill;
            treeActions.AfterCheck += TreeActionsAfterCheck;
            lstProtocol.Dock = DockStyle.Fill;
            lstProtocol.HorizontalScrollbar = true;
            lstProtocol.IntegralHeight = false;
            SplitContainer split = new SplitContainer { Orientation = Orientation.Horizontal, Size = new System.Drawing.Size(600, 360) };
            split.SplitterDistance = 200;
            split.Dock = DockStyle.Fill;
            split.Panel1.Controls.Add(treeActions);
            split.Panel2.Controls.Add(lstProtocol);
            Controls.Add(split);
            Controls.Add(top);
        }

        public string BugReportPathFileName
        {
            get => txtPathFileName.Text;
            set => txtPathFileName.Text = value;
        }

        /// <summary>
        /// Shows the actions of the configuration under their categories, checked when enabled.
        /// </summary>
        public void InitTreeNode(DSConfig config)
        {
            dsConfig = config;
            treeActions.BeginUpdate();
            treeActions.Nodes.Clear();
            foreach (DSConfig.ActionsRow row in config.Actions)
            {
                // Category nodes are keyed by their name, so rows of one category end up under one
                // node whatever their order.
                TreeNode category = treeActions.Nodes[row.Category] ?? treeActions.Nodes.Add(row.Category, row.Category);
                TreeNode action = category.Nodes.Add(row.ActionName);
                action.Tag = row;
                // Setting Checked raises AfterCheck, which writes the same value back into the
                // row.
                action.Checked = row.Enabled;
            }
            // A category is checked only when it has actions and all of them are checked; two
            // actions with one disabled leave it unchecked.
            foreach (TreeNode category in treeActions.Nodes)
            {
                // These checks raise AfterCheck with action Unknown, so they are not pushed down
                // to the actions.
                category.Checked = category.Nodes.Count > 0;
                foreach (TreeNode action in category.Nodes)
                {
                    category.Checked &= action.Checked;
                }
            }
            treeActions.ExpandAll();
            treeActions.EndUpdate();
        }

        public void AddInfo(string info, params object[] args)
        {
            // Without arguments the text is used as is, so braces in a plain message are not read
            // as format items.
            string line = (args == null || args.Length == 0) ? info : string.Format(info, args);
            // Locked because AddInfo may run on a worker thread while GetAllInfo reads the same
            // builder.
            lock (protocol)
            {
                protocol.AppendLine(line);
            }
            // Only the UI thread touches the list box; from other threads the line is queued there
            // without waiting.
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(ShowInfo), line);
            }
            else
            {
                ShowInfo(line);
            }
        }

        public string GetAllInfo()
        {
            lock (protocol)
            {
                return protocol.ToString();
            }
        }

        public DSConfig GetCurrentConfiguration()
        {
            return dsConfig;
        }

        /// <summary>
        /// True when an enabled action reads the event log database.
        /// </summary>
        public bool IsDataBaseActionSelected()
        {
            foreach (DSConfig.ActionsRow row in dsConfig.Actions)
            {
                if (row.Enabled && Helper.GetReportCategory(row.Category) == ReportCategory.GartevoEventLog)
                {
                    return true;
                }
            }
            return false;
        }

        private void ShowInfo(string line)
        {
            // A multi-line message becomes one list entry per line, then the view scrolls to the
            // last entry.
            foreach (string part in line.Split(new[] { Environment.NewLine }, StringSplitOptions.None))
            {
                lstProtocol.Items.Add(part);
            }
            lstProtocol.TopIndex = lstProtocol.Items.Count - 1;
        }

        private void TreeActionsAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Action nodes carry their row in Tag; category nodes carry none.
            if (e.Node.Tag is DSConfig.ActionsRow row)
            {
                row.Enabled = e.Node.Checked;
            }
            else if (e.Action != TreeViewAction.Unknown)
            {
                // Only a user's click on a category reaches here; each child's own AfterCheck then
                // writes its row's Enabled.
                foreach (TreeNode action in e.Node.Nodes)
                {
                    action.Checked = e.Node.Checked;
                }
            }
        }

        private void BtnBrowseClick(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog())
            {
                dialog.Filter = "ZIP archive (*.zip)|*.zip";
                dialog.InitialDirectory = Path.GetDirectoryName(BugReportPathFileName);
                dialog.FileName = Path.GetFileName(BugReportPathFileName);
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    BugReportPathFileName = dialog.FileName;
                }
            }
        }
    }
}
