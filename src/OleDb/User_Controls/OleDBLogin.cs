/*
 * Lets the user pick which kinds of database objects to list, opens an OLE DB connection from a
 * typed connection string, and builds a checkable tree of the source's tables, keys, indexes and
 * views. A Login click logs the chosen types, validates them and calls Login, which clears and
 * refills the shared D2DSourceData and fills the tree through LoadChosenObjects. LoadChosenObjects
 * raises OnDBObjectLoaded for each object it adds, so listeners receive the structure in tree
 * order. The positions 0 to 4 set in the Load handler are what the ItemCheck handler indexes by,
 * and the captions are what LoadChosenObjects tests with Contains. In destination mode only the
 * connection string box and grant instructions are shown.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Data.Common;
using System.Data.OleDb;
using System.Text;
using System.Windows.Forms;
using Data2Data.Base_Classes;

namespace Data2Data.OleDb.User_Controls
{
    public partial class OleDBLogin : BaseLogin
    {
        /// <summary>
        /// The mode goes to the base, and the Load handler reads it back as _mode to choose the
        /// source or destination layout.
        /// </summary>
        public OleDBLogin(ExportForm.Mode mode)
            : base(mode)
        {
            InitializeComponent();
        }
        /// <summary>
        /// sourceLogin is passed to the base unchanged.
        /// </summary>
        public OleDBLogin(ExportForm.Mode mode, Control sourceLogin)
            : base(mode, sourceLogin)
        {
            InitializeComponent();
        }
        //================================================================================
        //Event Handling
        //================================================================================
        private void btnLogin_Click(object sender, EventArgs e)
        {
            //fire this only for what we want to log later, now that login and export are separate
            string strObjectTypes = string.Empty;
            // Builds a semicolon-terminated list, for example "Tables;Primary Keys;" when those
            // two are checked; an empty selection yields an empty list.
            foreach (string item in this.chlbObjectTypes.CheckedItems)
            {
                strObjectTypes = strObjectTypes + item + ";";
            }
            // The entry is written before validation, so a click with nothing checked is still
            // logged.
            D2DUtils.WriteToActivityLog("Logged in to source. Chose objects:" + strObjectTypes);

            // Validation here covers only the object types; the empty connection string check
            // happens inside Login.
            if (!this.ValidateUserData()) return;

            //Login
            Cursor = Cursors.WaitCursor; 
            // Login's boolean result is not used here; any failure has already been shown to the
            // user by Login itself.
            this.Login();
            Cursor = Cursors.Default;
        }

        private bool ValidateUserData()
        {
            bool result = true;
            // Any single checked type passes, Views alone included; tables are then still listed,
            // because LoadChosenObjects never consults the Tables item.
            if (this.chlbObjectTypes.CheckedItems.Count == 0)
            {
                D2DUtils.DisplayInformation("Please choose at least one Object Type to display.", "Display Available Objects");
                result = false;
            }
            return result;
        }

        /// <summary>
        /// An empty or whitespace-only connection string returns false, and so do connection and
        /// schema errors, after they are shown in a message.
        /// </summary>
        public bool Login()
        {
            // Trimming makes a string of only spaces count as empty, but BuildConnectionString
            // later passes the untrimmed text.
            if (string.IsNullOrEmpty(this.txtConnectString.Text.Trim()))
            {
                D2DUtils.DisplayInformation("Please enter a connection string.", "Login");
                return false;
            }

            // Clear is called before the connection is tried, so it runs even when the attempt
            // below fails.
            D2DSourceData.Clear();

            DbConnection connection = null;
            try
            {
                //Build out the treeview of objects to export
                this.tvAvailable.Nodes.Clear();

                // A malformed string or an unknown provider throws here or at Open, and the catch
                // below shows it and returns false.
                connection = new OleDbConnection(this.BuildConnectionString());
                connection.Open();

                // The tree is filled while the connection is open, because every schema query in
                // LoadChosenObjects runs on it.
                this.LoadChosenObjects(connection, ExportForm.NodeType.SchemaNode);

                //store some data for later use - connectionstring and open connection
                D2DSourceData.SourceConnectionString = connection.ConnectionString;
                // Both the plain and the encrypted string are taken from
                // connection.ConnectionString, not from the text box.
                D2DSourceData.SourceConnectionStringEncrypted = D2DUtils.EncryptString(connection.ConnectionString);
                // The stored object is the same connection that the finally block closes, so after
                // Login it is closed and carries only its connection string.
                D2DSourceData.SourceConnectionObject = connection;
                D2DSourceData.SourceCommandObject = new OleDbCommand();

            }
            catch (Exception ex)
            {
                // Any exception from opening or from building the tree ends here, including
                // OleDbExceptions rethrown by the foreign key and view sections. Nodes added
                // before the failure stay in the tree.
                D2DUtils.DisplayException(ex);
                return false;
            }
            finally
            {
                // Close runs on success and failure alike, and is skipped only when the connection
                // was never created or never left the Closed state.
                if (connection != null && connection.State != ConnectionState.Closed)
                {
                    connection.Close();
                }

                // The tree was just cleared and rebuilt with nothing checked, so the checked-node
                // count restarts at zero, also after a failed login.
                this.CheckCount = 0;
            }

            return true;
        }

        private string BuildConnectionString()
        {
            string strConnectionString = null;

            // The text box contents are returned as typed, untrimmed.
            strConnectionString = this.txtConnectString.Text;

            return strConnectionString;
        }

        /// <summary>
        /// Only SchemaNode loads anything; any other objectType leaves the tree empty but still
        /// enabled. The tree built is a root "OLEDB Source", then a TABLES header with one node per
        /// table. Under each table come optional PRIMARY KEYS, FOREIGN KEYS and INDEXES headers,
        /// and a VIEWS header sits under the root after all tables.
        /// </summary>
        private void LoadChosenObjects(DbConnection conn, ExportForm.NodeType objectType)
        {
            try
            {
                // The cast throws InvalidCastException for a connection of another provider; the
                // finally below still enables the tree.
                OleDbConnection oledbconn = (OleDbConnection)conn;
                
                if (objectType == ExportForm.NodeType.SchemaNode)
                {
                    TreeNode tnSchema = new TreeNode();
                    tnSchema.Text = "OLEDB Source";
                    tnSchema.Tag = ExportForm.NodeType.SchemaNode;
                    this.tvAvailable.Nodes.Add(tnSchema);

                    //raise event
                    DBObjectLoadedEventArgs schemaLoadedArgs =
                        new DBObjectLoadedEventArgs(
                            null, ExportForm.NodeType.SchemaNode, null, ExportForm.NodeType.None, null, null,
                            string.Empty, null, null, null,
                            0, 0, 0, null);
                    // The schema event comes first, with null names, so listeners see it before
                    // any table.
                    this.OnDBObjectLoaded(schemaLoadedArgs);


                    // One helper instance serves every schema query below, each on the same open
                    // connection.
                    OleDBDatabaseInfoBase oledbdb = new OleDBDatabaseInfoBase();
                    //Load Tables
                    DataTable dtTables = oledbdb.GetSchemaTables(oledbconn);

                    TreeNode tnTableDescription = new TreeNode();
                    tnTableDescription.Text = "TABLES";
                    tnTableDescription.Tag = ExportForm.NodeType.HeaderNode;
                    // The TABLES header is added even when there are no tables.
                    tnTableDescription.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;
                    tnSchema.Nodes.Add(tnTableDescription);

                    //Build out the collection of columns for each table
                    foreach (DataRow dr in dtTables.Rows)
                    {
                        TreeNode tnTable = new TreeNode();
                        // Column 2 of the schema-table row also supplies the name passed to every
                        // per-table query below.
                        tnTable.Text = dr.ItemArray[2].ToString(); //Table name
                        tnTable.Tag = ExportForm.NodeType.TableNode;
                        tnTableDescription.Nodes.Add(tnTable);

                        DataTable dtColumns = oledbdb.GetSchemaColumns(oledbconn, dr.ItemArray[2].ToString());

                        Collection<D2DField> colfields = new Collection<D2DField>();
                        //build out a collection of d2dfields for storage and use later
                        if (dtColumns.Rows.Count > 0)
                        {
                            int i = 0;
                            foreach (DataRow drColumn in dtColumns.Rows)
                            {
                                i++;
                                D2DField f = new D2DField();
                                f.Name = drColumn.ItemArray[3].ToString(); //column_name
                                f.DataType = drColumn.ItemArray[11].ToString(); //DATA_TYPE -- this gives the provider-specific data type
                                f.Order = Convert.ToInt16(drColumn.ItemArray[6]); //ORDINAL_POSITION
                                if (drColumn.ItemArray[13] != DBNull.Value) 
                                {
                                    // Convert.ToInt16 throws OverflowException for a value above
                                    // 32767, and that ends the whole login through the catch in
                                    // Login.
                                    f.CharSize = Convert.ToInt16(drColumn.ItemArray[13]); //CHARACTER_MAXIMUM_LENGTH
                                }

                                // Unlike the three guarded fields, this value is converted without
                                // a DBNull check, and Convert.ToBoolean throws on DBNull, which
                                // ends the login.
                                f.Nullable = Convert.ToBoolean(drColumn.ItemArray[10]); //IS_NULLABLE
                                if (drColumn.ItemArray[15] != DBNull.Value)
                                {
                                    f.Precision = Convert.ToInt16(drColumn.ItemArray[15]); //NUMERIC_PRECISION
                                }
                                if (drColumn.ItemArray[16] != DBNull.Value)
                                {
                                    f.Scale = Convert.ToInt16(drColumn.ItemArray[16]); //NUMERIC_SCALE
                                }

                                // Fields are added in schema-row order, while Order carries the
                                // ordinal, so the two can differ.
                                colfields.Add(f);
                            }
                        }

                        //raise event
                        DBObjectLoadedEventArgs tableLoadedArgs =
                            new DBObjectLoadedEventArgs(
                                tnTable.Text, (ExportForm.NodeType)tnTable.Tag, 
                                tnSchema.Text, (ExportForm.NodeType)tnSchema.Tag,
                                colfields, null, null,
                                null, null, null,
                                0, 0, 0, null);
                        // The table event carries the column collection and is raised before any
                        // of the table's keys or indexes, so listeners can attach those to it.
                        this.OnDBObjectLoaded(tableLoadedArgs);

                        //Load Primary Keys
                        if (this.chlbObjectTypes.CheckedItems.Contains("Primary Keys"))
                        {
                            TreeNode tnPKDescription = new TreeNode();
                            tnPKDescription.Text = "PRIMARY KEYS";
                            // Gives the header a per-table key, for example "Orders~PK"; the other
                            // headers get no Name.
                            tnPKDescription.Name = tnTable.Text + "~PK";
                            tnPKDescription.Tag = ExportForm.NodeType.HeaderNode;
                            tnPKDescription.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            DataTable dtPKs = oledbdb.GetPrimaryKeys(oledbconn, dr.ItemArray[2].ToString());

                            // The header and the key node are created only when rows exist, so
                            // newNode is non-null whenever the loop body runs.
                            TreeNode newNode = null;
                            //only add the node description if needed
                            if (dtPKs.Rows.Count > 0)
                            {
                                tnTable.Nodes.Add(tnPKDescription);
                                newNode = new TreeNode();
                            }
                            int i = 0;
                            foreach (DataRow drPk in dtPKs.Rows)
                            {
                                // Every row goes into one node. The constraint name comes from the
                                // first row, and later rows only append columns, so rows for
                                // PK_Orders with OrderId then LineNo give "PK_Orders : OrderId +
                                // LineNo".
                                if (i == 0)
                                {
                                    newNode.Text = drPk.ItemArray[7].ToString() + " : "; //Constraint name
                                    newNode.Tag = ExportForm.NodeType.PrimaryKeyNode;
                                    tnPKDescription.Nodes.Add(newNode);

                                    //raise event
                                    DBObjectLoadedEventArgs pkLoadedArgs =
                                        new DBObjectLoadedEventArgs(
                                            drPk.ItemArray[7].ToString(), (ExportForm.NodeType)newNode.Tag, 
                                            tnTable.Text, (ExportForm.NodeType)tnTable.Tag,
                                            null, null, null, 
                                            tnTable.Text, null, null,
                                            0, 0, 0, null);
                                    // One event per key, with the table as parent and the table
                                    // name again in the eighth argument.
                                    this.OnDBObjectLoaded(pkLoadedArgs);
                                }

                                //add column names
                                if (i == 0)
                                {
                                    newNode.Text += drPk.ItemArray[3].ToString(); //Constraint column name
                                }
                                else
                                {
                                    newNode.Text = newNode.Text + " + " + drPk.ItemArray[3].ToString();
                                }
                                // i is bumped before the column event, so the next row takes the "
                                // + " branch.
                                i++; //for length
                                //raise event
                                DBObjectLoadedEventArgs pk2LoadedArgs =
                                    new DBObjectLoadedEventArgs(
                                        drPk.ItemArray[3].ToString(), ExportForm.NodeType.ColumnNode, 
                                        drPk.ItemArray[7].ToString(), (ExportForm.NodeType)newNode.Tag,
                                        null, null, null,
                                        tnTable.Text, null, null,
                                        Convert.ToInt16(drPk.ItemArray[6]), 0, 0, null);
                                // One event per key column, whose parent is the constraint name;
                                // the value at position 6 of the row, cast to short, is its only
                                // numeric argument.
                                this.OnDBObjectLoaded(pk2LoadedArgs);
                            }
                        }

                        //Load Foreign Keys
                        if (this.chlbObjectTypes.CheckedItems.Contains("Foreign Keys"))
                        {
                            TreeNode tnFKDescription = new TreeNode();
                            tnFKDescription.Text = "FOREIGN KEYS";
                            tnFKDescription.Tag = ExportForm.NodeType.HeaderNode;
                            tnFKDescription.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            try
                            {
                                // The catch around this section handles only OleDbException; any
                                // other error goes on to Login.
                                DataTable dtFKs = oledbdb.GetSchemaForeignKeys(oledbconn, dr.ItemArray[2].ToString());


                                // The header appears only when the table has at least one foreign
                                // key row.
                                if (dtFKs.Rows.Count > 0)
                                {
                                    tnTable.Nodes.Add(tnFKDescription);
                                }
                                int i = 0;
                                TreeNode newNode = null;
                                string fkName = null;

                                foreach (DataRow drFk in dtFKs.Rows)
                                {
                                    // Rows come one per key column; a row of another key starts
                                    // that key's node.
                                    if (drFk.ItemArray[16].ToString() != fkName)
                                    {
                                        // Grouping relies on the rows of one key arriving next to
                                        // each other; a key whose rows were split by another key's
                                        // rows would appear as two nodes.
                                        fkName = drFk.ItemArray[16].ToString();
                                        newNode = new TreeNode();
                                        i = 0;
                                    }

                                    if (i == 0)
                                    {
                                        newNode.Text = drFk.ItemArray[16].ToString() + " : "; //Constraint name
                                        newNode.Tag = ExportForm.NodeType.ForeignKeyNode;
                                        tnFKDescription.Nodes.Add(newNode);

                                        //raise event
                                        DBObjectLoadedEventArgs fkLoadedArgs =
                                            new DBObjectLoadedEventArgs(
                                                drFk.ItemArray[16].ToString(), (ExportForm.NodeType)newNode.Tag,
                                                tnTable.Text, (ExportForm.NodeType)tnTable.Tag,
                                                null, null, null,
                                                tnTable.Text, drFk.ItemArray[15].ToString(), drFk.ItemArray[2].ToString(),
                                                0, 0, 0, null);
                                        // The key event passes the table name plus the values at
                                        // positions 15 and 2 of the key's first row; the column
                                        // events below pass the same two values.
                                        this.OnDBObjectLoaded(fkLoadedArgs);
                                    }

                                    //add column names
                                    if (i == 0)
                                    {
                                        // The first column follows the " : " written above, and
                                        // later columns are joined with " + ", as in the primary
                                        // key section.
                                        newNode.Text += drFk.ItemArray[9].ToString(); //Constraint column name
                                    }
                                    else
                                    {
                                        newNode.Text = newNode.Text + " + " + drFk.ItemArray[9].ToString();
                                    }
                                    i++; //for the length

                                    //raise event
                                    DBObjectLoadedEventArgs fk2LoadedArgs =
                                        new DBObjectLoadedEventArgs(
                                            drFk.ItemArray[9].ToString(), ExportForm.NodeType.ColumnNode,
                                            drFk.ItemArray[16].ToString(), (ExportForm.NodeType)newNode.Tag,
                                            null, null, null,
                                            tnTable.Text, drFk.ItemArray[15].ToString(), drFk.ItemArray[2].ToString(),
                                            Convert.ToInt16(drFk.ItemArray[12]), 0, 0, null);
                                    // Each column event carries the value at position 12, cast to
                                    // short.
                                    this.OnDBObjectLoaded(fk2LoadedArgs);

                                }
                            }
                            catch (OleDbException oleDBex)
                            {
                                //the provider my not support Foreign Keys, skip it if so
                                if (oleDBex.Message == "Operation is not supported for this type of object.")
                                {
                                    //fail silently
                                }
                                else
                                {
                                    // Only that exact message text is tolerated; a provider that
                                    // words the error differently, or any other OleDbException,
                                    // fails the whole login.
                                    throw;
                                }
                            }
                        }

                        //Load Indexes
                        if (this.chlbObjectTypes.CheckedItems.Contains("Indexes"))
                        {
                            //repeat for the indexes at this level
                            TreeNode tnIndexDescription = new TreeNode();
                            tnIndexDescription.Text = "INDEXES";
                            tnIndexDescription.Tag = ExportForm.NodeType.HeaderNode;
                            tnIndexDescription.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            // Unlike the foreign key and view sections, no OleDbException is
                            // tolerated here; any error from this query reaches the catch in
                            // Login.
                            DataTable dtIndexes = oledbdb.GetSchemaIndexes(oledbconn, dr.ItemArray[2].ToString());

                            int i = 0;
                            TreeNode newNode = null;
                            string indexName = null;
                            foreach (DataRow drIndex in dtIndexes.Rows)
                            {
                                // Rows come one per index column; a row of another index starts
                                // that index's node.
                                if (indexName != null && indexName != drIndex.ItemArray[5].ToString())
                                    i = 0;
                                // On the first row i is already 0, so the reset above is needed
                                // only when the name changes.
                                indexName = drIndex.ItemArray[5].ToString();

                                if (i == 0)
                                {
                                    // newNode is null only before the first index, so the header
                                    // is attached once, and only when the table has index rows.
                                    if (newNode == null)
                                        tnTable.Nodes.Add(tnIndexDescription);
                                    newNode = new TreeNode();
                                    // The index name comes from its first row, and later rows
                                    // append their columns to it, for example "IX_Name : Last +
                                    // First".
                                    newNode.Text = drIndex.ItemArray[5].ToString() + " : "; //index name
                                    newNode.Tag = ExportForm.NodeType.IndexNode;
                                    tnIndexDescription.Nodes.Add(newNode);
                                    //raise event
                                    DBObjectLoadedEventArgs indexLoadedArgs =
                                        new DBObjectLoadedEventArgs(
                                            drIndex.ItemArray[5].ToString(), 
                                            ExportForm.NodeType.IndexNode,
                                            tnTable.Text, (ExportForm.NodeType)tnTable.Tag,
                                            null, null, null,
                                            tnTable.Text, null, null,
                                            0, 0, 0, null);
                                    // One event per index, raised with the table as parent before
                                    // any of its column events.
                                    this.OnDBObjectLoaded(indexLoadedArgs);
                                }
                                //add column names
                                if (i == 0)
                                {
                                    newNode.Text += drIndex.ItemArray[17].ToString(); //Index column name
                                }
                                else
                                {
                                    newNode.Text = newNode.Text + " + " + drIndex.ItemArray[17].ToString();
                                }
                                i++; //for the length
                                //raise event
                                DBObjectLoadedEventArgs index2LoadedArgs =
                                    new DBObjectLoadedEventArgs(
                                        drIndex.ItemArray[17].ToString(), 
                                        ExportForm.NodeType.ColumnNode,
                                        drIndex.ItemArray[5].ToString(), (ExportForm.NodeType)newNode.Tag,
                                        null, null, null,
                                        tnTable.Text, null, null,
                                        Convert.ToInt16(drIndex.ItemArray[16]), 0, 0, null);
                                // Each index column event carries the value at position 16, cast
                                // to short.
                                this.OnDBObjectLoaded(index2LoadedArgs);
                            }
                        }
                    }


                    //finish off views after tables
                    if (this.chlbObjectTypes.CheckedItems.Contains("Views"))
                    {
                        try
                        {
                            // Views are read after all tables and their children, so their events
                            // follow every table event.
                            DataTable dtViews = oledbdb.GetSchemaViews(oledbconn);
                            TreeNode tnVwDescription = new TreeNode();
                            tnVwDescription.Text = "VIEWS";
                            tnVwDescription.Tag = ExportForm.NodeType.HeaderNode;
                            tnVwDescription.ForeColor = TREEVIEWHEADERNODEFOREGROUNDCOLOR;

                            if (dtViews.Rows.Count > 0)
                            {
                                // The VIEWS header is attached only when at least one view row
                                // exists.
                                tnSchema.Nodes.Add(tnVwDescription);
                            }

                            //Build out the collection of columns for each view
                            foreach (DataRow dr in dtViews.Rows)
                            {
                                TreeNode tnView = new TreeNode();
                                // Column 2 holds the name, as it does for tables.
                                tnView.Text = dr.ItemArray[2].ToString(); //Table name
                                tnView.Tag = ExportForm.NodeType.ViewNode;
                                tnVwDescription.Nodes.Add(tnView);

                                //raise event
                                DBObjectLoadedEventArgs viewLoadedArgs =
                                    new DBObjectLoadedEventArgs(
                                        tnView.Text, (ExportForm.NodeType)tnView.Tag,
                                        tnSchema.Text, (ExportForm.NodeType)tnSchema.Tag,
                                        null, dr.ItemArray[3].ToString(), null,
                                        null, null, null,
                                        0, 0, 0, null);
                                this.OnDBObjectLoaded(viewLoadedArgs);
                            }
                        }
                        catch (OleDbException oleDBex)
                        {
                            //the provider may not support Views
                            if (oleDBex.Message == "Operation is not supported for this type of object.")
                            {
                                //fail silently
                            }
                            else
                            {
                                // As with foreign keys, only the exact unsupported-operation
                                // message is skipped; anything else ends the login.
                                throw;
                            }
                        }
                    }

                    //finally expand the top node to show first level
                    this.tvAvailable.Nodes[0].Expand();
                }
            }
            finally
            {
                //Available Objects
                this.lblAvail.Enabled = true;
                // This runs even when loading failed, so the tree becomes usable and shows
                // whatever nodes were added before the error.
                this.tvAvailable.Enabled = true;
            }
        }

        private void OleDBLogin_Load(object sender, EventArgs e)
        {
            // Position in this array is the index the ItemCheck handler uses, 0 for Tables up to 4
            // for Views, and the caption is what LoadChosenObjects matches, so reorder or rename
            // in all three places together.
            this.chlbObjectTypes.Items.AddRange(new string[]
                {
                    "Tables",
                    "Primary Keys",
                    "Foreign Keys",
                    "Indexes",
                    "Views"
                });

            // In source mode the instructions box stays hidden, as the designer already sets it.
            if (this._mode == ExportForm.Mode.Source)
            {
                //set a description of what is needed from the Source login screen
                txtDestInstructions.Visible = false;
            }
            else
            {
                // Destination mode needs only the connection string, so the type list, Login
                // button, label and tree are hidden.
                this.textBox2.Visible = false;
                this.chlbObjectTypes.Visible = false;
                this.btnLogin.Visible = false;
                this.lblAvail.Visible = false;
                this.tvAvailable.Visible = false;
                this.txtDestInstructions.Visible = true;

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("Please keep in mind that you must have proper grants to create objects in your database. If you don't have the required grants you will get an error when attempting to do the export.");
                sb.AppendLine();
                sb.AppendLine("Also, your objects will be exported into the default schema for your login.");
                this.txtDestInstructions.Text = sb.ToString();
            }
        }

        private void tvAvailable_AfterCheck(object sender, TreeViewEventArgs e)
        {
            // Detaching the handler keeps any Checked changes made by CheckChildNode and
            // CheckParentNode on other nodes from re-entering this method.
            this.tvAvailable.AfterCheck -= new TreeViewEventHandler(this.tvAvailable_AfterCheck);
            this.CheckChildNode(e.Node);
            this.CheckParentNode(e.Node);
            // The handler is reattached before counting, so later user clicks are handled again.
            this.tvAvailable.AfterCheck += new TreeViewEventHandler(this.tvAvailable_AfterCheck);

            //add up the count of checked items
            this.CheckCount = this.CountCheckedNodes(this.tvAvailable.Nodes[0]);

            //add up count of checked table items
            this.TableCount = this.CountCheckedTableNodes(this.tvAvailable.Nodes[0]);

            // Listeners are notified only after both counts are updated.
            this.OnTreeViewChecked(e);
        }

        private void chlbObjectTypes_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // A null argument is ignored.
            if (e == null) { return; }

            // Dependencies go by position. Unchecking Tables clears Primary Keys, Foreign Keys and
            // Indexes. Checking Indexes checks Tables, Primary Keys and Foreign Keys, checking
            // Foreign Keys checks Tables and Primary Keys, and checking Primary Keys checks
            // Tables. Views, at 4, has no rule.
            if (e.Index == 0)
            {
                //tables
                if (e.NewValue == CheckState.Unchecked)
                {
                    // Each call raises ItemCheck again for that item, but unchecking items 1 to 3
                    // matches no branch, because those branches act only on Checked.
                    this.chlbObjectTypes.SetItemCheckState(1, CheckState.Unchecked); //pk
                    this.chlbObjectTypes.SetItemCheckState(2, CheckState.Unchecked); //fk
                    this.chlbObjectTypes.SetItemCheckState(3, CheckState.Unchecked); //index
                }
            }
            else if (e.Index == 3)
            {
                //indexes
                if (e.NewValue == CheckState.Checked)
                {
                    // These calls re-enter the handler: checking item 2 here runs the foreign key
                    // branch, which checks items 0 and 1 again and changes nothing.
                    this.chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                    this.chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                    this.chlbObjectTypes.SetItemCheckState(2, CheckState.Checked);
                }
            }
            else if (e.Index == 2)
            {
                //fk
                if (e.NewValue == CheckState.Checked)
                {
                    this.chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                    this.chlbObjectTypes.SetItemCheckState(1, CheckState.Checked);
                }
            }
            else if (e.Index == 1)
            {
                //pk
                if (e.NewValue == CheckState.Checked)
                {
                    this.chlbObjectTypes.SetItemCheckState(0, CheckState.Checked);
                }
            }
        }

        #region "Other"
        private void txtConnectString_Enter(object sender, EventArgs e)
        {
            // '\0' turns masking off, so the string is readable while the box has focus, and the
            // Leave handler masks it again.
            this.txtConnectString.PasswordChar = '\0';
        }

        private void txtConnectString_Leave(object sender, EventArgs e)
        {
            this.txtConnectString.PasswordChar = '*';
        }
        #endregion
    }
}
