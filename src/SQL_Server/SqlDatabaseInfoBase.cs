/*
 * Reads SQL Server catalog metadata into DataTables: tables, primary keys, foreign keys and their
 * columns, indexes, views and columns. Some methods hand the SqlConnection to the base class's
 * versions, while the others build a text SqlCommand with named parameters, turning a null
 * argument into DBNull.Value, and load the whole result with DataTable.Load. Every query runs on
 * the connection passed in, which must already be open, since ExecuteReader fails on a closed
 * connection.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Data.Sql;
using System.Data.SqlClient;

using Data2Data.Base_Classes;

namespace Data2Data.SQL_Server
{
    public class SqlDatabaseInfoBase : Data2Data.Base_Classes.D2DDatabaseInfoBase
    {
        /// Gets schema tables
        public DataTable GetSchemaTables(SqlConnection conn, string owner)
        {
            // Forwards to the base class implementation with the same arguments, so the result
            // depends entirely on it.
            return base.GetSchemaTables(conn, owner);
        }

        ///  Gets schema primary keys
        public DataTable GetSchemaPrimaryKeys(SqlConnection conn, string owner, string tableName)
        {
            // Only the primary key index of the owner's table is returned, clustered or not.
            string strSQL = "select sys.indexes.* from sys.indexes, sys.tables " +
                            "where sys.indexes.is_primary_key = 1 and sys.indexes.object_id = sys.tables.object_id " +
                            "and sys.tables.name = @tableName and schema_name(sys.tables.schema_id) = @owner";
            SqlCommand myCommand = new SqlCommand(strSQL, conn);
            myCommand.CommandType = CommandType.Text;
            // Under SQL's usual null handling, = NULL matches no row, so a null owner or tableName
            // yields an empty table rather than every table's keys.
            myCommand.Parameters.AddWithValue("@owner", (object)owner ?? DBNull.Value);
            myCommand.Parameters.AddWithValue("@tableName", (object)tableName ?? DBNull.Value);
            DataTable DT = new DataTable();
            // The DataTable takes its columns from the reader, so callers get every sys.indexes
            // column, such as name and index_id, with one row per primary key.
            DT.Load(myCommand.ExecuteReader());
            return DT;
            
        }

        ///  Gets schema foreign keys
        public DataTable GetSchemaForeignKeys(SqlConnection conn, string owner, string tableName)
        {
            return base.GetSchemaForeignKeys(conn, owner, tableName);
        }
        ///   Gets schema foreign key columns
        public DataTable GetSchemaForeignKeyColumns(SqlConnection conn, string owner, string fkName)
        {
            // Walks from the named foreign key to its columns, then through
            // Referential_Constraints to the unique or primary key it references and that key's
            // columns, pairing the two sides by ordinal_position. A two-column key thus yields two
            // rows: foreign key position 1 beside referenced position 1, then 2 beside 2.
            string strSQL = "SELECT FK.constraint_name fk_name, FK.table_name fk_table_name, FKU.column_name fk_column_name, UK.constraint_name pk_name, UK.table_name pk_table_name, UKU.column_name pk_column_name, FKU.ordinal_position " +
                            "   FROM Information_Schema.Table_Constraints AS FK " +
                            "   INNER JOIN Information_Schema.Key_Column_Usage AS FKU " +
                            "       ON FK.constraint_type = 'FOREIGN KEY' " +
                            "       AND FKU.constraint_name = FK.constraint_name " +
                            "   AND FKU.constraint_name = @fkName " +
                            "   INNER JOIN Information_Schema.Referential_Constraints AS RC " +
                            "       ON RC.constraint_name = FK.constraint_name " +
                            "   INNER JOIN Information_Schema.Table_Constraints AS UK " +
                            "       ON UK.constraint_name = RC.unique_constraint_name " +
                            "   INNER JOIN Information_Schema.Key_Column_Usage AS UKU " +
                            "       ON UKU.constraint_name = UK.constraint_name " +
                            "       AND UKU.ordinal_position = FKU.ordinal_position";

            SqlCommand myCommand = new SqlCommand(strSQL, conn);
            myCommand.CommandType = CommandType.Text;
            myCommand.Parameters.AddWithValue("@fkName", (object)fkName ?? DBNull.Value);
            DataTable DT = new DataTable();
            DT.Load(myCommand.ExecuteReader());
            // Load has already read every row by this point, so the command is no longer needed.
            myCommand.Dispose();
            return DT;
        }

        ///   Gets schema indexes
        public DataTable GetSchemaIndexes(SqlConnection conn, string owner, string tableName)
        {
            return base.GetSchemaIndexes(conn, owner, tableName);
        }
        ///   Gets schema index columns
        public DataTable GetSchemaIndexColumns(SqlConnection conn)
        {
            return base.GetSchemaIndexColumns(conn);
        }
        ///   Gets views
        public DataTable GetSchemaViews(SqlConnection conn, string owner)
        {
            // INFORMATION_SCHEMA.VIEWS lists only views of the connection's current database, so
            // this returns that database's views whose schema equals owner.
            string strSQL = "select * from INFORMATION_SCHEMA.VIEWS where table_schema = @owner";
            SqlCommand myCommand = new SqlCommand(strSQL, conn);
            myCommand.CommandType = CommandType.Text;
            myCommand.Parameters.AddWithValue("@owner", (object)owner ?? DBNull.Value);
            DataTable DT = new DataTable();
            DT.Load(myCommand.ExecuteReader());
            myCommand.Dispose();
            return DT;
        }
        ///   Gets columns for a view
        public DataTable GetViewColumns(SqlConnection conn, string owner, string viewName)
        {
            // Forwards to the two-argument GetViewColumns overload with conn and viewName.
            return GetViewColumns(conn,viewName);
        }
        ///   Gets columns for a table
        public DataTable GetSchemaColumns(SqlConnection conn, string owner, string tableName)
        {
            // Restriction order for Columns is catalog, owner, table.
            return conn.GetSchema("Columns", new string[] { null, owner, tableName });
        }
    }


}
