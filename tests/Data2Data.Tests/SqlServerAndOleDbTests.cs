/*
 * Drives the SQL Server and OLE DB logins with no reachable server and records each message box in
 * App.Dialogs. The source test fills one field at a time and checks the exact order of the
 * validation messages before the connection error. The destination test goes through a full export
 * attempt and checks the status text and button reset afterwards. The OLE DB test stops at the
 * first check.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Data2Data.Tests
{
    /// <summary>
    /// SQL Server and OLE DB from the main window on: neither host runs here, so the jobs end in
    /// the code's own checks and error messages.
    /// </summary>
    public class SqlServerAndOleDbTests
    {
        /// <summary>
        /// A new instance per test means the dialog list and handler start empty for each test, so
        /// the fixed indexes below count only this test's messages.
        /// </summary>
        public SqlServerAndOleDbTests()
        {
            App.Dialogs.Clear();
            App.OnDialog = null;
        }

        [Fact]
        public void SqlServerSourceAnswersEachCheckThenShowsTheConnectionError()
        {
            // App.Login with the server box empty is the first of six login attempts. Each later
            // press fills one more field, so each produces the next message in the list asserted
            // below.
            ExportForm form = App.NewExport("sqlServerMenuItem");
            Control login = App.Field<Control>(form, "ucLoginSource");
            App.Login(form, 3, 4);
            App.Type(login, "txtServer", "localhost,1");
            App.Press(login, "btnLogin");
            App.Type(login, "txtOwner", "dbo");
            App.Press(login, "btnLogin");
            App.Type(login, "txtDatabase", "sales");
            App.Run(() => App.Field<RadioButton>(login, "radSQLAuth").Checked = true);
            App.Press(login, "btnLogin");
            // With the connect-string option and no string, the fifth message asks for one.
            // Switching back to SQL auth with credentials then lets the sixth press try
            // "localhost,1", which fails with an "Error!: " dialog.
            App.Run(() => App.Field<RadioButton>(login, "radConnectString").Checked = true);
            App.Press(login, "btnLogin");
            App.Run(() => App.Field<RadioButton>(login, "radSQLAuth").Checked = true);
            App.Type(login, "txtUserName", "sa");
            App.Type(login, "txtPassword", "secret");
            App.Press(login, "btnLogin");

            Assert.Equal(new[] { "Login: Please enter a server name for your database.", "Login: Please enter an owner for your database.",
                "Login: Please a name for your database.", "Login: Please enter a user name and password.",
                "Login: Please enter a connection string." }, App.Dialogs.Take(5));
            Assert.Equal(6, App.Dialogs.Count);
            Assert.StartsWith("Error!: ", App.Dialogs[5]);
            // After the failed connection the login button is enabled again and no tree nodes were
            // loaded.
            Assert.True(App.Run(() => App.Field<Button>(login, "btnLogin").Enabled && App.Field<TreeView>(login, "tvAvailable").Nodes.Count == 0));
            App.Run(() => form.Close());
        }

        [Fact]
        public void SqlServerDestinationReportsTheMissingServerAndStaysReady()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            ExportForm form = App.MySqlSource();
            App.Check(form, "TABLES/products");
            App.Destination(form, ".Net Framework Data Provider for SqlServer", "txtServer", "localhost,1", "txtOwner", "dbo",
                "txtDatabase", "sales");
            Control login = App.Field<Control>(form, "ucLoginDest");
            Assert.IsType<SQL_Server.User_Controls.SQLServerLogin>(login);
            // In the destination login the button is hidden, so the connection is only tried by
            // the export itself.
            Assert.False(App.Run(() => App.Field<Button>(login, "btnLogin").Visible));
            App.Run(() => App.Field<RadioButton>(login, "radSQLAuth").Checked = true);
            App.Type(login, "txtUserName", "sa");
            App.Type(login, "txtPassword", "secret");
            // The second dialog is the connection error. The status bar then reads "Error.
            // Operation unsuccessful." and the button is back to "Export".
            App.Export(form, false);

            Assert.Equal(2, App.Dialogs.Count);
            Assert.StartsWith("Error!: ", App.Dialogs[1]);
            Assert.Equal("Error.  Operation unsuccessful.", App.Status);
            Assert.Equal("Export", App.Run(() => App.Field<Button>(form, "btnExport").Text));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Only the check before the connection: Mono's OleDbConnection throws from its finalizer,
        /// which would end the test run.
        /// </summary>
        [Fact]
        public void OleDbSourceAsksForAConnectionString()
        {
            ExportForm form = App.NewExport("oleDbMenuItem");
            // The only dialog is the connection-string request, so no connection is attempted.
            App.Login(form, 3, 4);

            Assert.Equal(new[] { "Login: Please enter a connection string." }, App.Dialogs);
            App.Run(() => form.Close());
        }
    }
}
