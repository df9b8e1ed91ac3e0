/*
 * Reads MySQL schema metadata through MySqlConnection.GetSchema and narrows it to one schema and
 * table. Most methods fetch a whole collection and Clone it to get an empty table with the same
 * columns. They then ImportRow only the matching rows, comparing names with exact, case-sensitive
 * string equality. GetSchemaIndexes reads the foreign key collection first, so that primary key
 * indexes and indexes named like a foreign key constraint are left out; the primary and foreign
 * key methods cover those.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Data2Data.Base_Classes;

namespace Data2Data.MySQL
{
    /// <summary>
    /// Adds MySQL-specific schema queries to D2DDatabaseInfoBase. Each method takes an open
    /// connection as a parameter and keeps no state between calls.
    /// </summary>
    public class MySQLDatabaseInfoBase : D2DDatabaseInfoBase
    {
        public DataTable GetSchemaTables(MySqlConnection conn, string owner)
        {
            // The second restriction is the owner's schema, and the fourth selects only the
            // "BASE TABLE" type, which leaves views out.
            return conn.GetSchema("Tables", new string[4] { null, owner, null, "BASE TABLE" });
        }

        /// <summary>
        /// Gets every index in the database and keeps the PRIMARY ones for tableName in the
        /// owner's schema.
        /// </summary>
        public DataTable GetSchemaPrimaryKeys(MySqlConnection conn, string owner, string tableName)
        {
            // No restrictions are passed, so all filtering happens in the loop. PRIMARY is read
            // with Convert.ToBoolean, which throws if that column holds DBNull.
            DataTable srcTableIndexes = conn.GetSchema("Indexes", new string[3] { null, null, null });
            // Clone copies the column layout but no rows, so the result starts empty and keeps the
            // same columns as the full collection.
            DataTable srcTablePriKeys = srcTableIndexes.Clone();
            foreach (DataRow row in srcTableIndexes.Rows)
            {
                if (row["index_schema"].ToString() == owner &&
                    row["TABLE_NAME"].ToString() == tableName && Convert.ToBoolean(row["PRIMARY"]))
                {
                    srcTablePriKeys.ImportRow(row);
                }
            }
            return srcTablePriKeys;
        }

        /// <summary>
        /// Returns the foreign key rows for one table. The full collection is disposed in finally
        /// once the matching rows are copied into the clone. If GetSchema throws, the exception
        /// still reaches the caller after that.
        /// </summary>
        public DataTable GetSchemaForeignKeys(MySqlConnection conn, string owner, string tableName)
        {
            DataTable srcFKKeysTable = new DataTable();
            DataTable tempDT = new DataTable();
            try
            {
                //Foreign keys
                srcFKKeysTable = conn.GetSchema("Foreign Keys");
                tempDT = srcFKKeysTable.Clone();
                foreach (DataRow row in srcFKKeysTable.Rows)
                {
                    if (row["table_schema"].ToString() == owner &&
                        row["table_name"].ToString() == tableName)
                    {
                        tempDT.ImportRow(row);
                    }
                }
            }
            finally
            {
                srcFKKeysTable.Dispose();
            }
            return tempDT;
        }

        /// <summary>
        /// Follows the same pattern as GetSchemaForeignKeys, further narrowed to the single
        /// constraint named fkName.
        /// </summary>
        public DataTable GetSchemaForeignKeyColumns(MySqlConnection conn, string owner, string tableName, string fkName)
        {
            DataTable srcFKColsTable = new DataTable();
            DataTable tempDT = new DataTable();
            try
            {
                //Foreign keys columns
                srcFKColsTable = conn.GetSchema("Foreign Key Columns");
                tempDT = srcFKColsTable.Clone();
                foreach (DataRow row in srcFKColsTable.Rows)
                {
                    if (row["table_schema"].ToString() == owner &&
                        row["constraint_name"].ToString() == fkName &&
                        row["table_name"].ToString() == tableName)
                    {
                        tempDT.ImportRow(row);
                    }
                }
            }
            finally
            {
                srcFKColsTable.Dispose();
            }
            return tempDT;
        }

        /// <summary>
        /// Returns the secondary indexes of one table. For example, if the table has a foreign key
        /// constraint fk_a and an index also named fk_a, that index is left out.
        /// </summary>
        public DataTable GetSchemaIndexes(MySqlConnection conn, string database, string tableName)
        {
            DataTable srcFKKeysTable = conn.GetSchema("Foreign Keys");
            List<string> fkNames = new List<string>();
            foreach (DataRow row in srcFKKeysTable.Rows)
            {
                if (row["table_schema"].ToString() == database &&
                    row["table_name"].ToString() == tableName)
                {
                    fkNames.Add(row["constraint_name"].ToString());
                }
            }
            DataTable srcIndexesTable = conn.GetSchema("Indexes");
            DataTable tempDT = srcIndexesTable.Clone();
            foreach (DataRow row in srcIndexesTable.Rows)
            {
                if (row["index_schema"].ToString() == database &&
                    row["TABLE_NAME"].ToString() == tableName &&
                    !Convert.ToBoolean(row["PRIMARY"]) &&
                    !fkNames.Contains(row["index_name"].ToString()))
                {
                    tempDT.ImportRow(row);
                }
            }
            return tempDT;
        }

        /// <summary>
        /// Returns the column rows of one index. The full collection is disposed after the matching
        /// rows are copied.
        /// </summary>
        public DataTable GetSchemaIndexColumns(MySqlConnection conn, string database, string tableName, string indexName)
        {
            DataTable srcIdxCols = conn.GetSchema("IndexColumns");
            DataTable tempDT = srcIdxCols.Clone();
            foreach (DataRow row in srcIdxCols.Rows)
            {
                if (row["index_schema"].ToString() == database &&
                    row["TABLE_NAME"].ToString() == tableName &&
                    row["index_name"].ToString() == indexName)
                {
                    tempDT.ImportRow(row);
                }
            }
            srcIdxCols.Dispose();
            return tempDT;
        }

        /// <summary>
        /// The restriction order is catalog, then schema, so only views in owner's schema are
        /// returned.
        /// </summary>
        public DataTable GetSchemaViews(MySqlConnection conn, string owner)
        {
            return conn.GetSchema("Views", new string[2] { null, owner });
        }

        /// <summary>
        /// Delegates to the base class implementation with the same connection and view name.
        /// </summary>
        public DataTable GetViewColumns(MySqlConnection conn, string viewName)
        {
            return base.GetViewColumns(conn, viewName);
        }

        public DataTable GetSchemaColumns(MySqlConnection conn, string tableName)
        {
            // Restricted to the connection's schema, so a table of the same name in another
            // schema adds no columns.
            return conn.GetSchema("Columns", new string[3] { null, conn.Database, tableName });
        }
    }
}
