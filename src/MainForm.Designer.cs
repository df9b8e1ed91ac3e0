namespace Data2Data
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newExportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sqlServerMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oracleMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mySqlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.oleDbMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.fileSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exitMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.providersMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.menuStrip.SuspendLayout();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // menuStrip
            // 
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileMenuItem,
            this.toolsMenuItem,
            this.helpMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Size = new System.Drawing.Size(960, 24);
            this.menuStrip.TabIndex = 0;
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.newExportMenuItem,
            this.fileSeparator,
            this.exitMenuItem});
            this.fileMenuItem.Name = "fileMenuItem";
            this.fileMenuItem.Text = "&File";
            // 
            // newExportMenuItem
            // 
            this.newExportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.sqlServerMenuItem,
            this.oracleMenuItem,
            this.mySqlMenuItem,
            this.oleDbMenuItem});
            this.newExportMenuItem.Name = "newExportMenuItem";
            this.newExportMenuItem.Text = "&New Export";
            // 
            // sqlServerMenuItem
            // 
            this.sqlServerMenuItem.Name = "sqlServerMenuItem";
            this.sqlServerMenuItem.Tag = Data2Data.D2DHelper.Provider.SQLSERVER;
            this.sqlServerMenuItem.Text = "From &SQL Server...";
            this.sqlServerMenuItem.Click += new System.EventHandler(this.newExportMenuItem_Click);
            // 
            // oracleMenuItem
            // 
            this.oracleMenuItem.Name = "oracleMenuItem";
            this.oracleMenuItem.Tag = Data2Data.D2DHelper.Provider.ORACLE;
            this.oracleMenuItem.Text = "From &Oracle...";
            this.oracleMenuItem.Click += new System.EventHandler(this.newExportMenuItem_Click);
            // 
            // mySqlMenuItem
            // 
            this.mySqlMenuItem.Name = "mySqlMenuItem";
            this.mySqlMenuItem.Tag = Data2Data.D2DHelper.Provider.MYSQL;
            this.mySqlMenuItem.Text = "From &MySQL...";
            this.mySqlMenuItem.Click += new System.EventHandler(this.newExportMenuItem_Click);
            // 
            // oleDbMenuItem
            // 
            this.oleDbMenuItem.Name = "oleDbMenuItem";
            this.oleDbMenuItem.Tag = Data2Data.D2DHelper.Provider.OLEDB;
            this.oleDbMenuItem.Text = "From OLE &DB...";
            this.oleDbMenuItem.Click += new System.EventHandler(this.newExportMenuItem_Click);
            // 
            // fileSeparator
            // 
            this.fileSeparator.Name = "fileSeparator";
            // 
            // exitMenuItem
            // 
            this.exitMenuItem.Name = "exitMenuItem";
            this.exitMenuItem.Text = "E&xit";
            this.exitMenuItem.Click += new System.EventHandler(this.exitMenuItem_Click);
            // 
            // toolsMenuItem
            // 
            this.toolsMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsMenuItem,
            this.providersMenuItem});
            this.toolsMenuItem.Name = "toolsMenuItem";
            this.toolsMenuItem.Text = "&Tools";
            // 
            // optionsMenuItem
            // 
            this.optionsMenuItem.Name = "optionsMenuItem";
            this.optionsMenuItem.Text = "&Options...";
            this.optionsMenuItem.Click += new System.EventHandler(this.optionsMenuItem_Click);
            // 
            // providersMenuItem
            // 
            this.providersMenuItem.Name = "providersMenuItem";
            this.providersMenuItem.Text = "&Providers...";
            this.providersMenuItem.Click += new System.EventHandler(this.providersMenuItem_Click);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutMenuItem});
            this.helpMenuItem.Name = "helpMenuItem";
            this.helpMenuItem.Text = "&Help";
            // 
            // aboutMenuItem
            // 
            this.aboutMenuItem.Name = "aboutMenuItem";
            this.aboutMenuItem.Text = "&About...";
            this.aboutMenuItem.Click += new System.EventHandler(this.aboutMenuItem_Click);
            // 
            // statusStrip
            // 
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel1});
            this.statusStrip.Location = new System.Drawing.Point(0, 538);
            this.statusStrip.Name = "statusStrip";
            this.statusStrip.Size = new System.Drawing.Size(960, 22);
            this.statusStrip.TabIndex = 1;
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Text = "Ready";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(960, 560);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.menuStrip);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip;
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Data2Data";
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newExportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sqlServerMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oracleMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mySqlMenuItem;
        private System.Windows.Forms.ToolStripMenuItem oleDbMenuItem;
        private System.Windows.Forms.ToolStripSeparator fileSeparator;
        private System.Windows.Forms.ToolStripMenuItem exitMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem providersMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutMenuItem;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
    }
}
