/*
 * Builds Oracle DDL statements as text from source-schema objects (tables, primary keys, foreign
 * keys, indexes and views) and reports progress through D2DHelper.SetStatus before building each
 * one. CreateTable asks TranslateDataType for each column type, and TranslateDataType picks its
 * mapping by the runtime class name of the source login control. CreateTable also adds an entry to
 * D2DDestData.Tables that pairs the new table name with the source name. CreateForeignKey reads
 * the source primary keys from D2DSourceData.Tables, so that collection must be filled before it
 * is called. Every column list is written in Order sequence from 1 to Count, and the statements
 * are returned as strings, not run.
 */
using Data2Data.Interfaces;
using System.Data.Common;
using System.Text;
using System.Windows.Forms;

namespace Data2Data.Oracle
{
    /// <summary>
    /// Writes Oracle DDL for the IDBWrite contract; it keeps no instance state, so each call
    /// depends only on its arguments and the shared D2DHelper, D2DDestData and D2DSourceData
    /// members.
    /// </summary>
    public class OracleDBWrite : IDBWrite
    {
        public OracleDBWrite()
        {
        }

        #region IDBWrite Members

        /// <summary>
        /// Create table
        /// </summary>
        /// <param name="table">table</param>
        /// <param name="sourceLogin">source login form</param>
        /// <param name="tablePartialName">new table name</param>
        /// <returns></returns>
        public string CreateTable(D2DTable table, Control sourceLogin, string tablePartialName)
        {
            StringBuilder strb = new StringBuilder();
            D2DHelper.SetStatus("Creating Table: " + tablePartialName);

            // The table name is inserted as given, with no quoting, and the statement ends with no
            // semicolon.
            strb.AppendLine("CREATE TABLE " + tablePartialName + " ");
            strb.AppendLine("( ");

            // For each position i from 1 to Count, scans every field for one whose Order equals i.
            // For example, fields with Order 2 and Order 1 come out as Order 1 first, then Order
            // 2. A position with no matching field writes nothing, and when two fields share an
            // Order only the first one found is used.
            for (int i = 1; i <= table.Fields.Count; i++)
            {
                foreach (D2DField field in table.Fields)
                {
                    if (field.Order == i)
                    {
                        // Each column is written as its name, then the type TranslateDataType maps
                        // for the source login, then an optional NOT NULL.
                        strb.Append(field.Name + " " +
                            TranslateDataType(field, sourceLogin) + " ");
                        if (!field.Nullable)
                        {
                            strb.Append("NOT NULL ");
                        }

                        // Whether a comma follows is decided by the position i compared with
                        // Count, not by how many columns have been written so far.
                        if (i < table.Fields.Count)
                        {
                            strb.AppendLine(", ");
                        }
                        else
                        {
                            strb.AppendLine();
                        }

                        // Stops the inner scan so that each position writes at most one column.
                        break;
                    }
                }
            }

            strb.AppendLine(" ) ");

            //Add this to collection so when it comes time to populate the table
            //know what new table to populate
            D2DDestData.DestTable dt = new D2DDestData.DestTable();
            // Each call adds a new entry, so building the same table twice adds two entries with
            // the same Name.
            dt.Name = tablePartialName;
            dt.SourceName = table.Name;
            D2DDestData.Tables.Add(dt);

            return strb.ToString();
        }

        /// <summary>
        /// Create column
        /// </summary>
        /// <param name="column">source column</param>
        /// <returns></returns>
        public string CreateColumn(D2DField column)
        {
            return null;
        }

        /// <summary>
        /// Create primary key
        /// </summary>
        /// <param name="priKey">source primary key</param>
        /// <param name="sourceLogin">source login form</param>
        /// <param name="newTableName">new table name</param>
        /// <returns></returns>
        public string CreatePrimaryKey(D2DPrimaryKey priKey, Control sourceLogin, string newTableName)
        {
            StringBuilder strb = new StringBuilder();
            D2DHelper.SetStatus("Creating Primary Key: " + priKey.Name);

            // Shortens the name on the caller's D2DPrimaryKey object itself, keeping the first 24
            // characters. The status message above still shows the full name because it runs
            // first.
            if (priKey.Name.Length > 24)
            {
                priKey.Name = priKey.Name.Substring(0, 24);
            }

            // MySQL and OleDb don't have unique constraint names, so need to make it new
            string constraintName = priKey.Name;
            // Compares only the simple class name of the login control, without its namespace.
            if (sourceLogin.GetType().Name.Equals("MySQLLogin") || sourceLogin.GetType().Name.Equals("OleDBLogin"))
            {
                // For example, newTableName "ORDERS" gives "ORDERS_PK". This name is built from
                // the table name and does not go through the 24-character cut above.
                constraintName = newTableName + "_PK";
            }

            strb.AppendLine("ALTER TABLE " + newTableName + " ");
            strb.AppendLine("ADD CONSTRAINT " + constraintName + " PRIMARY KEY ");
            strb.AppendLine("(");
            // Key columns are ordered by their Order values, using the same position-by-position
            // scan as CreateTable.
            for (int i = 1; i <= priKey.Fields.Count; i++)
            {
                foreach (D2DField field in priKey.Fields)
                {
                    if (field.Order == i)
                    {
                        strb.Append(field.Name);
                        if (i < priKey.Fields.Count)
                        {
                            strb.AppendLine(", ");
                        }
                        else
                        {
                            strb.AppendLine();
                        }

                        break;
                    }
                }
            }
            strb.AppendLine(") ");

            return strb.ToString();
        }

        /// <summary>
        /// Create foreign key
        /// </summary>
        /// <param name="fgnKey">source foreign key</param>
        /// <param name="newFKName">new foreign key name</param>
        /// <param name="newTableName">new table name</param>
        /// <param name="newFKPriKeyTableName">primary key table name</param>
        /// <returns></returns>
        public string CreateForeignKey(D2DForeignKey fgnKey, string newFKName, string newTableName, string newFKPriKeyTableName)
        {
            StringBuilder strb = new StringBuilder();
            D2DHelper.SetStatus("Creating Foreign Key: " + newFKName);

            // The constraint name and the table name are used exactly as the caller gives them.
            strb.AppendLine("ALTER TABLE " + newTableName + " ");
            strb.AppendLine("ADD CONSTRAINT " + newFKName + " FOREIGN KEY ");
            strb.AppendLine("(");
            // The local foreign-key columns are written in Order sequence 1..Count.
            for (int i = 1; i <= fgnKey.Fields.Count; i++)
            {
                foreach (D2DField field in fgnKey.Fields)
                {
                    if (field.Order == i)
                    {
                        strb.Append(field.Name);
                        if (i < fgnKey.Fields.Count)
                        {
                            strb.AppendLine(", ");
                        }
                        else
                        {
                            strb.AppendLine();
                        }

                        break;
                    }
                }
            }
            strb.AppendLine(") ");

            strb.AppendLine("REFERENCES " + newFKPriKeyTableName + " ");
            strb.AppendLine("(");
            // Referenced columns come from every source primary key whose Table equals the source
            // name. If none match, the list stays empty; if several match, their columns run
            // together without separators.
            foreach (D2DTable table in D2DSourceData.Tables)
            {
                foreach (D2DPrimaryKey pk in table.PrimaryKeys)
                {
                    // A primary key is used only when its Table value equals the foreign key's
                    // PrimaryKeyTable under ==, and every table in the source collection is
                    // searched.
                    if (pk.Table == fgnKey.PrimaryKeyTable)
                    {
                        // The referenced columns follow each matching key's own Order values, so
                        // they line up with the local columns only when both keys number their
                        // columns the same way.
                        for (int i = 1; i <= pk.Fields.Count; i++)
                        {
                            foreach (D2DField field in pk.Fields)
                            {
                                if (field.Order == i)
                                {
                                    strb.Append(field.Name);
                                    if (i < pk.Fields.Count)
                                    {
                                        strb.AppendLine(", ");
                                    }
                                    else
                                    {
                                        strb.AppendLine();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            strb.AppendLine(") ");

            return strb.ToString();
        }

        /// <summary>
        /// Create index
        /// </summary>
        /// <param name="index">source index</param>
        /// <param name="newIndexName">new index name</param>
        /// <param name="newTableName">new table name</param>
        /// <returns></returns>
        public string CreateIndex(D2DIndex index, string newIndexName, string newTableName)
        {
            StringBuilder strb = new StringBuilder();
            D2DHelper.SetStatus("Creating Index: " + newIndexName);

            // The statement text is always a plain CREATE INDEX and never includes UNIQUE or sort
            // directions.
            strb.AppendLine("CREATE INDEX " + newIndexName + " ON " + newTableName + " ");
            strb.AppendLine("(");
            // Index columns are written in Order sequence 1..Count, one per position.
            for (int i = 1; i <= index.Fields.Count; i++)
            {
                foreach (D2DField field in index.Fields)
                {
                    if (field.Order == i)
                    {
                        strb.Append(field.Name);
                        if (i < index.Fields.Count)
                        {
                            strb.AppendLine(", ");
                        }
                        else
                        {
                            strb.AppendLine();
                        }

                        break;
                    }
                }
            }
            strb.AppendLine(") ");

            return strb.ToString();
        }

        /// <summary>
        /// Create view
        /// </summary>
        /// <param name="view">source view</param>
        /// <param name="newViewName">new view name</param>
        /// <returns></returns>
        public string CreateView(D2DView view, string newViewName)
        {
            StringBuilder strb = new StringBuilder();
            D2DHelper.SetStatus("Creating View: " + newViewName);

            strb.AppendLine("CREATE VIEW " + newViewName + " AS ");
            // Removes every backtick and semicolon from the source SQL, including any inside
            // string literals. For example, "SELECT `a` FROM `t`;" becomes "SELECT a FROM t". The
            // SQL is otherwise copied across without translation.
            strb.AppendLine(view.Sql.Replace("`", string.Empty).Replace(";", string.Empty));

            return strb.ToString();
        }

        /// <summary>
        /// Translate field data type
        /// </summary>
        /// <param name="field">field</param>
        /// <param name="sourceLogin">login form</param>
        /// <returns></returns>
        public string TranslateDataType(D2DField field, Control sourceLogin)
        {
            // Remains empty unless one of the three login branches below is taken.
            string newDatatype = string.Empty;

            #region Microsoft SQL Server
            // Each DataType comparison is an exact, case-sensitive string match against upper-case
            // names.
            if (sourceLogin.GetType().Name.Equals("SQLServerLogin"))
            {
                if ((field.DataType == "INT") || (field.DataType == "INTEGER"))
                {
                    newDatatype = "NUMBER(10)";
                }
                else if (field.DataType == "SMALLINT")
                {
                    newDatatype = "NUMBER(5)";
                }
                else if (field.DataType == "BIGINT")
                {
                    newDatatype = "NUMBER(19)";
                }
                else if (field.DataType == "TINYINT")
                {
                    newDatatype = "NUMBER(3)";
                }
                else if (field.DataType == "BIT")
                {
                    newDatatype = "NUMBER(1)";
                }
                else if (field.DataType == "MONEY")
                {
                    newDatatype = "NUMBER(19,4)";
                }
                else if (field.DataType == "SMALLMONEY")
                {
                    newDatatype = "NUMBER(10,4)";
                }
                else if (field.DataType == "TIMESTAMP")
                {
                    // TIMESTAMP maps to a NUMBER with no precision, not to a date type.
                    newDatatype = "NUMBER";
                }
                else if ((field.DataType == "REAL") || (field.DataType == "FLOAT"))
                {
                    newDatatype = "FLOAT";
                }
                else if (field.DataType == "CHAR")
                {
                    newDatatype = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "NCHAR")
                {
                    // NCHAR doubles the size, so NCHAR(10) becomes CHAR(20).
                    newDatatype = "CHAR(" + (field.CharSize * 2) + ")";
                }
                else if (field.DataType == "VARCHAR")
                {
                    // A CharSize of -1 marks an unbounded VARCHAR, which maps to LONG, while an
                    // unbounded NVARCHAR maps to CLOB below.
                    if (field.CharSize == -1)
                    {
                        newDatatype = "LONG";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
                else if (field.DataType == "SYSNAME")
                {
                    newDatatype = "VARCHAR2(128)";
                }
                else if (field.DataType == "NVARCHAR")
                {
                    // NVARCHAR is doubled the same way but becomes VARCHAR rather than VARCHAR2.
                    // An unbounded size of -1 maps to CLOB, as TEXT does.
                    if (field.CharSize == -1)
                    {
                        newDatatype = "CLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR(" + (field.CharSize * 2) + ")";
                    }
                }
                else if (field.DataType == "TEXT")
                {
                    newDatatype = "CLOB";
                }
                else if ((field.DataType == "IMAGE") || (field.DataType == "BINARY") || (field.DataType == "VARBINARY"))
                {
                    // All three binary types map to BLOB, whatever their size.
                    newDatatype = "BLOB";
                }
                else if ((field.DataType == "DATETIME") || (field.DataType == "SMALLDATETIME"))
                {
                    newDatatype = "DATE";
                }
                else if ((field.DataType == "NUMERIC") || (field.DataType == "DECIMAL"))
                {
                    // When Precision and Scale are both 0, the type becomes INT. Otherwise the two
                    // values are copied in, so DECIMAL(10,2) becomes NUMBER(10,2).
                    if ((field.Precision == 0) && (field.Scale == 0))
                    {
                        newDatatype = "INT";
                    }
                    else
                    {
                        // Max size for NUMBER is 38
                        newDatatype = "NUMBER(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                // catch all
                else
                {
                    // Any type not listed above is checked only for CharSize -1, which gives BLOB.
                    // Every other size, including 0, goes directly into VARCHAR2(n).
                    if (field.CharSize == -1)
                    {
                        newDatatype = "BLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
            }
            #endregion
            #region MySQL
            else if (sourceLogin.GetType().Name.Equals("MySQLLogin"))
            {
                if (field.DataType == "DECIMAL")
                {
                    // Uses the same zero-precision-and-scale rule as the SQL Server branch.
                    if ((field.Precision == 0) && (field.Scale == 0))
                    {
                        newDatatype = "INT";
                    }
                    else
                    {
                        // Max size for NUMBER is 38
                        newDatatype = "NUMBER(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                else if (field.DataType == "INT")
                {
                    // INT and SMALLINT are written unchanged, while TINYINT becomes NUMBER(3).
                    newDatatype = "INT";
                }
                else if (field.DataType == "SMALLINT")
                {
                    newDatatype = "SMALLINT";
                }
                else if (field.DataType == "TINYINT")
                {
                    newDatatype = "NUMBER(3)";
                }
                else if ((field.DataType == "FLOAT") || (field.DataType == "REAL"))
                {
                    newDatatype = "FLOAT";
                }
                else if (field.DataType == "LONGBLOB")
                {
                    // LONGBLOB maps to BLOB, whereas plain BLOB maps to LONG below.
                    newDatatype = "BLOB";
                }
                else if (field.DataType == "CHAR")
                {
                    newDatatype = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "BLOB")
                {
                    newDatatype = "LONG";
                }
                else if (field.DataType == "DATETIME")
                {
                    newDatatype = "DATE";
                }
                else if (field.DataType == "IMAGE")
                {
                    newDatatype = "LONG RAW";
                }
                else if (field.DataType == "NCHAR")
                {
                    // In this branch NCHAR keeps its size, unlike the SQL Server branch, which
                    // doubles it.
                    newDatatype = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "NVARCHAR")
                {
                    newDatatype = "VARCHAR2(" + field.CharSize + ")";
                }
                else if (field.DataType == "VARBINARY")
                {
                    // VARBINARY keeps its size as RAW(CharSize).
                    newDatatype = "RAW(" + field.CharSize + ")";
                }
                else if (field.DataType == "TEXT")
                {
                    newDatatype = "CLOB";
                }
                else if (field.DataType == "VARCHAR")
                {
                    // An unbounded VARCHAR maps to BLOB here, the same result as the fallback
                    // below, and unlike the LONG used for SQL Server.
                    if (field.CharSize == -1)
                    {
                        newDatatype = "BLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
                else
                {
                    if (field.CharSize == -1)
                    {
                        newDatatype = "BLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
            }
            #endregion
            #region OLE DB
            else if (sourceLogin.GetType().Name.Equals("OleDBLogin"))
            {
                // In this branch DataType holds numeric codes written as strings, and each group
                // of codes maps to a single Oracle type.
                if ((field.DataType == "3") || (field.DataType == "18"))
                {
                    newDatatype = "INT";
                }
                else if ((field.DataType == "130") || (field.DataType == "8") || (field.DataType == "200") || (field.DataType == "202"))
                {
                    // Uses <= 0, not == -1, so a size of 0 or any negative size becomes CLOB.
                    if (field.CharSize <= 0)
                    {
                        newDatatype = "CLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
                else if ((field.DataType == "7") || (field.DataType == "133") || (field.DataType == "64") || (field.DataType == "137") || (field.DataType == "134") || (field.DataType == "135"))
                {
                    newDatatype = "DATE";
                }
                else if (field.DataType == "11")
                {
                    newDatatype = "CHAR(1)";
                }
                else if ((field.DataType == "128") || (field.DataType == "204"))
                {
                    // The source CharSize is copied directly into RAW(n).
                    newDatatype = "RAW(" + field.CharSize + ")";
                }
                else if (field.DataType == "129")
                {
                    newDatatype = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "6")
                {
                    newDatatype = "NUMBER(19,4)";
                }
                else if ((field.DataType == "14") || (field.DataType == "131") || (field.DataType == "21") || (field.DataType == "20") || (field.DataType == "19"))
                {
                    // Precision and Scale are copied with no zero check, unlike the DECIMAL
                    // branches, so 0 and 0 give NUMBER(0,0).
                    newDatatype = "NUMBER(" + field.Precision + "," + field.Scale + ")";
                }
                else if ((field.DataType == "5") || (field.DataType == "4"))
                {
                    newDatatype = "FLOAT";
                }
                else if (field.DataType == "205")
                {
                    newDatatype = "BLOB";
                }
                else if (field.DataType == "201")
                {
                    newDatatype = "CLOB";
                }
                else if (field.DataType == "203")
                {
                    newDatatype = "NCLOB";
                }
                else if ((field.DataType == "2") || (field.DataType == "17"))
                {
                    // Both of these codes map to the fixed NUMBER(5).
                    newDatatype = "NUMBER(5)";
                }
                else
                {
                    // Unlisted codes are kept as text, as the character codes above are.
                    if (field.CharSize <= 0)
                    {
                        newDatatype = "CLOB";
                    }
                    else
                    {
                        newDatatype = "VARCHAR2(" + field.CharSize + ")";
                    }
                }
            }
            #endregion

            // A login form of any other class returns an empty string.
            return newDatatype;
        }

        /// <summary>
        /// Execute the DDL
        /// </summary>
        /// <param name="conn">database connection</param>
        /// <param name="DDL">DDL</param>
        /// <returns></returns>
        public bool ExecuteDDL(DbConnection conn, string DDL)
        {
            return false;
        }

        /// <summary>
        /// View the DDL
        /// </summary>
        /// <param name="DDL"></param>
        public void ViewDDL(string DDL)
        {
        }

        #endregion
    }
}
