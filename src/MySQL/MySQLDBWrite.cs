/*
 * Turns the program's table, key, index and view descriptions into MySQL DDL text, with every name
 * quoted in backticks. CreateTable, CreatePrimaryKey, CreateForeignKey and CreateIndex write
 * columns in ascending Order by scanning the field list once for each position from 1 to Count.
 * CreateTable calls TranslateDataType for each column, and that method picks the source dialect
 * from the class name of the login control. CreateTable also records each new table in the shared
 * D2DDestData.Tables list, so that list grows with every call. The methods only build and return
 * strings: ExecuteDDL and ViewDDL run nothing, and CreateColumn builds nothing.
 */
using System;
using System.Linq;
using Data2Data;
using System.Windows.Forms;
using System.Text;
using Data2Data.Interfaces;


namespace Data2Data.MySQL
{
    /// <summary>
    /// Implements IDBWrite for a MySQL destination. It has no fields, so one instance can serve any
    /// number of calls.
    /// </summary>
    public class MySQLDBWrite: IDBWrite
    {
        public MySQLDBWrite()
        {
        }

        #region IDBWrite Members

        /// <summary>
        /// Builds a CREATE TABLE statement named tablePartialName from the table's fields. The name
        /// is used exactly as given, so any shortening is the caller's job. Each column is written
        /// as name, type and, for a non-nullable field, NOT NULL.
        /// </summary>
        public string CreateTable(D2DTable table, System.Windows.Forms.Control sourceLogin, string tablePartialName)
        {
            StringBuilder sbDDL = new StringBuilder();
            // Reports progress before any text is built, so the status shows this table even if
            // the build throws.
            D2DHelper.SetStatus("Creating Table: " + tablePartialName);
            sbDDL.AppendLine("CREATE TABLE `" + tablePartialName + "` ");
            sbDDL.AppendLine("( ");
            // Walks positions 1 to Count and, for each one, writes the first field whose Order
            // matches, so the columns follow Order and not list order. A position with no matching
            // field writes nothing. Example: fields B (Order 2) and A (Order 1) give `A` first,
            // then `B`.
            for (int i = 1; i <= table.Fields.Count; i++)
            {
                foreach (D2DField field in table.Fields)
                {
                    if (field.Order == i)
                    {
                        // The type text comes from TranslateDataType, which returns an empty
                        // string when the login control is not one of the three classes it knows.
                        sbDDL.Append("`" + field.Name + "` " + this.TranslateDataType(field, sourceLogin) + " ");
                        if (!field.Nullable)
                            sbDDL.Append("NOT NULL ");
                        // No comma on last field
                        if (i < table.Fields.Count)
                        {
                            // Positions below Count end with a comma; the last one ends with a
                            // bare line break.
                            sbDDL.AppendLine(", ");
                        }
                        else
                        {
                            sbDDL.AppendLine();
                        }
                        // Ends the scan at the first match, so a second field with the same Order
                        // is never written.
                        break;
                    }
                }
            }
            // Closes the column list that was opened after the table name.
            sbDDL.AppendLine(" ) ");

        // Records the created name against the source table name in the shared destination list.
        // This happens on every call, even though the statement is not run here.
        D2DDestData.DestTable tbl = new D2DDestData.DestTable();
        tbl.Name = tablePartialName;
        tbl.SourceName = table.Name;
        D2DDestData.Tables.Add(tbl);
            return sbDDL.ToString();
        }

        /// <summary>
        /// Always returns null; no column-level DDL is produced for MySQL.
        /// </summary>
        public string CreateColumn(D2DField column)
        {
            return null;
        }

        /// <summary>
        /// Builds ALTER TABLE ... ADD CONSTRAINT ... PRIMARY KEY over the key's fields in Order
        /// sequence, using the same position scan as CreateTable. The sourceLogin parameter is not
        /// read.
        /// </summary>
        public string CreatePrimaryKey(D2DPrimaryKey priKey, System.Windows.Forms.Control sourceLogin, string newTableName)
        {
            StringBuilder sbDDL = new StringBuilder();

            //MySQL limit
            if (priKey.Name.Length > 24)
            {
                // The shortened name is written back to priKey.Name, so the caller's key object
                // keeps it after this returns. For example, a 30-character name becomes its first
                // 24 characters.
                priKey.Name = priKey.Name.Substring(0, 24);
            }

            D2DHelper.SetStatus("Creating Primary Key: " + priKey.Name);
            sbDDL.AppendLine("ALTER TABLE `" + newTableName + "` ");
            sbDDL.AppendLine("ADD CONSTRAINT `" + priKey.Name + "` PRIMARY KEY ");
            sbDDL.AppendLine("(");
            for (int i = 1; i <= priKey.Fields.Count; i++)
            {
                foreach (D2DField field in priKey.Fields)
                {
                    if (field.Order == i)
                    {
                        sbDDL.Append("`" + field.Name + "`");
                        // No comma on last field
                        if (i < priKey.Fields.Count)
                        {
                            sbDDL.AppendLine(", ");
                        }
                        else
                        {
                            sbDDL.AppendLine();
                        }
                        break;
                    }
                }
            }
            sbDDL.AppendLine(") ");
            return sbDDL.ToString();
        }

        /// <summary>
        /// Builds ALTER TABLE ... FOREIGN KEY ... REFERENCES. The local column list comes from
        /// fgnKey.Fields in Order sequence. The referenced column list is taken from the source
        /// primary keys, not from the foreign key itself.
        /// </summary>
        public string CreateForeignKey(D2DForeignKey fgnKey, string newFKName, string newTableName, string newFKPriKeyTableName)
        {
            StringBuilder sbDDL = new StringBuilder();
            D2DHelper.SetStatus("Creating Foreign Key: " + newFKName);
            sbDDL.AppendLine("ALTER TABLE `" + newTableName + "` ");
            sbDDL.AppendLine("ADD CONSTRAINT `" + newFKName + "` FOREIGN KEY ");
            sbDDL.AppendLine("(");
            for (int i = 1; i <= fgnKey.Fields.Count; i++)
            {
                foreach (D2DField field in fgnKey.Fields)
                {
                    if (field.Order == i)
                    {
                        sbDDL.Append("`" + field.Name + "`");
                        // No comma on last field
                        if (i < fgnKey.Fields.Count)
                        {
                            sbDDL.AppendLine(", ");
                        }
                        else
                        {
                            sbDDL.AppendLine();
                        }
                        break;
                    }
                }
            }
            sbDDL.AppendLine(") ");

            // The referenced table name is used as passed in, so it must already match the created
            // table's name.
            sbDDL.AppendLine("REFERENCES `" + newFKPriKeyTableName + "` ");
            sbDDL.AppendLine("(");
            // Scans the primary keys of every source table. For each key whose Table equals
            // fgnKey.PrimaryKeyTable, its fields are written in Order sequence, using the source
            // field names.
            foreach (D2DTable parTable in D2DSourceData.Tables)
            {
                foreach (D2DPrimaryKey priKey in parTable.PrimaryKeys)
                {
                    if (priKey.Table == fgnKey.PrimaryKeyTable)
                    {
                        for (int i = 1; i <= priKey.Fields.Count; i++)
                        {
                            foreach (D2DField field in priKey.Fields)
                            {
                                if (field.Order == i)
                                {
                                    sbDDL.Append("`" + field.Name + "`");
                                    // No comma on last field
                                    if (i < priKey.Fields.Count)
                                    {
                                        sbDDL.AppendLine(", ");
                                    }
                                    else
                                    {
                                        sbDDL.AppendLine();
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            sbDDL.AppendLine(") ");
            return sbDDL.ToString();
        }

        /// <summary>
        /// Builds CREATE INDEX on newTableName over the index's fields in Order sequence. The
        /// statement never carries UNIQUE or any other modifier.
        /// </summary>
        public string CreateIndex(D2DIndex index, string newIndexName, string newTableName)
        {
            StringBuilder sbDDL = new StringBuilder();
            D2DHelper.SetStatus("Creating Index: " + newIndexName);
            sbDDL.AppendLine("CREATE INDEX `" + newIndexName + "` ON `" + newTableName + "` ");
            sbDDL.AppendLine("(");
            for (int i = 1; i <= index.Fields.Count; i++)
            {
                foreach (D2DField field in index.Fields)
                {
                    if (field.Order == i)
                    {
                        sbDDL.Append("`" + field.Name + "`");
                        // No comma on last field
                        if (i < index.Fields.Count)
                        {
                            sbDDL.AppendLine(", ");
                        }
                        else
                        {
                            sbDDL.AppendLine();
                        }
                        break;
                    }
                }
            }
            sbDDL.AppendLine(") ");
            return sbDDL.ToString();
        }

        /// <summary>
        /// Wraps the source view's SQL in CREATE VIEW. The SQL is passed on unchanged, except that
        /// every occurrence of the exact, case-sensitive text WITH READ ONLY is removed.
        /// </summary>
        public string CreateView(D2DView view, string newViewName)
        {
            StringBuilder sbDDL = new StringBuilder();
            D2DHelper.SetStatus("Creating View: " + newViewName);
            sbDDL.AppendLine("CREATE VIEW `" + newViewName + "` AS ");
            sbDDL.AppendLine(view.Sql.Replace("WITH READ ONLY", String.Empty));
            return sbDDL.ToString();
        }

        /// <summary>
        /// Maps field.DataType onto a MySQL column type. The source dialect is chosen by the
        /// runtime class name of sourceLogin: SQLServerLogin, OracleLogin or OleDBLogin. Any other
        /// login gives an empty string. The type comparisons are exact and case-sensitive, so a
        /// type name in lower case falls through to that dialect's default branch.
        /// </summary>
        public string TranslateDataType(D2DField field, System.Windows.Forms.Control sourceLogin)
        {
            string destDataType = String.Empty;
            if (sourceLogin.GetType().Name.Equals("SQLServerLogin"))
            {
                #region MSSQLDataConversion
                if (field.DataType == "INT" ||
                    field.DataType == "INTEGER")
                {
                    destDataType = "INT(11)";
                }
                else if (field.DataType == "SMALLINT")
                {
                    destDataType = "SMALLINT(6)";
                }
                else if (field.DataType == "TINYINT")
                {
                    destDataType = "TINYINT(4)";
                }
                else if (field.DataType == "BIT")
                {
                    destDataType = "BIT(1)";
                }
                else if (field.DataType == "MONEY")
                {
                    destDataType = "DECIMAL(19,4)";
                }
                else if (field.DataType == "SMALLMONEY")
                {
                    destDataType = "DECIMAL(10,4)";
                }
                else if (field.DataType == "TIMESTAMP")
                {
                    destDataType = "DATETIME";
                }
                else if (field.DataType == "REAL" ||
                    field.DataType == "FLOAT")
                {
                    destDataType = "FLOAT";
                }
                else if (field.DataType == "CHAR")
                {
                    destDataType = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "NCHAR")
                {
                    // The NCHAR length is doubled: a CharSize of 10 gives CHAR(20).
                    destDataType = "CHAR(" + field.CharSize * 2 + ")";
                }
                else if (field.DataType == "VARCHAR")
                {
                    // A Size of zero or less gives TEXT; otherwise CharSize sets the VARCHAR
                    // length.
                    if (field.Size <= 0)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        destDataType = "VARCHAR(" + field.CharSize + ")";
                    }
                }
                else if (field.DataType == "SYSNAME")
                {
                    destDataType = "VARCHAR(128)";
                }
                else if (field.DataType == "NVARCHAR")
                {
                    // A CharSize of -1 stands for NVARCHAR(MAX), so TEXT is used.
                    if (field.CharSize == -1)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        // The length is doubled here as for NCHAR: a CharSize of 50 gives
                        // VARCHAR(100).
                        destDataType = "VARCHAR(" + field.CharSize * 2 + ")";
                    }
                }
                else if (field.DataType == "TEXT")
                {
                    destDataType = "TEXT";
                }
                else if (field.DataType == "IMAGE" ||
                    field.DataType == "BINARY" ||
                    field.DataType == "VARBINARY")
                {
                    // All three binary types map to LONGBLOB, whatever their declared length.
                    destDataType = "LONGBLOB";
                }
                else if (field.DataType == "DATETIME" ||
                    field.DataType == "SMALLDATETIME")
                {
                    destDataType = "DATETIME";
                }
                else if (field.DataType == "NUMERIC" ||
                    field.DataType == "DECIMAL")
                {
                    // When precision and scale are both zero, the value is treated as a whole
                    // number and mapped to INT(11). Otherwise, for example, precision 10 and scale
                    // 2 give DECIMAL(10,2).
                    if (field.Precision == 0 && field.Scale == 0)
                    {
                        destDataType = "INT(11)";
                    }
                    else
                    {
                        destDataType = "DECIMAL(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                else if (field.DataType == "BIGINT")
                {
                    destDataType = "BIGINT(20)";
                }
                else
                {
                    // Any unlisted type becomes VARCHAR. A CharSize of -1 is overwritten on the
                    // field object itself with 4000, so the caller's field keeps that value after
                    // this call.
                    if(field.CharSize == -1)
                        field.CharSize = 4000;
                    destDataType = "VARCHAR(" + field.CharSize + ")";
                }
            #endregion
            }
            else if (sourceLogin.GetType().Name.Equals("OracleLogin"))
            {
                #region OracleDataConversion
                // In this dialect a zero precision and scale take the INT width from Size, so a
                // Size of 10 gives INT(10). The other two dialects use a fixed INT(11) instead.
                if (field.DataType == "NUMERIC" ||
                    field.DataType == "DECIMAL" ||
                    field.DataType == "DEC")
                {
                    if (field.Precision == 0 && field.Scale == 0)
                    {
                        destDataType = "INT(" + field.Size + ")";
                    }
                    else
                    {
                        destDataType = "DECIMAL(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                else if (field.DataType == "NUMBER")
                {
                    // NUMBER maps to NUMERIC(38) whatever its precision and scale.
                    destDataType = "NUMERIC(38)";
                }
                else if (field.DataType == "INT" ||
                    field.DataType == "INTEGER")
                {
                    destDataType = "INT";
                }
                else if (field.DataType == "SMALLINT")
                {
                    destDataType = "SMALLINT(6)";
                }
                else if (field.DataType == "FLOAT" ||
                        field.DataType == "REAL")
                {
                    destDataType = "FLOAT";
                }
                else if (field.DataType == "BFILE" ||
                        field.DataType == "BLOB" ||
                        field.DataType == "CLOB" ||
                        field.DataType == "NCLOB")
                {
                    destDataType = "LONGBLOB";
                }
                else if (field.DataType == "CHAR")
                {
                    destDataType = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "LONG")
                {
                    destDataType = "BLOB";
                }
                else if (field.DataType == "DATE" ||
                    field.DataType == "INTERVAL" ||
                    field.DataType == "TIMESTAMP")
                {
                    // Date, interval and timestamp values all become DATETIME.
                    destDataType = "DATETIME";
                }
                else if (field.DataType == "INT")
                {
                    destDataType = "NUMERIC(38)";
                }
                else if (field.DataType == "LONG RAW")
                {
                    destDataType = "LONGBLOB";
                }
                else if (field.DataType == "NCHAR")
                {
                    // NCHAR and NVARCHAR keep their national types and lengths, with no doubling
                    // as in the SQL Server branch.
                    destDataType = "NCHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "NVARCHAR")
                {
                    destDataType = "NVARCHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "RAW")
                {
                    destDataType = "VARBINARY(" + field.CharSize + ")";
                }
                else if (field.DataType == "ROWID" ||
                        field.DataType == "UROWID")
                {
                    // ROWID and UROWID values are kept as fixed 18-character text.
                    destDataType = "CHAR(18)";
                }
                else if (field.DataType == "VARCHAR2")
                {
                    // A CharSize of -1 gives TEXT, both here and in the default branch below.
                    // Unlike the SQL Server default branch, this does not change the field.
                    if (field.CharSize == -1)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        destDataType = "VARCHAR(" + field.CharSize + ")";
                    }
                }
                else
                {
                    if (field.CharSize == -1)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        destDataType = "VARCHAR(" + field.CharSize + ")";
                    }
                }
            #endregion
            }
            else if (sourceLogin.GetType().Name.Equals("OleDBLogin"))
            {
                #region OLEDataConversion
                // OLE DB types arrive as numeric codes held in strings, so each test compares
                // against the text of a code.
                if (field.DataType == "3" || field.DataType == "18")
                {
                    destDataType = "INT(11)";
                }
                else if (field.DataType == "130" || 
                        field.DataType == "8" ||
                        field.DataType == "200" ||
                        field.DataType == "202")
                {
                    // A CharSize of zero or less gives TEXT; otherwise VARCHAR of that length is
                    // used.
                    if (field.CharSize <= 0)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        destDataType = "VARCHAR(" + field.CharSize + ")";
                    }
                }
                else if (field.DataType == "7" || 
                        field.DataType == "133" || 
                        field.DataType == "64" || 
                        field.DataType == "137" ||
                        field.DataType == "134" ||
                        field.DataType == "135"
                        )
                {
                    destDataType = "DATETIME";
                }
                else if (field.DataType == "11")
                {
                    destDataType = "TINYINT(4)";
                }
                else if (field.DataType == "20" || 
                    field.DataType == "19")
                {
                    destDataType = "BIGINT(20)";
                }
                else if (field.DataType == "128" ||
                    field.DataType == "204" ||
                    field.DataType == "205")
                {
                    destDataType = "LONGBLOB";
                }
                else if (field.DataType == "129")
                {
                    destDataType = "CHAR(" + field.CharSize + ")";
                }
                else if (field.DataType == "6")
                {
                    destDataType = "DECIMAL(19,4)";
                }
                else if (field.DataType == "14" ||
                        field.DataType == "131" ||
                        field.DataType == "21")
                {
                    // Uses the same zero precision and zero scale rule as the SQL Server branch:
                    // INT(11), otherwise DECIMAL(precision,scale).
                    if (field.Precision == 0 && field.Scale == 0)
                    {
                        destDataType = "INT(11)";
                    }
                    else
                    {
                        destDataType = "DECIMAL(" + field.Precision + "," + field.Scale + ")";
                    }
                }
                else if (field.DataType == "5" ||
                    field.DataType == "4")
                {
                    destDataType = "FLOAT";
                }
                else if (field.DataType == "201" ||
                        field.DataType == "203")
                {
                    destDataType = "TEXT";
                }
                else if (field.DataType == "2" || field.DataType == "17")
                {
                    destDataType = "SMALLINT(6)";
                }
                else
                {
                    // Unlisted codes become TEXT for a CharSize of -1 and VARCHAR otherwise; the
                    // field is left unchanged.
                    if (field.CharSize == -1)
                    {
                        destDataType = "TEXT";
                    }
                    else
                    {
                        destDataType = "VARCHAR(" + field.CharSize + ")";
                    }
                }
            #endregion
            }
            

            // This is an empty string when none of the three login class names matched.
            return destDataType;
        }

        /// <summary>
        /// Always returns false, without using conn or DDL.
        /// </summary>
        public bool ExecuteDDL(System.Data.Common.DbConnection conn, string DDL)
        {
            return false;
        }
        #endregion

        #region IDBWrite Members


        /// <summary>
        /// Does nothing with the DDL it is given.
        /// </summary>
        public void ViewDDL(string DDL)
        {
        }

        #endregion
    }
}
