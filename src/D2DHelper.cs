/*
 * Copies row data from the source database into the destination one chosen table at a time, and
 * holds shared status-bar and log-file helpers. CopyData reads each table fully into a DataTable
 * through the shared source command. For each row it builds the start of an insert statement with
 * the destination's identifier quoting, then passes it with the row to the helper for the
 * destination type. A static cancel flag, set and cleared by ExportForm events, is checked before
 * every table and every row. SetStatus finds the main window's status label once, caches it, and
 * pumps pending window messages after each update.
 */
using System;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.Common;
using System.IO;
using Oracle.DataAccess.Client;
using System.Management;
using Data2Data.Oracle;
using Data2Data.MySQL;
using Data2Data.SQL_Server;

namespace Data2Data
{
    public static class D2DHelper
    {
        #region Instance Variables

        /// <summary>
        /// Each dated path is computed once, when the class is first used: the startup folder, a
        /// prefix, the date in yyyyMMdd form, then .log. A session that runs past midnight keeps
        /// writing to the first day's files. PurgeLogs deletes files by the same prefixes.
        /// </summary>
        public static readonly string ERRORLOGPATH = Application.StartupPath + "\\error" + String.Format("{0:yyyyMMdd}", DateTime.Now) + ".log";
        public static readonly string DDLLOGPATH = Application.StartupPath + "\\ddl" + String.Format("{0:yyyyMMdd}", DateTime.Now) + ".log";
        public static readonly string ACTIVITYLOGPATH = Application.StartupPath + "\\activity" + String.Format("{0:yyyyMMdd}", DateTime.Now) + ".log";
        public static readonly string DATALOGPATH = Application.StartupPath + "\\data" + String.Format("{0:yyyyMMdd}", DateTime.Now) + ".log";
        public static readonly string REGKEYPATH = Application.StartupPath + "\\regkey.txt";

        /// <summary>
        /// LogProviders reads an InvariantName column from each row, so this must be set before
        /// that call.
        /// </summary>
        public static DataTable InstalledProviders;
        /// <summary>
        /// Stays null until SetStatus first finds the label; every later call reuses it.
        /// </summary>
        public static ToolStripStatusLabel d2dStatus;

        /// <summary>
        /// One flag serves all runs: the form's CancelProcessing event sets it and
        /// ProcessingComplete clears it. While it stays set, a new CopyData call stops before its
        /// first table.
        /// </summary>
        private static bool cancelProcessing = false;
        #endregion

        #region Enums

        public enum Provider { SQLSERVER, ORACLE, MYSQL, OLEDB };

        #endregion

        #region Methods


        /// <summary>
        /// Source and destination kinds are told apart by the Name of typeSource and typeDest
        /// (SQLServerLogin, OracleLogin, MySQLLogin). Only tables whose Name is in tableList are
        /// copied, in the order of D2DSourceData.Tables. A failing table is logged and added to
        /// errorList, and the loop goes on. The result is set to true only after the loop, so a
        /// returned value is always true and errors are reported through errorList.
        /// </summary>
        internal static bool CopyData(Type typeSource, Type typeDest, List<string> tableList, ref List<string> errorList, ref string DDL, ExportForm expFrm)
        {
            bool tableCopied = false;
            string strTableName = null;

            DbCommand srcCmd = D2DSourceData.SourceCommandObject;

            // Closing first means each run opens the shared connection fresh. The finally block at
            // the end closes it again, even when an exception escapes.
            if (D2DSourceData.SourceConnectionObject.State != ConnectionState.Closed)
                D2DSourceData.SourceConnectionObject.Close();

            srcCmd.Connection = D2DSourceData.SourceConnectionObject;
            srcCmd.Connection.Open();

            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);

            try
            {
                //loop over source tables
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (cancelProcessing)
                        break;

                    try
                    {

                        if (tableList.Contains(table.Name))
                        {
                            Console.WriteLine("*****" + table.Name.ToUpper() + "**************");
                            // Quoting lets reserved words serve as names. A table named Order is
                            // read as [Order] from SQL Server, "Order" from Oracle and `Order`
                            // from MySQL; any other source gets the bare name.
                            string currentTable = null;

                            //check if we're dealing with reserved words
                            if (typeSource.Name.Equals("SQLServerLogin"))
                                currentTable = "[" + table.Name + "]";
                            else if (typeSource.Name.Equals("OracleLogin"))
                                currentTable = "\"" + table.Name + "\"";
                            else if (typeSource.Name.Equals("MySQLLogin"))
                                currentTable = "`" + table.Name + "`";
                            else
                                currentTable = table.Name;

                            SetStatus("Copying Data: " + table.Name);

                            // Set before the query so that an error in this table is reported
                            // under its quoted name.
                            strTableName = currentTable;
                            srcCmd.CommandText = "select * from " + currentTable;
                            srcCmd.CommandType = CommandType.Text;

                            DataTable srcDataTable = new DataTable();

                            //build up our DataTable object
                            try
                            {
                                D2DUtils.WriteToDataLog(srcCmd.CommandText);
                                // Load reads the whole result into memory, and the reader is
                                // disposed before any insert text is built.
                                using (DbDataReader reader = srcCmd.ExecuteReader())
                                    srcDataTable.Load(reader);

                                //loop over our DataTable rows
                                int rowCtr = 0;
                                int rowCount = srcDataTable.Rows.Count;

                                foreach (DataRow dtRow in srcDataTable.Rows)
                                {
                                    if (cancelProcessing)
                                        break;

                                    // rowCtr starts at 1, so a table of 250 rows shows progress at
                                    // rows 100 and 200 only.
                                    rowCtr++;

                                    //update our status bar every 100 rows
                                    if (rowCtr % 100 == 0)
                                        SetStatus("Copying Data: " + table.Name + "... Row " + rowCtr + " of " + rowCount);

                                    // The destination name is looked up again for every row by
                                    // matching SourceName to the source table name, and the first
                                    // match wins. Without a match, the ArgumentNullException is
                                    // caught below. The table is then reported as an error before
                                    // its first row reaches a helper.
                                    string newDestTable = null;

                                    //get new table name
                                    foreach (D2DDestData.DestTable dt in D2DDestData.Tables)
                                    {
                                        if (dt.SourceName == table.Name)
                                        {
                                            newDestTable = dt.Name;
                                            break;
                                        }
                                    }

                                    if (newDestTable == null)
                                        throw new ArgumentNullException("newDestTable");

                                    StringBuilder sb = new StringBuilder();

                                    //check for mysql reserved words
                                    if (typeDest.Name.Equals("MySQLLogin"))
                                        newDestTable = "`" + newDestTable + "`";
                                    else if (typeDest.Name.Equals("SQLServerLogin"))
                                        newDestTable = "[" + newDestTable + "]";

                                    // Destination names are quoted with backticks for MySQL and
                                    // brackets for SQL Server; an Oracle destination gets the bare
                                    // name here.
                                    sb.Append("insert into " + newDestTable + "(");

                                    //loop over our DataTable fields
                                    int colCtr = 1;

                                    // Null values are left out of the column list. colCtr counts
                                    // every column, null or not, so only a non-null last column
                                    // closes the list with a closing parenthesis. With columns A,
                                    // B and C where C is null, the text ends as insert into
                                    // [T](A,B, at this point.
                                    foreach (DataColumn dc in srcDataTable.Columns)
                                    {
                                        if (!dtRow[dc].Equals(DBNull.Value))
                                        {
                                            // Column names are quoted like the table name, so
                                            // reserved words are taken as names.
                                            string colName = dc.ColumnName;
                                            if (typeDest.Name.Equals("MySQLLogin"))
                                                colName = "`" + colName + "`";
                                            else if (typeDest.Name.Equals("SQLServerLogin"))
                                                colName = "[" + colName + "]";

                                            if (colCtr < srcDataTable.Columns.Count)
                                                sb.Append(colName + ",");
                                            else
                                                sb.Append(colName + ")");
                                        }

                                        colCtr++;
                                    }

                                    // A trailing comma is swapped for a closing parenthesis and
                                    // space, turning insert into [T](A,B, into insert into
                                    // [T](A,B) and leaving text that already ends in a parenthesis
                                    // alone.
                                    if (sb.ToString().LastIndexOf(",").Equals(sb.ToString().Length - 1))
                                    {
                                        sb.Remove(sb.ToString().Length - 1, 1);
                                        sb.Append(") ");
                                    }
                                    // A row with every column null names no column.
                                    else if (sb.ToString().EndsWith("("))
                                        sb.Append(") ");

                                    //assemble our VALUE clause
                                    colCtr = 1;
                                    // The statement so far, for example insert into [T](A,B)
                                    // values(, is copied into values. Both builders then go with
                                    // the row to the one helper whose destination name matches.
                                    sb.Append(" values(");

                                    StringBuilder values = new StringBuilder();
                                    values.Append(sb.ToString());

                                    if (typeDest.Name.Equals("OracleLogin"))
                                        OracleHelper.CopyToOracle(srcDataTable, dtRow, sb, values);

                                    if (typeDest.Name.Equals("MySQLLogin"))
                                        MySQLHelper.CopyToMySql(srcDataTable, dtRow, sb, values);

                                    if (typeDest.Name.Equals("SQLServerLogin"))
                                        SQLServerHelper.CopyToSQLServer(srcDataTable, dtRow, sb, values);
                                }
                            }
                            finally
                            {
                                // Runs even when a row fails, before the catch below records the
                                // error.
                                srcDataTable.Dispose();
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // The failing table's quoted name goes into errorList, and the outer loop
                        // goes on with the next table.
                        D2DUtils.WriteToDataLog(ex.Message);

                        errorList.Add("Error copying data into " + strTableName + ": " + ex.Message);
                    }
                }

                tableCopied = true;
            }
            finally
            {
                if (srcCmd.Connection.State != ConnectionState.Closed)
                    srcCmd.Connection.Close();
            }

            return tableCopied;
        }

        /// <summary>
        /// On first use, finds the first open MDI container form, then its control named
        /// statusStrip, then that strip's item named toolStripStatusLabel1, and caches the label in
        /// d2dStatus. Later calls only set the text.
        /// </summary>
        public static void SetStatus(string msg)
        {
            if (D2DHelper.d2dStatus == null)
            {
                Form mdiForm = null;

                //find our MDI form
                foreach (Form frm in Application.OpenForms)
                {
                    if (frm.IsMdiContainer)
                    {
                        mdiForm = frm;
                        break;
                    }
                }

                foreach (Control c in mdiForm.Controls)
                {
                    if (c.Name == "statusStrip")
                    {
                        StatusStrip s = (StatusStrip)c;

                        for (int i = 0; i < s.Items.Count; i++)
                        {
                            if (s.Items[i].Name == "toolStripStatusLabel1")
                            {
                                D2DHelper.d2dStatus = (ToolStripStatusLabel)s.Items[i];
                                break;
                            }
                        }
                    }
                }
            }

            D2DHelper.d2dStatus.Text = msg;

            // Processes pending window messages so the label repaints and queued input is handled
            // between updates.
            Application.DoEvents();
        }

        static void expFrm_CancelProcessing(object sender, EventArgs e)
        {
            cancelProcessing = true;
        }

        static void expFrm_ProcessingComplete(object sender, EventArgs e)
        {
            cancelProcessing = false;
        }



        #endregion

        #region Logging Methods

        /// <summary>
        /// Chooses the log type from the check box's Name, testing Activity, Data, DDL and Error in
        /// that order. The first one found wins, and a name containing none of them deletes
        /// nothing. The patterns match every dated file of that type in the startup folder.
        /// </summary>
        public static void PurgeLogs(CheckBox cb)
        {
            try
            {
                if (cb.Name.Contains("Activity"))
                {
                    string[] fileNames = Directory.GetFiles(Application.StartupPath + "\\", "activity*.log");

                    //remove the files
                    foreach (string fileName in fileNames)
                        File.Delete(fileName);
                }
                else if (cb.Name.Contains("Data"))
                {
                    string[] fileNames = Directory.GetFiles(Application.StartupPath + "\\", "data*.log");

                    //remove the files
                    foreach (string fileName in fileNames)
                        File.Delete(fileName);
                }
                else if (cb.Name.Contains("DDL"))
                {
                    string[] fileNames = Directory.GetFiles(Application.StartupPath + "\\", "ddl*.log");

                    //remove the files
                    foreach (string fileName in fileNames)
                        File.Delete(fileName);
                }
                else if (cb.Name.Contains("Error"))
                {
                    string[] fileNames = Directory.GetFiles(Application.StartupPath + "\\", "error*.log");

                    //remove the files
                    foreach (string fileName in fileNames)
                        File.Delete(fileName);
                }
            }
            catch (Exception exc)
            {
                // A failing delete stops the remaining deletions and is shown through
                // DisplayException.
                D2DUtils.DisplayException(exc);
            }
        }

        /// <summary>
        /// Writes each provider's InvariantName to the activity log between begin and end markers.
        /// </summary>
        internal static void LogProviders()
        {
            D2DUtils.WriteToActivityLog("BEGIN INSTALLED PROVIDERS...");

            foreach (DataRow r in D2DHelper.InstalledProviders.Rows)
            {
                D2DUtils.WriteToActivityLog(r["InvariantName"].ToString());
            }

            D2DUtils.WriteToActivityLog("...END INSTALLED PROVIDERS");
        }


        #endregion
    }
}
