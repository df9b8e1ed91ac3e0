/*
 * Keeps a single, process-wide description of the source database in static fields: connection
 * strings, the live connection and command, the tables and views read from it, and owner, database
 * and schema names. Nothing here opens, fills or validates anything; other code sets these values.
 * D2DHelper.CopyData later reads Tables, SourceConnectionObject and SourceCommandObject, so those
 * must be set first.
 */
using System.Collections.ObjectModel;
using System.Data.Common;

namespace Data2Data
{
    public static class D2DSourceData
    {
        #region Instance Variables

        private static string sourceConnectionString;
        private static string sourceConnectionStringEncrypted;
        private static Collection<D2DTable> tables = new Collection<D2DTable>();
        private static Collection<D2DView> views = new Collection<D2DView>();
        /// <summary>
        /// CopyData closes and reopens this connection, assigns it to the command, and closes it
        /// again when done.
        /// </summary>
        private static DbConnection sourceConnectionObject;
        private static DbCommand sourceCommandObject;
        private static string providerNamespace;
        private static string owner;
        private static string database;
        private static string schema;

        #endregion

        #region Properties

        public static string SourceConnectionString
        {
            get { return sourceConnectionString; }
            set { sourceConnectionString = value; }
        }

        public static string SourceConnectionStringEncrypted
        {
            get { return sourceConnectionStringEncrypted; }
            set { sourceConnectionStringEncrypted = value; }
        }

        public static DbConnection SourceConnectionObject
        {
            get { return sourceConnectionObject; }
            set { sourceConnectionObject = value; }
        }

        public static DbCommand SourceCommandObject
        {
            get { return sourceCommandObject; }
            set { sourceCommandObject = value; }
        }

        public static Collection<D2DTable> Tables
        {
            get { return D2DSourceData.tables; }
            set { D2DSourceData.tables = value; }
        }

        public static Collection<D2DView> Views
        {
            get { return D2DSourceData.views; }
            set { D2DSourceData.views = value; }
        }

        public static string ProviderNamespace
        {
            get { return providerNamespace; }
            set { providerNamespace = value; }
        }

        public static string Owner
        {
            get { return owner; }
            set { owner = value; }
        }

        public static string Database
        {
            get { return database; }
            set { database = value; }
        }

        public static string Schema
        {
            get { return schema; }
            set { schema = value; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Assigns new empty collections rather than emptying the old ones, so a reference taken
        /// earlier still holds the old tables and views. The connection, command, strings and names
        /// are left as they are.
        /// </summary>
        public static void Clear()
        {
            tables = new Collection<D2DTable>();
            views = new Collection<D2DView>();
        }

        #endregion
    }
}
