// Stand-in for ODP.NET's OracleTransaction, OracleException and OracleClientFactory
// (Oracle.DataAccess.Client), which cannot be had here: a transaction on the MariaDB session, a
// failing MariaDB statement, and the factory that App.config registers under
// Oracle.DataAccess.Client.
using System.Data;
using System.Data.Common;
using MySql.Data.MySqlClient;

namespace Oracle.DataAccess.Client
{
    public sealed class OracleTransaction : DbTransaction
    {
        private readonly OracleConnection connection;

        internal OracleTransaction(OracleConnection connection)
        {
            this.connection = connection;
        }

        public override IsolationLevel IsolationLevel
        {
            // Fixed at ReadCommitted here, whereas ODP.NET reports the level the transaction was
            // begun with.
            get { return IsolationLevel.ReadCommitted; }
        }

        protected override DbConnection DbConnection
        {
            get { return this.connection; }
        }

        public override void Commit()
        {
            new OracleCommand("COMMIT", this.connection).ExecuteNonQuery();
        }

        public override void Rollback()
        {
            new OracleCommand("ROLLBACK", this.connection).ExecuteNonQuery();
        }
    }

    public sealed class OracleException : DbException
    {
        internal OracleException(MySqlException ex)
            : base(ex.Message, ex)
        {
        }
    }

    public sealed class OracleClientFactory : DbProviderFactory
    {
        public static readonly OracleClientFactory Instance = new OracleClientFactory();

        public override DbConnection CreateConnection()
        {
            return new OracleConnection();
        }

        public override DbCommand CreateCommand()
        {
            return new OracleCommand();
        }

        public override DbParameter CreateParameter()
        {
            return new OracleParameter();
        }
    }
}
