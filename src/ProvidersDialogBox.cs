using System;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Windows.Forms;
using Data2Data;

namespace Data2Data
{
    public partial class ProvidersDialogBox : Form
    {
        public ProvidersDialogBox()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds one grid row per installed provider, then adds rows for supported providers that
        /// are not installed. Each row's cell order must match the designer column order: Name,
        /// Invariant Name, Installed, Supported, Provider Link.
        /// </summary>
        private void ProvidersDialogBox_Load(object sender, EventArgs e)
        {
            bool sqlSupported = false;
            bool mySqlSupported = false;
            bool oleDbSupported = false;
            bool msOracleSupported = false;
            bool odpNetSupported = false;

            //setup dialog to show supported providers
            foreach (DataRow row in D2DHelper.InstalledProviders.Rows)
            {
                // The array has five cells, one per grid column. Index 4 is the link that the
                // click handler opens.
                string[] rowValues = new string[5];
                rowValues[0] = row["Name"].ToString();
                rowValues[1] = row["InvariantName"].ToString();
                // The check box columns take the text "True" or "False" from bool.ToString.
                rowValues[2] = true.ToString(); //if in this table, the provider is installed

                //provider supported if we've written interface class for it
                if (row["InvariantName"].ToString().Equals("System.Data.SqlClient"))
                {
                    rowValues[3] = true.ToString();
                    // Download links come from application settings, so they can be changed
                    // without rebuilding.
                    rowValues[4] = Properties.Settings.Default.SystemDataSqlClient;
                    sqlSupported = true;
                }
                else if (row["InvariantName"].ToString().Equals("Oracle.DataAccess.Client"))
                {
                    rowValues[3] = true.ToString();
                    rowValues[4] = Properties.Settings.Default.OracleDataAccessClient;
                    odpNetSupported = true;

                }
                else if (row["InvariantName"].ToString().Equals("MySql.Data.MySqlClient"))
                {
                    rowValues[3] = true.ToString();
                    rowValues[4] = Properties.Settings.Default.MySqlDataMySqlClient;
                    mySqlSupported = true;

                }
                else if (row["InvariantName"].ToString().Equals("System.Data.OleDb"))
                {
                    // No link is set for this provider, so its link cell stays null and clicking
                    // it does nothing.
                    rowValues[3] = true.ToString();
                    oleDbSupported = true;

                }
                else if (row["InvariantName"].ToString().Equals("System.Data.OracleClient"))
                {
                    rowValues[3] = true.ToString();
                    msOracleSupported = true;
                }
                else
                {
                    // Providers without a matching writer are listed with Supported false and no
                    // link.
                    rowValues[3] = false.ToString();
                }

                providerGrid.Rows.Add(rowValues);
            }

            //for we now support a given provider but it is not installed, add a row for it so
            //the user knows the provider is supported (but not installed)
            if (!sqlSupported) //maybe user installed .net  framework 2 or .net framework 3
            {
                // The name is blank because it normally comes from the installed-provider table,
                // which has no row for this provider.
                string[] rowValues = new string[5];
                rowValues[0] = "";
                rowValues[1] = "System.Data.SqlClient";
                rowValues[2] = false.ToString();
                rowValues[3] = true.ToString();
                rowValues[4] = Properties.Settings.Default.SystemDataSqlClient;
                providerGrid.Rows.Add(rowValues);
            }

            if (!odpNetSupported) //maybe user installed ODP.Net from Oracle 
            {
                string[] rowValues = new string[5];
                rowValues[0] = "Oracle Data Provider for .NET";
                rowValues[1] = "Oracle.DataAccess.Client";
                rowValues[2] = false.ToString();
                rowValues[3] = true.ToString();
                rowValues[4] = Properties.Settings.Default.OracleDataAccessClient;
                providerGrid.Rows.Add(rowValues);

            }

            if (!mySqlSupported) //maybe user installed .net connector from MySQL
            {
                string[] rowValues = new string[5];
                rowValues[0] = "MySQL Data Provider";
                rowValues[1] = "MySql.Data.MySqlClient";
                rowValues[2] = false.ToString();
                rowValues[3] = true.ToString();
                rowValues[4] = Properties.Settings.Default.MySqlDataMySqlClient;
                providerGrid.Rows.Add(rowValues);

            }

            if (!oleDbSupported) //since we suport OLE DB write class, add row so it shows that it is supported
            {
                // Only four cells are filled, so the link column stays empty for this row.
                string[] rowValues = new string[4];
                rowValues[0] = "";
                rowValues[1] = "System.Data.OleDb";
                rowValues[2] = false.ToString();
                rowValues[3] = true.ToString();
                providerGrid.Rows.Add(rowValues);
            }

            if (!msOracleSupported) //since we suport MS Oracle write class, add row so it shows that it is supported
            {
                // Four cells again, with no download link for this provider.
                string[] rowValues = new string[4];
                rowValues[0] = "";
                rowValues[1] = "System.Data.OracleClient";
                rowValues[2] = false.ToString();
                rowValues[3] = true.ToString();
                providerGrid.Rows.Add(rowValues);
            }


        }

        private void providerGrid_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            // Column 4 is ProviderLink. RowIndex -1 is the header row. The null or empty test
            // skips the rows that have no link.
            if (e.ColumnIndex == 4  // user clicked on file link
                && e.RowIndex >= 0
                && !string.IsNullOrEmpty(Convert.ToString(providerGrid[e.ColumnIndex, e.RowIndex].Value))
                )
            {
                // Process.Start hands the text to the shell. A URL opens in the default browser,
                // and a malformed value throws here.
                Process.Start(providerGrid[e.ColumnIndex, e.RowIndex].Value.ToString());
            }

        }


    }
}
