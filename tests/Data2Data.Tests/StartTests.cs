/*
 * Checks the main window, its menus and the dialogs they open. Dialog-based tests set App.OnDialog
 * to read the opened form and return OK. Tests that change files in the startup folder or the
 * static provider table put them back in finally blocks.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Data2Data.Tests
{
    /// <summary>
    /// The main window and what its menus open.
    /// </summary>
    public class StartTests
    {
        public StartTests()
        {
            App.Dialogs.Clear();
            App.OnDialog = null;
        }

        /// <summary>
        /// At startup the activity log gets a provider list that includes both MySQL and Oracle
        /// client namespaces. SetStatus is shown on the status bar, which App.Status reads back.
        /// </summary>
        [Fact]
        public void TheProgramStartsWithItsMenusStatusBarAndInstalledProvidersLogged()
        {
            Assert.True(App.Run(() => App.Main.IsMdiContainer));
            Assert.Equal(new[] { "&File", "&Tools", "&Help" },
                App.Run(() => App.Field<MenuStrip>(App.Main, "menuStrip").Items.Cast<ToolStripItem>().Select(i => i.Text).ToArray()));
            string activity = App.Log("activity");
            Assert.Contains("BEGIN INSTALLED PROVIDERS...", activity);
            Assert.Contains("::: MySql.Data.MySqlClient :::", activity);
            Assert.Contains("::: Oracle.DataAccess.Client :::", activity);

            App.Run(() => D2DHelper.SetStatus("Testing the status bar"));
            Assert.Equal("Testing the status bar", App.Status);
        }

        [Fact]
        public void AnActivityLogThatCannotBeOpenedIsReportedAndTheErrorLogged()
        {
            // Today's activity log is named "activity" plus yyyyMMdd plus ".log" in the startup
            // folder. A directory created at that path keeps the log from being opened as a file.
            string activity = Path.Combine(Application.StartupPath, "activity" + DateTime.Now.ToString("yyyyMMdd") + ".log");
            string kept = activity + ".kept";
            // Any existing log is moved aside and moved back in finally, so it survives even if
            // the export fails.
            if (File.Exists(activity))
                File.Move(activity, kept);
            Directory.CreateDirectory(activity);
            try
            {
                ExportForm form = App.NewExport("mySqlMenuItem");
                App.Login(form, 0);
                App.Run(() => form.Close());
            }
            finally
            {
                Directory.Delete(activity);
                if (File.Exists(kept))
                    File.Move(kept, activity);
            }

            // The failed log open gives the first dialog, "Error!: ", ahead of the
            // missing-credentials message. The error log names the log file relative to the
            // startup folder, which is why the folder and its separator are cut off.
            Assert.Contains("Login: Please enter a user name and password.", App.Dialogs);
            Assert.StartsWith("Error!: ", App.Dialogs[0]);
            Assert.Contains(activity.Substring(Application.StartupPath.Length + 1), App.Log("error"));
        }

        [Fact]
        public void OptionsPurgesExactlyTheCheckedKindsOfLog()
        {
            foreach (string kind in new[] { "data", "error", "ddl" })
                File.WriteAllText(Path.Combine(Application.StartupPath, kind + "19990101.log"), kind);
            // Checks only the data and error purge boxes and presses OK, so the ddl log must
            // survive.
            App.OnDialog = f =>
            {
                App.Field<CheckBox>(f, "chkPurgeData").Checked = true;
                App.Field<CheckBox>(f, "chkPurgeError").Checked = true;
                App.Field<Button>(f, "btnOK").PerformClick();
                return DialogResult.OK;
            };
            App.Click(App.Main, "optionsMenuItem");

            Assert.Equal(new[] { "OptionsForm" }, App.Dialogs);
            // Both kinds are gone, and the activity log lists the purges with Error before Data.
            Assert.Empty(Directory.GetFiles(Application.StartupPath, "data*.log"));
            Assert.Empty(Directory.GetFiles(Application.StartupPath, "error*.log"));
            Assert.True(File.Exists(Path.Combine(Application.StartupPath, "ddl19990101.log")));
            Assert.Contains("Purging logs: Purge Error Logs;Purge Data Logs;", App.Log("activity"));
        }

        [Fact]
        public void ProvidersListsTheInstalledOnesAndTheSupportedOnesThatAreNotWithTheirLinks()
        {
            // InstalledProviders is static, so a copy is changed and the original is put back in
            // finally. Delete on a row of the copy leaves the original table unchanged.
            DataTable installed = D2DHelper.InstalledProviders;
            D2DHelper.InstalledProviders = installed.Copy();
            D2DHelper.InstalledProviders.Rows.Cast<DataRow>().Single(r => r["InvariantName"].ToString() == "Oracle.DataAccess.Client").Delete();
            string[] rows = null;
            App.OnDialog = f =>
            {
                rows = App.Field<DataGridView>(f, "providerGrid").Rows.Cast<DataGridViewRow>()
                    .Select(r => string.Join("|", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
                return DialogResult.OK;
            };
            try
            {
                App.Click(App.Main, "providersMenuItem");
            }
            finally
            {
                D2DHelper.InstalledProviders = installed;
            }

            // Each row is its cells joined with "|". The Oracle row, removed from the installed
            // copy, shows False in the third cell and comes last.
            Assert.Contains("MySQL Data Provider|MySql.Data.MySqlClient|True|True|https://dev.mysql.com/downloads/connector/net/", rows);
            Assert.Contains("Odbc Data Provider|System.Data.Odbc|True|False|", rows);
            Assert.Contains("OleDb Data Provider|System.Data.OleDb|True|True|", rows);
            Assert.Equal("Oracle Data Provider for .NET|Oracle.DataAccess.Client|False|True|" +
                "https://www.oracle.com/database/technologies/appdev/dotnet/odp.html", rows.Last());
        }

        [Fact]
        public void AboutShowsTheAssemblysTitleProductVersionCopyrightCompanyAndDescription()
        {
            string[] shown = null;
            App.OnDialog = f =>
            {
                // The shown list is the title followed by the texts of the non-button controls, in
                // reverse order of the form's Controls collection.
                shown = new[] { f.Text }.Concat(f.Controls.Cast<Control>().Where(c => !(c is Button)).Select(c => c.Text).Reverse()).ToArray();
                return DialogResult.OK;
            };
            App.Click(App.Main, "aboutMenuItem");

            Assert.Equal(new[] { "About Data2Data", "Data2Data", "Version 1.0.0.0", "Copyright © Data2Data", "Data2Data",
                "Copies a database's schema, and on request its rows, from SQL Server, Oracle, MySQL or OLE DB into SQL Server, Oracle or MySQL." },
                shown);
        }

        [Theory]
        [InlineData("sqlServerMenuItem", typeof(SQL_Server.User_Controls.SQLServerLogin))]
        [InlineData("oracleMenuItem", typeof(Oracle.User_Controls.OracleLogin))]
        [InlineData("mySqlMenuItem", typeof(MySQL.User_Controls.MySQLLogin))]
        [InlineData("oleDbMenuItem", typeof(OleDb.User_Controls.OleDBLogin))]
        public void EachSourceMenuItemOpensAnExportWithThatProvidersLogin(string menuItem, Type login)
        {
            // The export opens as an MDI child of the main window. Its source panel holds exactly
            // one control, of the login type for that menu item.
            ExportForm form = App.NewExport(menuItem);

            Assert.Same(App.Main, App.Run(() => form.MdiParent));
            Assert.IsType(login, App.Run(() => App.Field<Panel>(form, "panelSource").Controls.Cast<Control>().Single()));
            App.Run(() => form.Close());
        }
    }
}
