namespace Ixdalin.Vms.Frontend.ConfigCollector
{
    public partial class MainForm
    {
        private System.Windows.Forms.Button btnGenerateZip;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.Label lblHeader;
        private System.Windows.Forms.ImageList imageListTree;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.DataGridTextBoxColumn dataGridTextBoxColumn1;
        private AttachmentPage tpAttachmentPage;
        private DescriptionPage tpDescriptionPage;
        private ConfigurationPage tpConfigPage;
        private System.Windows.Forms.HelpProvider helpProviderMain;
        private System.Windows.Forms.Button helpButton;
        private System.Windows.Forms.TabControl tabOutput;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.btnGenerateZip = new System.Windows.Forms.Button();
            this.imageListTree = new System.Windows.Forms.ImageList(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblHeader = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.helpButton = new System.Windows.Forms.Button();
            this.dataGridTextBoxColumn1 = new System.Windows.Forms.DataGridTextBoxColumn();
            this.helpProviderMain = new System.Windows.Forms.HelpProvider();
            this.tabOutput = new System.Windows.Forms.TabControl();
            this.tpDescriptionPage = new DescriptionPage();
            this.tpAttachmentPage = new AttachmentPage();
            this.tpConfigPage = new ConfigurationPage();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.tabOutput.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnGenerateZip
            // 
            resources.ApplyResources(this.btnGenerateZip, "btnGenerateZip");
            this.btnGenerateZip.Name = "btnGenerateZip";
            this.helpProviderMain.SetShowHelp(this.btnGenerateZip, ((bool)(resources.GetObject("btnGenerateZip.ShowHelp"))));
            this.toolTip.SetToolTip(this.btnGenerateZip, resources.GetString("btnGenerateZip.ToolTip"));
            this.btnGenerateZip.Click += new System.EventHandler(this.BtnGenerateZipClick);
            this.btnGenerateZip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.BtnGenerateZipKeyPress);
            // 
            // imageListTree
            // 
            this.imageListTree.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageListTree.ImageStream")));
            this.imageListTree.TransparentColor = System.Drawing.Color.Transparent;
            this.imageListTree.Images.SetKeyName(0, "");
            this.imageListTree.Images.SetKeyName(1, "");
            this.imageListTree.Images.SetKeyName(2, "");
            this.imageListTree.Images.SetKeyName(3, "");
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.White;
            this.panel1.Controls.Add(this.pictureBox1);
            this.panel1.Controls.Add(this.lblHeader);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            this.helpProviderMain.SetShowHelp(this.panel1, ((bool)(resources.GetObject("panel1.ShowHelp"))));
            // 
            // pictureBox1
            // 
            resources.ApplyResources(this.pictureBox1, "pictureBox1");
            this.pictureBox1.Name = "pictureBox1";
            this.helpProviderMain.SetShowHelp(this.pictureBox1, ((bool)(resources.GetObject("pictureBox1.ShowHelp"))));
            this.pictureBox1.TabStop = false;
            // 
            // lblHeader
            // 
            resources.ApplyResources(this.lblHeader, "lblHeader");
            this.lblHeader.ForeColor = System.Drawing.SystemColors.ControlText;
            this.lblHeader.Name = "lblHeader";
            this.helpProviderMain.SetShowHelp(this.lblHeader, ((bool)(resources.GetObject("lblHeader.ShowHelp"))));
            // 
            // toolTip
            // 
            this.toolTip.IsBalloon = true;
            this.toolTip.ShowAlways = true;
            // 
            // helpButton
            // 
            resources.ApplyResources(this.helpButton, "helpButton");
            this.helpButton.Name = "helpButton";
            this.helpProviderMain.SetShowHelp(this.helpButton, ((bool)(resources.GetObject("helpButton.ShowHelp"))));
            this.toolTip.SetToolTip(this.helpButton, resources.GetString("helpButton.ToolTip"));
            this.helpButton.UseVisualStyleBackColor = true;
            this.helpButton.Click += new System.EventHandler(this.HelpButtonClick);
            // 
            // dataGridTextBoxColumn1
            // 
            this.dataGridTextBoxColumn1.Format = "";
            this.dataGridTextBoxColumn1.FormatInfo = null;
            resources.ApplyResources(this.dataGridTextBoxColumn1, "dataGridTextBoxColumn1");
            // 
            // helpProviderMain
            // 
            resources.ApplyResources(this.helpProviderMain, "helpProviderMain");
            // 
            // tabOutput
            // 
            resources.ApplyResources(this.tabOutput, "tabOutput");
            this.tabOutput.Controls.Add(this.tpDescriptionPage);
            this.tabOutput.Controls.Add(this.tpAttachmentPage);
            this.tabOutput.Controls.Add(this.tpConfigPage);
            this.tabOutput.Name = "tabOutput";
            this.tabOutput.SelectedIndex = 0;
            this.helpProviderMain.SetShowHelp(this.tabOutput, ((bool)(resources.GetObject("tabOutput.ShowHelp"))));
            // 
            // tpDescriptionPage
            // 
            this.tpDescriptionPage.ClientName = "";
            resources.ApplyResources(this.tpDescriptionPage, "tpDescriptionPage");
            this.tpDescriptionPage.Name = "tpDescriptionPage";
            this.tpDescriptionPage.ReporterUserName = "";
            this.helpProviderMain.SetShowHelp(this.tpDescriptionPage, ((bool)(resources.GetObject("tpDescriptionPage.ShowHelp"))));
            // 
            // tpAttachmentPage
            // 
            resources.ApplyResources(this.tpAttachmentPage, "tpAttachmentPage");
            this.tpAttachmentPage.Name = "tpAttachmentPage";
            this.helpProviderMain.SetShowHelp(this.tpAttachmentPage, ((bool)(resources.GetObject("tpAttachmentPage.ShowHelp"))));
            // 
            // tpConfigPage
            // 
            this.tpConfigPage.BugReportPathFileName = "C:\\";
            resources.ApplyResources(this.tpConfigPage, "tpConfigPage");
            this.tpConfigPage.Name = "tpConfigPage";
            this.helpProviderMain.SetShowHelp(this.tpConfigPage, ((bool)(resources.GetObject("tpConfigPage.ShowHelp"))));
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.helpButton);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.tabOutput);
            this.Controls.Add(this.btnGenerateZip);
            this.Name = "MainForm";
            this.helpProviderMain.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFormFormClosing);
            this.Load += new System.EventHandler(this.MainFormLoad);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.tabOutput.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
