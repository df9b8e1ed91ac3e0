/*
 * Wraps DbConnection.GetSchema to read table, key, index, column and view metadata through any
 * ADO.NET provider. Each method returns null when the connection is null. Otherwise it passes a
 * collection name and a restriction array straight through. A null entry leaves that restriction
 * unset, and the provider's restriction list decides what each position means.
 * OleDBDatabaseInfoBase derives from this class and adds OleDb-specific overloads.
 */
using System.Data.Common;
using System.Data;

namespace Data2Data.Base_Classes
{
    public abstract class D2DDatabaseInfoBase
    {
        /// <summary>
        /// The schema name goes in the second slot, and the fourth entry keeps only rows of type
        /// BASE TABLE, which leaves views out.
        /// </summary>
        public DataTable GetSchemaTables(DbConnection conn, string schemaName)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("Tables", new string[] { null, schemaName, null, "BASE TABLE" });
        }

        public DataTable GetSchemaPrimaryKeys(DbConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("PrimaryKeys", new string[] { null, tableName });
        }

        public DataTable GetSchemaForeignKeys(DbConnection conn, string schemaName, string tableName)
        {
           if (conn == null)
               return null;

            return conn.GetSchema("ForeignKeys", new string[] { null, schemaName, tableName, null });
        }
        
        public DataTable GetSchemaForeignKeyColumns(DbConnection conn, string schemaName, string fkName)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("ForeignKeyColumns", new string[] { null, schemaName, fkName, null });
        }

        public DataTable GetSchemaIndexes(DbConnection conn, string schemaName, string tableName)
        {
            if (conn == null)
                return null;
                        
            return conn.GetSchema("Indexes", new string[] {null, schemaName, tableName, null});
        }
        
        /// <summary>
        /// Only the third restriction, the table name, is set, so same-named tables in every schema
        /// contribute rows.
        /// </summary>
        public DataTable GetSchemaColumns(DbConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("Columns", new string[] {null, null, tableName});
        }

        /// <summary>
        /// With no restrictions, this returns index columns for every table the connection can see.
        /// </summary>
        public DataTable GetSchemaIndexColumns(DbConnection conn)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("IndexColumns");
        }

        public DataTable GetSchemaViews(DbConnection conn)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("Views");
        }

        public DataTable GetViewColumns(DbConnection conn, string viewName)
        {
           if (conn == null)
               return null;

            return conn.GetSchema("ViewColumns", new string[] { null, null, viewName });
        }
    
    }
}
