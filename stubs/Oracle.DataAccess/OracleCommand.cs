// Stand-in for ODP.NET's OracleCommand (Oracle.DataAccess.Client), which cannot be had here.
// Runs the statement on the connection's MariaDB session (sql_mode=ORACLE); :name markers are
// bound by position, as ODP.NET does, and a failing statement reaches the caller as OracleException.
using System.Data;
using System.Data.Common;
using System.Text;
using MySql.Data.MySqlClient;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleCommand : DbCommand
    {
        private OracleConnection connection;
        private readonly OracleParameterCollection parameters = new OracleParameterCollection();

        public OracleCommand()
        {
            this.CommandType = CommandType.Text;
        }

        public OracleCommand(string commandText, OracleConnection connection)
            : this()
        {
            this.CommandText = commandText;
            this.connection = connection;
        }

        public override string CommandText { get; set; }
        /// <summary>
        /// The timeout is stored but never handed to the MariaDB command, so statements run without
        /// the limit that ODP.NET's OracleCommand enforces.
        /// </summary>
        public override int CommandTimeout { get; set; }
        public override CommandType CommandType { get; set; }
        public override bool DesignTimeVisible { get; set; }
        public override UpdateRowSource UpdatedRowSource { get; set; }
        protected override DbTransaction DbTransaction { get; set; }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
            set { this.connection = (OracleConnection)value; }
        }

        public new OracleParameterCollection Parameters
        {
            get { return this.parameters; }
        }

        protected override DbParameterCollection DbParameterCollection
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Does nothing in this stub, whereas ODP.NET's OracleCommand asks the server to cancel the
        /// statement that is running.
        /// </summary>
        public override void Cancel()
        {
        }

        public override void Prepare()
        {
        }

        protected override DbParameter CreateDbParameter()
        {
            return new OracleParameter();
        }

        public override int ExecuteNonQuery()
        {
            try
            {
                return this.ToMariaDb().ExecuteNonQuery();
            }
            catch (MySqlException ex)
            {
                throw new OracleException(ex);
            }
        }

        public override object ExecuteScalar()
        {
            try
            {
                return this.ToMariaDb().ExecuteScalar();
            }
            catch (MySqlException ex)
            {
                throw new OracleException(ex);
            }
        }

        protected override DbDataReader ExecuteDbDataReader(CommandBehavior behavior)
        {
            try
            {
                return this.ToMariaDb().ExecuteReader(behavior);
            }
            catch (MySqlException ex)
            {
                throw new OracleException(ex);
            }
        }

        /// <summary>
        /// The n-th :name marker outside quotes becomes @pn and takes the n-th parameter.
        /// </summary>
        private MySqlCommand ToMariaDb()
        {
            StringBuilder sql = new StringBuilder();
            string text = this.CommandText;
            char quote = '\0';
            int marker = 0;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quote != '\0')
                {
                    if (c == quote)
                        quote = '\0';
                }
                else if (c == '\'' || c == '"')
                {
                    quote = c;
                }
                else if (c == ':' && i + 1 < text.Length && (char.IsLetter(text[i + 1]) || text[i + 1] == '_'))
                {
                    while (i + 1 < text.Length && (char.IsLetterOrDigit(text[i + 1]) || text[i + 1] == '_' || text[i + 1] == '$' || text[i + 1] == '#'))
                        i++;
                    sql.Append("@p" + marker++);
                    continue;
                }
                sql.Append(c);
            }

            MySqlCommand command = new MySqlCommand(sql.ToString(), this.connection.MariaDb);
            command.CommandType = this.CommandType;
            for (int p = 0; p < this.parameters.Count; p++)
            {
                object value = this.parameters[p].Value;
                // A char (the 'Y'/'N' of a boolean) goes as text, as Oracle takes it into a CHAR(1).
                command.Parameters.AddWithValue("@p" + p, value is char ? value.ToString() : value);
            }
            return command;
        }
    }
}
