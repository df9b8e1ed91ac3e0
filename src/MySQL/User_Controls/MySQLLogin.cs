/*
 * A WinForms login control for a MySQL database that is used either as the export source or as the
 * destination, depending on the mode passed to the base class. In source mode the Login button
 * checks the chosen object types, opens a connection from either the credential boxes or a typed
 * connection string, and fills a checkable tree with the schema's tables, keys, indexes and views.
 * Each object it adds is also raised through OnDBObjectLoaded. The connection details are then
 * stored in D2DSourceData. In destination mode the selection controls are hidden, and the export
 * calls build a connection through LoginForExport, fill D2DDestData, and hand off to MySQLHelper
 * to generate DDL.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using MySql.Data;
using MySql.Data.MySqlClient;

namespace Data2Data.MySQL.User_Controls
{
    public partial class MySQLLogin : Data2Data.Base_Classes.BaseLogin, Data2Data.Interfaces.ILogin
    {
        /// <summary>
        /// Builds the control for the given mode; the base class keeps the mode that the Load
        /// handler later reads as _mode.
        /// </summary>
        public MySQLLogin(ExportForm.Mode mode)
            : base(mode)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Also passes the other side's login control to the base; ExportSchema later hands it to
        /// MySQLHelper.GenDDL as _sourceLogin.
        /// </summary>
        public MySQLLogin(ExportForm.Mode mode, Control sourceLogin) : base(mode, sourceLogin)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Both radio buttons sit in the same panel, so switching raises this handler and
        /// radConnectString_CheckedChanged together. Both set the same enabled states, so the order
        /// they run in does not matter. Only the handler whose button became checked moves the
        /// focus.
        /// </summary>
        private void radLogin_CheckedChanged(object sender, EventArgs e)
        {
            txtServer.Enabled = radLogin.Checked;
            txtDatabase.Enabled = radLogin.Checked;
            txtUserName.Enabled = radLogin.Checked;
            txtPassword.Enabled = radLogin.Checked;
            txtConnectString.Enabled = !radLogin.Checked;

            if (radLogin.Checked)
                txtServer.Focus();
        }

        /// <summary>
        /// Mirror of radLogin_CheckedChanged: the four credential boxes are disabled and only the
        /// connection string box can be edited.
        /// </summary>
        private void radConnectString_CheckedChanged(object sender, EventArgs e)
        {
            txtServer.Enabled = !radConnectString.Checked;
            txtDatabase.Enabled = !radConnectString.Checked;
            txtUserName.Enabled = !radConnectString.Checked;
            txtPassword.Enabled = !radConnectString.Checked;
            txtConnectString.Enabled = radConnectString.Checked;

            if (radConnectString.Checked)
                txtConnectString.Focus();
        }

        /// <summary>
        /// Handles the Login button in source mode.
        /// </summary>
        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Builds a list of the checked object types with a ';' after each one, for example
            // "Tables;Primary Keys;". The list is logged before validation and login, so it is
            // written even when those steps stop or fail.
            string selected = string.Empty;
            foreach (string item in chlbObjectTypes.CheckedItems)
            {
                selected = selected + item + ";";
            }
            D2DUtils.WriteToActivityLog("Logged in to source. Chose objects:" + selected);

            // Only this click path requires at least one object type to be checked; Login itself
            // does not check for it.
            if (!ValidateUserData())
                return;

            // Login catches its own exceptions, so the cursor is reset even when the connection
            // fails.
            Cursor = Cursors.WaitCursor;
            Login();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Returns false and shows a message when the active mode's required fields are blank.
        /// Whitespace-only input counts as blank, and the server and schema boxes are not checked.
        /// On success the tree is rebuilt and the source connection details are stored; any
        /// exception is shown and gives false.
        /// </summary>
        public bool Login()
        {
            if (radLogin.Checked)
            {
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()) || string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a user name and password.", "Login");
                    return false;
                }
            }
            else if (radConnectString.Checked)
            {
                if (string.IsNullOrEmpty(txtConnectString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return false;
                }
            }

            // Previous source data is cleared before the attempt, so a failed login leaves it
            // empty rather than stale.
            D2DSourceData.Clear();

            DbConnection conn = null;

            try
            {
                tvAvailable.Nodes.Clear();

                // The connection must be open before LoadChosenObjects runs, because every schema
                // query and conn.Database are read from it.
                conn = new MySqlConnection(BuildConnectionString());
                conn.Open();

                LoadChosenObjects(conn, ExportForm.NodeType.SchemaNode);

                D2DSourceData.SourceConnectionString = conn.ConnectionString;
                D2DSourceData.SourceConnectionStringEncrypted = D2DUtils.EncryptString(D2DSourceData.SourceConnectionString);
                // The stored connection object has already been closed by the finally block by the
                // time Login returns.
                D2DSourceData.SourceConnectionObject = conn;
                D2DSourceData.SourceCommandObject = new MySqlCommand();
            }
            catch (Exception exception)
            {
                D2DUtils.DisplayException(exception);
                return false;
            }
            finally
            {
                // The connection is closed whether loading succeeded or threw. CheckCount is reset
                // because the tree was cleared, so no nodes remain checked.
                if (conn != null && conn.State != ConnectionState.Closed)
                    conn.Close();
                CheckCount = 0;
            }
            return true;
        }

        /// <summary>
        /// Only does work for SchemaNode. It adds one root node named after the schema and a TABLES
        /// header that is always present. Under that header go the tables, and optionally their
        /// keys and indexes, followed by a VIEWS header. Every schema query uses txtDatabase.Text,
        /// and table data is read by column position, so the code depends on the column order of
        /// the result sets from MySQLDatabaseInfoBase.
        /// </summary>
        private void LoadChosenObjects(DbConnection conn, ExportForm.NodeType objectType)
        {
            try
            {
                MySqlConnection mysqlConn = (MySqlConnection)conn;
                if (objectType == ExportForm.NodeType.SchemaNode)
                {
                    // A connection string names its own database, which the schema node and every
                    // schema query below take from the database box.
                    if (radConnectString.Checked)
                        txtDatabase.Text = mysqlConn.Database;

                    // The schema node is the tree's first root, and tvAvailable_AfterCheck counts
                    // checks starting from Nodes[0].
                    TreeNode schemaNode = new TreeNode();
                    schemaNode.Text = txtDatabase.Text;
                    schemaNode.Tag = ExportForm.NodeType.SchemaNode;
                    tvAvailable.Nodes.Add(schemaNode);

                    // The schema-level event carries no names; only the node type is set.
                    DBObjectLoadedEventArgs e = new DBObjectLoadedEventArgs(null, ExportForm.NodeType.SchemaNode, null, ExportForm.NodeType.None,
                        null, null, "", null, null, null, 0, 0, 0, null);
                    OnDBObjectLoaded(e);

                    MySQLDatabaseInfoBase dbInfo = new MySQLDatabaseInfoBase();
                    DataTable dt = dbInfo.GetSchemaTables(mysqlConn, txtDatabase.Text);

                    // DB Level tables
                    TreeNode tableNode = new TreeNode();
                    tableNode.Text = "TABLES";
                    tableNode.Tag = ExportForm.NodeType.HeaderNode;
                    tableNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                    schemaNode.Nodes.Add(tableNode);

                    // Tables are always loaded, whether or not "Tables" is checked; each table
                    // name is read from column 2.
                    foreach (DataRow dr in dt.Rows)
                    {
                        TreeNode tablesubNode = new TreeNode();
                        tablesubNode.Text = dr.ItemArray[2].ToString();
                        tablesubNode.Tag = ExportForm.NodeType.TableNode;

                        tableNode.Nodes.Add(tablesubNode);

                        // Column details for each table come from a separate query that is given
                        // only the table name.
                        DataTable dt2 = dbInfo.GetSchemaColumns(mysqlConn, dr.ItemArray[2].ToString());
                        //new object: Columns/Precision etc
                        Collection<D2DField> dataCol = new Collection<D2DField>();
                        if (dt2.Rows.Count > 0)
                        {
                            int intCol = 0;
                            foreach (DataRow dr2 in dt2.Rows)
                            {
                                intCol += 1;
                                D2DField d2d = new D2DField();
                                d2d.Name = dr2.ItemArray[3].ToString();
                                // For example, a data type of "varchar" is stored as "VARCHAR".
                                // Size and CharSize are both taken from column 8 and are left
                                // unset when it holds DBNull.
                                d2d.DataType = dr2.ItemArray[7].ToString().ToUpper();
                                if (dr2.ItemArray[8] != System.DBNull.Value)
                                {
                                    d2d.Size = System.Convert.ToInt64(dr2.ItemArray[8]);
                                }
                                // Order, Precision and Scale are converted to Int16; a value
                                // outside that range throws, and Login shows the error.
                                d2d.Order = System.Convert.ToInt16(dr2.ItemArray[4]);
                                if (dr2.ItemArray[8] != System.DBNull.Value)
                                {
                                    d2d.CharSize = System.Convert.ToInt64(dr2.ItemArray[8]);
                                }
                                // Only the exact text "YES" marks a column nullable; any other
                                // value, including "yes", gives false.
                                d2d.Nullable = (dr2.ItemArray[6].ToString() == "YES" ? true : false);
                                if (dr2.ItemArray[9] != System.DBNull.Value)
                                {
                                    d2d.Precision = System.Convert.ToInt16(dr2.ItemArray[9]);
                                }
                                if (dr2.ItemArray[10] != System.DBNull.Value)
                                {
                                    d2d.Scale = System.Convert.ToInt16(dr2.ItemArray[10]);
                                }
                                dataCol.Add(d2d);
                            }
                        }
                        // One event per table carries its column collection, which is empty when
                        // the column query returns no rows.
                        e = new DBObjectLoadedEventArgs(tablesubNode.Text, (ExportForm.NodeType)tablesubNode.Tag, schemaNode.Text, (ExportForm.NodeType)schemaNode.Tag, dataCol, null, null, null, null, null, 0, 0, 0, null);
                        OnDBObjectLoaded(e);

                        // These string tests depend on the item texts added in MySQLLogin_Load.
                        if (chlbObjectTypes.CheckedItems.Contains("Primary Keys"))
                        {
                            TreeNode pkNode = new TreeNode();
                            pkNode.Text = "PRIMARY KEYS";
                            // Only the primary key header gets a Name, made from the table name
                            // and "~PK", so it can be looked up by key.
                            pkNode.Name = tablesubNode.Text + "~PK";
                            pkNode.Tag = ExportForm.NodeType.HeaderNode;
                            pkNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            // PKs
                            DataTable dtKeys = dbInfo.GetSchemaPrimaryKeys(mysqlConn, txtDatabase.Text, dr.ItemArray[2].ToString());
                            int pkCount = 0;
                            foreach (DataRow drKeys in dtKeys.Rows)
                            {
                                // The header is attached only when the first key row arrives, so a
                                // table with no primary key gets no PRIMARY KEYS node.
                                if (pkCount == 0)
                                    tablesubNode.Nodes.Add(pkNode);

                                TreeNode keyNode = new TreeNode();
                                // The node text begins as "name : " and the loop below appends the
                                // key columns. For example, key PRIMARY on columns id and region
                                // ends up as "PRIMARY : id + region".
                                keyNode.Text = drKeys.ItemArray[2].ToString() + " : ";
                                keyNode.Tag = ExportForm.NodeType.PrimaryKeyNode;

                                pkNode.Nodes.Add(keyNode);

                                pkCount++;
                                e = new DBObjectLoadedEventArgs(drKeys.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, tablesubNode.Text,
                                    (ExportForm.NodeType)tablesubNode.Tag, null, null, null, tablesubNode.Text, null, null, 0, 0, 0, null);
                                OnDBObjectLoaded(e);

                                // Primary key columns are read with the same index-column query
                                // used for indexes, taking the column name from column 4 and its
                                // position from column 5.
                                DataTable dtKeyColumns = dbInfo.GetSchemaIndexColumns(mysqlConn, txtDatabase.Text, tablesubNode.Text, drKeys.ItemArray[2].ToString());

                                bool hasOneColumn = true;
                                foreach (DataRow drKeyCols in dtKeyColumns.Rows)
                                {
                                    if (!hasOneColumn)
                                    {
                                        keyNode.Text = keyNode.Text + " + " + drKeyCols.ItemArray[4].ToString();

                                    }
                                    else
                                    {
                                        keyNode.Text = keyNode.Text + drKeyCols.ItemArray[4].ToString();
                                    }
                                    // Each key column gets its own ColumnNode event. Its parent is
                                    // the key name, and it carries the table name and the column
                                    // position.
                                    e = new DBObjectLoadedEventArgs(drKeyCols.ItemArray[4].ToString(), ExportForm.NodeType.ColumnNode,
                                        drKeys.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, null, null, null,
                                        tablesubNode.Text, null, null, System.Convert.ToInt16(drKeyCols.ItemArray[5]), 0, 0, null);
                                    OnDBObjectLoaded(e);
                                    hasOneColumn = false;
                                }
                            }
                        }

                        if (chlbObjectTypes.CheckedItems.Contains("Foreign Keys"))
                        {
                            TreeNode fkNode = new TreeNode();
                            fkNode.Text = "FOREIGN KEYS";
                            fkNode.Tag = ExportForm.NodeType.HeaderNode;
                            fkNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            // FKs
                            DataTable dtFKeys = dbInfo.GetSchemaForeignKeys(mysqlConn, txtDatabase.Text, dr.ItemArray[2].ToString());
                            // Unlike the primary key branch, the header is added up front when the
                            // query returned any rows; either way, empty results give no header.
                            if (dtFKeys.Rows.Count > 0)
                                tablesubNode.Nodes.Add(fkNode);

                            foreach (DataRow drFKeys in dtFKeys.Rows)
                            {
                                TreeNode keyNode = new TreeNode();
                                keyNode.Text = drFKeys.ItemArray[2].ToString() + " : ";
                                keyNode.Tag = ExportForm.NodeType.ForeignKeyNode;

                                fkNode.Nodes.Add(keyNode);
                                e = new DBObjectLoadedEventArgs(drFKeys.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, tablesubNode.Text,
                                    (ExportForm.NodeType)tablesubNode.Tag, null, null, null, tablesubNode.Text, null, null, 0, 0, 0, null);
                                OnDBObjectLoaded(e);

                                // Foreign key column rows use different positions: the name is in
                                // column 6 and the position in column 8. Columns 11 and 10 are
                                // passed through in the event as read.
                                DataTable dtFKeyCols = dbInfo.GetSchemaForeignKeyColumns(mysqlConn, txtDatabase.Text, tablesubNode.Text, drFKeys.ItemArray[2].ToString());

                                bool hasOneColumn = true;
                                foreach (DataRow drKeyCols in dtFKeyCols.Rows)
                                {
                                    if (!hasOneColumn)
                                    {
                                        keyNode.Text = keyNode.Text + " + " + drKeyCols.ItemArray[6].ToString();

                                    }
                                    else
                                    {
                                        keyNode.Text = keyNode.Text + drKeyCols.ItemArray[6].ToString();
                                    }
                                    e = new DBObjectLoadedEventArgs(drKeyCols.ItemArray[6].ToString(), ExportForm.NodeType.ColumnNode,
                                        drFKeys.ItemArray[2].ToString(), (ExportForm.NodeType)keyNode.Tag, null, null, null,
                                        tablesubNode.Text, drKeyCols.ItemArray[11].ToString(), drKeyCols.ItemArray[10].ToString(),
                                        System.Convert.ToInt16(drKeyCols.ItemArray[8]), 0, 0, null);
                                    OnDBObjectLoaded(e);
                                    hasOneColumn = false;
                                }
                            }
                        }

                        // Indexes follow the same pattern as primary keys: the header is added on
                        // the first row, and the node text is built as "name : col1 + col2".
                        if (chlbObjectTypes.CheckedItems.Contains("Indexes"))
                        {
                            TreeNode iNode = new TreeNode();
                            iNode.Text = "INDEXES";
                            iNode.Tag = ExportForm.NodeType.HeaderNode;
                            iNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            // indexes
                            DataTable dtIndex = dbInfo.GetSchemaIndexes(mysqlConn, txtDatabase.Text, dr.ItemArray[2].ToString());
                            int iCount = 0;
                            TreeNode indexNode = null;
                            foreach (DataRow drIndex in dtIndex.Rows)
                            {
                                if (iCount == 0)
                                    tablesubNode.Nodes.Add(iNode);

                                indexNode = new TreeNode();
                                indexNode.Text = drIndex.ItemArray[2].ToString() + " : ";
                                indexNode.Tag = ExportForm.NodeType.IndexNode;
                                iNode.Nodes.Add(indexNode);

                                iCount++;

                                e = new DBObjectLoadedEventArgs(drIndex.ItemArray[2].ToString(), ExportForm.NodeType.IndexNode, tablesubNode.Text,
                                    (ExportForm.NodeType)tablesubNode.Tag, null, null, null, tablesubNode.Text, null, null, 0, 0, 0, null);
                                OnDBObjectLoaded(e);

                                DataTable dtIndexColumns = dbInfo.GetSchemaIndexColumns(mysqlConn, txtDatabase.Text, tablesubNode.Text, drIndex.ItemArray[2].ToString());

                                bool hasOneColumn = true;
                                foreach (DataRow drIndexCols in dtIndexColumns.Rows)
                                {
                                    if (!hasOneColumn)
                                    {
                                        indexNode.Text = indexNode.Text + " + " + drIndexCols.ItemArray[4].ToString();

                                    }
                                    else
                                    {
                                        indexNode.Text = indexNode.Text + drIndexCols.ItemArray[4].ToString();
                                    }
                                    // The column position passed in the event comes from column 5
                                    // and is converted to Int16.
                                    e = new DBObjectLoadedEventArgs(drIndexCols.ItemArray[4].ToString(), ExportForm.NodeType.ColumnNode,
                                        drIndex.ItemArray[2].ToString(), (ExportForm.NodeType)indexNode.Tag, null, null, null,
                                        tablesubNode.Text, null, null, System.Convert.ToInt16(drIndexCols.ItemArray[5]), 0, 0, null);
                                    OnDBObjectLoaded(e);
                                    hasOneColumn = false;
                                }
                            }
                        }
                    }

                    // Views are loaded once per schema, outside the table loop, and hang directly
                    // under the schema node; the header appears only when at least one view
                    // exists.
                    if (chlbObjectTypes.CheckedItems.Contains("Views"))
                    {
                        // views
                        DataTable dtView = dbInfo.GetSchemaViews(mysqlConn, txtDatabase.Text);
                        TreeNode vNode = new TreeNode();
                        vNode.Text = "VIEWS";
                        vNode.Tag = ExportForm.NodeType.HeaderNode;
                        vNode.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                        if (dtView.Rows.Count > 0)
                            schemaNode.Nodes.Add(vNode);

                        foreach (DataRow drView in dtView.Rows)
                        {
                            TreeNode viewNode = new TreeNode();
                            viewNode.Text = drView.ItemArray[2].ToString();
                            viewNode.Tag = ExportForm.NodeType.ViewNode;
                            vNode.Nodes.Add(viewNode);

                            // Line breaks are replaced so the definition fits on one line. For
                            // example, "SELECT a\r\nFROM t" becomes "SELECT a  FROM t", with two
                            // spaces.
                            string viewDef = drView.ItemArray[3].ToString().Replace("\n", " ").Replace("\r", " ");

                            e = new DBObjectLoadedEventArgs(viewNode.Text, (ExportForm.NodeType)viewNode.Tag, schemaNode.Text,
                                (ExportForm.NodeType)schemaNode.Tag, null, viewDef, null, null, null, null, 0, 0, 0, null);
                            OnDBObjectLoaded(e);
                        }
                    }
                    // Only the schema node is expanded; the nodes below it stay collapsed.
                    tvAvailable.Nodes[0].Expand();
                }
            }
            catch (MySqlException)
            {
                // Both catch blocks rethrow unchanged, so Login is the one that shows the error to
                // the user.
                throw;
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                // The tree is enabled even after a failure, in which case it may hold only the
                // nodes added before the exception.
                lblAvail.Enabled = true;
                tvAvailable.Enabled = true;
            }
        }

        /// <summary>
        /// Returns false and shows a message when no object type is checked.
        /// </summary>
        private bool ValidateUserData()
        {
            bool returnValue = true;
            if (chlbObjectTypes.CheckedItems.Count == 0)
            {
                D2DUtils.DisplayInformation("Please choose at least one Object Type to display.", "Display Available Objects");
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// In credential mode the composed string is also written back into the connection string
        /// box, so switching modes later shows it there. For example, server db1, schema sales,
        /// user u and password p give "Server=db1;Database=sales;Uid=u;Pwd=p;". The values are
        /// inserted as typed, with no quoting. In connection string mode the box's text is used
        /// unchanged.
        /// </summary>
        private string BuildConnectionString()
        {
            string returnString;

            if (radLogin.Checked)
            {
                returnString = txtConnectString.Text = @"Server=" + txtServer.Text + ";Database=" + txtDatabase.Text + ";Uid=" +
                    txtUserName.Text + ";Pwd=" + txtPassword.Text + ";";
            }
            else
            {
                returnString = txtConnectString.Text;
            }

            return returnString;
        }

        private void MySQLLogin_Load(object sender, EventArgs e)
        {
            // The item order sets the indexes that chlbObjectTypes_ItemCheck relies on: 0 Tables,
            // 1 Primary Keys, 2 Foreign Keys, 3 Indexes, 4 Views.
            chlbObjectTypes.Items.AddRange(new string[] { "Tables", "Primary Keys", "Foreign Keys", "Indexes", "Views" });

            if (_mode == ExportForm.Mode.Source)
            {
                txtDestInstructions.Visible = false;
            }
            else
            {
                // Destination mode hides everything used to pick source objects and shows the
                // grants notice in their place.
                textBox2.Visible = false;
                chlbObjectTypes.Visible = false;
                btnLogin.Visible = false;
                lblAvail.Visible = false;
                tvAvailable.Visible = false;
                txtDestInstructions.Visible = true;
                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Please keep in mind that you must have proper grants to create objects in your database. If you don't have the required grants you will get an error when attempting to do the export.");
                sb.AppendLine();
                sb.AppendLine("Also, your objects will be exported into the default schema for your login.");
                txtDestInstructions.Text = sb.ToString();
            }
        }

        /// <summary>
        /// Builds the destination connection, then has MySQLHelper.GenDDL produce the DDL using the
        /// source login control. If LoginForExport returns null, the result is false with both
        /// lists null and DDL empty. The parent form is cast to ExportForm, so the control must be
        /// hosted on one.
        /// </summary>
        public bool ExportSchema(out List<string> errorList, out List<string> tableList, out string DDL)
        {
            bool returnValue = true;
            MySqlConnection connection = LoginForExport();
            errorList = null;
            tableList = null;
            DDL = string.Empty;
            if (connection != null)
            {
                returnValue = MySQLHelper.GenDDL(connection, this._sourceLogin, out errorList, out tableList, out DDL,
                    (ExportForm) this.ParentForm);
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Calls LoginForExport again, which rebuilds D2DDestData, and then has
        /// MySQLHelper.GenFKDDL generate the foreign key DDL. The flag is passed both by ref and as
        /// the receiver of the result, so GenFKDDL's return value decides the outcome.
        /// </summary>
        public bool ExportForeignKeys(ref List<string> errorList, List<string> tableList, ref string DDL)
        {
            bool returnValue = true;
            MySqlConnection connection = LoginForExport();
            if (connection != null)
            {
                returnValue = MySQLHelper.GenFKDDL(errorList, tableList, ref returnValue, 
                    connection, ref DDL, (ExportForm) this.ParentForm);
            }
            else
            {
                returnValue = false;
            }

            return returnValue;
        }

        /// <summary>
        /// Uses the same blank-field checks as Login and returns null with a message when they
        /// fail. The connection is only constructed here, not opened. If construction throws, the
        /// error is shown and null is returned.
        /// </summary>
        public MySqlConnection LoginForExport()
        {
            MySqlConnection returnValue = null;

            if (radLogin.Checked)
            {
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()) || string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a user name and password.", "Login");
                    return returnValue;
                }
            }
            else if (radConnectString.Checked)
            {
                if (string.IsNullOrEmpty(txtConnectString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return returnValue;
                }
            }

            try
            {
                returnValue = new MySqlConnection(BuildConnectionString());

                // The destination connection, its string, an encrypted copy and fresh command and
                // parameter objects are all stored for the export code to use.
                D2DDestData.DestinationConnectionObject = returnValue;
                D2DDestData.DestinationConnectionString = returnValue.ConnectionString;
                D2DDestData.DestinationConnectionStringEncrypted =
                    D2DUtils.EncryptString(D2DDestData.DestinationConnectionString);
                D2DDestData.DestinationCommandObject = new MySqlCommand();

                D2DDestData.DestinationParameterObject = new MySqlParameter();
            }
            catch (Exception exception)
            {
                D2DUtils.DisplayException(exception);
            }

            return returnValue;

        }

        /// <summary>
        /// The handler is detached while parent and child check states are updated, because setting
        /// a node's Checked raises AfterCheck again; without this the handler would re-enter for
        /// each node it changes. The counts are then recalculated from the root node, and listeners
        /// are notified.
        /// </summary>
        private void tvAvailable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            tvAvailable.AfterCheck -= tvAvailable_AfterCheck;
            CheckChildNode(e.Node);
            CheckParentNode(e.Node);
            tvAvailable.AfterCheck += tvAvailable_AfterCheck;

            CheckCount = CountCheckedNodes(tvAvailable.Nodes[0]);
            TableCount = CountCheckedTableNodes(tvAvailable.Nodes[0]);

            OnTreeViewChecked(e);
        }

        /// <summary>
        /// In connection string mode this holds the database of the last successful connection,
        /// because LoadChosenObjects copies it into the box.
        /// </summary>
        public string Schema
        {
            get { return txtDatabase.Text; }
        }

        /// <summary>
        /// ItemCheck is raised before the new state is applied. Unchecking Tables also unchecks the
        /// three key and index items, but not Views. Checking an item turns on every item with a
        /// lower index down to Tables. For example, checking Indexes ends with Tables, Primary
        /// Keys, Foreign Keys and Indexes all checked.
        /// </summary>
        private void chlbObjectTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e == null) return;

            if (e.Index == 0 && e.NewValue == CheckState.Unchecked)
            {
                // Each SetItemCheckState call raises this handler again. The nested calls end
                // because unchecking items 1 to 3, or checking items already covered, matches no
                // other rule.
                chlbObjectTypes.SetItemCheckState(1, CheckState.Unchecked);
                chlbObjectTypes.SetItemCheckState(2, CheckState.Unchecked);
                chlbObjectTypes.SetItemCheckState(3, CheckState.Unchecked);
                return;
            }

            if ((e.Index == 3) && (e.NewValue == CheckState.Checked))
            {
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(2, CheckState.Checked);
                return;
            }

            if (e.Index == 2 && e.NewValue == CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                return;
            }

            if (e.Index == 1 && e.NewValue == CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                return;
            }

        }

        /// <summary>
        /// Shows the connection string in clear text while the box has focus; a PasswordChar of
        /// '\0' turns off masking.
        /// </summary>
        private void txtConnectString_Enter(object sender, EventArgs e)
        {
            txtConnectString.PasswordChar = '\0';
        }

        /// <summary>
        /// Masks the text again when focus leaves, including any string that BuildConnectionString
        /// wrote into the box.
        /// </summary>
        private void txtConnectString_Leave(object sender, EventArgs e)
        {
            txtConnectString.PasswordChar = '*';
        }
    }
}
