// Stand-in for ODP.NET's OracleConnection (Oracle.DataAccess.Client), which cannot be had here.
// Every call is handed on to MariaDB through MySql.Data, with sql_mode=ORACLE. Data Source names
// the MariaDB server (host or host:port), User ID and Password log in to it, and the user's own
// schema is the MariaDB database of the same name, as an Oracle login owns its schema.
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleConnection : DbConnection
    {
        #region Schema collections

        /// <summary>
        /// Oracle's type names for the MariaDB types that sql_mode=ORACLE creates.
        /// </summary>
        private const string ORACLETYPE = "CASE c.DATA_TYPE WHEN 'varchar' THEN 'VARCHAR2' WHEN 'char' THEN 'CHAR' " +
            "WHEN 'decimal' THEN 'NUMBER' WHEN 'int' THEN 'NUMBER' WHEN 'bigint' THEN 'NUMBER' WHEN 'smallint' THEN 'NUMBER' " +
            "WHEN 'tinyint' THEN 'NUMBER' WHEN 'double' THEN 'NUMBER' WHEN 'float' THEN 'FLOAT' WHEN 'datetime' THEN 'DATE' " +
            "WHEN 'date' THEN 'DATE' WHEN 'mediumtext' THEN 'LONG' WHEN 'longtext' THEN 'CLOB' WHEN 'text' THEN 'CLOB' " +
            "WHEN 'longblob' THEN 'BLOB' WHEN 'blob' THEN 'BLOB' WHEN 'varbinary' THEN 'RAW' ELSE UPPER(c.DATA_TYPE) END";

        /// <summary>
        /// MariaDB names every primary key PRIMARY, where an Oracle schema has one name per key:
        /// the table's name with _PK, for the key and for its index.
        /// </summary>
        private const string KEYNAME = "CASE {0} WHEN 'PRIMARY' THEN CONCAT({1}, '_PK') ELSE {0} END";

        /// <summary>
        /// Per collection: the query over information_schema with the columns in ODP.NET's order,
        /// the columns its restrictions filter on, in ODP.NET's restriction order, and the order.
        /// IndexColumns leaves out InnoDB's own index behind each foreign key, which Oracle does not
        /// make.
        /// </summary>
        private static readonly Dictionary<string, string[]> collections = new Dictionary<string, string[]>
        {
            { "Tables", new string[] { "SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME, CASE WHEN TABLE_SCHEMA IN ('mysql', 'sys', " +
                "'performance_schema', 'information_schema') THEN 'System' ELSE 'User' END AS TYPE FROM information_schema.TABLES " +
                "WHERE TABLE_TYPE = 'BASE TABLE'", "OWNER, TABLE_NAME", "TABLE_SCHEMA", "TABLE_NAME" } },
            { "Columns", new string[] { "SELECT c.TABLE_SCHEMA AS OWNER, c.TABLE_NAME, c.COLUMN_NAME, c.ORDINAL_POSITION AS ID, " +
                ORACLETYPE + " AS DATATYPE, COALESCE(LEAST(c.CHARACTER_MAXIMUM_LENGTH, 4000), CASE WHEN c.NUMERIC_PRECISION IS NULL " +
                "THEN 7 ELSE 22 END) AS LENGTH, c.NUMERIC_PRECISION AS \"PRECISION\", c.NUMERIC_SCALE AS SCALE, CASE c.IS_NULLABLE " +
                "WHEN 'YES' THEN 'Y' ELSE 'N' END AS NULLABLE, NULL AS CHAR_USED, CASE WHEN c.DATA_TYPE IN ('varchar', 'char') " +
                "THEN c.CHARACTER_MAXIMUM_LENGTH ELSE 0 END AS LENGTHINCHARS FROM information_schema.COLUMNS c WHERE 1 = 1",
                "OWNER, TABLE_NAME, ID", "c.TABLE_SCHEMA", "c.TABLE_NAME", "c.COLUMN_NAME" } },
            { "PrimaryKeys", new string[] { "SELECT TABLE_SCHEMA AS OWNER, " + string.Format(KEYNAME, "CONSTRAINT_NAME",
                "TABLE_NAME") + " AS CONSTRAINT_NAME, TABLE_NAME FROM information_schema.TABLE_CONSTRAINTS WHERE CONSTRAINT_TYPE = " +
                "'PRIMARY KEY'", "OWNER, TABLE_NAME", "TABLE_SCHEMA", "TABLE_NAME", "CONSTRAINT_NAME" } },
            { "ForeignKeys", new string[] { "SELECT " + string.Format(KEYNAME, "UNIQUE_CONSTRAINT_NAME", "REFERENCED_TABLE_NAME") +
                " AS PRIMARY_KEY_CONSTRAINT_NAME, UNIQUE_CONSTRAINT_SCHEMA AS PRIMARY_KEY_OWNER, REFERENCED_TABLE_NAME AS " +
                "PRIMARY_KEY_TABLE_NAME, CONSTRAINT_SCHEMA AS FOREIGN_KEY_OWNER, CONSTRAINT_NAME AS FOREIGN_KEY_CONSTRAINT_NAME, " +
                "TABLE_NAME AS FOREIGN_KEY_TABLE_NAME FROM information_schema.REFERENTIAL_CONSTRAINTS WHERE 1 = 1",
                "FOREIGN_KEY_OWNER, FOREIGN_KEY_TABLE_NAME", "CONSTRAINT_SCHEMA", "TABLE_NAME", "CONSTRAINT_NAME" } },
            { "ForeignKeyColumns", new string[] { "SELECT CONSTRAINT_SCHEMA AS OWNER, CONSTRAINT_NAME, TABLE_NAME, COLUMN_NAME, " +
                "ORDINAL_POSITION AS POSITION FROM information_schema.KEY_COLUMN_USAGE WHERE REFERENCED_TABLE_NAME IS NOT NULL",
                "OWNER, CONSTRAINT_NAME, POSITION", "CONSTRAINT_SCHEMA", "TABLE_NAME", "CONSTRAINT_NAME" } },
            { "IndexColumns", new string[] { "SELECT s.INDEX_SCHEMA AS INDEX_OWNER, " + string.Format(KEYNAME, "s.INDEX_NAME",
                "s.TABLE_NAME") + " AS INDEX_NAME, s.TABLE_SCHEMA AS TABLE_OWNER, s.TABLE_NAME, s.COLUMN_NAME, s.SEQ_IN_INDEX AS " +
                "COLUMN_POSITION, COALESCE(LEAST(c.CHARACTER_MAXIMUM_LENGTH, 4000), 22) AS COLUMN_LENGTH, CASE WHEN c.DATA_TYPE IN " +
                "('varchar', 'char') THEN c.CHARACTER_MAXIMUM_LENGTH ELSE 0 END AS CHAR_LENGTH, CASE s.COLLATION WHEN 'D' THEN " +
                "'DESC' ELSE 'ASC' END AS DESCEND FROM information_schema.STATISTICS s JOIN information_schema.COLUMNS c ON " +
                "c.TABLE_SCHEMA = s.TABLE_SCHEMA AND c.TABLE_NAME = s.TABLE_NAME AND c.COLUMN_NAME = s.COLUMN_NAME WHERE NOT " +
                "EXISTS (SELECT 1 FROM information_schema.REFERENTIAL_CONSTRAINTS r WHERE r.CONSTRAINT_SCHEMA = s.INDEX_SCHEMA " +
                "AND r.TABLE_NAME = s.TABLE_NAME AND r.CONSTRAINT_NAME = s.INDEX_NAME)", "INDEX_OWNER, TABLE_NAME, INDEX_NAME, " +
                "COLUMN_POSITION", "s.INDEX_SCHEMA", "s.INDEX_NAME", "s.TABLE_SCHEMA", "s.TABLE_NAME" } },
            { "Views", new string[] { "SELECT TABLE_SCHEMA AS OWNER, TABLE_NAME AS VIEW_NAME, CHAR_LENGTH(VIEW_DEFINITION) AS " +
                "TEXT_LENGTH, VIEW_DEFINITION AS TEXT FROM information_schema.VIEWS WHERE 1 = 1", "OWNER, VIEW_NAME",
                "TABLE_SCHEMA", "TABLE_NAME" } }
        };

        #endregion

        private string connectionString;
        private MySqlConnection mariaDb;

        public OracleConnection()
        {
        }

        public OracleConnection(string connectionString)
        {
            this.ConnectionString = connectionString;
        }

        internal MySqlConnection MariaDb
        {
            get { return this.mariaDb; }
        }

        public override string ConnectionString
        {
            get { return this.connectionString; }
            set
            {
                DbConnectionStringBuilder given = new DbConnectionStringBuilder();
                given.ConnectionString = value;
                object dataSource, user, password;
                given.TryGetValue("Data Source", out dataSource);
                given.TryGetValue("User ID", out user);
                given.TryGetValue("Password", out password);

                // Data Source is host or host:port; an EZConnect service name after '/' is ignored.
                string[] server = Convert.ToString(dataSource).Split('/')[0].Split(':');
                MySqlConnectionStringBuilder builder = new MySqlConnectionStringBuilder();
                builder.Server = server[0];
                if (server.Length > 1)
                    builder.Port = uint.Parse(server[1]);
                builder.UserID = Convert.ToString(user);
                builder.Password = Convert.ToString(password);
                builder.Database = builder.UserID;

                this.mariaDb = new MySqlConnection(builder.ConnectionString);
                this.connectionString = value;
            }
        }

        public override string Database
        {
            get { return this.mariaDb.Database; }
        }

        public override string DataSource
        {
            // Gives the MariaDB host alone, without port or service name, where ODP.NET's
            // DataSource gives back the Data Source as written in the connection string.
            get { return this.mariaDb.DataSource; }
        }

        public override string ServerVersion
        {
            // Reports the MariaDB server's version string, not an Oracle release as ODP.NET does.
            get { return this.mariaDb.ServerVersion; }
        }

        public override ConnectionState State
        {
            get { return this.mariaDb == null ? ConnectionState.Closed : this.mariaDb.State; }
        }

        public override void Open()
        {
            try
            {
                this.mariaDb.Open();
                // Oracle's dialect, and SHOW CREATE VIEW without quotes, as Oracle keeps a view's text.
                new MySqlCommand("SET SESSION sql_mode = 'ORACLE', sql_quote_show_create = 0", this.mariaDb).ExecuteNonQuery();
            }
            catch (MySqlException ex)
            {
                throw new OracleException(ex);
            }
        }

        public override void Close()
        {
            this.mariaDb.Close();
        }

        public override void ChangeDatabase(string databaseName)
        {
            // Switches the MariaDB database here, whereas ODP.NET does not support ChangeDatabase
            // and throws NotSupportedException.
            this.mariaDb.ChangeDatabase(databaseName);
        }

        public new OracleTransaction BeginTransaction()
        {
            return (OracleTransaction)this.BeginDbTransaction(IsolationLevel.Unspecified);
        }

        /// <summary>
        /// The isolation level is ignored and the server's default applies, unlike ODP.NET, which
        /// honours ReadCommitted and Serializable and rejects other levels.
        /// </summary>
        protected override DbTransaction BeginDbTransaction(IsolationLevel isolationLevel)
        {
            // MySql.Data would send BEGIN, which sql_mode=ORACLE takes for a PL/SQL block.
            new OracleCommand("START TRANSACTION", this).ExecuteNonQuery();
            return new OracleTransaction(this);
        }

        protected override DbCommand CreateDbCommand()
        {
            return new OracleCommand(null, this);
        }

        public override DataTable GetSchema(string collectionName)
        {
            return this.GetSchema(collectionName, null);
        }

        /// <summary>
        /// Answers from information_schema. Restrictions compare without regard to case, since the
        /// callers upper-case owners as Oracle stores names.
        /// </summary>
        public override DataTable GetSchema(string collectionName, string[] restrictionValues)
        {
            // Only the seven collections in the table are answered, and any other name throws
            // KeyNotFoundException here, where ODP.NET serves many more, MetaDataCollections among
            // them.
            string[] collection = collections[collectionName];
            OracleCommand command = new OracleCommand(collection[0], this);
            for (int i = 0; restrictionValues != null && i < restrictionValues.Length; i++)
            {
                if (restrictionValues[i] != null)
                {
                    command.CommandText += " AND UPPER(" + collection[i + 2] + ") = UPPER(:r" + i + ")";
                    command.Parameters.Add(":r" + i, restrictionValues[i]);
                }
            }
            command.CommandText += " ORDER BY " + collection[1];

            DataTable table = new DataTable(collectionName);
            using (DbDataReader reader = command.ExecuteReader())
            {
                table.Load(reader);
            }

            if (collectionName == "Views")
            {
                foreach (DataRow view in table.Rows)
                {
                    command = new OracleCommand("SHOW CREATE VIEW \"" + view[0].ToString().Replace("\"", "\"\"") + "\".\"" +
                        view[1].ToString().Replace("\"", "\"\"") + "\"", this);
                    using (DbDataReader reader = command.ExecuteReader())
                    {
                        reader.Read();
                        string text = reader.GetString(1);
                        view[3] = text.Substring(text.IndexOf(" AS ") + 4).Replace("\"", string.Empty);
                    }
                }
            }

            return table;
        }
    }
}
