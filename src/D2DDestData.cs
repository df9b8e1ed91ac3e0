/*
 * Holds the destination side of a data transfer as process-wide static state: the connection,
 * command and parameter objects, the plain and encrypted connection strings, a provider namespace,
 * and the list of tables to fill. Since every member is static, all callers read and write the
 * same values, so whatever sets the connection or tables is seen by every later reader until it is
 * replaced. None of the properties check their input, so any of them can be set to null, and
 * nothing here opens or disposes the connection.
 */
using System;
using System.Windows.Forms;
using Data2Data.Base_Classes;
using System.Collections.ObjectModel;
using System.Data.Common;
using System.Data.SqlClient;
using MySql.Data.MySqlClient;
using System.Data.OleDb;
using System.Data.Odbc;
using Oracle.DataAccess.Client;

namespace Data2Data
{
    public static class D2DDestData
    {
        private static DbConnection destinationConnectionObject;
        /// The destination connection
        public static DbConnection DestinationConnectionObject
        {
            get { return destinationConnectionObject; }
            set { destinationConnectionObject = value; }
        }

        private static DbCommand destinationCommandObject;
        /// The destination command
        public static DbCommand DestinationCommandObject
        {
            get { return destinationCommandObject; }
            set { destinationCommandObject = value; }
        }

        private static string destinationConnectionString;
        /// The destination connection string
        public static string DestinationConnectionString
        {
            get { return destinationConnectionString; }
            set { destinationConnectionString = value; }
        }


        private static string destinationConnectionStringEncrypted;
        /// The encrypted destination connection string
        public static string DestinationConnectionStringEncrypted
        {
            get { return destinationConnectionStringEncrypted; }
            set { destinationConnectionStringEncrypted = value; }
        }



        private static DbParameter destinationParameterObject;
        /// The destination parameter object
        public static DbParameter DestinationParameterObject
        {
            get { return destinationParameterObject; }
            set { destinationParameterObject = value; }
        }


        private static String providerNamespace;
        /// The provider namespace
        public static String ProviderNamespace {
            get { return providerNamespace; }
            set { providerNamespace = value; }
        }

        /// <summary>
        /// Starts as an empty collection so callers can add tables straight away; the setter can
        /// swap in another collection or null, and Tables then returns that instead.
        /// </summary>
        private static Collection<DestTable> tables = new Collection<DestTable>();
        /// The tables to be transferred.
        public static Collection<DestTable> Tables
        {
            get { return tables; }
            set { tables = value; }
        }

        /// <summary>
        /// Pairs a destination table name with the source it is filled from; both start null until
        /// set.
        /// </summary>
        public class DestTable
        {
            //table name
            private string name;
            public string Name
            {
                get { return name; }
                set { name = value; }
            }
            //source name
            private string sourceName;
            public string SourceName
            {
                get { return sourceName; }
                set { sourceName = value; }
            }
        }
    }
}
