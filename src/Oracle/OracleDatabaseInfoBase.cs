using Data2Data.Base_Classes;
using Oracle.DataAccess.Client;
using System.Data;

namespace Data2Data.Oracle
{
    public class OracleDatabaseInfoBase : D2DDatabaseInfoBase
    {
        #region Schema

        /// <summary>
        /// Get the database schema tables
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <returns></returns>
        public DataTable GetSchemaTables(OracleConnection conn)
        {
            // Each schema query returns null for a null connection instead of throwing.
            if (conn == null)
                return null;

            return conn.GetSchema("Tables");
        }

        /// <summary>
        /// Get the database primary keys
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="tableName">table name</param>
        /// <returns></returns>
        public DataTable GetPrimaryKeys(OracleConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            // The second restriction slot is the table name; a null first slot leaves the owner
            // unfiltered.
            return conn.GetSchema("PrimaryKeys", new string[] { null, tableName });
        }

        /// <summary>
        /// Get the database foreign keys
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="tableName">table name</param>
        /// <returns></returns>
        public DataTable GetSchemaForeignKeys(OracleConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("ForeignKeys", new string[] { null, tableName });
        }

        /// <summary>
        /// Get the database foreign keys columns
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="fkName">foreign key name</param>
        /// <returns></returns>
        public DataTable GetSchemaForeignKeyColumns(OracleConnection conn, string fkName)
        {
            if (conn == null)
                return null;

            // Only the third slot, the constraint name, is set, so matches come from every owner
            // and table.
            return conn.GetSchema("ForeignKeyColumns", new string[] { null, null, fkName });
        }

        /// <summary>
        /// Get the database index
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="schemaName">schema name</param>
        /// <param name="tableName">table name</param>
        /// <returns></returns>
        public DataTable GetSchemaIndexes(OracleConnection conn, string schemaName, string tableName)
        {
            // An empty schema name returns null rather than an unfiltered result, so callers must
            // handle null as well as an empty table.
            if (conn == null || string.IsNullOrEmpty(schemaName))
                return null;

            // Restriction order for IndexColumns is owner, index name, table owner, table name, so
            // only the third and fourth slots are filled. The schema is upper-cased because Oracle
            // stores unquoted names in upper case.
            return conn.GetSchema("IndexColumns", new string[] { null, null, schemaName.ToUpper(), tableName });
        }

        /// <summary>
        /// Get the database views
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="schemaName">schema name</param>
        /// <returns></returns>
        public DataTable GetSchemaViews(OracleConnection conn, string schemaName)
        {
            if (conn == null || string.IsNullOrEmpty(schemaName))
                return null;

            // Views restrict on owner only, upper-cased for the same reason as indexes.
            return conn.GetSchema("Views", new string[] { schemaName.ToUpper() });
        }

        /// <summary>
        /// Get the database columns
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="tableName">table name</param>
        /// <returns></returns>
        public DataTable GetSchemaColumns(OracleConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            // Null owner and column slots return every column of the named table across all
            // owners.
            return conn.GetSchema("Columns", new string[] { null, tableName, null });
        }

        #endregion
    }
}
