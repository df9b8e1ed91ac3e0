/*
 * Reads schema metadata through an OleDbConnection, mostly with GetOleDbSchemaTable and positional
 * OLE DB restriction arrays. Where a rowset has no restriction for the needed name, it reads a
 * wider rowset and copies the matching rows into an empty clone, so a miss gives an empty table
 * rather than null. GetSchemaIndexes drops primary key indexes and any index whose name matches a
 * foreign key of the same table. These methods take OleDbConnection, so they overload the base
 * class's DbConnection versions, and a call with an OleDbConnection-typed argument resolves to
 * them.
 */
using System;
using System.Data;
using System.Data.OleDb;
using Data2Data.Base_Classes;

namespace Data2Data.OleDb
{
    public class OleDBDatabaseInfoBase : D2DDatabaseInfoBase
    {
        public DataTable GetSchemaTables(System.Data.OleDb.OleDbConnection conn)
        {
            if (conn == null)
                return null;

            // The fourth restriction, table type, keeps only TABLE rows, which leaves views and
            // system tables out.
            return conn.GetOleDbSchemaTable(OleDbSchemaGuid.Tables,
                                                    new object[] { null, null, null, "TABLE" });
        }

        public DataTable GetPrimaryKeys(OleDbConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            return conn.GetOleDbSchemaTable(OleDbSchemaGuid.Primary_Keys, new object[] { null, null, tableName });
        }

        public DataTable GetSchemaForeignKeys(OleDbConnection conn, string tableName)
        {
           if (conn == null)
               return null;

            // The table name goes in the sixth slot, the foreign key table name, so the result
            // lists the keys declared on tableName.
            return conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, new object[] { null, null, null, null, null, tableName });
        }


        public DataTable GetSchemaForeignKeyColumns(OleDbConnection conn, string fkName)
        {
            if (conn == null)
                return null;

            // The Foreign_Keys rowset has a row per key column, but no restriction on the key's
            // name, so the rows are filtered here.
            DataTable data = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Foreign_Keys, null);
            // Clone copies the columns but no rows; the == test is exact and case-sensitive.
            DataTable dtResults = data.Clone();
            foreach (DataRow dr in data.Rows)
            {
                if (dr["FK_NAME"].ToString() == fkName)
                {
                    dtResults.ImportRow(dr);
                }
            }
            return dtResults;
        }

        public DataTable GetSchemaIndexes(OleDbConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            // The fifth restriction is the table name. The rowset has one row per index column, so
            // every column row of a kept index is kept.
            DataTable data = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes,new object[] {null,null,null,null,tableName});
                        DataTable dtResults = data.Clone();
            
            foreach (DataRow dr in data.Rows)
            {
                if (!Convert.ToBoolean(dr["PRIMARY_KEY"]))
                {
                    bool copyToDataSet = true;
                    // The table's foreign key rows are read again for each non-primary-key index
                    // row. An index row is dropped when its INDEX_NAME equals the value at
                    // position 16 of any of them.
                    DataTable foreignKeys = this.GetSchemaForeignKeys(conn, tableName);

                    //loop through foreign keys and see if this index is the foreign key
                    foreach (DataRow fk in foreignKeys.Rows)
                    {
                        if (dr["INDEX_NAME"].ToString() == fk.ItemArray[16].ToString())
                        {
                            copyToDataSet = false;
                            break;
                        }
                    }

                    if (copyToDataSet)
                    {
                        dtResults.ImportRow(dr);
                    }
                }
            }

            return dtResults;
        }

        /// <summary>
        /// Reads the table's Indexes rowset, a row per index column, and filters by index name in
        /// memory.
        /// </summary>
        public DataTable GetSchemaIndexColumns(OleDbConnection conn, string tableName, string indexName)
        {
            DataTable data = conn.GetOleDbSchemaTable(OleDbSchemaGuid.Indexes, new object[] { null, null, null, null, tableName });

            DataTable dtResults = data.Clone();

            foreach (DataRow dr in data.Rows)
            {
                // The TABLE_NAME test repeats the restriction. DataRow lookup by name falls back
                // to a case-insensitive match, so index_name reaches the INDEX_NAME column.
                if (dr["TABLE_NAME"].ToString() == tableName && dr["index_name"].ToString() == indexName)
                {
                    dtResults.ImportRow(dr);
                }
            }

            return dtResults;
        }

        public DataTable GetSchemaViews(OleDbConnection conn)
        {
            if (conn == null)
                return null;

            return conn.GetSchema("Views");
        }

        public  DataTable GetSchemaColumns(OleDbConnection conn, string tableName)
        {
            if (conn == null)
                return null;

            // Views and Columns use the common GetSchema collections instead of an OleDb schema
            // GUID; the third Columns restriction is the table name.
            return conn.GetSchema("Columns", new string[] { null, null, tableName, null });
        }
    }
}
