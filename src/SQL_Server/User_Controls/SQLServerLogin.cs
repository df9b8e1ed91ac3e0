using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Windows.Forms;
using Data2Data.Base_Classes;
using Data2Data.Interfaces;

namespace Data2Data.SQL_Server.User_Controls
{
    /// <summary>
    /// SQL Server login control, used as export source or destination depending on the
    /// ExportForm.Mode given. As source it loads the chosen object types into a check tree and
    /// reports each object through OnDBObjectLoaded. As destination it hides the tree and only
    /// builds the connection.
    /// </summary>
    public class SQLServerLogin : BaseLogin, ILogin
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlLoginInfo = new System.Windows.Forms.Panel();
            this.txtConnectString = new System.Windows.Forms.TextBox();
            this.radConnectString = new System.Windows.Forms.RadioButton();
            this.txtDestInstructions = new System.Windows.Forms.TextBox();
            this.textBox2 = new System.Windows.Forms.TextBox();
            this.label8 = new System.Windows.Forms.Label();
            this.txtDatabase = new System.Windows.Forms.TextBox();
            this.label7 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.txtUserName = new System.Windows.Forms.TextBox();
            this.radSQLAuth = new System.Windows.Forms.RadioButton();
            this.radWindowsAuth = new System.Windows.Forms.RadioButton();
            this.txtServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.txtOwner = new System.Windows.Forms.TextBox();
            this.lblAvail = new System.Windows.Forms.Label();
            this.tvAvailable = new System.Windows.Forms.TreeView();
            this.btnLogin = new System.Windows.Forms.Button();
            this.chlbObjectTypes = new System.Windows.Forms.CheckedListBox();
            this.pnlLoginInfo.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlLoginInfo
            // 
            this.pnlLoginInfo.Controls.Add(this.txtConnectString);
            this.pnlLoginInfo.Controls.Add(this.radConnectString);
            this.pnlLoginInfo.Controls.Add(this.txtDestInstructions);
            this.pnlLoginInfo.Controls.Add(this.textBox2);
            this.pnlLoginInfo.Controls.Add(this.label8);
            this.pnlLoginInfo.Controls.Add(this.txtDatabase);
            this.pnlLoginInfo.Controls.Add(this.label7);
            this.pnlLoginInfo.Controls.Add(this.label6);
            this.pnlLoginInfo.Controls.Add(this.txtPassword);
            this.pnlLoginInfo.Controls.Add(this.label3);
            this.pnlLoginInfo.Controls.Add(this.txtUserName);
            this.pnlLoginInfo.Controls.Add(this.radSQLAuth);
            this.pnlLoginInfo.Controls.Add(this.radWindowsAuth);
            this.pnlLoginInfo.Controls.Add(this.txtServer);
            this.pnlLoginInfo.Controls.Add(this.label2);
            this.pnlLoginInfo.Controls.Add(this.label5);
            this.pnlLoginInfo.Controls.Add(this.txtOwner);
            this.pnlLoginInfo.Controls.Add(this.lblAvail);
            this.pnlLoginInfo.Controls.Add(this.tvAvailable);
            this.pnlLoginInfo.Controls.Add(this.btnLogin);
            this.pnlLoginInfo.Controls.Add(this.chlbObjectTypes);
            this.pnlLoginInfo.Location = new System.Drawing.Point(7, 7);
            this.pnlLoginInfo.Name = "pnlLoginInfo";
            this.pnlLoginInfo.Size = new System.Drawing.Size(446, 368);
            this.pnlLoginInfo.TabIndex = 13;
            // 
            // txtConnectString
            // 
            this.txtConnectString.Enabled = false;
            this.txtConnectString.Location = new System.Drawing.Point(141, 191);
            this.txtConnectString.Name = "txtConnectString";
            this.txtConnectString.PasswordChar = '*';
            this.txtConnectString.Size = new System.Drawing.Size(296, 20);
            this.txtConnectString.TabIndex = 7;
            this.txtConnectString.Enter += new System.EventHandler(this.txtConnectString_Enter);
            this.txtConnectString.Leave += new System.EventHandler(this.txtConnectString_Leave);
            // 
            // radConnectString
            // 
            this.radConnectString.AutoSize = true;
            this.radConnectString.Location = new System.Drawing.Point(28, 192);
            this.radConnectString.Name = "radConnectString";
            this.radConnectString.Size = new System.Drawing.Size(112, 17);
            this.radConnectString.TabIndex = 97;
            this.radConnectString.Text = "Connection String:";
            this.radConnectString.UseVisualStyleBackColor = true;
            this.radConnectString.CheckedChanged += new System.EventHandler(this.radConnectString_CheckedChanged);
            // 
            // txtDestInstructions
            // 
            this.txtDestInstructions.BackColor = System.Drawing.SystemColors.Control;
            this.txtDestInstructions.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.txtDestInstructions.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.txtDestInstructions.Location = new System.Drawing.Point(28, 248);
            this.txtDestInstructions.Multiline = true;
            this.txtDestInstructions.Name = "txtDestInstructions";
            this.txtDestInstructions.ReadOnly = true;
            this.txtDestInstructions.Size = new System.Drawing.Size(387, 88);
            this.txtDestInstructions.TabIndex = 34;
            this.txtDestInstructions.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            this.txtDestInstructions.Visible = false;
            // 
            // textBox2
            // 
            this.textBox2.BackColor = System.Drawing.SystemColors.Control;
            this.textBox2.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.textBox2.Location = new System.Drawing.Point(275, 57);
            this.textBox2.Multiline = true;
            this.textBox2.Name = "textBox2";
            this.textBox2.ReadOnly = true;
            this.textBox2.Size = new System.Drawing.Size(162, 16);
            this.textBox2.TabIndex = 33;
            this.textBox2.TabStop = false;
            this.textBox2.Text = "Object Types to Export";
            this.textBox2.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(32, 122);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(60, 13);
            this.label8.TabIndex = 32;
            this.label8.Text = "*Database:";
            // 
            // txtDatabase
            // 
            this.txtDatabase.Location = new System.Drawing.Point(94, 119);
            this.txtDatabase.Name = "txtDatabase";
            this.txtDatabase.Size = new System.Drawing.Size(175, 20);
            this.txtDatabase.TabIndex = 0;
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, ((System.Drawing.FontStyle)((System.Drawing.FontStyle.Bold | System.Drawing.FontStyle.Italic))), System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label7.Location = new System.Drawing.Point(3, 9);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(72, 13);
            this.label7.TabIndex = 30;
            this.label7.Text = "SQL Server";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(32, 99);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(60, 13);
            this.label6.TabIndex = 29;
            this.label6.Text = "*Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Enabled = false;
            this.txtPassword.Location = new System.Drawing.Point(94, 96);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(175, 20);
            this.txtPassword.TabIndex = 4;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 76);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(67, 13);
            this.label3.TabIndex = 27;
            this.label3.Text = "*User Name:";
            // 
            // txtUserName
            // 
            this.txtUserName.Enabled = false;
            this.txtUserName.Location = new System.Drawing.Point(94, 73);
            this.txtUserName.Name = "txtUserName";
            this.txtUserName.Size = new System.Drawing.Size(175, 20);
            this.txtUserName.TabIndex = 3;
            // 
            // radSQLAuth
            // 
            this.radSQLAuth.AutoSize = true;
            this.radSQLAuth.Location = new System.Drawing.Point(28, 49);
            this.radSQLAuth.Name = "radSQLAuth";
            this.radSQLAuth.Size = new System.Drawing.Size(173, 17);
            this.radSQLAuth.TabIndex = 98;
            this.radSQLAuth.Text = "Use SQL Server Authentication";
            this.radSQLAuth.UseVisualStyleBackColor = true;
            this.radSQLAuth.CheckedChanged += new System.EventHandler(this.radSQLAuth_CheckedChanged);
            // 
            // radWindowsAuth
            // 
            this.radWindowsAuth.AutoSize = true;
            this.radWindowsAuth.Checked = true;
            this.radWindowsAuth.Location = new System.Drawing.Point(28, 26);
            this.radWindowsAuth.Name = "radWindowsAuth";
            this.radWindowsAuth.Size = new System.Drawing.Size(162, 17);
            this.radWindowsAuth.TabIndex = 99;
            this.radWindowsAuth.TabStop = true;
            this.radWindowsAuth.Text = "Use Windows Authentication";
            this.radWindowsAuth.UseVisualStyleBackColor = true;
            this.radWindowsAuth.CheckedChanged += new System.EventHandler(this.radWindowsAuth_CheckedChanged);
            // 
            // txtServer
            // 
            this.txtServer.Location = new System.Drawing.Point(94, 165);
            this.txtServer.Name = "txtServer";
            this.txtServer.Size = new System.Drawing.Size(175, 20);
            this.txtServer.TabIndex = 2;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 168);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(76, 13);
            this.label2.TabIndex = 22;
            this.label2.Text = "*Server Name:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(47, 145);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(45, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "*Owner:";
            // 
            // txtOwner
            // 
            this.txtOwner.Location = new System.Drawing.Point(94, 142);
            this.txtOwner.Name = "txtOwner";
            this.txtOwner.Size = new System.Drawing.Size(175, 20);
            this.txtOwner.TabIndex = 1;
            // 
            // lblAvail
            // 
            this.lblAvail.Enabled = false;
            this.lblAvail.Location = new System.Drawing.Point(6, 215);
            this.lblAvail.Name = "lblAvail";
            this.lblAvail.Size = new System.Drawing.Size(431, 13);
            this.lblAvail.TabIndex = 16;
            this.lblAvail.Text = "Check The Objects To Be Exported:";
            this.lblAvail.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tvAvailable
            // 
            this.tvAvailable.CheckBoxes = true;
            this.tvAvailable.Enabled = false;
            this.tvAvailable.Location = new System.Drawing.Point(6, 231);
            this.tvAvailable.Name = "tvAvailable";
            this.tvAvailable.Size = new System.Drawing.Size(431, 130);
            this.tvAvailable.TabIndex = 8;
            this.tvAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);
            // 
            // btnLogin
            // 
            this.btnLogin.Location = new System.Drawing.Point(275, 165);
            this.btnLogin.Name = "btnLogin";
            this.btnLogin.Size = new System.Drawing.Size(162, 23);
            this.btnLogin.TabIndex = 6;
            this.btnLogin.Text = "Login";
            this.btnLogin.UseVisualStyleBackColor = true;
            this.btnLogin.Click += new System.EventHandler(this.btnLogin_Click);
            // 
            // chlbObjectTypes
            // 
            this.chlbObjectTypes.CheckOnClick = true;
            this.chlbObjectTypes.FormattingEnabled = true;
            this.chlbObjectTypes.Location = new System.Drawing.Point(275, 73);
            this.chlbObjectTypes.Name = "chlbObjectTypes";
            this.chlbObjectTypes.Size = new System.Drawing.Size(162, 94);
            this.chlbObjectTypes.TabIndex = 5;
            this.chlbObjectTypes.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.chlbObjectTypes_ItemCheck);
            // 
            // SQLServerLogin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLoginInfo);
            this.Name = "SQLServerLogin";
            this.Size = new System.Drawing.Size(456, 378);
            this.Load += new System.EventHandler(this.SQLServerLogin_Load);
            this.pnlLoginInfo.ResumeLayout(false);
            this.pnlLoginInfo.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
        public SQLServerLogin(ExportForm.Mode mode)
            : base(mode)
        {
            this.InitializeComponent();
        }

        public SQLServerLogin(ExportForm.Mode mode, Control sourceLogin)
            : base(mode, sourceLogin)
        {
            this.InitializeComponent();
        }

        #region Member Variables
        private Panel pnlLoginInfo;
        private Label label5;
        private TextBox txtOwner;
        private Label lblAvail;
        private TreeView tvAvailable;
        private Button btnLogin;
        private CheckedListBox chlbObjectTypes;
        private TextBox textBox2;
        private Label label8;
        private TextBox txtDatabase;
        private Label label7;
        private Label label6;
        private TextBox txtPassword;
        private Label label3;
        private TextBox txtUserName;
        private RadioButton radSQLAuth;
        private RadioButton radWindowsAuth;
        private TextBox txtServer;
        private Label label2;
        private TextBox txtDestInstructions;
        private TextBox txtConnectString;
        private RadioButton radConnectString;
        #endregion

        #region Member Events
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Each checked type is followed by a semicolon, e.g. Tables and Views give
            // "Tables;Views;". The log line is written even when nothing is checked and the login
            // is refused.
            string objectTypes=string.Empty;
            foreach (string objectType in chlbObjectTypes.CheckedItems)
                objectTypes+=objectType + ";";
            D2DUtils.WriteToActivityLog("Logged in to source. Chose objects:" + objectTypes);

            // At least one object type must be checked before anything is loaded.
            if (this.chlbObjectTypes.CheckedItems.Count == 0)
            {
                D2DUtils.DisplayInformation("Please choose at least one Object Type to display.", "Display Available Objects");
            }
            else
            {
                // Login shows its own connection and load errors and returns false instead of
                // throwing, so the cursor is restored on failure too.
                this.Cursor = Cursors.WaitCursor;
                Login();
                this.Cursor = Cursors.Default;
            }
        }
        #endregion

        #region Member Methods
        /// <summary>
        /// Checks the fields the selected mode needs, opens a connection, fills the tree and
        /// records the connection in D2DSourceData. Returns false after showing a message when a
        /// field is empty or connecting or loading fails. Any connection it opened is closed before
        /// it returns.
        /// </summary>
        public bool Login()
        {
            // validate credentials
            if (radWindowsAuth.Checked)
            {
                if (String.IsNullOrEmpty(txtServer.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a server name for your database.", "Login");
                    return false;
                }
                else if (String.IsNullOrEmpty(txtOwner.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter an owner for your database.", "Login");
                    return false;
                }
                else if (String.IsNullOrEmpty(txtDatabase.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please a name for your database.", "Login");
                    return false;
                }
            }
            else if (radSQLAuth.Checked)
            {
                if (String.IsNullOrEmpty(txtServer.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a server name for your database.", "Login");
                    return false;
                }
                else if (radSQLAuth.Checked)
                {
                    if ((String.IsNullOrEmpty(txtUserName.Text.Trim()) || String.IsNullOrEmpty(txtPassword.Text.Trim())))
                    {
                        D2DUtils.DisplayInformation("Please enter a user name and password.", "Login");
                        return false;
                    }
                }
            }
            else if (radConnectString.Checked)
                if(String.IsNullOrEmpty(txtConnectString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return false;
                }
            

            // Runs before the connection attempt, so it happens even when the login then fails.
            D2DSourceData.Clear();
            DbConnection connection=null;
            //get source rows
            try
            {
                //reset from previous use
                tvAvailable.Nodes.Clear();

                
                // BuildConnectionString also writes the string it builds into txtConnectString,
                // replacing its text in both authentication modes.
                connection = new SqlConnection(BuildConnectionString());

                connection.Open();
                // Errors while loading are rethrown by LoadChosenObjects and end up in the catch
                // below.
                LoadChosenObjects(connection, ExportForm.NodeType.SchemaNode);

                D2DSourceData.SourceConnectionString = connection.ConnectionString;
                
                D2DSourceData.SourceConnectionStringEncrypted = D2DUtils.EncryptString(D2DSourceData.SourceConnectionString);
                // The stored connection is closed by the finally block, so users of D2DSourceData
                // must reopen it.
                D2DSourceData.SourceConnectionObject = connection;
                D2DSourceData.SourceCommandObject = new SqlCommand();
            }
            catch (Exception ex)
            {
                D2DUtils.DisplayException(ex);
                return false;
            }
            finally
            {
                if (connection!=null && connection.State != ConnectionState.Closed)
                    connection.Close();

                // The tree was cleared above, so the check count restarts at zero on every
                // attempt, whether it succeeds or fails.
                CheckCount = 0;
            }

            return true;
        }

        /// <summary>
        /// Returns false, with null lists and an empty DDL, when LoginForExport yields no
        /// connection. The parent form is cast to ExportForm, which throws if the control is hosted
        /// on another form type.
        /// </summary>
        public bool ExportSchema(out List<string> errorList, out List<string> tableList, out string DDL)
        {
            bool result = true;
            SqlConnection connection = LoginForExport();
            errorList = null;
            tableList = null;
            DDL = string.Empty;

            if (connection != null)
            {
                result = SQLServerHelper.GenDDL(connection, _sourceLogin, out errorList, out tableList, out DDL, (ExportForm)this.ParentForm);
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// When no connection is available, errorList and DDL are left as passed in. GenFKDDL
        /// receives result by reference, and its return value then overwrites it.
        /// </summary>
        public bool ExportForeignKeys(ref List<string> errorList, List<string> tableList, ref string DDL)
        {
            bool result = true;
            SqlConnection connection = LoginForExport();

            if (connection != null)
            {
                result = SQLServerHelper.GenFKDDL(errorList,tableList,ref result,connection,ref DDL, (ExportForm)this.ParentForm);
            }
            else
            {
                result = false;
            }
            return result;
        }
        /// <summary>
        /// Builds, but does not open, a connection from the current fields and records it in
        /// D2DDestData. Returns null after showing a message when a required field is empty or the
        /// string cannot be parsed.
        /// </summary>
        public SqlConnection LoginForExport()
        {
            SqlConnection connection = null;

            // validate credentials
            if (radWindowsAuth.Checked)
            {
                if (String.IsNullOrEmpty(txtServer.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a server name for your database.", "Login");
                    return connection;
                }
                else if (String.IsNullOrEmpty(txtOwner.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter an owner for your database.", "Login");
                    return connection;
                }
                else if (String.IsNullOrEmpty(txtDatabase.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please a name for your database.", "Login");
                    return connection;
                }
            }
            else if (radSQLAuth.Checked)
            {
                if (String.IsNullOrEmpty(txtServer.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a server name for your database.", "Login");
                    return connection;
                }
                else if (radSQLAuth.Checked)
                {
                    if ((String.IsNullOrEmpty(txtUserName.Text.Trim()) || String.IsNullOrEmpty(txtPassword.Text.Trim())))
                    {
                        D2DUtils.DisplayInformation("Please enter a user name and password.", "Login");
                        return connection;
                    }
                }
            }
            else if (radConnectString.Checked)
                if (String.IsNullOrEmpty(txtConnectString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return connection;
                }


            try
            {
                // The SqlConnection constructor parses the string and throws on a malformed one,
                // which is the failure caught here.
                connection = new SqlConnection(BuildConnectionString());

                // D2DDestData is updated only when construction succeeds.
                D2DDestData.DestinationConnectionObject = connection;
                D2DDestData.DestinationConnectionString = connection.ConnectionString;
                D2DDestData.DestinationConnectionStringEncrypted = D2DUtils.EncryptString(D2DDestData.DestinationConnectionString);
                D2DDestData.DestinationCommandObject = new SqlCommand();
                D2DDestData.DestinationParameterObject = new SqlParameter();
            }
            catch (Exception ex)
            {
                D2DUtils.DisplayException(ex);
            }

            return connection;
        }

        /// <summary>
        /// In either authentication mode the string is rebuilt from the untrimmed fields and
        /// written to txtConnectString. In connection-string mode the typed text is returned as is.
        /// Example: server srv, database db and Windows authentication give "Data
        /// Source=srv;Initial Catalog=db;Integrated Security=True".
        /// </summary>
        private string BuildConnectionString()
        {
            if (radWindowsAuth.Checked)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.DataSource = txtServer.Text;
                builder.InitialCatalog = txtDatabase.Text;
                builder.IntegratedSecurity = true;
                this.txtConnectString.Text = builder.ConnectionString;
            }
            else if (radSQLAuth.Checked)
            {
                SqlConnectionStringBuilder builder = new SqlConnectionStringBuilder();
                builder.DataSource = txtServer.Text;
                builder.InitialCatalog = txtDatabase.Text;
                builder.UserID = txtUserName.Text;
                builder.Password = txtPassword.Text;
                this.txtConnectString.Text = builder.ConnectionString;
            }
            return this.txtConnectString.Text;
        }

        /// <summary>
        /// Only SchemaNode loads anything; any other type returns without change. It builds a
        /// schema node with a TABLES header. Each table gets optional PRIMARY KEYS, FOREIGN KEYS
        /// and INDEXES headers, and a VIEWS header follows. Every object is also reported through
        /// OnDBObjectLoaded with its parent's name and type. Errors are rethrown after the tree is
        /// enabled.
        /// </summary>
        private void LoadChosenObjects(DbConnection conn, ExportForm.NodeType objectType)
        {
            try
            {
                // Throws for any connection that is not a SqlConnection.
                SqlConnection connection = (SqlConnection)conn;

                //if the root node is specified...
                if (objectType == ExportForm.NodeType.SchemaNode)
                {
                    TreeNode schemaNode = new TreeNode();
                    schemaNode.Text = txtDatabase.Text;
                    schemaNode.Tag = ExportForm.NodeType.SchemaNode;
                    this.tvAvailable.Nodes.Add(schemaNode);
                    DBObjectLoadedEventArgs dbObjectLoadedArgs = new DBObjectLoadedEventArgs(null, ExportForm.NodeType.SchemaNode, null, ExportForm.NodeType.None, null
                                , null, "", null, null, null, 0, 0, 0, null);
                    this.OnDBObjectLoaded(dbObjectLoadedArgs);
                    SqlDatabaseInfoBase dbInfo = new SqlDatabaseInfoBase();

                    //get the tables
                    System.Data.DataTable tablesDataTable = dbInfo.GetSchemaTables(connection, txtOwner.Text);

                    //add the tables header node
                    TreeNode tablesHeaderNode = new TreeNode();
                    tablesHeaderNode.Text = "TABLES";
                    tablesHeaderNode.Tag = ExportForm.NodeType.HeaderNode;
                    tablesHeaderNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                    schemaNode.Nodes.Add(tablesHeaderNode);

                    // Tables are always listed, whether or not "Tables" is checked.
                    foreach (System.Data.DataRow tableDataRow in tablesDataTable.Rows)
                   {
                        #region handle the node's table, it's columns and its keys (constraints, foreign keys, and indexes)
                        //add the table node to the table header node
                        TreeNode tableNode = new TreeNode();
                        // Schema rows are read by ordinal, so the column order SqlDatabaseInfoBase
                        // returns must not change; here ordinal 2 is the table name.
                        tableNode.Text = tableDataRow.ItemArray[2].ToString();
                        tableNode.Tag = ExportForm.NodeType.TableNode;
                        tablesHeaderNode.Nodes.Add(tableNode);

                        //create the collection of table columns from the columns DataTable and add them to the table node's TreeNode.Tag
                        System.Data.DataTable columnsDataTable = dbInfo.GetSchemaColumns(connection, txtOwner.Text, tableDataRow.ItemArray[2].ToString());
                        System.Collections.ObjectModel.Collection<D2DField> fieldsCollection = new System.Collections.ObjectModel.Collection<D2DField>();
                        if (columnsDataTable.Rows.Count > 0)
                        {
                            int columnCount = 0;
                            foreach (System.Data.DataRow columnDataRow in columnsDataTable.Rows)
                            {
                                columnCount++;
                                D2DField column = new D2DField();
                                // Column row ordinals: 3 name, 4 order, 6 nullable flag, 7 type, 8
                                // size (stored as both Size and CharSize), 10 precision, 12 scale.
                                // DBNull leaves the matching field unset.
                                column.Name = columnDataRow.ItemArray[3].ToString();
                                column.DataType = columnDataRow.ItemArray[7].ToString().ToUpper();
                                if (columnDataRow.ItemArray[8] != System.DBNull.Value)
                                    column.Size = Convert.ToInt64(columnDataRow.ItemArray[8]);
                                column.Order = Convert.ToInt16(columnDataRow.ItemArray[4]);
                                if (columnDataRow.ItemArray[8] != System.DBNull.Value)
                                    column.CharSize = Convert.ToInt64(columnDataRow.ItemArray[8]);
                                // Only the exact text YES marks a column nullable.
                                column.Nullable = ((columnDataRow.ItemArray[6].ToString() == "YES") ? true : false);
                                if (columnDataRow.ItemArray[10] != System.DBNull.Value)
                                    column.Precision = Convert.ToInt16(columnDataRow.ItemArray[10]);
                                if (columnDataRow.ItemArray[12] != System.DBNull.Value)
                                    column.Scale = Convert.ToInt16(columnDataRow.ItemArray[12]);
                                fieldsCollection.Add(column);
                            }
                        }
                        // Reported even for a table with no columns, with an empty collection.
                        DBObjectLoadedEventArgs dblaTable = new DBObjectLoadedEventArgs(tableNode.Text, (ExportForm.NodeType)tableNode.Tag, schemaNode.Text, (ExportForm.NodeType)schemaNode.Tag, fieldsCollection
                                , null, null, null, null, null, 0, 0, 0, null);
                        this.OnDBObjectLoaded(dblaTable);

                        //create a header for the primary keys(constraints)
                        TreeNode primaryKeysHeaderNode;
                        System.Data.DataTable primaryKeysDataTable;
                        if (chlbObjectTypes.CheckedItems.Contains("Primary Keys"))
                        {
                            primaryKeysHeaderNode = new TreeNode();
                            primaryKeysHeaderNode.Text = "PRIMARY KEYS";
                            // This Name lets the Indexes step find the header with Nodes.Find.
                            primaryKeysHeaderNode.Name = tableNode.Text + "~" + "PK";
                            primaryKeysHeaderNode.Tag = ExportForm.NodeType.HeaderNode;
                            primaryKeysHeaderNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                            //add the table's primary keys collection to the table's treenode.tag
                            primaryKeysDataTable = dbInfo.GetSchemaPrimaryKeys(connection, txtOwner.Text, tableDataRow.ItemArray[2].ToString());

                            int keyCount = 0;
                            foreach (System.Data.DataRow primaryKeysDataRow in primaryKeysDataTable.Rows)
                            {
                                // The header is attached only with the first key, so a table
                                // without a primary key gets no PRIMARY KEYS node.
                                if (keyCount == 0)
                                    tableNode.Nodes.Add(primaryKeysHeaderNode);
                                TreeNode keyNode = new TreeNode();
                                // Text starts as "name : " and each column is appended, e.g.
                                // PK_Orders over OrderId and LineNo gives "PK_Orders : OrderId +
                                // LineNo".
                                keyNode.Text = primaryKeysDataRow.ItemArray[1] + " : ";
                                keyNode.Tag = ExportForm.NodeType.PrimaryKeyNode;
                                primaryKeysHeaderNode.Nodes.Add(keyNode);
                                keyCount++;
                                DBObjectLoadedEventArgs dblaKey = new DBObjectLoadedEventArgs(primaryKeysDataRow.ItemArray[1].ToString(), (ExportForm.NodeType)keyNode.Tag, tableNode.Text, (ExportForm.NodeType)tableNode.Tag, null
                                , null, null, tableNode.Text, null, null, 0, 0, 0, null);
                                this.OnDBObjectLoaded(dblaKey);

                                //create the collection of key columns from the columns DataTable and add them to the key node's TreeNode.Tag
                                System.Data.DataTable indexColumnsDataTable = dbInfo.GetSchemaIndexColumns(connection);
                                // The index-column query takes no owner or table, so its rows are
                                // filtered here: ordinal 9 must equal the key name and 5 the table
                                // name. Ordinal 6 is the column and 7 its position. It is queried
                                // again for every key and every index.
                                bool firstColumn = true;
                                foreach (System.Data.DataRow indexColumnDataRow in indexColumnsDataTable.Rows)
                                {
                                    if (primaryKeysDataRow.ItemArray[1].ToString() == indexColumnDataRow.ItemArray[9].ToString() && tableNode.Text == indexColumnDataRow.ItemArray[5].ToString())
                                    {
                                        //this is a col in the current key
                                        if (!firstColumn)
                                            keyNode.Text = keyNode.Text + " + " + indexColumnDataRow.ItemArray[6].ToString();
                                        else
                                            keyNode.Text += indexColumnDataRow.ItemArray[6].ToString();
                                        DBObjectLoadedEventArgs dblaKey2 = new DBObjectLoadedEventArgs(indexColumnDataRow.ItemArray[6].ToString(), ExportForm.NodeType.ColumnNode, primaryKeysDataRow.ItemArray[1].ToString(), (ExportForm.NodeType)keyNode.Tag, null
                                , null, null, tableNode.Text, null, null, Convert.ToInt16(indexColumnDataRow.ItemArray[7]), 0, 0, null);
                                        this.OnDBObjectLoaded(dblaKey2);
                                        firstColumn = false;
                                    }
                                }
                            }
                        }

                        if (chlbObjectTypes.CheckedItems.Contains("Foreign Keys"))
                        {
                            //create a header for the foreign keys
                            TreeNode foreignKeysHeaderNode = new TreeNode();
                            foreignKeysHeaderNode.Text = "FOREIGN KEYS";
                            foreignKeysHeaderNode.Tag = ExportForm.NodeType.HeaderNode;
                            foreignKeysHeaderNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                            //add the table's foreign keys collection to the table's treenode.tag
                            System.Data.DataTable foreignKeysDataTable = dbInfo.GetSchemaForeignKeys(connection, txtOwner.Text, tableDataRow.ItemArray[2].ToString());
                            // The header is attached only when the table has at least one foreign
                            // key.
                            if (foreignKeysDataTable.Rows.Count > 0)
                                tableNode.Nodes.Add(foreignKeysHeaderNode);
                            foreach (System.Data.DataRow foreignKeysDataRow in foreignKeysDataTable.Rows)
                            {
                                TreeNode keyNode = new TreeNode();
                                keyNode.Text = foreignKeysDataRow.ItemArray[2] + " : ";
                                keyNode.Tag = ExportForm.NodeType.ForeignKeyNode;
                                foreignKeysHeaderNode.Nodes.Add(keyNode);
                                DBObjectLoadedEventArgs dblaKey = new DBObjectLoadedEventArgs(foreignKeysDataRow.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, tableNode.Text, (ExportForm.NodeType)tableNode.Tag, null
                                , null, null, tableNode.Text, null, null, 0, 0, 0, null);
                                this.OnDBObjectLoaded(dblaKey);

                                //create the collection of key columns from the columns DataTable and add them to the key node's TreeNode.Tag
                                System.Data.DataTable foreignKeyColumnsDataTable = dbInfo.GetSchemaForeignKeyColumns(connection, txtOwner.Text, foreignKeysDataRow.ItemArray[2].ToString());
                                // Every row returned belongs to this key, so none is filtered:
                                // ordinal 2 is the column, 6 its position, and 3 and 4 are passed
                                // to the event unchanged.
                                bool firstColumn = true;
                                foreach (System.Data.DataRow foreignKeyColumnDataRow in foreignKeyColumnsDataTable.Rows)
                                {
                                    //this is a col in the current key
                                    if (!firstColumn)
                                        keyNode.Text = keyNode.Text + " + " + foreignKeyColumnDataRow.ItemArray[2].ToString();
                                    else
                                        keyNode.Text += foreignKeyColumnDataRow.ItemArray[2].ToString();
                                    DBObjectLoadedEventArgs dblaFkCol = new DBObjectLoadedEventArgs(foreignKeyColumnDataRow.ItemArray[2].ToString(), ExportForm.NodeType.ColumnNode, foreignKeysDataRow.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, null
                                , null, null, tableNode.Text, foreignKeyColumnDataRow.ItemArray[3].ToString(), foreignKeyColumnDataRow.ItemArray[4].ToString(), Convert.ToInt16(foreignKeyColumnDataRow.ItemArray[6]), 0, 0, null);
                                    this.OnDBObjectLoaded(dblaFkCol);
                                    firstColumn = false;
                                }
                            }
                        }
                        
                        if (chlbObjectTypes.CheckedItems.Contains("Indexes"))
                        {
                            TreeNode primaryKeyNode = null;
                            // Find searches the table's subtree for the PRIMARY KEYS header;
                            // Nodes[0] then exists, because that header is only added together
                            // with a key.
                            TreeNode[] constraintNodes = tableNode.Nodes.Find(tableNode.Text + "~" + "PK", true);
                            if (constraintNodes.Length > 0)
                                primaryKeyNode = constraintNodes[0].Nodes[0];
                            //create a header for the indexes
                            TreeNode indexesHeaderNode = new TreeNode();
                            indexesHeaderNode.Text = "INDEXES";
                            indexesHeaderNode.Tag = ExportForm.NodeType.HeaderNode;
                            indexesHeaderNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            //add the index treenodes to the table's treenode
                            System.Data.DataTable indexesDataTable = dbInfo.GetSchemaIndexes(connection, txtOwner.Text, tableDataRow.ItemArray[2].ToString());
                            int indexCount = 0;
                            TreeNode indexNode = null;
                            foreach (System.Data.DataRow indexDataRow in indexesDataTable.Rows)
                            {
                                // An index is skipped when its name equals the primary key's. The
                                // name is the key text before the colon; the -1 drops the space,
                                // e.g. "PK_Orders : OrderId" gives "PK_Orders".
                                if (primaryKeyNode == null || !primaryKeyNode.Text.Substring(0, primaryKeyNode.Text.IndexOf(':') - 1).Equals(indexDataRow.ItemArray[2].ToString()))
                                {
                                    //only add this index if it doesn't already exist as a constraint (i.e. a pk )
                                    if (indexCount == 0)
                                        tableNode.Nodes.Add(indexesHeaderNode);
                                    //create an index node to group the columns on
                                    indexNode = new TreeNode();
                                    indexNode.Text = indexDataRow.ItemArray[2].ToString() + " : ";
                                    indexNode.Tag = ExportForm.NodeType.IndexNode;
                                    indexesHeaderNode.Nodes.Add(indexNode);
                                    indexCount++;
                                    DBObjectLoadedEventArgs dblaIx = new DBObjectLoadedEventArgs(indexDataRow.ItemArray[2].ToString(), ExportForm.NodeType.IndexNode, tableNode.Text, (ExportForm.NodeType)tableNode.Tag, null
                                , null, null, tableNode.Text, null, null, 0, 0, 0, null);
                                    this.OnDBObjectLoaded(dblaIx);

                                    //create the collection of index columns from the columns DataTable and add them to the index node's TreeNode.Tag
                                    System.Data.DataTable indexColumnsDataTable = dbInfo.GetSchemaIndexColumns(connection);
                                    bool firstColumn = true;

                                    foreach (System.Data.DataRow indexColumnDataRow in indexColumnsDataTable.Rows)
                                    {
                                        if (indexDataRow.ItemArray[6].ToString() == indexColumnDataRow.ItemArray[9].ToString() && tableNode.Text == indexColumnDataRow.ItemArray[5].ToString())
                                        {
                                            //this is a col in the current index
                                            if (!firstColumn)
                                                indexNode.Text = indexNode.Text + " + " + indexColumnDataRow.ItemArray[6].ToString();
                                            else
                                                indexNode.Text += indexColumnDataRow.ItemArray[6].ToString();
                                            DBObjectLoadedEventArgs dblaPk = new DBObjectLoadedEventArgs(indexColumnDataRow.ItemArray[6].ToString(), ExportForm.NodeType.ColumnNode, indexDataRow.ItemArray[6].ToString(), (ExportForm.NodeType)indexNode.Tag, null
                                , null, null, tableNode.Text, null, null, Convert.ToInt16(indexColumnDataRow.ItemArray[7]), 0, 0, null);
                                            this.OnDBObjectLoaded(dblaPk);
                                            firstColumn = false;
                                        }
                                    }
                                }
                            }
                        }
#endregion
                    }

                    #region handle the node's views and their columns
                    // Views load only when "Views" is checked, and they sit under the schema node
                    // rather than under a table.
                    if (chlbObjectTypes.CheckedItems.Contains("Views"))
                    {
                        //get the views and add them under the top schema node
                        System.Data.DataTable viewsDataTable = dbInfo.GetSchemaViews(connection, txtOwner.Text);

                        TreeNode viewsHeaderNode = new TreeNode();
                        viewsHeaderNode.Text = "VIEWS";
                        viewsHeaderNode.Tag = ExportForm.NodeType.HeaderNode;
                        viewsHeaderNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                        if (viewsDataTable.Rows.Count > 0)
                         schemaNode.Nodes.Add(viewsHeaderNode);

                        foreach (System.Data.DataRow viewDataRow in viewsDataTable.Rows)
                        {
                            TreeNode viewNode = new TreeNode();
                            viewNode.Text = viewDataRow.ItemArray[2].ToString();
                            viewNode.Tag = ExportForm.NodeType.ViewNode;
                            viewsHeaderNode.Nodes.Add(viewNode);

                            // Line breaks become spaces, so " AS " also matches at a line edge.
                            // Everything through the first " AS " is dropped, and "owner."
                            // prefixes after a space are removed. Example: "CREATE VIEW dbo.v AS
                            // SELECT a FROM dbo.t" with owner dbo gives "SELECT a FROM t".
                            String view_Definition = viewDataRow.ItemArray[3].ToString().Replace("\n", " ").Replace("\r", " ");
                            view_Definition = view_Definition.Substring(view_Definition.IndexOf(" AS ") + 4).Replace(" " + this.txtOwner.Text + ".", " ");
                            DBObjectLoadedEventArgs dblaViewDef = new DBObjectLoadedEventArgs(viewNode.Text, (ExportForm.NodeType)viewNode.Tag, schemaNode.Text, (ExportForm.NodeType)schemaNode.Tag, null, view_Definition, null, null, null, null, 0, 0, 0, null);
                            this.OnDBObjectLoaded(dblaViewDef);
                        }
                    } 
                    #endregion

                    // Only the schema node is expanded; Login cleared the tree first, so Nodes[0]
                    // is the node added above.
                    tvAvailable.Nodes[0].Expand();
                }
            }
            catch (SqlException)
            {
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The tree is enabled even when loading stops part-way, so whatever loaded before
                // the error stays usable.
                this.lblAvail.Enabled = true;
                this.tvAvailable.Enabled = true;
            }
        }

        private void SQLServerLogin_Load(object sender, EventArgs e)
        {
            // The order is fixed: chlbObjectTypes_ItemCheck refers to items by index, and
            // LoadChosenObjects refers to them by text. Renaming or reordering breaks both.
            chlbObjectTypes.Items.AddRange(new object[] {
            "Tables",
            "Primary Keys",
            "Foreign Keys",
            "Indexes",
            "Views"});


            // In destination mode only the connection fields stay visible; the object list, login
            // button and tree are hidden.
            if (_mode == ExportForm.Mode.Source)
            {
                txtDestInstructions.Visible = false;
                return;
            }
            textBox2.Visible = false;
            chlbObjectTypes.Visible = false;
            btnLogin.Visible = false;
            lblAvail.Visible = false;
            tvAvailable.Visible = false;
            txtDestInstructions.Visible = true;
            txtDestInstructions.Text = "Please keep in mind that you must have proper permissions to create objects in your database. If you don't have the required permissions you will get an error when attempting to do the export.";

        }

        private void tvAvailable_AfterCheck(object sender, TreeViewEventArgs e)
        {

            // The handler detaches itself while CheckChildNode and CheckParentNode change other
            // nodes; otherwise each of those changes would raise AfterCheck again.
            tvAvailable.AfterCheck -= new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);
            TreeNode parentNode = e.Node;
            CheckChildNode(parentNode);
            CheckParentNode(parentNode);
            tvAvailable.AfterCheck += new System.Windows.Forms.TreeViewEventHandler(this.tvAvailable_AfterCheck);

            // Both counts are recomputed from the root after every change, not adjusted
            // incrementally.
            this.CheckCount = CountCheckedNodes(tvAvailable.Nodes[0]);
            TableCount = CountCheckedTableNodes(tvAvailable.Nodes[0]);
            this.OnTreeViewChecked(e);
        }

        private void radWindowsAuth_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radWindowsAuth.Checked)
            {
                this.txtUserName.Enabled = false;
                this.txtPassword.Enabled = false;
                this.txtConnectString.Enabled = false;
                this.txtDatabase.Enabled = true;
                this.txtOwner.Enabled = true;
                this.txtServer.Enabled = true;
                this.txtDatabase.Focus();
            }
        }

        private void radSQLAuth_CheckedChanged(object sender, EventArgs e)
        {
            if (this.radSQLAuth.Checked)
            {
                this.txtUserName.Enabled = true;
                this.txtPassword.Enabled = true;
                this.txtConnectString.Enabled = false;
                this.txtDatabase.Enabled = true;
                this.txtOwner.Enabled = true;
                this.txtServer.Enabled = true;
                this.txtUserName.Focus();
            }
        }
        /// <summary>
        /// Keeps the type dependencies. Unchecking Tables (0) clears 1–3, and checking Indexes (3)
        /// checks 0–2. Checking Foreign Keys (2) checks 0–1, and checking Primary Keys (1) checks
        /// 0. SetItemCheckState raises ItemCheck again, so each change re-enters this method. Views
        /// (4) has no dependency.
        /// </summary>
        protected void chlbObjectTypes_ItemCheck(System.Object sender, System.Windows.Forms.ItemCheckEventArgs e)
        {
            if (e == null)
                return;
            //otherwise further prcessing can be done as follows:
            if (e.Index == 0 && e.NewValue == System.Windows.Forms.CheckState.Unchecked)
            {
                chlbObjectTypes.SetItemCheckState(1, System.Windows.Forms.CheckState.Unchecked);
                chlbObjectTypes.SetItemCheckState(2, System.Windows.Forms.CheckState.Unchecked);
                chlbObjectTypes.SetItemCheckState(3, System.Windows.Forms.CheckState.Unchecked);
            }
            else if (e.Index == 3 && e.NewValue == System.Windows.Forms.CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, System.Windows.Forms.CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, System.Windows.Forms.CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(2, System.Windows.Forms.CheckState.Checked);
            }
            else if (e.Index == 2 && e.NewValue == System.Windows.Forms.CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, System.Windows.Forms.CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, System.Windows.Forms.CheckState.Checked);
            }
            else if (e.Index == 1 && e.NewValue == System.Windows.Forms.CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, System.Windows.Forms.CheckState.Checked);
            }
        }
        #endregion

        /// <summary>
        /// Raw, untrimmed text, as the loaders also use it.
        /// </summary>
        public String Owner
        { get { return txtOwner.Text; } }

        public String Database
        { get { return txtDatabase.Text; } }


        /// <summary>
        /// Unlike the other two handlers, this one does not test Checked, so it also runs when the
        /// button is unchecked.
        /// </summary>
        private void radConnectString_CheckedChanged(object sender, EventArgs e)
        {
            this.txtUserName.Enabled = false;
            this.txtPassword.Enabled = false;
            this.txtConnectString.Enabled = true;
            this.txtDatabase.Enabled = false;
            this.txtOwner.Enabled = false;
            this.txtServer.Enabled = false;
        }

        private void txtConnectString_Enter(object sender, EventArgs e)
        {
            // The connection string can hold a password, so it is shown in clear only while the
            // box has focus.
            this.txtConnectString.PasswordChar = '\0';
        }

        private void txtConnectString_Leave(object sender, EventArgs e)
        {
            this.txtConnectString.PasswordChar = '*';
        }
    }
}
