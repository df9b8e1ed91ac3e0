/*
 * A WinForms user control that takes Oracle login details, either as data source, user name and
 * password or as a typed connection string, and serves one of two roles set by the mode given to
 * its constructor. In source mode the Login button checks the chosen object types, opens a
 * connection, fills a checkable tree with the schema's tables, keys, indexes and views, reports
 * each object through OnDBObjectLoaded and records the connection in D2DSourceData. In any other
 * mode the selection controls are hidden, and LoginForExport builds an unopened connection, stores
 * it in D2DDestData and hands it to ExportSchema and ExportForeignKeys, which pass it to
 * OracleHelper to generate DDL. Both paths get their connection string from BuildConnectionString.
 * The check rules on the object type list keep the tree loader's needs met, with tables before
 * keys and primary keys before indexes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Data2Data.Base_Classes;
using Oracle.DataAccess.Client;
using Data2Data.Interfaces;

namespace Data2Data.Oracle.User_Controls
{
    public partial class OracleLogin : BaseLogin, ILogin
    {
        /// <summary>
        /// Constructor without a related source login; the mode goes to the base, and
        /// OracleLogin_Load reads it back as _mode to decide which controls are shown.
        /// </summary>
        public OracleLogin(ExportForm.Mode mode)
            : base(mode)
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor that also hands a source login control to the base; ExportSchema passes the
        /// inherited _sourceLogin on to OracleHelper.GenDDL.
        /// </summary>
        public OracleLogin(ExportForm.Mode mode, Control sourceLogin)
            : base(mode, sourceLogin)
        {
            InitializeComponent();
        }

        private void btnLogin_Click(object sender, EventArgs e)
        {
            // Builds a semicolon-terminated list of the checked type names for the activity log;
            // checking Tables and Views gives "Tables;Views;".
            string objectList = string.Empty;

            foreach (string o in chlbObjectTypes.CheckedItems)
            {
                objectList += o + ";";
            }

            // The log line is written before validation, so it appears even when no type is
            // checked and the login stops right after.
            D2DUtils.WriteToActivityLog("Logged in to source. Chose objects:" + objectList);

            if (!ValidateUserData())
            {
                return;
            }

            // The wait cursor covers the whole connect-and-load step. Login catches its own
            // exceptions, so the cursor is restored on failure too, and its bool result is not
            // needed here because Login has already shown any problem to the user.
            Cursor = Cursors.WaitCursor;
            Login();
            Cursor = Cursors.Default;
        }

        /// <summary>
        /// Gets a new, unopened connection from LoginForExport and lets OracleHelper.GenDDL fill
        /// the error list, table list and DDL text. When the login fields fail validation or no
        /// connection can be built, the out values are null, null and an empty string and the
        /// result is false.
        /// </summary>
        public bool ExportSchema(out List<string> errorList, out List<string> tableList, out string DDL)
        {
            bool retVal = true;
            OracleConnection connection = LoginForExport();

            // Out parameters must be assigned on every path, so these defaults are set before the
            // call that may overwrite them.
            errorList = null;
            tableList = null;
            DDL = string.Empty;

            if (connection != null)
            {
                // The control must sit on an ExportForm, because the direct cast throws
                // InvalidCastException for a parent form of any other type.
                retVal = OracleHelper.GenDDL(connection, _sourceLogin, out errorList, out tableList, out DDL, (ExportForm)ParentForm);
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Works like ExportSchema for foreign keys: it takes the table list that ExportSchema
        /// produced and adds to the existing error list and DDL. retVal starts as true and is
        /// passed by ref into GenFKDDL while also receiving its return value; the method returns
        /// false without calling GenFKDDL when LoginForExport returns null.
        /// </summary>
        public bool ExportForeignKeys(ref List<string> errorList, List<string> tableList, ref string DDL)
        {
            bool retVal = true;
            OracleConnection connection = LoginForExport();

            if (connection != null)
            {
                retVal = OracleHelper.GenFKDDL(errorList, tableList, ref retVal, connection, ref DDL, (ExportForm)ParentForm);
            }
            else
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Checks only the object type list; the credentials are checked separately in Login and
        /// LoginForExport.
        /// </summary>
        private bool ValidateUserData()
        {
            bool retVal = true;

            if (chlbObjectTypes.CheckedItems.Count == 0)
            {
                D2DUtils.DisplayInformation("Please choose at least one Object Type to display.", "Display Available Objects");
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Validates the fields for the selected login mode, connects and rebuilds the tree.
        /// Returns false before anything changes when a required field is blank, and returns false
        /// after showing the exception when connecting or loading fails.
        /// </summary>
        public bool Login()
        {
            #region Validate Info
            // Only the fields of the selected mode are checked, and Trim makes input of spaces
            // only count as empty.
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
                if (string.IsNullOrEmpty(txtConnectionString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return false;
                }
            }
            #endregion

            // Cleared before the attempt, so a failed connection leaves no earlier source
            // connection in place; a blank field returns above and keeps the old data.
            D2DSourceData.Clear();
            DbConnection sourceConn = null;
            try
            {
                #region Connect to source DB
                // Clearing first means a failed reload leaves an empty or partly filled tree
                // instead of the previous one.
                tvAvailable.Nodes.Clear();

                // In credentials mode BuildConnectionString also copies the built string into
                // txtConnectionString, which LoadChosenObjects then parses.
                sourceConn = new OracleConnection(BuildConnectionString());
                sourceConn.Open();

                // Populate tree with available stuff
                LoadChosenObjects(sourceConn, ExportForm.NodeType.SchemaNode);

                // These are set only after the tree has loaded without an exception. The stored
                // connection object is the same one the finally block closes, so it is closed by
                // the time Login returns.
                D2DSourceData.SourceConnectionString = sourceConn.ConnectionString;
                D2DSourceData.SourceConnectionStringEncrypted = D2DUtils.EncryptString(D2DSourceData.SourceConnectionString);
                D2DSourceData.SourceConnectionObject = sourceConn;
                D2DSourceData.SourceCommandObject = new OracleCommand();
                #endregion
            }
            catch (Exception ex)
            {
                D2DUtils.DisplayException(ex);
                return false;
            }
            finally
            {
                // The state check skips closing a connection that never opened, for example when
                // Open threw.
                if (sourceConn != null && sourceConn.State != ConnectionState.Closed)
                {
                    sourceConn.Close();
                }
                // Reset after every attempt, whether it worked or not, because the tree has been
                // cleared and any rebuilt nodes start unchecked.
                CheckCount = 0;
            }

            return true;
        }

        /// <summary>
        /// Builds, but does not open, a destination connection and records it in D2DDestData with
        /// its plain and encrypted connection strings and new OracleCommand and OracleParameter
        /// objects. Returns null when the fields fail validation or the OracleConnection
        /// constructor throws; the exception is shown to the user, not rethrown.
        /// </summary>
        public OracleConnection LoginForExport()
        {
            OracleConnection destConn = null;

            #region Validate Info
            if (radLogin.Checked)
            {
                if (string.IsNullOrEmpty(txtUserName.Text.Trim()) || string.IsNullOrEmpty(txtPassword.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a user name and password.", "Login");
                    return destConn;
                }
            }
            else if (radConnectString.Checked)
            {
                if (string.IsNullOrEmpty(txtConnectionString.Text.Trim()))
                {
                    D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                    return destConn;
                }
            }
            #endregion

            try
            {
                #region Just set up destination connection info
                // Every call creates a new connection and replaces the D2DDestData entries, so
                // ExportSchema and ExportForeignKeys each work on their own instance.
                destConn = new OracleConnection(BuildConnectionString());

                D2DDestData.DestinationConnectionObject = destConn;
                D2DDestData.DestinationConnectionString = destConn.ConnectionString;
                D2DDestData.DestinationConnectionStringEncrypted = D2DUtils.EncryptString(D2DDestData.DestinationConnectionString);
                D2DDestData.DestinationCommandObject = new OracleCommand();
                D2DDestData.DestinationParameterObject = new OracleParameter();
                #endregion
            }
            catch (Exception ex)
            {
                D2DUtils.DisplayException(ex);
            }

            return destConn;
        }

        /// <summary>
        /// In credentials mode the string is assembled and also written into txtConnectionString,
        /// so the box shows the string in use; data source DB1, user APP and password pw give "Data
        /// Source=DB1;User ID=APP;Password=pw". In connection string mode the box's text is
        /// returned as typed. Field values are inserted untrimmed.
        /// </summary>
        private string BuildConnectionString()
        {
            string connString = null;

            if (radLogin.Checked)
            {
                connString = txtConnectionString.Text = "Data Source=" + txtDataSource.Text + ";" + "User ID=" + txtUserName.Text + ";Password=" + txtPassword.Text;
            }
            else
            {
                connString = txtConnectionString.Text;
            }

            return connString;
        }

        /// <summary>
        /// Fills tvAvailable for the connected schema and reports each object through
        /// OnDBObjectLoaded. Only SchemaNode does any work; any other type just enables the tree.
        /// Exceptions are not caught here, so they pass through the finally block to Login's catch.
        /// </summary>
        private void LoadChosenObjects(DbConnection conn, ExportForm.NodeType objectType)
        {
            try
            {
                #region Setup
                // The direct cast requires an OracleConnection, which is what Login passes.
                OracleConnection oracleConn = (OracleConnection)conn;

                #endregion

                if (objectType == ExportForm.NodeType.SchemaNode)
                {
                    // A connection string names its own user, the owner whose schema is read. The
                    // schema node and the views and indexes queries take it from the user name box.
                    object userId;
                    // In credentials mode the box also holds a built string, but nothing is copied
                    // back because radConnectString is unchecked and the user name box already
                    // holds the name.
                    DbConnectionStringBuilder connString = new DbConnectionStringBuilder();
                    connString.ConnectionString = txtConnectionString.Text;
                    if (radConnectString.Checked && connString.TryGetValue("User ID", out userId))
                        txtUserName.Text = userId.ToString();

                    TreeNode schemaNode = new TreeNode();
                    schemaNode.Text = txtUserName.Text;
                    schemaNode.Tag = ExportForm.NodeType.SchemaNode;

                    tvAvailable.Nodes.Add(schemaNode);

                    // The schema node is reported with only its type; every name, list and number
                    // is empty, null or zero.
                    DBObjectLoadedEventArgs eventArgs = new DBObjectLoadedEventArgs(
                                                                    null, ExportForm.NodeType.SchemaNode,
                                                                    null, ExportForm.NodeType.None,
                                                                    null, null,
                                                                    string.Empty, null, null, null,
                                                                    0, 0, 0, null);
                    OnDBObjectLoaded(eventArgs);

                    OracleDatabaseInfoBase sDatabase = new OracleDatabaseInfoBase();
                    // Tables come from one query, and each table then runs its own queries for
                    // columns, keys and indexes, so the number of round trips grows with the table
                    // count.
                    DataTable schemaTables = sDatabase.GetSchemaTables(oracleConn);

                    #region All tables
                    // The TABLES header is added even when no table passes the filter, whether or
                    // not Tables is checked.
                    TreeNode tables = new TreeNode();
                    tables.Text = "TABLES";
                    tables.Tag = ExportForm.NodeType.HeaderNode;
                    tables.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                    schemaNode.Nodes.Add(tables);

                    foreach (DataRow tableRow in schemaTables.Rows)
                    {
                        TreeNode childNode = null;
                        // Keeps rows whose third column is "User" and whose name does not begin
                        // with "WWV_"; IndexOf returns 0 only at the start, so "APP_WWV_X" is kept
                        // and "WWV_FLOW" is skipped.
                        if (tableRow.ItemArray[2].ToString() == "User" && tableRow.ItemArray[1].ToString().IndexOf("WWV_") != 0)
                        {
                            childNode = new TreeNode();
                            childNode.Text = tableRow.ItemArray[1].ToString();
                            childNode.Tag = ExportForm.NodeType.TableNode;
                            tables.Nodes.Add(childNode);

                            #region Table Columns
                            DataTable schemaTableColumns = sDatabase.GetSchemaColumns(oracleConn, tableRow.ItemArray[1].ToString());

                            // Gathers the table's columns into D2DField objects that are sent with
                            // the table's event.
                            Collection<D2DField> fieldsCollection = new Collection<D2DField>();

                            if (schemaTableColumns.Rows.Count > 0)
                            {
                                int colCount = 0;
                                foreach (DataRow dr in schemaTableColumns.Rows)
                                {
                                    colCount++;

                                    #region Set up D2DField
                                    D2DField d2dColumn = new D2DField();

                                    // Column positions read: 2 name, 3 order, 4 type
                                    // (upper-cased), 5 size, 6 precision, 7 scale, 8 nullable
                                    // flag, 10 character length.
                                    string colName = dr.ItemArray[2].ToString();
                                    string colType = dr.ItemArray[4].ToString().ToUpper();
                                    // Convert.ToInt16 throws for DBNull and for values above
                                    // 32767, so size, order and character length must be present
                                    // and in range; precision and scale below are skipped when
                                    // null.
                                    int colSize = Convert.ToInt16(dr.ItemArray[5]);
                                    int colOrder = Convert.ToInt16(dr.ItemArray[3]);
                                    int charLength = Convert.ToInt16(dr.ItemArray[10]);
                                    // Only the exact string "Y" counts as nullable; any other
                                    // value, DBNull included, gives false.
                                    bool isNullable = (dr.ItemArray[8].ToString() == "Y" ? true : false);

                                    d2dColumn.Name = colName;
                                    d2dColumn.DataType = colType;
                                    d2dColumn.Size = colSize;
                                    d2dColumn.Order = colOrder;
                                    d2dColumn.CharSize = charLength;
                                    d2dColumn.Nullable = isNullable;
                                    if (dr.ItemArray[6] != DBNull.Value)
                                        d2dColumn.Precision = Convert.ToInt16(dr.ItemArray[6]);
                                    if (dr.ItemArray[7] != DBNull.Value)
                                        d2dColumn.Scale = Convert.ToInt16(dr.ItemArray[7]);

                                    fieldsCollection.Add(d2dColumn);
                                    #endregion
                                }
                            }

                            // One event per table, sent after all of its columns are read, with
                            // the schema node named as parent.
                            eventArgs = new DBObjectLoadedEventArgs(
                                                            childNode.Text, (ExportForm.NodeType)childNode.Tag,
                                                            schemaNode.Text, (ExportForm.NodeType)schemaNode.Tag,
                                                            fieldsCollection,
                                                            null,
                                                            null, null, null, null,
                                                            0, 0, 0, null);
                            OnDBObjectLoaded(eventArgs);
                            #endregion

                            #region Table Primary Key
                            // Contains compares against the item strings added in
                            // OracleLogin_Load, so the wording there and here must match.
                            if (chlbObjectTypes.CheckedItems.Contains("Primary Keys"))
                            {
                                TreeNode pkRoot = new TreeNode();
                                pkRoot.Text = "PRIMARY KEYS";
                                // The Indexes section searches for this Name with Nodes.Find to
                                // locate the primary key node.
                                pkRoot.Name = childNode.Text + "~PK";
                                pkRoot.Tag = ExportForm.NodeType.HeaderNode;
                                pkRoot.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                                DataTable schemaTablePKeys = sDatabase.GetPrimaryKeys(oracleConn, tableRow.ItemArray[1].ToString());

                                // The header is attached only when the table has a primary key, so
                                // tables without one get no PRIMARY KEYS node and the Indexes
                                // section finds nothing.
                                if (schemaTablePKeys.Rows.Count > 0)
                                {
                                    childNode.Nodes.Add(pkRoot);
                                }

                                foreach (DataRow r in schemaTablePKeys.Rows)
                                {
                                    TreeNode pkNode = new TreeNode();
                                    // The node starts as "NAME : " with no columns; only the
                                    // Indexes section adds columns, so with Indexes unchecked the
                                    // text stays like that.
                                    pkNode.Text = r.ItemArray[1].ToString() + " : ";
                                    pkNode.Tag = ExportForm.NodeType.PrimaryKeyNode;
                                    pkRoot.Nodes.Add(pkNode);

                                    // Substring drops the trailing " : ": in "PK_EMP : " the colon
                                    // is at 7, so Substring(0, 6) gives "PK_EMP".
                                    eventArgs = new DBObjectLoadedEventArgs(
                                                                    pkNode.Text.Substring(0, pkNode.Text.IndexOf(':') - 1), (ExportForm.NodeType)pkNode.Tag,
                                                                    childNode.Text, (ExportForm.NodeType)childNode.Tag,
                                                                    null,
                                                                    null,
                                                                    null, childNode.Text, null, null,
                                                                    0, 0, 0, null);
                                    OnDBObjectLoaded(eventArgs);
                                }
                            }
                            #endregion

                            #region Table Foreign Key
                            if (chlbObjectTypes.CheckedItems.Contains("Foreign Keys"))
                            {
                                TreeNode fkRoot = new TreeNode();
                                fkRoot.Text = "FOREIGN KEYS";
                                fkRoot.Tag = ExportForm.NodeType.HeaderNode;
                                fkRoot.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                                // Foreign keys are read by table name; the fifth column of each
                                // row is the key's name, used as node text and to fetch its
                                // columns.
                                DataTable schemaTableFKeys = sDatabase.GetSchemaForeignKeys(oracleConn, tableRow.ItemArray[1].ToString());

                                if (schemaTableFKeys.Rows.Count > 0)
                                {
                                    childNode.Nodes.Add(fkRoot);
                                }

                                foreach (DataRow r in schemaTableFKeys.Rows)
                                {
                                    TreeNode fkNode = new TreeNode();
                                    fkNode.Text = r.ItemArray[4].ToString() + " : ";
                                    fkNode.Tag = ExportForm.NodeType.ForeignKeyNode;
                                    fkRoot.Nodes.Add(fkNode);

                                    // The key event also carries the first and third columns of
                                    // the key row, and each of the key's column events repeats
                                    // them.
                                    eventArgs = new DBObjectLoadedEventArgs(
                                                                    r.ItemArray[4].ToString(), (ExportForm.NodeType)fkNode.Tag,
                                                                    childNode.Text, (ExportForm.NodeType)childNode.Tag,
                                                                    null,
                                                                    null,
                                                                    null, childNode.Text, r.ItemArray[0].ToString(), r.ItemArray[2].ToString(),
                                                                    0, 0, 0, null);
                                    OnDBObjectLoaded(eventArgs);

                                    // The first column follows the " : " directly and later ones
                                    // add " + column", so a key on A and B reads "FK_NAME : A +
                                    // B". Each column is reported with the parent name from its
                                    // second column and the position from its fifth.
                                    DataTable schemaFKCols = sDatabase.GetSchemaForeignKeyColumns(oracleConn, r.ItemArray[4].ToString());
                                    bool first = true;
                                    foreach (DataRow fkCol in schemaFKCols.Rows)
                                    {
                                        if (!first)
                                        {
                                            fkNode.Text = fkNode.Text + " + " + fkCol.ItemArray[3].ToString();
                                        }
                                        else
                                        {
                                            fkNode.Text += fkCol.ItemArray[3].ToString();
                                        }

                                        eventArgs = new DBObjectLoadedEventArgs(
                                                                        fkCol.ItemArray[3].ToString(), ExportForm.NodeType.ColumnNode,
                                                                        fkCol.ItemArray[1].ToString(), (ExportForm.NodeType)fkNode.Tag,
                                                                        null,
                                                                        null,
                                                                        null, childNode.Text, r.ItemArray[0].ToString(), r.ItemArray[2].ToString(),
                                                                        Convert.ToInt16(fkCol.ItemArray[4]), 0, 0, null);
                                        OnDBObjectLoaded(eventArgs);

                                        first = false;
                                    }

                                }
                            }
                            #endregion

                            #region Table Indexes
                            if (chlbObjectTypes.CheckedItems.Contains("Indexes"))
                            {
                                TreeNode pkNode = null;
                                // Searches the table's whole subtree for the "~PK" header built
                                // above and takes its first child as the primary key node. When
                                // there is no match, because Primary Keys is off or the table has
                                // no key, pkNode stays null and every index row is handled as an
                                // ordinary index.
                                TreeNode[] pk = childNode.Nodes.Find(childNode.Text + "~PK", true);

                                if (pk.Length > 0)
                                {
                                    pkNode = pk[0].Nodes[0];
                                }

                                TreeNode indexRoot = new TreeNode();
                                indexRoot.Text = "INDEXES";
                                indexRoot.Tag = ExportForm.NodeType.HeaderNode;
                                indexRoot.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                                // Rows of one index must be next to each other: a row starts a new
                                // index whenever its name differs from the row before, so a name
                                // that came back after another index would get a second node.
                                DataTable schemaTableIndexes = sDatabase.GetSchemaIndexes(oracleConn, txtUserName.Text, tableRow.ItemArray[1].ToString());

                                int indexCount = 0;
                                string prevIndexName = null;
                                TreeNode indexNode = null;
                                bool isFirstPKField = true;

                                foreach (DataRow r in schemaTableIndexes.Rows)
                                {
                                    // Rows whose index name equals the primary key name go to the
                                    // primary key node, so the key's index is not listed again
                                    // under INDEXES.
                                    if (pkNode == null || !(pkNode.Text.Substring(0, pkNode.Text.IndexOf(':') - 1).Equals(r.ItemArray[1].ToString())))
                                    {
                                        // The header is attached on the first ordinary index row;
                                        // indexCount grows with each new index, so this runs once,
                                        // and never for a table whose only index is the primary
                                        // key.
                                        if (indexCount == 0)
                                        {
                                            childNode.Nodes.Add(indexRoot);
                                        }

                                        // nameExists is true on the first row of an index, whose
                                        // column follows the " : " directly; each later row adds
                                        // " + column". Each column is also reported through the
                                        // ColumnNode event.
                                        bool nameExists = prevIndexName != r.ItemArray[1].ToString();
                                        if (prevIndexName != r.ItemArray[1].ToString())
                                        {
                                            indexNode = new TreeNode();
                                            indexNode.Text = r.ItemArray[1].ToString() + " : ";
                                            indexNode.Tag = ExportForm.NodeType.IndexNode;
                                            indexRoot.Nodes.Add(indexNode);
                                            indexCount++;

                                            // The index event passes the ninth column as its last
                                            // argument; the columns follow as separate ColumnNode
                                            // events carrying columns six to eight as numbers.
                                            eventArgs = new DBObjectLoadedEventArgs(
                                                                            r.ItemArray[1].ToString(), ExportForm.NodeType.IndexNode,
                                                                            childNode.Text, (ExportForm.NodeType)childNode.Tag,
                                                                            null,
                                                                            null,
                                                                            null, childNode.Text, null, null,
                                                                            0, 0, 0, r.ItemArray[8].ToString());
                                            OnDBObjectLoaded(eventArgs);
                                        }

                                        if (nameExists == false)
                                        {
                                            indexNode.Text = indexNode.Text + " + " + r.ItemArray[4].ToString();
                                        }
                                        else
                                        {
                                            indexNode.Text = indexNode.Text + r.ItemArray[4].ToString();
                                        }

                                        eventArgs = new DBObjectLoadedEventArgs(
                                                                        r.ItemArray[4].ToString(), ExportForm.NodeType.ColumnNode,
                                                                        r.ItemArray[1].ToString(), (ExportForm.NodeType)indexNode.Tag,
                                                                        null,
                                                                        null,
                                                                        null, childNode.Text, null, null,
                                                                        Convert.ToInt16(r.ItemArray[5]), Convert.ToInt16(r.ItemArray[6]), Convert.ToInt16(r.ItemArray[7]), null);
                                        OnDBObjectLoaded(eventArgs);

                                        prevIndexName = r.ItemArray[1].ToString();
                                        nameExists = false;
                                    }
                                    else
                                    {
                                        // The first primary key column follows the " : " and each
                                        // later column adds " + column". For a key on ID and CODE
                                        // the text becomes "PK_NAME : ID + CODE".
                                        if (isFirstPKField == false)
                                        {
                                            pkNode.Text = pkNode.Text + " + " + r.ItemArray[4].ToString();
                                        }
                                        else
                                        {
                                            pkNode.Text = pkNode.Text + r.ItemArray[4].ToString();
                                        }

                                        // Key columns name the primary key as parent and carry its
                                        // node type, so they are reported as key columns, not
                                        // index columns.
                                        eventArgs = new DBObjectLoadedEventArgs(
                                                                        r.ItemArray[4].ToString(), ExportForm.NodeType.ColumnNode,
                                                                        r.ItemArray[1].ToString(), (ExportForm.NodeType)pkNode.Tag,
                                                                        null,
                                                                        null,
                                                                        null, childNode.Text, null, null,
                                                                        Convert.ToInt16(r.ItemArray[5]), Convert.ToInt16(r.ItemArray[6]), Convert.ToInt16(r.ItemArray[7]), null);
                                        OnDBObjectLoaded(eventArgs);

                                        isFirstPKField = false;
                                    }
                                }
                            }
                            #endregion
                        }
                    }
                    #endregion

                    #region Views
                    if (chlbObjectTypes.CheckedItems.Contains("Views"))
                    {
                        // Views are read by owner name from txtUserName, which for a connection
                        // string login holds the User ID copied earlier.
                        DataTable views = sDatabase.GetSchemaViews(oracleConn, txtUserName.Text);

                        TreeNode viewRoot = new TreeNode();
                        viewRoot.Text = "VIEWS";
                        viewRoot.Tag = ExportForm.NodeType.HeaderNode;
                        viewRoot.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                        if (views.Rows.Count > 0)
                        {
                            schemaNode.Nodes.Add(viewRoot);
                        }

                        foreach (DataRow dr in views.Rows)
                        {
                            TreeNode viewNode = new TreeNode();
                            viewNode.Text = dr.ItemArray[1].ToString();
                            viewNode.Tag = ExportForm.NodeType.ViewNode;
                            viewRoot.Nodes.Add(viewNode);

                            // The fourth view column is passed as the event's sixth argument next
                            // to the view name.
                            eventArgs = new DBObjectLoadedEventArgs(
                                                            viewNode.Text, (ExportForm.NodeType)viewNode.Tag,
                                                            schemaNode.Text, (ExportForm.NodeType)schemaNode.Tag,
                                                            null,
                                                            dr.ItemArray[3].ToString(),
                                                            null, null, null, null,
                                                            0, 0, 0, null);
                            OnDBObjectLoaded(eventArgs);
                        }
                    }
                    #endregion

                    // Expands only the schema node, which shows the headers but leaves each table
                    // collapsed.
                    tvAvailable.Nodes[0].Expand();
                }
            }
            finally
            {
                // Enable user selection
                lblAvail.Enabled = tvAvailable.Enabled = true;
            }
        }

        private void OracleLogin_Load(object sender, EventArgs e)
        {
            // The items are added in a fixed order, and chlbObjectTypes_ItemCheck addresses them
            // by index, 0 Tables, 1 Primary Keys, 2 Foreign Keys, 3 Indexes, so this order must
            // not change.
            chlbObjectTypes.Items.AddRange(new object[] { "Tables", "Primary Keys", "Foreign Keys", "Indexes", "Views" });

            if (_mode == ExportForm.Mode.Source)
            {
                txtDestInstructions.Visible = false;
            }
            else
            {
                // Outside source mode only the login fields stay, because the control then only
                // supplies a connection through LoginForExport.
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

        private void tvAvailable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // With the handler detached, any AfterCheck raised while CheckChildNode and
            // CheckParentNode run does not re-enter this method; it is attached again before the
            // counts are taken.
            tvAvailable.AfterCheck -= new TreeViewEventHandler(tvAvailable_AfterCheck);

            CheckChildNode(e.Node);

            CheckParentNode(e.Node);

            tvAvailable.AfterCheck += new TreeViewEventHandler(tvAvailable_AfterCheck);

            // Counting starts at Nodes[0], the schema node that LoadChosenObjects adds first.
            CheckCount = CountCheckedNodes(tvAvailable.Nodes[0]);
            TableCount = CountCheckedTableNodes(tvAvailable.Nodes[0]);

            OnTreeViewChecked(e);
        }

        /// <summary>
        /// ItemCheck fires before the new state applies, and each SetItemCheckState raises
        /// ItemCheck again for the item it changes, so these rules cascade until a nested event
        /// matches no branch. Views, at index 4, has no rule.
        /// </summary>
        protected void chlbObjectTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            if (e == null) return;

            // Unchecking tables unchecks the object types that depend on them.
            if (e.Index == 0 && (int)e.NewValue == (int)CheckState.Unchecked)
            {
                // The nested Unchecked events for items 1 to 3 match none of the branches below,
                // which react only to Checked, so the cascade ends here.
                chlbObjectTypes.SetItemCheckState(1, CheckState.Unchecked);
                chlbObjectTypes.SetItemCheckState(2, CheckState.Unchecked);                
                chlbObjectTypes.SetItemCheckState(3, CheckState.Unchecked);

                return;
            }
            else if (e.Index == 3 && e.NewValue == CheckState.Checked)
            {
                // Checking Indexes also checks Tables, Primary Keys and Foreign Keys; the nested
                // Foreign Keys event checks the first two again and stops. Forcing Primary Keys
                // keeps the primary key node that the Indexes section of LoadChosenObjects looks
                // up.
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(2, CheckState.Checked);
                
                return;
            }

            else if (e.Index == 2 && e.NewValue == CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                
                return;
            }
            else if (e.Index == 1 && e.NewValue == CheckState.Checked)
            {
                chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                
                return;
            }            
        }

        /// <summary>
        /// Switching the radio pair raises both this handler and radConnectString_CheckedChanged;
        /// both set the same enabled states, so the result does not depend on which runs last.
        /// </summary>
        private void radLogin_CheckedChanged(object sender, EventArgs e)
        {
            if (radLogin.Checked)
            {
                // Focus moves only to the side being switched on.
                txtDataSource.Focus();
            }
            txtDataSource.Enabled = txtPassword.Enabled = txtUserName.Enabled = radLogin.Checked;
            txtConnectionString.Enabled = !radLogin.Checked;
        }

        private void radConnectString_CheckedChanged(object sender, EventArgs e)
        {
            if (radConnectString.Checked)
            {
                txtConnectionString.Focus();
            }
            txtDataSource.Enabled = txtPassword.Enabled = txtUserName.Enabled = !radConnectString.Checked;
            txtConnectionString.Enabled = radConnectString.Checked;
        }

        private void txtConnectionString_Enter(object sender, EventArgs e)
        {
            // '\0' turns off masking while the box has focus so the string can be read and edited;
            // the Leave handler masks it again.
            txtConnectionString.PasswordChar = '\0';
        }

        private void txtConnectionString_Leave(object sender, EventArgs e)
        {
            txtConnectionString.PasswordChar = '*';
        }
    }
}
