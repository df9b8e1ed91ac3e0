/*
 * Creates a chosen source schema in an Oracle database in two passes and copies single rows into
 * it. GenDDL opens the connection and creates each chosen table through OracleDBWrite, then its
 * chosen primary keys and indexes, then the chosen views, collecting per-statement errors instead
 * of stopping. GenFKDDL then adds foreign keys, using the tableList that GenDDL fills, so it must
 * run after GenDDL. Both methods subscribe to the export form's events, which set and clear the
 * static cancelProcessing flag that the loops check before each table or view. CopyToOracle binds
 * one row's non-null values as named parameters and runs the statement on a fresh connection.
 */
using System;
using System.Data;
using System.Linq;
using System.Collections.Generic;
using System.Windows.Forms;
using Oracle.DataAccess.Client;
using System.Text;

namespace Data2Data.Oracle
{
    public static class OracleHelper
    {
        /// <summary>
        /// Shared by every call and set from the form's events. Because it is static, a cancel
        /// stays in force until ProcessingComplete clears it.
        /// </summary>
        private static bool cancelProcessing = false;
        /// <summary>
        /// Returns false only when an exception other than a per-statement OracleException escapes;
        /// in that case the transaction is rolled back. DDL receives only the statements that ran
        /// without error, and tableList receives the source names of the tables that were created.
        /// </summary>
        public static bool GenDDL(OracleConnection conn, Control sourceLogin, out List<string> errorList, out List<string> tableList, out string DDL, ExportForm expFrm)
        {
            // Empties the shared destination list first, so it holds only this run's tables.
            D2DDestData.Tables.Clear();
            errorList = new List<string>();
            tableList = new List<string>();
            StringBuilder sbTotalDDL = new StringBuilder();
            OracleDBWrite oraWrite = new OracleDBWrite();
            // The connection is opened outside the try, so a failure to open throws to the caller
            // instead of landing in errorList.
            conn.Open();

            OracleCommand tempCommand;
            OracleTransaction trans = conn.BeginTransaction();
            errorList = new List<string>();
            bool success = true;
            DDL = String.Empty;
            List<string> indexList = new List<string>();

            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            try
            {
                foreach (D2DTable table in D2DSourceData.Tables)
                {
                    if (cancelProcessing)
                    {
                        break;
                    }
                    if (table.Chosen)
                    {
                        string tempTableName = table.Name;
                        // Names longer than 24 characters are cut to their first 24.
                        if (table.Name.Length > 24)
                        {
                            tempTableName = table.Name.Substring(0, 24);
                        }
                        string ddl = oraWrite.CreateTable(table, sourceLogin, tempTableName);
                        Console.WriteLine(table.Name);
                        tempCommand = new OracleCommand(ddl, conn);
                        tempCommand.CommandType = CommandType.Text;
                        try
                        {
                            tempCommand.ExecuteNonQuery();
                            sbTotalDDL.AppendLine(ddl);
                            tableList.Add(table.Name);
                        }
                        catch (OracleException ex)
                        {
                            // A failed table is not added to tableList, so its keys and indexes
                            // below are skipped.
                            errorList.Add("Error adding table " + table.Name + " (" + tempTableName + "): " + ex.Message);
                        }

                        foreach (D2DPrimaryKey priKey in table.PrimaryKeys)
                        {
                            // Checked for each key, so a table whose CREATE failed gets no keys.
                            if (tableList.Contains(table.Name) && priKey.Chosen)
                            {
                                ddl = oraWrite.CreatePrimaryKey(priKey, sourceLogin, tempTableName);
                                tempCommand = new OracleCommand(ddl, conn);
                                tempCommand.CommandType = CommandType.Text;
                                try
                                {
                                    tempCommand.ExecuteNonQuery();
                                    sbTotalDDL.AppendLine(ddl);
                                }
                                catch (OracleException ex)
                                {
                                    errorList.Add("Error adding Primary Key " + priKey.Name + " (" + priKey.Name + "): " + ex.Message);
                                    continue;
                                }
                            }
                        }

                        foreach (D2DIndex index in table.Indexes)
                        {
                            if (tableList.Contains(table.Name) && index.Chosen)
                            {
                                // Index names are cut to 20 characters and given the lowest free
                                // suffix from _1 to _99 among the names used in this run. Example:
                                // CUSTOMER_ORDERS_BY_REGION_IDX becomes CUSTOMER_ORDERS_BY_R_1,
                                // and a second index with the same first 20 characters gets _2. If
                                // all 99 suffixes are taken, the suffix stays 0.
                                string newIndexPartialName = index.Name;
                                if (newIndexPartialName.Length > 20)
                                {
                                    newIndexPartialName = newIndexPartialName.Substring(0, 20);
                                }
                                int indexNbrSuffix = 0;
                                for (int indexloop = 1; indexloop < 100; indexloop++)
                                {
                                    if (!indexList.Contains(newIndexPartialName + "_" + indexloop.ToString()))
                                    {
                                        indexNbrSuffix = indexloop;
                                        break;
                                    }
                                }
                                string newIndexName = newIndexPartialName + "_" + indexNbrSuffix.ToString();
                                // The name is recorded before the statement runs, so a failed
                                // index still reserves it.
                                indexList.Add(newIndexName);
                                ddl = oraWrite.CreateIndex(index, newIndexName, tempTableName);
                                tempCommand = new OracleCommand(ddl, conn);
                                tempCommand.CommandType = CommandType.Text;
                                try
                                {
                                    tempCommand.ExecuteNonQuery();
                                    sbTotalDDL.AppendLine(ddl);
                                }
                                catch (OracleException ex)
                                {
                                    errorList.Add("Error adding Index " + index.Name + " (" + newIndexName + "): " + ex.Message);
                                    continue;
                                }
                            }
                        }

                    }
                }

                // Views are created after every table, so a view over a table from this run finds
                // that table already created. They get the same 24-character cut as tables.
                foreach (D2DView view in D2DSourceData.Views)
                {
                    if (cancelProcessing)
                    {
                        break;
                    }
                    if (view.Chosen)
                    {
                        string tempViewName = view.Name;
                        if (view.Name.Length > 24)
                        {
                            tempViewName = view.Name.Substring(0, 24);
                        }
                        string ddl = oraWrite.CreateView(view, tempViewName);
                        Console.WriteLine(view.Name);
                        tempCommand = new OracleCommand(ddl, conn);
                        tempCommand.CommandType = CommandType.Text;
                        try
                        {
                            tempCommand.ExecuteNonQuery();
                            sbTotalDDL.AppendLine(ddl);
                        }
                        catch (OracleException ex)
                        {
                            errorList.Add("Error adding View " + view.Name + " (" + tempViewName + "): " + ex.Message);
                            continue;
                        }
                    }
                }
                // Commits once, after the tables, keys, indexes and views.
                trans.Commit();
            }
            catch (Exception ex)
            {
                trans.Rollback();
                errorList.Add(ex.Message);
                success = false;
            }
            finally
            {
                // Closes the connection on every path, including after a rollback.
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            DDL = sbTotalDDL.ToString();
            return success;
        }

        /// <summary>
        /// Second pass: adds foreign keys only where both the owning table and the referenced table
        /// are in tableList. ret is returned unchanged unless an exception escapes, in which case
        /// it is set to false. The new statements are appended to DDL instead of replacing it.
        /// </summary>
        public static bool GenFKDDL(List<string> errorList, List<string> tableList, ref bool ret, OracleConnection conn, ref string DDL, ExportForm expFrm)
        {
            StringBuilder sbTotalDDL = new StringBuilder();
            // A fresh list, so foreign key names are kept distinct only among those created in
            // this call.
            List<string> indexList = new List<string>();
            conn.Open();
            OracleTransaction trans = conn.BeginTransaction();
            OracleDBWrite oraWrite = new OracleDBWrite();
            // Removed first, so a form that exports again keeps one subscription of each.
            expFrm.CancelProcessing -= new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete -= new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            expFrm.CancelProcessing += new ExportForm.CancelProcessingHandler(expFrm_CancelProcessing);
            expFrm.ProcessingComplete += new ExportForm.ProcessingCompleteHandler(expFrm_ProcessingComplete);
            try
            {
                OracleCommand tempCommand;
                foreach (D2DTable table in D2DSourceData.Tables)
                {

                    if (cancelProcessing)
                    {
                        break;
                    }
                    // Checks the table against tableList, so tables that failed or were not chosen
                    // in GenDDL get no foreign keys.
                    if (table.Chosen && tableList.Contains(table.Name))
                    {
                        
                        string tempTableName = table.Name;
                        if (table.Name.Length > 24)
                        {
                            tempTableName = table.Name.Substring(0, 24);
                        }
                        foreach (D2DForeignKey fgnKey in table.ForeignKeys)
                        {
                            // The referenced table is checked against tableList by its full source
                            // name. It is then cut to 24 characters, the same way as table names,
                            // so it matches the name that was created.
                            if (fgnKey.Chosen && tableList.Contains(fgnKey.PrimaryKeyTable))
                            {
                                string tempFnTableName = fgnKey.PrimaryKeyTable;
                                if (tempFnTableName.Length > 24)
                                {
                                    tempFnTableName = tempFnTableName.Substring(0, 24);
                                }
                                // Foreign key names get the same 20-character cut and _1 to _99
                                // suffix as index names.
                                string tempFKName = fgnKey.Name;
                                if (tempFKName.Length > 20)
                                {
                                    tempFKName = tempFKName.Substring(0, 20);
                                }
                                int indexNbrSuffix = 0;
                                for (int indexloop = 1; indexloop < 100; indexloop++)
                                {
                                    if (!indexList.Contains(tempFKName + "_" + indexloop.ToString()))
                                    {
                                        indexNbrSuffix = indexloop;
                                        break;
                                    }
                                }
                                string newFKName = tempFKName + "_" + indexNbrSuffix.ToString();
                                indexList.Add(newFKName);

                                string ddl = oraWrite.CreateForeignKey(fgnKey, newFKName, tempTableName, tempFnTableName);
                                tempCommand = new OracleCommand(ddl, conn);
                                tempCommand.CommandType = CommandType.Text;
                                try
                                {
                                    tempCommand.ExecuteNonQuery();
                                    sbTotalDDL.AppendLine(ddl);
                                }
                                catch (OracleException ex)
                                {
                                    errorList.Add("Error adding Foreign Key " + fgnKey.Name + " (" + newFKName + "): " + ex.Message);
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                trans.Rollback();
                errorList.Add(ex.Message);
                ret = false;
            }
            finally
            {
                if (conn.State != ConnectionState.Closed)
                    conn.Close();
            }

            DDL += sbTotalDDL.ToString();

            return ret;
        }
        /// <summary>
        /// Set by the form's cancel event; the running loops see it at their next table or view.
        /// </summary>
        private static void expFrm_CancelProcessing(object sender, EventArgs e)
        {
            cancelProcessing = true;
        }

        /// <summary>
        /// Cleared when the form reports completion, so a later export starts uncancelled.
        /// </summary>
        private static void expFrm_ProcessingComplete(object sender, EventArgs e)
        {
            cancelProcessing = false;
        }

        /// <summary>
        /// Appends a ':column,' placeholder to sbDest for each non-null column, closes the list
        /// with ') ', binds the values under the same names and runs the statement. Null columns
        /// are left out of both the placeholders and the parameters. sbLog receives literal text of
        /// the same values, used only for the log.
        /// </summary>
        public static void CopyToOracle(DataTable srcDT, DataRow row, StringBuilder sbDest, StringBuilder sbLog)
        {
            foreach (DataColumn column in srcDT.Columns)
            {
                if (!row[column].Equals(DBNull.Value))
                {
                    string colParName = ":" + column.ColumnName;
                    sbDest.Append(colParName + ",");
                    // Quotes are doubled only in the log text: O'Brien becomes 'O''Brien'. The
                    // values bound below do not pass through this step.
                    string sVal = row[column].ToString().Replace("'", "''");
                    if (column.DataType.Name == "String")
                    {
                        sVal = "'" + sVal + "'";
                    }
                    else if (column.DataType.Name == "DateTime")
                    {
                        DateTime dt = Convert.ToDateTime(sVal);
                        // Dates are logged as an Oracle to_date call whose format string matches
                        // the .NET pattern used to print the value.
                        sVal = "to_date('" + String.Format("{0:dd-MMM-yyyy HH:mm:ss}", dt) + "', 'dd-mon-yyyy hh24:mi:ss')";
                    }
                    else if (column.DataType.Name == "Byte[]")
                    {
                        // Byte arrays are logged as hex: the bytes 0A and FF give 0x0AFF.
                        sVal = " 0x" + BitConverter.ToString((byte[])row[column]).Replace("-", string.Empty) + " ";
                    }
                    sbLog.Append(sVal + ",");
                }
            }

            #region TrailingComma handling
            // The closing ') ' is added only when the text ends in a comma, so the caller's
            // opening text must come before the placeholders.
            int lastComma = sbDest.ToString().LastIndexOf(",");
            if (lastComma.Equals(sbDest.ToString().Length - 1))
            {
                sbDest.Remove(sbDest.ToString().Length - 1, 1);
                sbDest.Append(") ");
            }

            if (sbLog.ToString().LastIndexOf(",").Equals(sbLog.ToString().Length - 1))
            {
                sbLog.Remove(sbLog.ToString().Length - 1, 1);
                sbLog.Append(") ");
            }
            #endregion
            // A new destination connection is opened for each row and disposed at the end of the
            // using block.
            using (OracleConnection destConn = new OracleConnection(D2DDestData.DestinationConnectionString))
            {
                destConn.Open();
                // Parameters are added in the same column order and under the same names as the
                // placeholders written above.
                using (OracleCommand cmd = new OracleCommand(sbDest.ToString(), destConn))
                {
                    //add param values
                    foreach (DataColumn column in srcDT.Columns)
                    {
                        if (!row[column].Equals(DBNull.Value))
                        {
                            if (column.DataType.Name == "String")
                            {
                                cmd.Parameters.Add(":" + column.ColumnName, row[column].ToString());
                            }
                            else if (column.DataType.Name == "DateTime")
                            {
                                cmd.Parameters.Add(":" + column.ColumnName, Convert.ToDateTime(row[column]));
                            }
                            else if (column.DataType.Name == "Byte[]")
                            {
                                cmd.Parameters.Add(":" + column.ColumnName, (Byte[])row[column]);
                            }
                            else if (column.DataType.Name == "Boolean")
                            {
                                // Booleans are bound as the character 'Y' or 'N'.
                                if (Convert.ToBoolean(row[column]))
                                    cmd.Parameters.Add(":" + column.ColumnName, 'Y');
                                else
                                    cmd.Parameters.Add(":" + column.ColumnName, 'N');
                            }
                            else if (column.DataType == typeof(decimal) || column.DataType == typeof(double) || column.DataType == typeof(float))
                            {
                                // Decimal, double and float values are bound as their own objects,
                                // not as text.
                                cmd.Parameters.Add(":" + column.ColumnName, row[column]);
                            }
                            else
                            {
                                // Any other type, whole numbers included, is bound as its
                                // ToString() text and converted by the database.
                                cmd.Parameters.Add(":" + column.ColumnName, row[column].ToString());
                            }
                        }
                    }
                    cmd.CommandType = CommandType.Text;
                    // The log line is written before the statement runs, so it is recorded even if
                    // the insert fails.
                    Data2Data.D2DUtils.WriteToDataLog(sbLog.ToString());
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }
}
