using System;
using System.Data.Common;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Data2Data.Interfaces;

namespace Data2Data.SQL_Server
{
    /// <summary>
    /// Writes SQL Server DDL from the source schema. The column type mapping depends on the runtime
    /// type name of the source login control.
    /// </summary>
    public class SqlDBWrite : IDBWrite
    {
        /// <summary>
        /// SQL object writing class for SQL server.
        /// </summary>
        public SqlDBWrite()
        {
        }


        /// <summary>
        /// Creates the Sql statement to create a table.
        /// </summary>
        /// <param name="table">Table to create.</param>
        /// <param name="sourceLogin">Control that contains source database connection properties.</param>
        /// <param name="tablePartialName">Name of the table to create.</param>
        /// <returns>SQL statement.</returns>
        public string CreateTable(D2DTable table, Control sourceLogin, string tablePartialName)
        {
            // Columns are emitted in Order sequence 1..Count, not in collection order. Each pass
            // takes the first field whose Order equals i. A field whose Order is outside that
            // range is never written. With an empty Fields collection the body is just "(" and " )
            // ".
            StringBuilder sb = new StringBuilder();

            //setup the start of the create statement
            sb.AppendLine("CREATE TABLE [" + tablePartialName + "] ");
            sb.AppendLine("( ");

            //add each column
            for (int i = 1; i <= table.Fields.Count; i++)
            {
                // This nested scan costs Count squared comparisons. That is acceptable for typical
                // column counts.
                foreach (D2DField fld in table.Fields)
                {
                    if (fld.Order == i)
                    {
                        // The column name is bracketed like the table name, so reserved words
                        // and spaces are kept.
                        sb.Append("[" + fld.Name + "] " + TranslateDataType(fld, sourceLogin) + " ");

                        if (fld.Nullable == false)
                        {
                            sb.Append("NOT NULL ");
                        }

                        // The separator depends on the position i, not on whether a later field
                        // exists. So Order values are expected to cover 1..Count with no gaps.
                        if (i < table.Fields.Count)
                        {
                            sb.AppendLine(", ");
                        }
                        else
                        {
                            sb.AppendLine();
                        }

                        // Stops after the first match, so if two fields share an Order value only
                        // the first is written.
                        break;
                    }

                }

            }

            sb.AppendLine(" ) ");

            //add information to datadictionary, this is used when creating the constraints
            D2DDestData.DestTable dt = new D2DDestData.DestTable();
            // This entry is added on every call, including a second call for the same table. The
            // constraint-building code later looks up the destination name by SourceName.
            dt.Name = tablePartialName;
            dt.SourceName = table.Name;
            D2DDestData.Tables.Add(dt);

            return sb.ToString();

        }


        /// <summary>
        /// Not used for this database; always returns null.
        /// </summary>
        /// <param name="column">Column to create.</param>
        /// <returns>Always null.</returns>
        public string CreateColumn(D2DField column)
        {
            return null;
        }


        /// <summary>
        /// Creates the Sql statement to create a primary key.
        /// </summary>
        /// <param name="priKey">Primary key to create.</param>
        /// <param name="sourceLogin">Control that contains source database connection properties.</param>
        /// <param name="newTableName">Name of table being created.</param>
        /// <returns>SQL statement.</returns>
        public string CreatePrimaryKey(D2DPrimaryKey priKey, Control sourceLogin, string newTableName)
        {
            StringBuilder sb = new StringBuilder();

            // This changes the caller's primary key object, not only the statement. Any later use
            // of priKey.Name sees the truncated value. For example, a 130-character name keeps its
            // first 128 characters.
            if (priKey.Name.Length > 128) //max length for constraint names is 128
            {
                priKey.Name = priKey.Name.Substring(0, 128);
            }

            //MySql data converter doesn't retain the same name that is given
            //at the source in the index name.  To ensure that we don't create
            //duplicate names in the destination, just use the table name with
            //_PK at the end as the name.
            string pkName = priKey.Name;

            // The check compares type names as strings, so renaming either login class silently
            // turns this path off. For example, table "Orders" gets the constraint "Orders_PK".
            if (sourceLogin.GetType().Name.Equals("MySQLLogin") || sourceLogin.GetType().Name.Equals("OleDBLogin"))
            {
                pkName = newTableName + "_PK";
            }

            //setup the start of the primary key constraint
            sb.AppendLine("ALTER TABLE [" + newTableName + "] ");
            // The constraint name is bracketed here, so names with spaces are accepted.
            sb.AppendLine("ADD CONSTRAINT [" + pkName + "] PRIMARY KEY ");
            sb.AppendLine("(");


            //add each field (order by the Order field)
            for (int i = 1; i <= priKey.Fields.Count; i++)
            {
                // Key columns follow the same Order 1..Count rule as CreateTable. Gaps or
                // duplicates change the column list.
                foreach (D2DField fld in priKey.Fields)
                {
                    if (fld.Order == i)
                    {
                        sb.Append("[" + fld.Name + "]");

                        if (i < priKey.Fields.Count)
                        {
                            sb.AppendLine(", ");
                        }
                        else
                        {
                            sb.AppendLine();
                        }

                        break;
                    }

                }

            }

            sb.AppendLine(") ");


            return sb.ToString();

        }


        /// <summary>
        /// Creates the Sql statement to create a foreign key.
        /// </summary>
        /// <param name="fgnKey">Foreign key to create.</param>
        /// <param name="newFKName">Name of Foreign Key constraint being created.</param>
        /// <param name="newTableName">Name of table the Foreign Key is on.</param>
        /// <param name="newFKPriKeyTableName">Name of table that contains the primary key the foreign key is referencing.</param>
        /// <returns>SQL statement.</returns>
        public string CreateForeignKey(D2DForeignKey fgnKey, string newFKName, string newTableName, string newFKPriKeyTableName)
        {
            StringBuilder sb = new StringBuilder();

            //setup the start of the foreign key constraint
            sb.AppendLine("ALTER TABLE [" + newTableName + "] ");
            // The foreign key name is written without brackets, unlike the primary key name.
            sb.AppendLine("ADD CONSTRAINT " + newFKName + " FOREIGN KEY ");
            sb.AppendLine("(");

            //add each field in the foreign key (order by the Order field)
            for (int i = 1; i <= fgnKey.Fields.Count; i++)
            {
                // The local columns follow the same Order 1..Count rule as the other builders.
                foreach (D2DField fld in fgnKey.Fields)
                {
                    if (fld.Order == i)
                    {
                        sb.Append("[" + fld.Name + "]");

                        if (i < fgnKey.Fields.Count)
                        {
                            sb.AppendLine(", ");
                        }
                        else
                        {
                            sb.AppendLine();
                        }

                        break;
                    }

                }

            }

            sb.AppendLine(") ");

            // The referenced table name comes from the caller. The referenced column list is
            // looked up from the source schema instead.
            sb.AppendLine("REFERENCES [" + newFKPriKeyTableName + "] ");
            sb.AppendLine("(");

            // Every primary key in D2DSourceData whose Table matches is appended. If none matches,
            // the column list is left empty between the parentheses.
            foreach (D2DTable tbl in D2DSourceData.Tables)
            {
                foreach (D2DPrimaryKey pri in tbl.PrimaryKeys)
                {
                    if (pri.Table == fgnKey.PrimaryKeyTable)
                    {
                        //add each field in the referenced prmary key (order by the Order field)
                        for (int i = 1; i <= pri.Fields.Count; i++)
                        {
                            // Referenced columns are ordered by their own Order values, 1..Count,
                            // independent of the foreign key's column order.
                            foreach (D2DField fld in pri.Fields)
                            {
                                if (fld.Order == i)
                                {
                                    sb.Append("[" + fld.Name + "]");

                                    if (i < pri.Fields.Count)
                                    {
                                        sb.AppendLine(", ");
                                    }
                                    else
                                    {
                                        sb.AppendLine();
                                    }

                                    break;
                                }

                            }

                        }
                    }

                }

            }

            sb.AppendLine(") ");


            return sb.ToString();

        }


        /// <summary>
        /// Creates the Sql statement to create an index.
        /// </summary>
        /// <param name="index">Index to create.</param>
        /// <param name="newIndexName">Name of index being created.</param>
        /// <param name="newTableName">Name of table that the index in on.</param>
        /// <returns>SQL statement.</returns>
        public string CreateIndex(D2DIndex index, string newIndexName, string newTableName)
        {
            StringBuilder sb = new StringBuilder();

            //setup the start of the index
            sb.AppendLine("CREATE INDEX [" + newIndexName + "] ON [" + newTableName + "] ");
            sb.AppendLine("(");


            //add each field in the index (order by the Order field)
            for (int i = 1; i <= index.Fields.Count; i++)
            {
                // Index columns follow the Order 1..Count rule. Sort direction is not written, so
                // every column gets the server default.
                foreach (D2DField fld in index.Fields)
                {
                    if (fld.Order == i)
                    {
                        sb.Append("[" + fld.Name + "]");

                        if (i < index.Fields.Count)
                        {
                            sb.AppendLine(", ");
                        }
                        else
                        {
                            sb.AppendLine();
                        }

                        break;
                    }

                }

            }

            sb.AppendLine(") ");


            return sb.ToString();

        }

        /// <summary>
        /// Translates the Sql statement for the source DBMS to work with the
        /// destination DBMS.
        /// </summary>
        /// <param name="view">View to create.</param>
        /// <param name="newViewName">Name of view being created.</param>
        /// <returns>SQL statement.</returns>
        public string CreateView(D2DView view, string newViewName)
        {
            StringBuilder sb = new StringBuilder();

            // The view body is passed through as source SQL. Only the clause "WITH READ ONLY" and
            // backtick quoting are removed. Any other dialect-specific syntax reaches the
            // destination unchanged.
            sb.AppendLine("CREATE VIEW " + newViewName + " AS ");
            // Replace is case-sensitive, so a lower-case "with read only" is kept.
            sb.AppendLine(view.Sql.Replace("WITH READ ONLY", "").Replace("`", string.Empty));

            return sb.ToString();

        }

        /// <summary>
        /// Translates the data type of the source DBMS to a correct corresponding
        /// data type for the destination DBMS.
        /// </summary>
        /// <param name="field">D2DField object.</param>
        /// <param name="sourceLogin">Control that contains source database connection properties.</param>
        /// <returns>Data type in the destination DBMS.</returns>
        public string TranslateDataType(D2DField field, Control sourceLogin)
        {
            // If the source login type matches none of the branches, an empty string is returned.
            // The column is then written with no type.
            string type = string.Empty;

            //Oracle
            if (sourceLogin.GetType().Name.Equals("OracleLogin"))
            {
                // The comparisons are exact and case-sensitive against the DataType text that the
                // source reader stores.
                if (field.DataType == "NUMBER")
                {
                    // Precision and scale both 0 map to INT. Otherwise the values are copied
                    // through, for example NUMBER with precision 10 and scale 2 becomes
                    // NUMERIC(10,2).
                    if (field.Precision == 0 && field.Scale == 0)
                    {
                        type = "INT";
                    }
                    else
                    {
                        type = "NUMERIC(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                else if (field.DataType == "FLOAT" || field.DataType == "REAL")
                {
                    type = "FLOAT";
                }
                else if (field.DataType == "BFILE" || field.DataType == "BLOB")
                {
                    type = "VARBINARY(MAX)";
                }
                else if (field.DataType == "CHAR")
                {
                    type = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "LONG")
                {
                    type = "VARCHAR(MAX)";
                }
                else if (field.DataType == "CLOB")
                {
                    type = "TEXT";
                }
                else if (field.DataType == "NCLOB")
                {
                    type = "NVARCHAR(MAX)";
                }
                else if (field.DataType == "DATE" || field.DataType == "INTERVAL" || field.DataType == "TIMESTAMP")
                {
                    type = "DATETIME";
                }
                else if (field.DataType == "INT")
                {
                    type = "INT";
                }
                else if (field.DataType == "LONG RAW")
                {
                    type = "IMAGE";
                }
                else if (field.DataType == "NCHAR")
                {
                    type = "NCHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "NVARCHAR")
                {
                    type = "NVARCHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "RAW")
                {
                    type = "VARBINARY(" + field.CharSize + ")";
                }
                else if (field.DataType == "ROWID" || field.DataType == "UROWID")
                {
                    type = "CHAR(18)";
                }
                else if (field.DataType == "VARCHAR2")
                {
                    // A CharSize of -1 marks an unbounded length and maps to TEXT. Any other value
                    // is used directly, for example 50 gives VARCHAR(50).
                    if (field.CharSize == -1)
                    {
                        type = "TEXT";
                    }
                    else
                    {
                        type = "VARCHAR(" + field.CharSize + ")";
                    }
                }
                else
                {
                    // For unlisted Oracle types, CharSize -1 falls back to IMAGE and any other
                    // size to VARCHAR of that size.
                    if (field.CharSize == -1)
                    {
                        type = "IMAGE";
                    }
                    else
                    {
                        type = "VARCHAR(" + field.CharSize + ")";
                    }
                }
            }
            //MYSQL
            else if (sourceLogin.GetType().Name.Equals("MySQLLogin"))
            {
                if (field.DataType == "INT" || field.DataType == "INTEGER")
                {
                    type = "INT";
                }
                else if (field.DataType == "SMALLINT")
                {
                    type = "SMALLINT";
                }
                else if (field.DataType == "TINYINT")
                {
                    type = "TINYINT";
                }
                else if (field.DataType == "BIT")
                {
                    type = "BIT";
                }
                else if (field.DataType == "DECIMAL")
                {
                    // Precision and scale are copied without checks, so a DECIMAL(12,4) source
                    // becomes NUMERIC(12,4).
                    type = "NUMERIC(" + field.Precision + "," + field.Scale + ")";
                }
                else if (field.DataType == "DATETIME")
                {
                    type = "DATETIME";
                }
                else if (field.DataType == "REAL" || field.DataType == "FLOAT")
                {
                    type = "FLOAT";
                }
                else if (field.DataType == "CHAR")
                {
                    type = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "VARCHAR")
                {
                    type = "VARCHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "TEXT")
                {
                    type = "TEXT";
                }
                else if (field.DataType == "VARBINARY")
                {
                    type = "VARBINARY(MAX)";
                }
                else if (field.DataType == "LONGBLOB")
                {
                    type = "VARBINARY(MAX)";
                }
                else
                {
                    // For unlisted MySQL types, -1 means unbounded and gives IMAGE. Any other
                    // CharSize gives VARCHAR of that size.
                    if (field.CharSize == -1)
                    {
                        type = "IMAGE";
                    }
                    else
                    {
                        type = "VARCHAR(" + field.CharSize + ")";
                    }
                }
            }
            //OLEDB
            else if (sourceLogin.GetType().Name.Equals("OleDBLogin"))
            {
                // Here DataType holds a numeric type code as text, so it is compared as a string,
                // not parsed.
                if (field.DataType == "3" || field.DataType == "18")
                {
                    type = "INT";
                }
                else if (field.DataType == "130" || field.DataType == "8" || field.DataType == "200" || field.DataType == "202")
                {
                    // In this group, a CharSize of zero or less gives TEXT. This test is wider
                    // than the -1 test used in the other branches. All but 200 (VarChar) are
                    // Unicode, so they get the N types.
                    string unicode = field.DataType == "200" ? string.Empty : "N";
                    if (field.CharSize <= 0)
                    {
                        type = unicode + "TEXT";
                    }
                    else
                    {
                        type = unicode + "VARCHAR(" + field.CharSize + ")";
                    }
                }
                else if (field.DataType == "7" || field.DataType == "133" || field.DataType == "64" || field.DataType == "137" || field.DataType == "134" || field.DataType == "135")
                {
                    type = "DATETIME";
                }
                else if (field.DataType == "11")
                {
                    type = "BIT";
                }
                else if (field.DataType == "20" || field.DataType == "19")
                {
                    type = "BIGINT";
                }
                else if (field.DataType == "128" || field.DataType == "204")
                {
                    // CharSize is used as the byte length. A non-positive size is not
                    // special-cased here.
                    type = "VARBINARY(" + field.CharSize + ")";
                }
                else if (field.DataType == "129")
                {
                    type = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "6")
                {
                    type = "MONEY";
                }
                else if (field.DataType == "14" || field.DataType == "131" || field.DataType == "21")
                {
                    // Precision and scale are taken from the field as they are, for example 18 and
                    // 2 give NUMERIC(18,2).
                    type = "NUMERIC(" + field.Precision + "," + field.Scale + ")";
                }
                else if (field.DataType == "5" || field.DataType == "4")
                {
                    type = "FLOAT";
                }
                else if (field.DataType == "205")
                {
                    type = "IMAGE";
                }
                else if (field.DataType == "201")
                {
                    type = "TEXT";
                }
                else if (field.DataType == "203")
                {
                    type = "NTEXT";
                }
                else if (field.DataType == "4")
                {
                    type = "REAL";
                }
                else if (field.DataType == "2" || field.DataType == "17")
                {
                    type = "SMALLINT";
                }
                else if (field.DataType == "21")
                {
                    type = "NUMERIC";
                }
                else
                {
                    // For unlisted codes, -1 gives IMAGE. Otherwise the result is VARCHAR of
                    // CharSize, for example 255 gives VARCHAR(255).
                    if (field.CharSize == -1)
                    {
                        type = "IMAGE";
                    }
                    else
                    {
                        type = "VARCHAR(" + field.CharSize + ")";
                    }
                }
            }

            return type;
        }




        /// <summary>
        /// Not used for this database; always returns false.
        /// </summary>
        /// <param name="conn">Database connection object.</param>
        /// <param name="DDL">Sql DDL.</param>
        /// <returns>Always false.</returns>
        public bool ExecuteDDL(DbConnection conn, string DDL)
        {
            return false;
        }


        /// <summary>
        /// Not used for this database; does nothing.
        /// </summary>
        /// <param name="DDL">Sql DDL.</param>
        public void ViewDDL(string DDL)
        {
        }

    }
}
