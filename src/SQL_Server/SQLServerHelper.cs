/*
 * Builds a chosen source schema in SQL Server and then fills it with rows. GenDDL runs the
 * SqlDBWrite statement for every chosen table, primary key, index and view in D2DSourceData,
 * keeping each success in DDL and each failure in errorList. The source names of the tables it
 * created become tableList. GenFKDDL depends on that list to decide which foreign keys it may add,
 * so it runs second and appends to the same DDL. A static flag driven by ExportForm events can end
 * either loop early, and CopyToSQLServer inserts a single DataRow with @Name parameters.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data.SqlClient;

namespace Data2Data.SQL_Server
{
    public static class SQLServerHelper
    {
        /// <summary>
        /// Shared by every run of this class: CancelProcessing sets it, only ProcessingComplete
        /// clears it, and the loops read it before each table, view or foreign-key table. A cancel
        /// that no ProcessingComplete follows makes later calls stop before their first object.
        /// </summary>
        static bool cancelProcessing = false;

        /// <summary>
        /// Generate Server DDL
        /// </summary>
        /// <param name="conn">SQL Server connection</param>
        /// <param name="sourceLogin">ILogin control</param>
        /// <param name="errorList">List of errors</param>
        /// <param name="tableList">List of tables</param>
        /// <param name="DDL">DDL</param>
        /// <param name="expFrm">Export form</param>
        /// <returns>Success/Failure</returns>
        public static bool GenDDL(SqlConnection conn, Control sourceLogin, out List<string> errorList, out List<string> tableList, out string DDL, ExportForm expFrm)
        {
            D2DDestData.Tables.Clear();
            errorList = new List<string>();
            tableList = new List<string>();
            StringBuilder sb = new StringBuilder();
            SqlDBWrite sw = new SqlDBWrite();
            // No transaction is begun, so each statement takes effect as soon as it runs and stays
            // after a later failure or a cancel. The caller passes the connection closed, since it
            // is opened here and closed in the finally block.
            conn.Open();
            errorList = new List<string>();
            SqlCommand cmd;
            bool ret = true;
            DDL = string.Empty;
            List<string> indexNames = new List<string>();
            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);

            // A SqlException from a single statement is handled beside that statement; other
            // exceptions end the run in the outer catch.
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
                        // A source name longer than 24 characters keeps only its first 24 at the
                        // destination; tableList and error text keep the full name.
                        string newTableName = table.Name;
                        if (table.Name.Length > 24)
                            newTableName = table.Name.Substring(0, 24);
                        string sql = sw.CreateTable(table, sourceLogin, newTableName);
                        Console.WriteLine(table.Name);
                        cmd = new SqlCommand(sql, conn);
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            cmd.ExecuteNonQuery();
                            sb.AppendLine(sql);
                            // Recorded only on success, which is what lets the key, index and
                            // foreign-key steps skip tables that could not be created.
                            tableList.Add(table.Name);
                        }
                        catch (SqlException ex)
                        {
                            errorList.Add("Error adding table " + table.Name + " (" + newTableName + "): " + ex.Message);
                        }

                        foreach (D2DPrimaryKey primaryKey in table.PrimaryKeys)
                        {
                            // A primary key is passed the shortened table name but given no
                            // generated name of its own.
                            if (tableList.Contains(table.Name) && primaryKey.Chosen)
                            {
                                sql = sw.CreatePrimaryKey(primaryKey, sourceLogin, newTableName);
                                cmd = new SqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (SqlException ex)
                                {
                                    errorList.Add("Error adding Primary Key " + primaryKey.Name + " (" + primaryKey.Name + "): " + ex.Message);
                                }
                            }
                        }

                        foreach (D2DIndex index in table.Indexes)
                        {
                            if (tableList.Contains(table.Name) && index.Chosen)
                            {
                                // Shortened to 20 characters so the underscore and a one- or
                                // two-digit suffix fit: IX_CustomerAddress_City_Zip (27
                                // characters) becomes IX_CustomerAddress_C, then
                                // IX_CustomerAddress_C_1.
                                string newIndexName = index.Name;
                                if (newIndexName.Length > 20)
                                {
                                    newIndexName = newIndexName.Substring(0, 20);
                                }
                                int suffix = 0;
                                // Picks the lowest suffix from 1 to 99 not yet used in this run,
                                // so indexes with the same truncated name stay distinct across all
                                // tables. If all 99 are taken, the suffix stays 0 and the name ends in
                                // "_0".
                                for (int count = 1; count < 100; count++)
                                {
                                    if (!indexNames.Contains(newIndexName + "_" + count.ToString()))
                                    {
                                        suffix = count;
                                        break;
                                    }
                                }
                                string newInxName = newIndexName + "_" + suffix.ToString();
                                // Taken before the statement runs, so the name stays used even
                                // when creation fails.
                                indexNames.Add(newInxName);
                                sql = sw.CreateIndex(index, newInxName, newTableName);
                                cmd = new SqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (SqlException ex)
                                {
                                    errorList.Add("Error adding Index " + index.Name + " (" + newInxName + "): " + ex.Message);
                                }
                            }
                        }
                    }
                }

                // views
                foreach (D2DView view in D2DSourceData.Views)
                {
                    // Views follow all tables, so the objects created above are in place first; a
                    // cancel during the table loop makes this loop end at once.
                    if (cancelProcessing)
                    {
                        break;
                    }

                    if (view.Chosen)
                    {
                        // View names are shortened to 24 characters and get no numeric suffix.
                        string newViewName = view.Name;
                        if (view.Name.Length > 24)
                            newViewName = view.Name.Substring(0, 24);
                        string sql = sw.CreateView(view, newViewName);
                        Console.WriteLine(view.Name);
                        cmd = new SqlCommand(sql, conn);
                        cmd.CommandType = CommandType.Text;
                        try
                        {
                            cmd.ExecuteNonQuery();
                            sb.AppendLine(sql);
                        }
                        catch (SqlException ex)
                        {
                            errorList.Add("Error adding View " + view.Name + " (" + newViewName + "): " + ex.Message);
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Without a transaction nothing is undone: statements that ran stay in the
                // database and still reach DDL below, while the method returns false.
                errorList.Add(ex.Message);
                ret = false;
            }
            finally
            {
                // The connection is closed on every path, ready to be opened again, as GenFKDDL
                // does.
                if (conn.State != ConnectionState.Closed)
                {
                    conn.Close();
                }
            }

            // Statements appear in the order they ran, one per line.
            DDL = sb.ToString();
            
            return ret;
        }

        /// <summary>
        /// Generate foreign key DDL
        /// </summary>
        /// <param name="errorList">List of errors</param>
        /// <param name="tableList">List of tables</param>
        /// <param name="ret">Result</param>
        /// <param name="conn">SQL Server connection</param>
        /// <param name="DDL">DDL</param>
        /// <param name="expFrm">Export form</param>
        /// <returns>Success/Failure</returns>
        public static bool GenFKDDL(List<string> errorList, List<string> tableList, ref bool ret, SqlConnection conn, ref string DDL, ExportForm expFrm)
        {
            // Works on the lists GenDDL returned: new errors go into that errorList, and tableList
            // says which tables exist. ret only ever changes to false, so when it carries GenDDL's
            // result the return value reports a failure from either method.
            StringBuilder sb = new StringBuilder();
            // Fresh for each call and separate from the index names GenDDL used.
            List<string> fkKeyNames = new List<string>();
            // As in GenDDL there is no transaction; each key is in place as soon as its statement
            // succeeds.
            conn.Open();
            SqlDBWrite sw = new SqlDBWrite();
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

                    // Tables that were chosen but failed in GenDDL are passed over, since their
                    // source name never reached tableList.
                    if (table.Chosen && tableList.Contains(table.Name)) 
                    {
                        string newTableName = table.Name;
                        if (table.Name.Length > 24)
                        {
                            newTableName = table.Name.Substring(0, 24);
                        }

                        foreach (D2DForeignKey foreignKey in table.ForeignKeys)
                        {
                            // Both ends must exist: a key that refers to a table outside tableList
                            // is skipped and leaves no error.
                            if (foreignKey.Chosen && tableList.Contains(foreignKey.PrimaryKeyTable))
                            {
                                // Uses the same 24-character cut as GenDDL, so the referenced name
                                // matches the created table.
                                string newPKTableName = foreignKey.PrimaryKeyTable;
                                if (newPKTableName.Length > 24)
                                {
                                    newPKTableName = newPKTableName.Substring(0, 24);
                                }

                                // Shortened to 20 characters, then numbered:
                                // FK_Invoice_Customer_Billing (27 characters) becomes
                                // FK_Invoice_Customer_, and the first such key is
                                // FK_Invoice_Customer__1.
                                string newFKName = foreignKey.Name;
                                if (newFKName.Length > 20)
                                {
                                    newFKName = newFKName.Substring(0, 20);
                                }
                                int suffix = 0;
                                // The lowest count from 1 to 99 not already in fkKeyNames wins; if
                                // none is free, the name ends in _0.
                                for (int count = 1; count < 100; count++)
                                {
                                    if (!fkKeyNames.Contains(newFKName + "_" + count.ToString()))
                                    {
                                        suffix = count;
                                        break;
                                    }
                                }
                                string newFKeyName = newFKName + "_" + suffix.ToString();
                                // Reserved before execution, so a failed key still uses its
                                // number.
                                fkKeyNames.Add(newFKeyName);
                                // The statement gets the numbered key name plus the shortened
                                // names of this table and the referenced one.
                                string sql = sw.CreateForeignKey(foreignKey, newFKeyName, newTableName, newPKTableName);
                                SqlCommand cmd = new SqlCommand(sql, conn);
                                cmd.CommandType = CommandType.Text;
                                try
                                {
                                    cmd.ExecuteNonQuery();
                                    sb.AppendLine(sql);
                                }
                                catch (SqlException ex)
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
                // Keys added before the exception stay in place; the message joins errorList and
                // ret becomes false.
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

            // Added to the DDL that came in, so the foreign keys follow everything GenDDL
            // produced.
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
            // Raised by the export form; the loop in progress stops before its next object.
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
        /// Copy data to SQL Server
        /// </summary>
        /// <param name="row">The row to copy</param>
        /// <param name="sbDest">Destination string builder</param>
        /// <param name="sbLog">Log string builder</param>
        public static void CopyToSQLServer(DataTable srcDT, DataRow row, StringBuilder sbDest, StringBuilder sbLog)
        {
            // Runs an insert whose opening the caller has put in sbDest, adding one @Name
            // placeholder per non-null column and closing the list, while sbLog gets the matching
            // readable values for the data log. With Qty=3, Code=A'1 and Memo=null, sbDest gains
            // @Qty,@Code) and sbLog gains 3,'A''1') .
            foreach (DataColumn col in srcDT.Columns)
            {
                // Null columns get no placeholder here and no parameter below; both loops use the
                // same test, so the two lists match.
                if (!row[col].Equals(DBNull.Value))
                {
                    string paramName = "@" + col.ColumnName;
                    sbDest.Append(paramName + ",");
                    // The escaping and formatting below shape only the log text; the command
                    // receives the raw values as parameters.
                    string val = row[col].ToString().Replace("'", "''");

                    if (col.DataType.Name == "String")
                        val = "'" + val + "'";
                    else if (col.DataType.Name == "DateTime")
                    {
                        // Converted back from text and written to the log with whole seconds only.
                        DateTime dtCopy = Convert.ToDateTime(val);
                        val = "'" + String.Format("{0:yyyy-MM-dd HH:mm:ss}", dtCopy) + "'";
                    }
                    else if (col.DataType.Name == "Byte[]")
                    {
                        // Written to the log as hex with no dashes, so bytes 1F and 00 become
                        // '1F00'.
                        val = " '" + BitConverter.ToString((byte[])row[col]).Replace("-", string.Empty) + "' ";
                    }

                    sbLog.Append(val + ",");
                }
            }

            int lastComma = sbDest.ToString().LastIndexOf(",");
            // The ") " is added only when a trailing comma was removed. If every column is null,
            // nothing is appended and the statement stays unclosed; SQL Server has no empty
            // column list to close it with.
            if (lastComma.Equals(sbDest.ToString().Length - 1)) // if comma ends the select, then chop the comma
            {
                sbDest.Remove(sbDest.ToString().Length - 1, 1);
                sbDest.Append(") ");
            }
            // The log text is closed only when it ends with a comma, the same rule used for the
            // statement.
            if (sbLog.ToString().LastIndexOf(",").Equals(sbLog.ToString().Length - 1)) // if comma ends the select, then chop the comma
            {
                sbLog.Remove(sbLog.ToString().Length - 1, 1);
                sbLog.Append(") ");
            }

            // A new connection from D2DDestData.DestinationConnectionString is opened for each row
            // and disposed after the insert.
            using (SqlConnection conn = new SqlConnection(D2DDestData.DestinationConnectionString))
            {
                conn.Open();
                using (SqlCommand cmd = new SqlCommand(sbDest.ToString(), conn))
                {
                    // Must skip exactly the columns the first loop skipped, or a placeholder would
                    // have no parameter.
                    foreach (DataColumn col in srcDT.Columns)
                    {
                        // A bool has no branch of its own, so it is sent as the text True or
                        // False.
                        if (!row[col].Equals(DBNull.Value))
                        {
                            // Every type except DateTime, byte arrays and fractional numbers is
                            // sent as its string form, so the server has to convert it to the
                            // column's type.
                            if (col.DataType.Name == "String")
                                cmd.Parameters.AddWithValue("@" + col.ColumnName, row[col].ToString());
                            else if (col.DataType.Name == "DateTime")
                                cmd.Parameters.AddWithValue("@" + col.ColumnName, Convert.ToDateTime(row[col]));
                            else if (col.DataType.Name == "Byte[]")
                                cmd.Parameters.AddWithValue("@" + col.ColumnName, (byte[])row[col]);
                            else if (col.DataType == typeof(decimal) || col.DataType == typeof(double) || col.DataType == typeof(float))
                                cmd.Parameters.AddWithValue("@" + col.ColumnName, row[col]);
                            else
                                cmd.Parameters.AddWithValue("@" + col.ColumnName, row[col].ToString());
                        }
                    }

                    cmd.CommandType = CommandType.Text;
                    // The log line is written before the insert, so it records rows whose insert
                    // then throws; that exception goes to the caller.
                    D2DUtils.WriteToDataLog(sbLog.ToString());
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
