/*
 * Lays out six labelled input fields in a two-column table and exposes their text through
 * IReportDescription. Every getter goes through Read, which runs the read on the control's UI
 * thread with a blocking Invoke when called from another thread; the setters do no such marshaling
 * and so belong on the UI thread. CalculateZipFileName joins the date part of one picker with the
 * time part of the other.
 */
using System;
using System.Windows.Forms;

namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    /// <summary>
    /// The tab where the user describes the problem. Its values may be read from any thread.
    /// </summary>
    public class DescriptionPage : TabPage, IReportDescription
    {
        private readonly TextBox txtTitle = new TextBox();
        private readonly TextBox txtReporter = new TextBox();
        private readonly TextBox txtClient = new TextBox();
        private readonly DateTimePicker dtpDate = new DateTimePicker();
        private readonly DateTimePicker dtpTime = new DateTimePicker();
        private readonly TextBox txtDescription = new TextBox();

        public DescriptionPage()
        {
            Padding = new Padding(8);
            dtpDate.Format = DateTimePickerFormat.Short;
            dtpTime.Format = DateTimePickerFormat.Time;
            dtpTime.ShowUpDown = true;
            txtDescription.Multiline = true;
            txtDescription.ScrollBars = ScrollBars.Vertical;
            txtDescription.AcceptsReturn = true;

            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 110));
            table.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
            AddRow(table, "Title:", txtTitle);
            AddRow(table, "Reporter:", txtReporter);
            AddRow(table, "Client:", txtClient);
            AddRow(table, "Error date:", dtpDate);
            AddRow(table, "Error time:", dtpTime);
            AddRow(table, "Description:", txtDescription);
            // The description row takes all remaining height; the rows before it size to their
            // content.
            table.RowStyles[table.RowCount - 1] = new RowStyle(SizeType.Percent, 100);
            Controls.Add(table);
        }

        public string BugTitle
        {
            get => Read(txtTitle);
            set => txtTitle.Text = value;
        }

        public string ReporterUserName
        {
            get => Read(txtReporter);
            set => txtReporter.Text = value;
        }

        public string ClientName
        {
            get => Read(txtClient);
            set => txtClient.Text = value;
        }

        /// <summary>
        /// A picker's Text follows its Format, so these are the short date and time strings of the
        /// current culture.
        /// </summary>
        public string BugDate => Read(dtpDate);

        public string BugTime => Read(dtpTime);

        public string BugDescription
        {
            get => Read(txtDescription);
            set => txtDescription.Text = value;
        }

        /// <summary>
        /// The archive name for the error date and time, e.g. GartevoConfigCollection_2024-05-17_14-30.zip.
        /// </summary>
        public string CalculateZipFileName()
        {
            // Each picker holds a full DateTime; only the date of dtpDate and the time of dtpTime
            // are used, so a time of 14:30:59 gives _14-30 with seconds dropped.
            DateTime date = dtpDate.Value.Date + dtpTime.Value.TimeOfDay;
            return "GartevoConfigCollection_" + date.ToString("yyyy-MM-dd_HH-mm") + ".zip";
        }

        private string Read(Control control)
        {
            // Invoke waits until the UI thread has run the read, so that thread must be free to
            // process messages meanwhile.
            return InvokeRequired ? (string)Invoke(new Func<string>(() => control.Text)) : control.Text;
        }

        private static void AddRow(TableLayoutPanel table, string caption, Control control)
        {
            control.Dock = DockStyle.Fill;
            table.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            // RowCount is the index of the row being added and is raised only afterwards, so label
            // and control share a row; the third call fills row 2.
            table.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left }, 0, table.RowCount);
            table.Controls.Add(control, 1, table.RowCount);
            table.RowCount++;
        }
    }
}
