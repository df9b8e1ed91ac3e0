using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Windows.Forms;

namespace Data2Data
{
    public class ExportForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Window widths for the two layouts; see SetToMode.
        /// </summary>
        private const int COLLAPSED_WIDTH = 462;
        private const int EXPANDED_WIDTH = 925;

        private System.ComponentModel.IContainer components = null;

        #region Enumerations

        public enum Mode
        {
            Source = 0,
            Destination = 1
        }

        public enum NodeType
        {
            None = 0,
            HeaderNode = 1,
            TableNode = 2,
            PrimaryKeyNode = 3,
            ForeignKeyNode = 4,
            IndexNode = 5,
            ColumnNode = 6,
            ViewNode = 7,
            SchemaNode = 8
        }

        private enum FormMode
        {
            COLLAPSED = 0,
            EXPANDED = 1
        }

        #endregion

        #region Event Delegates

        public delegate void CancelProcessingHandler(object sender, System.EventArgs e);
        public delegate void ProcessingCompleteHandler(object sender, System.EventArgs e);

        #endregion

        #region Events

        public event CancelProcessingHandler CancelProcessing;

        protected virtual void OnCancelProcessing(object sender, System.EventArgs e)
        {
            if (CancelProcessing != null)
                CancelProcessing(sender, e);
        }

        public event ProcessingCompleteHandler ProcessingComplete;

        protected virtual void OnProcessingComplete(object sender, EventArgs e)
        {
            if (ProcessingComplete != null)
                ProcessingComplete(sender, e);
        }

        #endregion

        #region Windows Form Designer generated code

        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.ComboBox cboDestDB;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Button btnContinue;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel panelSource;
        private System.Windows.Forms.Panel panelDestination;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.RadioButton radSchema;
        private System.Windows.Forms.RadioButton radData;

        /// <summary>
        /// Dispose of the resources cleanly
        /// </summary>
        /// <param name="disposing">true if we should clean up managed resources as well.</param>
        protected override void Dispose(bool disposing)
        {
            // if we're closing...
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }

            // anyway, clean up all the resources we don't need anymore
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnExport = new System.Windows.Forms.Button();
            this.cboDestDB = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.btnContinue = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.panelSource = new System.Windows.Forms.Panel();
            this.panelDestination = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.radSchema = new System.Windows.Forms.RadioButton();
            this.radData = new System.Windows.Forms.RadioButton();
            this.SuspendLayout();
            // 
            // btnExport
            // 
            this.btnExport.Location = new System.Drawing.Point(832, 421);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(75, 23);
            this.btnExport.TabIndex = 99;
            this.btnExport.Text = "Export";
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.btnExport_Click);
            // 
            // cboDestDB
            // 
            this.cboDestDB.FormattingEnabled = true;
            this.cboDestDB.Location = new System.Drawing.Point(15, 423);
            this.cboDestDB.Name = "cboDestDB";
            this.cboDestDB.Size = new System.Drawing.Size(266, 21);
            this.cboDestDB.TabIndex = 6;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 407);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(144, 13);
            this.label3.TabIndex = 7;
            this.label3.Text = "Choose Destination Provider:";
            // 
            // btnContinue
            // 
            this.btnContinue.Enabled = false;
            this.btnContinue.Location = new System.Drawing.Point(368, 421);
            this.btnContinue.Name = "btnContinue";
            this.btnContinue.Size = new System.Drawing.Size(75, 23);
            this.btnContinue.TabIndex = 8;
            this.btnContinue.Text = "Continue >>";
            this.btnContinue.UseVisualStyleBackColor = true;
            this.btnContinue.Click += new System.EventHandler(this.btnContinue_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new System.Drawing.Point(287, 421);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 9;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // label2
            // 
            this.label2.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label2.Location = new System.Drawing.Point(1, 9);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(453, 13);
            this.label2.TabIndex = 20;
            this.label2.Text = "Source Login Info";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // panelSource
            // 
            this.panelSource.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelSource.Location = new System.Drawing.Point(1, 25);
            this.panelSource.Name = "panelSource";
            this.panelSource.Size = new System.Drawing.Size(453, 379);
            this.panelSource.TabIndex = 0;
            // 
            // panelDestination
            // 
            this.panelDestination.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panelDestination.Location = new System.Drawing.Point(460, 25);
            this.panelDestination.Name = "panelDestination";
            this.panelDestination.Size = new System.Drawing.Size(453, 379);
            this.panelDestination.TabIndex = 23;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(460, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(453, 13);
            this.label1.TabIndex = 22;
            this.label1.Text = "Destination Login Info";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // radSchema
            // 
            this.radSchema.AutoSize = true;
            this.radSchema.Checked = true;
            this.radSchema.Location = new System.Drawing.Point(515, 424);
            this.radSchema.Name = "radSchema";
            this.radSchema.Size = new System.Drawing.Size(115, 17);
            this.radSchema.TabIndex = 100;
            this.radSchema.TabStop = true;
            this.radSchema.Text = "Copy Schema Only";
            this.radSchema.UseVisualStyleBackColor = true;
            // 
            // radData
            // 
            this.radData.AutoSize = true;
            this.radData.Location = new System.Drawing.Point(653, 424);
            this.radData.Name = "radData";
            this.radData.Size = new System.Drawing.Size(138, 17);
            this.radData.TabIndex = 101;
            this.radData.Text = "Copy Data and Schema";
            this.radData.UseVisualStyleBackColor = true;
            // 
            // ExportForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(919, 451);
            this.Controls.Add(this.radData);
            this.Controls.Add(this.radSchema);
            this.Controls.Add(this.panelDestination);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.panelSource);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnContinue);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cboDestDB);
            this.Controls.Add(this.btnExport);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "ExportForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Data2Data - Source/Destination";
            this.Load += new System.EventHandler(this.ExportForm_Load);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        #region Private Variables

        private FormMode _currentMode;
        /// <summary>
        /// Filled on load and read again when the destination is chosen, to map a Description back
        /// to its InvariantName.
        /// </summary>
        private DataTable _providers = null;
        private D2DHelper.Provider _prov;
        Control ucLoginSource;
        Control ucLoginDest;
        /// <summary>
        /// True unless a Stop click happened during the current export; reset after every run.
        /// </summary>
        private bool processCompleted = true;

        #endregion

        #region Constructors

        public ExportForm(D2DHelper.Provider prov)
        {
            // Required for Windows Form Designer support
            this.InitializeComponent();

            this._prov = prov;
        }

        #endregion

        #region Form Events

        private void ExportForm_Load(object sender, System.EventArgs e)
        {
            // Dynamically add the control from whence we came.
            // If we switch back and forth between Source/Destination, one
            // will be dynamically removed, and the other added.

            if (_prov == D2DHelper.Provider.SQLSERVER)
            {
                // Load the UserControl into the panel area.
                ucLoginSource = new Data2Data.SQL_Server.User_Controls.SQLServerLogin(ExportForm.Mode.Source);
                // The control must be in the panel before its events fire, since the handlers
                // below feed D2DSourceData from the tree.
                this.panelSource.Controls.Add(ucLoginSource);

                //create an event loop to trap the event from the user control and raise our own, so we can
                //pass it back to our calling assembly.
                ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)ucLoginSource).TreeViewChecked +=
                    new Base_Classes.BaseLogin.TreeViewCheckedHandler(
                        this.ucLoginSource_TreeViewChecked);

                ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)ucLoginSource).DBObjectLoaded +=
                    new Base_Classes.BaseLogin.DBObjectLoadedEventHandler(
                        ucLoginSource_DBObjectLoaded);
            }
            else if (_prov == D2DHelper.Provider.ORACLE)
            {
                // Load the UserControl into the panel area.
                ucLoginSource = new Data2Data.Oracle.User_Controls.OracleLogin(ExportForm.Mode.Source);
                this.panelSource.Controls.Add(ucLoginSource);

                //create an event loop to trap the event from the user control and raise our own, so we can
                //pass it back to our calling assembly.
                ((Data2Data.Oracle.User_Controls.OracleLogin)ucLoginSource).TreeViewChecked +=
                    new Base_Classes.BaseLogin.TreeViewCheckedHandler(
                        this.ucLoginSource_TreeViewChecked);

                ((Data2Data.Oracle.User_Controls.OracleLogin)ucLoginSource).DBObjectLoaded +=
                    new Base_Classes.BaseLogin.DBObjectLoadedEventHandler(
                        ucLoginSource_DBObjectLoaded);
            }
            else if (_prov == D2DHelper.Provider.MYSQL)
            {
                // Load the UserControl into the panel area.
                ucLoginSource = new Data2Data.MySQL.User_Controls.MySQLLogin(ExportForm.Mode.Source);
                this.panelSource.Controls.Add(ucLoginSource);

                //create an event loop to trap the event from the user control and raise our own, so we can
                //pass it back to our calling assembly.
                ((Data2Data.MySQL.User_Controls.MySQLLogin)ucLoginSource).TreeViewChecked +=
                    new Base_Classes.BaseLogin.TreeViewCheckedHandler(
                        this.ucLoginSource_TreeViewChecked);

                ((Data2Data.MySQL.User_Controls.MySQLLogin)ucLoginSource).DBObjectLoaded +=
                    new Base_Classes.BaseLogin.DBObjectLoadedEventHandler(
                        ucLoginSource_DBObjectLoaded);
            }
            else if (_prov == D2DHelper.Provider.OLEDB)
            {
                // Load the UserControl into the panel area.
                ucLoginSource = new Data2Data.OleDb.User_Controls.OleDBLogin(ExportForm.Mode.Source);
                this.panelSource.Controls.Add(ucLoginSource);

                //create an event loop to trap the event from the user control and raise our own, so we can
                //pass it back to our calling assembly.
                ((Data2Data.OleDb.User_Controls.OleDBLogin)ucLoginSource).TreeViewChecked +=
                    new Base_Classes.BaseLogin.TreeViewCheckedHandler(
                        this.ucLoginSource_TreeViewChecked);

                ((Data2Data.OleDb.User_Controls.OleDBLogin)ucLoginSource).DBObjectLoaded +=
                    new Base_Classes.BaseLogin.DBObjectLoadedEventHandler(
                        ucLoginSource_DBObjectLoaded);
            }

            // Lists the ADO.NET providers registered on the machine; their Description column
            // fills the destination combo.
            this._providers = DbProviderFactories.GetFactoryClasses();

            using (DataTable providers = this._providers)
            {
                foreach (DataRow provider in providers.Rows)
                {
                    this.cboDestDB.Items.Add(provider["Description"]);
                }
            }

            // Starts collapsed so only the source side is visible until a destination is chosen.
            this.SetToMode(FormMode.COLLAPSED);
        }

        private void SetToMode(FormMode mode)
        {
            if (mode == FormMode.COLLAPSED)
            {
                // 462 wide shows only the source panel (x 1..454). 925 also uncovers the
                // destination panel starting at x 460. Both scale as the controls did from the 6
                // pixel wide font the form was laid out for.
                this.Width = (int)(COLLAPSED_WIDTH * this.CurrentAutoScaleDimensions.Width / 6F);

                // if we're collapsing the window, we must be moving back to choosing a provider. swap the button name.
                this.btnContinue.Text = "Continue >>";
            }
            else
            {
                this.Width = (int)(EXPANDED_WIDTH * this.CurrentAutoScaleDimensions.Width / 6F);

                // if we're expanding the window, we must have moved forward.  Swap the button name to show we can
                // move back again.
                this.btnContinue.Text = "<< Collapse";
            }

            // ToggleMode reads this to decide the direction of the next Continue click.
            this._currentMode = mode;
        }

        private void btnExport_Click(object sender, EventArgs e)
        {
            //write to activity log
            D2DUtils.WriteToActivityLog(this.btnExport.Text);

            // Run the Export if the text on the button is "Export"
            if (this.btnExport.Text == "Export")
            {
                #region If only the schema is to be copied

                if (this.radSchema.Checked)
                {
                    DialogResult dres = D2DUtils.DisplayQuestion(
                        "You have chosen to copy only the data objects, without any data.  Continue?",
                        "Structure Only",
                        MessageBoxButtons.YesNo);

                    // Declining leaves the form unchanged and exports nothing.
                    if (dres != DialogResult.Yes)
                        return;
                }
                #endregion
                #region If data and schema are to be copied
                else if (this.radData.Checked)
                {
                    DialogResult dres = D2DUtils.DisplayQuestion(
                        "You have chosen to copy the data objects as well as the data.  Continue?",
                        "Structure And Data",
                        MessageBoxButtons.YesNo);

                    if (dres == DialogResult.Yes)
                    {
                        //display the copy dialog box to allow the user to choose the lane via which to copy (batch, all at once, whatever)
                        using (Form f = new CopyDataDialogBox())
                        {
                            // Anything other than OK from the copy dialog aborts before any export
                            // work starts.
                            DialogResult dres2 = f.ShowDialog(this);
                            if (dres2 != DialogResult.OK)
                                return;
                        }
                    }
                    else
                        return;
                }
                #endregion

                List<string> errList;
                // ucLoginDest is only assigned in LoadDestinationLogin, so this needs the form to
                // have been expanded first.
                Type t1 = ucLoginDest.GetType();
                Type t2 = ucLoginSource.GetType();
                List<string> insertList;
                string DDLLog;
                try
                {
                    // Change the text on the button to "Stop"
                    this.btnExport.Text = "Stop";
                    // process the windows messages
                    Application.DoEvents();

                    // Change the cursor to wait
                    this.Cursor = Cursors.WaitCursor;

                    #region Determine if we're copying to Oracle, MS SQL, or MySQL, and cast the object to Oracle, MSSQL, or MySQL type

                    // The destination is chosen by the exact runtime type of the login control. A
                    // destination type not listed here writes no logs and shows no message.
                    if (t1.Equals(typeof(Data2Data.Oracle.User_Controls.OracleLogin)))
                    {
                        // Export the data using the Oracle Login UserControl
                        if (((Data2Data.Oracle.User_Controls.OracleLogin)this.ucLoginDest).ExportSchema(out errList, out insertList, out DDLLog))
                        {
                            bool copyResult = true;
                            if (this.radData.Checked)
                                copyResult = D2DHelper.CopyData(t2, t1, insertList, ref errList, ref DDLLog, this);

                            // Foreign keys are created last, after the schema and any data copy.
                            // They are skipped entirely when the data copy reports failure, but
                            // the logs below are still written.
                            if (copyResult)
                                //call the export FKs function
                                ((Data2Data.Oracle.User_Controls.OracleLogin)this.ucLoginDest).ExportForeignKeys(ref errList, insertList, ref DDLLog);

                            //write errors to the error log, if any
                            D2DUtils.WriteToErrorLog(errList);

                            //write SPOOLed DDL to DDL log
                            D2DUtils.WriteToDDLLog(DDLLog);

                            //if errors, display warning
                            if (errList.Count > 0)
                            {
                                D2DUtils.DisplayWarning("Your export was partially successful, but errors occured.  Please check the error log.");
                                D2DHelper.SetStatus("Warning... Operation successful, but errors occurred. Please check error log.");
                            }
                            //else display success
                            else if (this.processCompleted)
                            {
                                D2DUtils.DisplayInformation("Your export was successful!", "Export Results");
                                D2DHelper.SetStatus("Complete!");
                            }
                        }

                    }
                    else if (t1.Equals(typeof(Data2Data.SQL_Server.User_Controls.SQLServerLogin)))
                    {
                        // Export the data using the MS SQL User Control
                        if (((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginDest).ExportSchema(out errList, out insertList, out DDLLog))
                        {
                            bool copyResult = true;
                            if (this.radData.Checked)
                                copyResult = D2DHelper.CopyData(t2, t1, insertList, ref errList, ref DDLLog, this);

                            if (copyResult)
                                ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginDest).ExportForeignKeys(ref errList, insertList, ref DDLLog);

                            //write errors to the error log, if any
                            D2DUtils.WriteToErrorLog(errList);

                            //write SPOOLed DDL to DDL log
                            D2DUtils.WriteToDDLLog(DDLLog);

                            //if errors, display warning
                            if (errList.Count > 0)
                            {
                                D2DUtils.DisplayWarning("Your export was partially successful, but errors occured.  Please check the error log.");
                                D2DHelper.SetStatus("Warning... Operation successful, but errors occurred. Please check error log.");
                            }
                            //else display success
                            else if (this.processCompleted)
                            {
                                D2DUtils.DisplayInformation("Your export was successful!", "Export Results");
                                D2DHelper.SetStatus("Complete!");
                            }
                        }
                    }
                    else if (t1.Equals(typeof(Data2Data.MySQL.User_Controls.MySQLLogin)))
                    {
                        // Export the data using the MySQL User Control
                        if (((Data2Data.MySQL.User_Controls.MySQLLogin)this.ucLoginDest).ExportSchema(out errList, out insertList, out DDLLog))
                        {
                            bool copyResult = true;
                            if (this.radData.Checked)
                                copyResult = D2DHelper.CopyData(t2, t1, insertList, ref errList, ref DDLLog, this);

                            if (copyResult)
                                ((Data2Data.MySQL.User_Controls.MySQLLogin)this.ucLoginDest).ExportForeignKeys(ref errList, insertList, ref DDLLog);

                            //write errors to the error log, if any
                            D2DUtils.WriteToErrorLog(errList);

                            //write SPOOLed DDL to DDL log
                            D2DUtils.WriteToDDLLog(DDLLog);

                            //if errors, display warning
                            if (errList.Count > 0)
                            {
                                D2DUtils.DisplayWarning("Your export was partially successful, but errors occured.  Please check the error log.");
                                D2DHelper.SetStatus("Warning... Operation successful, but errors occurred. Please check error log.");
                            }
                            //else display success
                            else if (this.processCompleted)
                            {
                                D2DUtils.DisplayInformation("Your export was successful!", "Export Results");
                                D2DHelper.SetStatus("Complete!");
                            }
                        }
                    }

                    #endregion
                }
                catch (Exception ex)
                {
                    D2DUtils.DisplayException(ex);
                    D2DHelper.SetStatus("Error.  Operation unsuccessful.");
                }
                finally
                {
                    // Change the cursor to default
                    this.Cursor = Cursors.Default;

                    // Change the text on the button to "Export"
                    this.btnExport.Text = "Export";

                    // fire form closing event so we can extend this with our calling assembly
                    if (this.ProcessingComplete != null)
                        this.ProcessingComplete(this.btnExport, e);

                    // Reset in finally so the next export starts out assuming it will complete,
                    // whether this run ended normally, with an exception or after a cancel.
                    this.processCompleted = true;

                    // process the windows messages
                    Application.DoEvents();
                }
            }
            else if (this.btnExport.Text == "Stop")
            {
                // fire form closing event so we can extend this with our calling assembly
                if (this.CancelProcessing != null)
                    this.OnCancelProcessing(this.btnExport, e);

                // Change the text on the button to "Export"
                this.btnExport.Text = "Export";

                D2DUtils.DisplayInformation("Process canceled.", "Process Canceled.");

                D2DHelper.SetStatus("Process canceled by user.");

                // Read by the running export after control returns to it, telling it not to report
                // success.
                this.processCompleted = false;

                // process the windows messages
                Application.DoEvents();
            }
        }

        private void btnContinue_Click(object sender, System.EventArgs e)
        {
            //write to activity log
            D2DUtils.WriteToActivityLog(this.btnContinue.Text);

            int tableCount = 0;
            //get table count from either login control
            if (_prov == D2DHelper.Provider.SQLSERVER)
                tableCount = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).TableCount;
            else if (_prov == D2DHelper.Provider.ORACLE)
                tableCount = ((Data2Data.Oracle.User_Controls.OracleLogin)this.ucLoginSource).TableCount;
            else if (_prov == D2DHelper.Provider.MYSQL)
                tableCount = ((Data2Data.MySQL.User_Controls.MySQLLogin)this.ucLoginSource).TableCount;
            else if (_prov == D2DHelper.Provider.OLEDB)
            {
                tableCount = ((Data2Data.OleDb.User_Controls.OleDBLogin)this.ucLoginSource).TableCount;
            }

            //check if more than three tables, 'sell' application
            if (tableCount > 3)
            {
                //ask to buy
                Form f = new AboutBox();
                f.ShowDialog(this);
                f.Dispose();
                return;
            }

            // SelectedIndex is -1 when nothing is chosen from the list, including text typed into
            // the combo.
            if (this.cboDestDB.SelectedIndex >= 0)
            {
                // we need to either expand or collapse the form, toggle the view
                this.ToggleMode();
            }
            else
            {
                D2DUtils.DisplayInformation("Please choose a destination DBMS.", "Choose DBMS");
            }
        }

        private void ToggleMode()
        {
            //if we're collapsed, that means we are navigating forward, and will need to expand the screen
            if (this._currentMode == FormMode.COLLAPSED)
            {
                // Only expand if the user has selected an appropriate data provider for saving
                if (this.LoadDestinationLogin())
                {
                    // Expansion only happens once a destination control was actually added, so the
                    // collapse branch always has a control to remove.
                    this.SetToMode(FormMode.EXPANDED);
                    // Disable the source login object after it's been selected, and the db provider
                    // has been chosen.  
                    this.ucLoginSource.Enabled = false;
                    this.label3.Enabled = false;
                    this.cboDestDB.Enabled = false;
                    this.panelDestination.Focus();
                }
                // A declined deprecation warning for Microsoft's Oracle provider is not a
                // provider that is unsupported.
                else if (D2DDestData.ProviderNamespace != "System.Data.OracleClient")
                {
                    D2DUtils.DisplayInformation("The provider you've chosen is not currently supported for export.  Please choose another.", "Choose Provider");
                }
            }
            //else, we're going back, and shrinking the screen down.
            else
            {
                this.SetToMode(FormMode.COLLAPSED);
                this.ucLoginSource.Enabled = true;
                this.label3.Enabled = true;
                this.cboDestDB.Enabled = true;

                // once we've unloaded the DB provider, we must unload the UserControl, and
                // disposing it also takes it out of the panel
                this.panelDestination.Controls[0].Dispose();
            }
        }

        private bool LoadDestinationLogin()
        {
            // get Provider NAMESPACE for the selected Provider Type
            string provName = null;
            bool createdControl = true;

            // Matches on the display Description. If several rows share it, the last one wins. If
            // none match, provName stays null and falls through to default, returning false.
            foreach (DataRow provider in this._providers.Rows)
            {
                if (provider["Description"].ToString() == this.cboDestDB.Text)
                {
                    provName = provider["InvariantName"].ToString();
                }
            }

            // instantiate UserControl here and add to panelDestination
            D2DDestData.ProviderNamespace = provName;

            // depending on what the user has chosen, different login UserControl, 
            // which has different elements, is required
            switch (provName)
            {
                #region MS SQL Server / Microsoft
                case "System.Data.SqlClient":
                    ucLoginDest = new Data2Data.SQL_Server.User_Controls.SQLServerLogin(ExportForm.Mode.Destination, this.ucLoginSource);
                    this.panelDestination.Controls.Add(ucLoginDest);
                    break;
                #endregion

                #region Oracle / Microsoft / OraOLEDB
                //if the user has chosen Microsoft's Oracle provider (which has some handshake issues with newer Oracle)
                //inform the user that we suggest using Oracle's ODP.Net, but allow them to use Microsoft's anway.
                case "Oracle.DataAccess.Client":
                case "System.Data.OracleClient":
                    // Both Oracle providers share one control; only the Microsoft one asks for
                    // confirmation first. Anything other than Yes, including Cancel, leaves the
                    // form collapsed.
                    if (provName == "System.Data.OracleClient")
                    {
                        DialogResult dres = D2DUtils.DisplayQuestion(
                            "The '" + cboDestDB.Text + "' is being deprecated by Microsoft, as its performance is sketchy and unreliable.  We strongly recommend using Oracle's own provider, the 'Oracle Data Provider (OPD) for .Net', which was included with your installation of " + Application.ProductName + ".  Do you want to continue using the old deprecated version?",
                            "Warning!",
                            MessageBoxButtons.YesNoCancel);

                        if (dres != DialogResult.Yes)
                            return false;
                    }

                    // sneaky trick to populate the loginoptions settings with stuff
                    // we do this only if the source is MS SQL, since Oracle is owner-only (no database).
                    // The PAIN here is that the database name is stored in the loginoptions object, not 
                    // in the source object, so we must pass this to the destination control.
                    if (ucLoginSource.GetType().Name.Equals("SQLServerLogin"))
                    {
                        D2DSourceData.Schema = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).Database;
                        D2DSourceData.Owner = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).Owner;
                    }                   

                    // The source control is passed in so the destination can read what was picked
                    // on the source side.
                    ucLoginDest = new Data2Data.Oracle.User_Controls.OracleLogin(ExportForm.Mode.Destination, this.ucLoginSource);
                    this.panelDestination.Controls.Add(ucLoginDest);
                    break;
                #endregion

                #region MySQL
                case "MySql.Data.MySqlClient":
                    if (ucLoginSource.GetType().Name.Equals("SQLServerLogin"))
                    {
                        D2DSourceData.Schema = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).Database;
                        D2DSourceData.Owner = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).Owner;
                    }
                    ucLoginDest = new Data2Data.MySQL.User_Controls.MySQLLogin(ExportForm.Mode.Destination, this.ucLoginSource);
                    this.panelDestination.Controls.Add(ucLoginDest);
                    break;
                #endregion

                #region Unsupported: SQLite, Microsoft Access, more
                // These are listed explicitly but behave the same as default: no control is
                // created and the caller shows the "not supported" message.
                case "System.Data.SQLite":
                case "System.Data.OleDb":
                    createdControl = false;
                    break;
                default:
                    createdControl = false;
                    break;
                #endregion

            }

            return createdControl;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            //write to activity log
            D2DUtils.WriteToActivityLog(String.Empty);

            //close form
            this.Close();
        }

        #endregion

        #region EventLoop for Receiving Events From UserControls

        public void ucLoginSource_TreeViewChecked(object sender, TreeViewEventArgs e)
        {
            // Collect the DBObjects.
            // Add to D2DSourceData object data.

            if (e == null)
                return;

            int checkCount = 0;

            //get check count from either login control
            if (_prov == D2DHelper.Provider.SQLSERVER)
                checkCount = ((Data2Data.SQL_Server.User_Controls.SQLServerLogin)this.ucLoginSource).CheckCount;
            else if (_prov == D2DHelper.Provider.ORACLE)
                checkCount = ((Data2Data.Oracle.User_Controls.OracleLogin)this.ucLoginSource).CheckCount;
            else if (_prov == D2DHelper.Provider.MYSQL)
                checkCount = ((Data2Data.MySQL.User_Controls.MySQLLogin)this.ucLoginSource).CheckCount;
            else if (_prov == D2DHelper.Provider.OLEDB)
                checkCount = ((Data2Data.OleDb.User_Controls.OleDBLogin)this.ucLoginSource).CheckCount;

            //determine what it is that has been checked
            switch ((NodeType)e.Node.Tag)
            {
                case NodeType.TableNode:
                    foreach (D2DTable d2table in D2DSourceData.Tables)
                    {
                        // Only the first table with this name is updated; names are assumed unique
                        // within the source.
                        if (d2table.Name == e.Node.Text)
                        {
                            d2table.Chosen = e.Node.Checked;
                            break;
                        }
                    }

                    break;

                case NodeType.ViewNode:
                    foreach (D2DView d2view in D2DSourceData.Views)
                    {
                        if (d2view.Name == e.Node.Text)
                        {
                            d2view.Chosen = e.Node.Checked;
                            break;
                        }
                    }

                    break;

                case NodeType.PrimaryKeyNode:

                    // Parent of primarykey parent is the table; this is the root we go to first.
                    // Key nodes sit two levels below their table node (table > group header >
                    // key), so the grandparent's text is the table name.
                    TreeNode pkTableNode = e.Node.Parent.Parent;

                    foreach (D2DTable d2table in D2DSourceData.Tables)
                    {
                        // first check the root node to make sure it's the right table.
                        if (d2table.Name == pkTableNode.Text)
                        {
                            // this double foreach is becos primaryKeys are nested in D2DTable object
                            foreach (D2DPrimaryKey pk in d2table.PrimaryKeys)
                            {
                                // once the table has been verified, we can now verify the right PK.
                                // Text needs to be parsed in this case due to the fact that the Tag contains the Table name
                                if (pk.Name == e.Node.Text.Substring(0, e.Node.Text.IndexOf(':') - 1))
                                {
                                    pk.Chosen = e.Node.Checked;
                                    break;
                                }
                            }
                        }
                    }

                    break;

                case NodeType.ForeignKeyNode:

                    // Parent of foreignkey parent is the table; this is the root we go to first.
                    // Same two-level layout as primary keys: table > group header > foreign key.
                    TreeNode fkTableNode = e.Node.Parent.Parent;

                    foreach (D2DTable d2table in D2DSourceData.Tables)
                    {
                        // first check the root node to make sure it's the right table.
                        if (d2table.Name == fkTableNode.Text)
                        {
                            // this double foreach is becos foreignKeys are nested in D2DTable object
                            foreach (D2DForeignKey fk in d2table.ForeignKeys)
                            {
                                // once the table has been verified, we can now verify the right FK.
                                // Text needs to be parsed in this case due to the fact that the Tag contains the Table name
                                if (fk.Name == e.Node.Text.Substring(0, e.Node.Text.IndexOf(':') - 1))
                                {
                                    fk.Chosen = e.Node.Checked;
                                    break;
                                }
                            }
                        }
                    }

                    break;

                case NodeType.IndexNode:

                    // Parent of index parent is the table; this is the root we go to first.
                    // Same two-level layout as primary keys: table > group header > index.
                    TreeNode ixTableNode = e.Node.Parent.Parent;

                    foreach (D2DTable d2table in D2DSourceData.Tables)
                    {
                        // first check the root node to make sure it's the right table.
                        if (d2table.Name == ixTableNode.Text)
                        {
                            // this double foreach is becos indexes are nested in D2DTable object
                            foreach (D2DIndex ix in d2table.Indexes)
                            {
                                // once the table has been verified, we can now verify the right index.
                                // Text needs to be parsed in this case due to the fact that the Tag contains the Table name
                                if (ix.Name == e.Node.Text.Substring(0, e.Node.Text.IndexOf(':') - 1))
                                {
                                    ix.Chosen = e.Node.Checked;
                                    break;
                                }
                            }
                        }
                    }

                    break;

                default:
                    break;
            }

            // Continue button should only light up when we've chosen objects to export
            if (checkCount > 0)
                btnContinue.Enabled = true;
            else
                btnContinue.Enabled = false;
        }

        public void ucLoginSource_DBObjectLoaded(object sender, DBObjectLoadedEventArgs e)
        {
            if (e == null)
                return;

            //depending on what was loaded, add to appropriate object.
            if (e.ObjectType == NodeType.TableNode)
            {
                //TableNode contains Fields, so add those
                D2DTable table = new D2DTable();
                table.Chosen = false;
                table.Name = e.ObjectName;

                // Starts from the event's field list; column events for this table append to the
                // same list afterwards.
                table.Fields = e.Fields;
                D2DSourceData.Tables.Add(table);
            }

            else if (e.ObjectType == NodeType.ViewNode)
            {
                //ViewNode contains the view's Sql, so add that
                D2DView view = new D2DView();
                view.Chosen = false;
                view.Name = e.ObjectName;
                view.Sql = e.Sql;

                D2DSourceData.Views.Add(view);
            }

            else if (e.ObjectType == NodeType.SchemaNode)
            {
                //schemanode returns provider namespace; we can check this against several
                //things once we have it.
                D2DSourceData.ProviderNamespace = e.ProviderName;
            }
            else if (e.ObjectType == NodeType.PrimaryKeyNode)
            {
                //we need to make sure we're attaching the right one, so we'll loop through 
                //tables until we find the right table using the e.ParentObjectName
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    // The parent must be a table node. A key whose parent is anything else is not
                    // attached.
                    if (table.Name == e.ParentObjectName && e.ParentObjectType == NodeType.TableNode)
                    {
                        //primaryKey contains fields, etc, while table contains primarykeys, so add
                        D2DPrimaryKey pk = new D2DPrimaryKey();
                        pk.Chosen = false;
                        pk.Name = e.ObjectName;
                        // Table comes from ParentTableName while the lookup above used
                        // ParentObjectName; for key events both are expected to name the table.
                        pk.Table = e.ParentTableName;
                        table.PrimaryKeys.Add(pk);
                        break;
                    }
                }
            }
            else if (e.ObjectType == NodeType.ForeignKeyNode)
            {
                //we need to make sure we're attaching the right one, so we'll loop through 
                //tables until we find the right table using the e.ParentObjectName
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (table.Name == e.ParentObjectName && e.ParentObjectType == NodeType.TableNode)
                    {
                        //foreignKey contains fields, etc, while table contains foreignkeys, so add
                        D2DForeignKey fk = new D2DForeignKey();
                        fk.Chosen = false;
                        fk.Name = e.ObjectName;
                        fk.PrimaryKeyName = e.PkName;
                        fk.PrimaryKeyTable = e.PkTable;
                        fk.Table = e.ParentTableName;
                        table.ForeignKeys.Add(fk);
                        break;
                    }
                }
            }
            else if (e.ObjectType == NodeType.IndexNode)
            {
                //we need to make sure we're attaching the right one, so we'll loop through 
                //tables until we find the right table using the e.ParentObjectName
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (table.Name == e.ParentObjectName && e.ParentObjectType == NodeType.TableNode)
                    {
                        //index contains fields, etc, while table contains indexes, so add
                        D2DIndex ix = new D2DIndex();
                        ix.Chosen = false;
                        ix.Name = e.ObjectName;
                        ix.AscDesc = e.AscDesc;
                        ix.Table = e.ParentTableName;
                        table.Indexes.Add(ix);
                        break;
                    }
                }
            }
            else if (e.ObjectType == NodeType.ColumnNode)
            {
                //order is important, so we'll need to add the columns to different things
                //depending on which node we're adding them too.

                //first, the columns of a table
                if (e.ParentObjectType == NodeType.TableNode)
                {
                    //we need to make sure we're attaching to the right table, so we loop through all tables until we find
                    //the one we should add to
                    foreach (D2DTable table in D2DSourceData.Tables)
                    {
                        // Table columns are matched by ParentObjectName. Key and index columns
                        // below match the table by ParentTableName and the key or index by
                        // ParentObjectName.
                        if (table.Name == e.ParentObjectName)
                        {
                            D2DField field = new D2DField();
                            field.Name = e.ObjectName;
                            field.Order = e.ColumnOrder;
                            field.Size = e.ColumnSize;
                            field.CharSize = e.ColumnCharSize;
                            table.Fields.Add(field);
                            break;
                        }
                    }
                }
                //then, the columns of a PK
                else if (e.ParentObjectType == NodeType.PrimaryKeyNode)
                {
                    //we need to make sure we're attaching to the right table, so we loop through all tables until we find
                    //the one we should add to
                    foreach (D2DTable table in D2DSourceData.Tables)
                    {
                        if (table.Name == e.ParentTableName)
                        {
                            //PKs are nested within tables, so we must use a 2nd foreach here
                            foreach (D2DPrimaryKey pk in table.PrimaryKeys)
                            {
                                // Key columns are dropped if their key event has not arrived yet.
                                if (pk.Name == e.ParentObjectName)
                                {
                                    D2DField field = new D2DField();
                                    field.Name = e.ObjectName;
                                    field.Order = e.ColumnOrder;
                                    // Key columns carry no size; only the name and order are
                                    // needed to rebuild the constraint.
                                    field.Size = 0;
                                    pk.Fields.Add(field);
                                    break;
                                }
                            }
                        }
                    }
                }
                //then, the columns of a FK
                else if (e.ParentObjectType == NodeType.ForeignKeyNode)
                {
                    //we need to make sure we're attaching to the right table, so we loop through all tables until we find
                    //the one we should add to
                    foreach (D2DTable table in D2DSourceData.Tables)
                    {
                        if (table.Name == e.ParentTableName)
                        {
                            //FKs are nested within tables, so we must use a 2nd foreach here
                            foreach (D2DForeignKey fk in table.ForeignKeys)
                            {
                                if (fk.Name == e.ParentObjectName)
                                {
                                    D2DField field = new D2DField();
                                    field.Name = e.ObjectName;
                                    field.Order = e.ColumnOrder;
                                    fk.Fields.Add(field);
                                    // Each column event overwrites the referenced table and key,
                                    // so the last column's values are the ones kept.
                                    fk.PrimaryKeyTable = e.PkTable;
                                    fk.PrimaryKeyName = e.PkName;
                                    break;
                                }
                            }
                        }
                    }
                }
                //then, the columns of an IX
                else if (e.ParentObjectType == NodeType.IndexNode)
                {
                    //we need to make sure we're attaching to the right table, so we loop through all tables until we find
                    //the one we should add to
                    foreach (D2DTable table in D2DSourceData.Tables)
                    {
                        if (table.Name == e.ParentTableName)
                        {
                            //ixs are nested within tables, so we must use a 2nd foreach here
                            foreach (D2DIndex ix in table.Indexes)
                            {
                                if (ix.Name == e.ParentObjectName)
                                {
                                    D2DField field = new D2DField();
                                    field.Name = e.ObjectName;
                                    field.Order = e.ColumnOrder;
                                    field.Size = e.ColumnSize;
                                    field.CharSize = e.ColumnCharSize;
                                    ix.Fields.Add(field);
                                    break;
                                }
                            }
                        }
                    }
                }
            }
        }

        #endregion
    }
}
