/*
 * Creates a chosen source schema in MySQL and copies rows into it. GenDDL walks the chosen tables
 * and views in D2DSourceData and runs the statements MySQLDBWrite builds. It returns the
 * statements that worked as DDL, the created tables as tableList and the failures as errorList.
 * GenFKDDL must follow with those lists, since it links only tables GenDDL created and appends to
 * the same DDL. Both loops stop early on a static flag that ExportForm events set and clear, and
 * CopyToMySql inserts one DataRow through bound parameters.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;

namespace Data2Data.MySQL
{
    public static class MySQLHelper
    {
        /// <summary>
        /// Set by CancelProcessing and reset only by ProcessingComplete. Loops check it before each
        /// next object, so a statement already running is never cut off. If no ProcessingComplete
        /// follows a cancel, the next GenDDL or GenFKDDL call stops at once.
        /// </summary>
        static bool cancelProcessing = false;

        /// <summary>
        /// Generate Server DDL
        /// </summary>
        /// <param name="conn">MySQL connection</param>
        /// <param name="sourceLogin">ILogin control</param>
        /// <param name="errorList">List of errors</param>
        /// <param name="tableList">List of tables</param>
        /// <param name="DDL">DDL</param>
        /// <param name="expFrm">Export form</param>
        /// <returns>Success/Failure</returns>
        public static bool GenDDL(MySqlConnection conn, Control sourceLogin, out List<string> errorList, out List<string> tableList, out string DDL, ExportForm expFrm)
        {
            D2DDestData.Tables.Clear();
            errorList = new List<string>();
            tableList = new List<string>();
            StringBuilder sb = new StringBuilder();
            MySQLDBWrite mw = new MySQLDBWrite();
            // Opened here, outside the try, and closed in the finally block, so the caller hands
            // the connection over closed; an open one makes Open throw before any transaction
            // exists.
            conn.Open();
            MySqlCommand cmd;
            // One transaction spans the whole run; it is committed after the views loop and rolled
            // back only from the outer catch.
            MySqlTransaction transaction = conn.BeginTransaction();
            errorList = new List<string>();
            bool ret = true;
            DDL = string.Empty;
            List<string> indexNames = new List<string>();
            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);

            // A MySqlException from one statement is caught beside it and the run goes on; any
            // other exception reaches the outer catch and ends the run.
            try
            {
                // tables
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (cancelProcessing)
                    {
                        break;
                    }

                    if (table.Chosen)
                    {
                        // Destination names keep the first 24 characters, so a 30-character name
                        // keeps characters 0 to 23; tableList and error text still use the full
                        // source name.
                        string newTableName = table.Name;
                        if (table.Name.Length > 24)
                            newTableName = table.Name.Substring(0, 24);
                        string sql = mw.CreateTable(table, sourceLogin, newTableName);
                        Console.WriteLine(table.Name);
                        cmd = new MySqlCommand(sql, conn);
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            cmd.ExecuteNonQuery();
                            // Only a successful statement joins DDL, and only then does the source
                            // name join tableList, which gates this table's keys and indexes and
                            // its later foreign keys.
                            sb.AppendLine(sql);
                            tableList.Add(table.Name);
                        }
                        catch (MySqlException ex)
                        {
                            errorList.Add("Error adding table " + table.Name + " (" + newTableName + "): " + ex.Message);
                        }

                        foreach (D2DPrimaryKey primaryKey in table.PrimaryKeys)
                        {
                            // Skipped when the table failed. A primary key gets no generated name;
                            // only the shortened table name is passed.
                            if (tableList.Contains(table.Name) && primaryKey.Chosen)
                            {
                                sql = mw.CreatePrimaryKey(primaryKey, sourceLogin, newTableName);
                                cmd = new MySqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (MySqlException ex)
                                {
                                    errorList.Add("Error adding Primary Key " + primaryKey.Name + " (" + primaryKey.Name + "): " + ex.Message);
                                }
                            }
                        }

                        foreach (D2DIndex index in table.Indexes)
                        {
                            if (tableList.Contains(table.Name) && index.Chosen)
                            {
                                // Cut to 20 characters before a suffix is added: two indexes named
                                // IX_OrderDetail_ProductId (24 characters) on different tables
                                // become IX_OrderDetail_Produ_1 and IX_OrderDetail_Produ_2.
                                string newIndexName = index.Name;
                                if (newIndexName.Length > 20)
                                {
                                    newIndexName = newIndexName.Substring(0, 20);
                                }
                                int suffix = 0;
                                // Takes the lowest count from 1 to 99 whose name is not yet in
                                // indexNames, so the first index with a given stem gets _1; with
                                // all 99 taken, suffix stays 0.
                                for (int count = 1; count < 100; count++)
                                {
                                    if (!indexNames.Contains(newIndexName + "_" + count.ToString()))
                                    {
                                        suffix = count;
                                        break;
                                    }
                                }
                                string newInxName = newIndexName + "_" + suffix.ToString();
                                // Reserved before the statement runs, so a failed index still
                                // holds its name and the next index with that stem takes the next
                                // number.
                                indexNames.Add(newInxName);
                                sql = mw.CreateIndex(index, newInxName, newTableName);
                                cmd = new MySqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (MySqlException ex)
                                {
                                    errorList.Add("Error adding Index " + index.Name + " (" + newInxName + "): " + ex.Message);
                                }
                            }
                        }
                    }
                }

                // Views come only after the table loop, once this run's tables, keys and indexes
                // exist; after a cancel this loop breaks at once.
                foreach (D2DView view in D2DSourceData.Views)
                {
                    if (cancelProcessing)
                    {
                        break;
                    }

                    if (view.Chosen)
                    {
                        string newViewName = view.Name;
                        if (view.Name.Length > 24)
                            newViewName = view.Name.Substring(0, 24);
                        string sql = mw.CreateView(view, newViewName);
                        Console.WriteLine(view.Name);
                        cmd = new MySqlCommand(sql, conn);
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            cmd.ExecuteNonQuery();
                            sb.AppendLine(sql);
                        }
                        catch (MySqlException ex)
                        {
                            errorList.Add("Error adding View " + view.Name + " (" + newViewName + "): " + ex.Message);
                        }
                    }
                }
                // Reached after a cancel too, so what was created before it is kept.
                transaction.Commit();
            }
            catch (Exception ex)
            {
                // The run reports failure with the message in errorList, yet DDL below still
                // receives the statements that ran first.
                transaction.Rollback();
                errorList.Add(ex.Message);
                ret = false;
            }
            finally
            {
                // Leaves the connection closed on every path, ready for GenFKDDL, which opens its
                // connection itself.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }

            DDL = sb.ToString();
            
            return ret;
        }

        /// <summary>
        /// Generate foreign key DDL
        /// </summary>
        /// <param name="errorList">List of errors</param>
        /// <param name="tableList">List of tables</param>
        /// <param name="ret">Result</param>
        /// <param name="conn">MySQL connection</param>
        /// <param name="DDL">DDL</param>
        /// <param name="expFrm">Export form</param>
        /// <returns>Success/Failure</returns>
        public static bool GenFKDDL(List<string> errorList, List<string> tableList, ref bool ret, MySqlConnection conn, ref string DDL, ExportForm expFrm)
        {
            // Takes GenDDL's errorList and tableList: errors go into the same list, and a table
            // counts as created only if its source name is in tableList. ret is only ever set to
            // false here, so passing in GenDDL's result makes the return show a failure in either
            // step.
            StringBuilder sb = new StringBuilder();
            List<string> fkKeyNames = new List<string>();
            conn.Open();
            MySqlTransaction transaction = conn.BeginTransaction();
            MySQLDBWrite mw = new MySQLDBWrite();
            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);

            try
            {
                // foreign keys
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (cancelProcessing)
                    {
                        break;
                    }

                    if (table.Chosen && tableList.Contains(table.Name))
                    {
                        string newTableName = table.Name;
                        if (table.Name.Length > 24)
                        {
                            newTableName = table.Name.Substring(0, 24);
                        }

                        foreach (D2DForeignKey foreignKey in table.ForeignKeys)
                        {
                            // A key whose referenced table is missing from tableList, because it
                            // was not chosen or failed, is skipped without an error entry.
                            if (foreignKey.Chosen && tableList.Contains(foreignKey.PrimaryKeyTable))
                            {
                                // Shortened by the same 24-character rule GenDDL used, so the
                                // reference names the table as it was created.
                                string newPKTableName = foreignKey.PrimaryKeyTable;
                                if (newPKTableName.Length > 24)
                                {
                                    newPKTableName = newPKTableName.Substring(0, 24);
                                }

                                // Cut to 20 characters, then given the lowest free suffix from 1
                                // to 99: two keys named FK_Orders_Customers (19 characters, not
                                // cut) become FK_Orders_Customers_1 and FK_Orders_Customers_2.
                                string newFKName = foreignKey.Name;
                                if (newFKName.Length > 20)
                                {
                                    newFKName = newFKName.Substring(0, 20);
                                }
                                int suffix = 0;
                                for (int count = 1; count < 100; count++)
                                {
                                    if (!fkKeyNames.Contains(newFKName + "_" + count.ToString()))
                                    {
                                        suffix = count;
                                        break;
                                    }
                                }
                                string newFKeyName = newFKName + "_" + suffix.ToString();
                                fkKeyNames.Add(newFKeyName);
                                // Built from the generated key name and the shortened child and
                                // referenced table names.
                                string sql = mw.CreateForeignKey(foreignKey, newFKeyName, newTableName, newPKTableName);
                                MySqlCommand cmd = new MySqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (MySqlException ex)
                                {
                                    errorList.Add("Error adding Foreign Key " + foreignKey.Name + " (" + newFKeyName + "): " + ex.Message);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Undoes this call's work, records the message and sets ret to false; the DDL
                // gathered so far is still appended below.
                transaction.Rollback();
                errorList.Add(ex.Message);
                ret = false;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }

            // Appends, so after GenDDL and then GenFKDDL the text holds tables, keys, indexes and
            // views first and foreign keys last.
            DDL += sb.ToString();
            
            return ret;
        }
        
        /// <summary>
        /// Handle cancel processing event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void expFrm_CancelProcessing(object sender, EventArgs e)
        {
            // Raised by the export form and seen by a running loop before its next object.
            cancelProcessing = true;
        }

        /// <summary>
        /// Handle processing complete event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private static void expFrm_ProcessingComplete(object sender, EventArgs e)
        {
            cancelProcessing = false;
        }

        /// <summary>
        /// Copy data to MySQL
        /// </summary>
        /// <param name="row">The row to copy</param>
        /// <param name="sbDest">Destination string builder</param>
        /// <param name="sbLog">Log string builder</param>
        public static void CopyToMySql(DataTable srcDT, DataRow row, StringBuilder sbDest, StringBuilder sbLog)
        {
            // Finishes an insert the caller has begun in sbDest and runs it. Each non-null column
            // adds a ?Name placeholder to sbDest and a SQL literal to sbLog; the real values go in
            // as parameters, and sbLog only feeds the data log. For Id=5, Name=O'Brien, Note=null,
            // sbDest gains ?Id,?Name) and sbLog gains 5,'O''Brien') .
            foreach (DataColumn col in srcDT.Columns)
            {
                // A null column is left out here and in the parameter loop below, keeping
                // placeholders and parameters in step.
                if (!row[col].Equals(DBNull.Value))
                {
                    string paramName = "?" + col.ColumnName;
                    sbDest.Append(paramName + ",");
                    // Quote doubling and the formats below touch only the log text; parameters
                    // carry the raw value.
                    string val = row[col].ToString().Replace("'", "''");

                    if (col.DataType.Name == "String")
                        val = "'" + val + "'";
                    else if (col.DataType.Name == "DateTime")
                    {
                        // Parsed back from its text and printed as year-month-day with 24-hour
                        // time to the second, so fractions of a second do not show in the log.
                        DateTime dtCopy = Convert.ToDateTime(val);
                        val = "'" + String.Format("{0:yyyy-MM-dd HH:mm:ss}", dtCopy) + "'";
                    }
                    else if (col.DataType.Name == "Byte[]")
                    {
                        // Replaces the array's type-name text with its bytes in hex without
                        // dashes: bytes 0A and FF are logged as '0AFF'.
                        val = " '" + BitConverter.ToString((byte[])row[col]).Replace("-", string.Empty) + "' ";
                    }

                    sbLog.Append(val + ",");
                }
            }

            int lastComma = sbDest.ToString().LastIndexOf(",");
            // The trailing comma is replaced by the closing ") ". A row where every column is null
            // has no value, and its empty list is closed as it is.
            if (lastComma.Equals(sbDest.ToString().Length - 1)) // if comma ends the select, then chop the comma
            {
                sbDest.Remove(sbDest.ToString().Length - 1, 1);
                sbDest.Append(") ");
            }
            else if (sbDest.ToString().EndsWith("("))
                sbDest.Append(") ");
            if (sbLog.ToString().LastIndexOf(",").Equals(sbLog.ToString().Length - 1)) // if comma ends the select, then chop the comma
            {
                sbLog.Remove(sbLog.ToString().Length - 1, 1);
                sbLog.Append(") ");
            }
            else if (sbLog.ToString().EndsWith("("))
                sbLog.Append(") ");

            // Each row opens its own connection from D2DDestData.DestinationConnectionString and
            // disposes it afterwards, so inserts run outside GenDDL's transaction.
            using (MySqlConnection conn = new MySqlConnection(D2DDestData.DestinationConnectionString))
            {
                conn.Open();
                using (MySqlCommand cmd = new MySqlCommand(sbDest.ToString(), conn))
                {
                    foreach (DataColumn col in srcDT.Columns)
                    {
                        if (!row[col].Equals(DBNull.Value))
                        {
                            // Strings, DateTimes and byte arrays bind with their own types; a
                            // Boolean binds 1 when its upper-cased text is TRUE, else 0; decimal,
                            // double and float keep their numeric object; any other type, integers
                            // included, binds as text.
                            if (col.DataType.Name == "String")
                                cmd.Parameters.AddWithValue("?" + col.ColumnName, row[col].ToString());
                            else if (col.DataType.Name == "DateTime")
                                cmd.Parameters.AddWithValue("?" + col.ColumnName, Convert.ToDateTime(row[col]));
                            else if (col.DataType.Name == "Byte[]")
                                cmd.Parameters.AddWithValue("?" + col.ColumnName, (byte[])row[col]);
                            else if (col.DataType.Name == "Boolean")
                                if (row[col].ToString().ToUpper().Equals("TRUE"))
                                    cmd.Parameters.AddWithValue("?" + col.ColumnName, 1);
                                else
                                    cmd.Parameters.AddWithValue("?" + col.ColumnName, 0);
                            else if (col.DataType == typeof(decimal) || col.DataType == typeof(double) || col.DataType == typeof(float))
                                cmd.Parameters.AddWithValue("?" + col.ColumnName, row[col]);
                            else
                                cmd.Parameters.AddWithValue("?" + col.ColumnName, row[col].ToString());
                        }
                    }

                    cmd.CommandType = CommandType.Text;
                    // Logged before the insert runs, so a row whose insert throws is still in the
                    // log; the exception is not caught here.
                    D2DUtils.WriteToDataLog(sbLog.ToString());
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
