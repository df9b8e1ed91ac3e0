/*
 * Drives the export window end to end through the App helpers. Each scenario first rebuilds the
 * MariaDB databases it needs with Db.Reset, then opens a form, logs in, checks tree nodes, picks a
 * destination and exports. Results are judged from the dialogs the harness timer recorded in
 * App.Dialogs, from the status bar text, and from rows read back with Db.Column or from the dated
 * log files. All form work goes through App.Run, so it happens on the program's UI thread, and
 * each test closes its form at the end. App and its dialog list are static and shared, so the
 * constructor clears them before each test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Data2Data.Tests
{
    /// <summary>
    /// The export jobs from the main window on, between MariaDB (MySQL) and the Oracle stand-in.
    /// </summary>
    public class ExportTests
    {
        /// <summary>
        /// xUnit builds a new instance for every test, so this runs before each one. Without it, a
        /// test comparing the whole Dialogs list would see the previous test's dialogs, and an
        /// OnDialog left set to No would keep refusing questions.
        /// </summary>
        public ExportTests()
        {
            App.Dialogs.Clear();
            App.OnDialog = null;
        }

        /// <summary>
        /// These are provider descriptions as listed in the destination combo box. App.Destination
        /// selects by exact text, and a description that is not in the list leaves the selection at
        /// -1.
        /// </summary>
        private const string ORACLE = "Oracle Data Provider for .NET";
        private const string MYSQL = ".Net Framework Data Provider for MySQL";

        /// <summary>
        /// The MySQL schema's customers and orders checked, the Oracle destination filled in.
        /// </summary>
        private static ExportForm CustomersAndOrdersToOracle(params string[] destination)
        {
            // The destination arguments are statements run in d2d_ora after it is emptied. A
            // caller can place a conflicting table there before the export, as the
            // failing-statement test does with orders; with no arguments the destination starts
            // empty.
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            Db.Reset(Db.OracleDestination, destination);
            ExportForm form = App.MySqlSource();
            App.Check(form, "TABLES/customers");
            App.Check(form, "TABLES/orders");
            App.OracleDestination(form);
            return form;
        }

        private static string Tree(TreeNode node)
        {
            // Renders a node as its text followed by its children in parentheses, depth first. A
            // VIEWS node with the single child big_customers gives "VIEWS(big_customers)", and a
            // leaf gives only its text. The nested Tree calls also go through App.Run while
            // already on the UI thread, where Control.Invoke runs the call at once.
            return App.Run(() => node.Text + (node.Nodes.Count == 0 ? string.Empty :
                "(" + string.Join(", ", node.Nodes.Cast<TreeNode>().Select(n => Tree(n))) + ")"));
        }

        /// <summary>
        /// Walks the source login's checks in order. The first Login press has no object type
        /// ticked, the second has ticked types but an empty password, and the direct call has a
        /// wrong password. These give exactly three dialogs in that order before the right password
        /// builds the tree.
        /// </summary>
        [Fact]
        public void MySqlLoginChecksItsFieldsThenBuildsTheTree()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            ExportForm form = App.NewExport("mySqlMenuItem", "txtServer", "localhost", "txtDatabase", Db.MySqlSource,
                "txtUserName", Db.MySqlSource);
            Control login = App.Field<Control>(form, "ucLoginSource");
            // Selecting without ticking leaves no object type checked, so the press below is
            // expected to give the "choose at least one Object Type" dialog.
            App.Run(() => App.Field<CheckedListBox>(login, "chlbObjectTypes").SelectedIndex = 0);
            App.Press(login, "btnLogin");
            App.Login(form, 3, 4);
            App.Type(login, "txtPassword", "wrong");
            // Calls the login interface directly to get its bool result, which a button press
            // would not return. The wrong password must give false and a dialog starting "Error!:
            // ".
            Assert.False(App.Run(() => ((Interfaces.ILogin)login).Login()));
            Assert.Equal(3, App.Dialogs.Count);
            Assert.Equal(new[] { "Display Available Objects: Please choose at least one Object Type to display.",
                "Login: Please enter a user name and password." }, App.Dialogs.Take(2));
            Assert.StartsWith("Error!: ", App.Dialogs[2]);

            App.Type(login, "txtPassword", Db.MySqlSource);
            App.Press(login, "btnLogin");
            // A composite key shows its fields joined with " + ": customers' key is (id, region),
            // so its node reads "PRIMARY : id + region".
            Assert.Equal("customers(PRIMARY KEYS(PRIMARY : id + region), INDEXES(ix_customers_name : name))",
                Tree(App.Node(form, "TABLES/customers")));
            Assert.Equal("orders(PRIMARY KEYS(PRIMARY : order_id), FOREIGN KEYS(fk_orders_customers : cust_id + cust_region))",
                Tree(App.Node(form, "TABLES/orders")));
            // These are the four tables of MySqlSchema (customers, orders, products and
            // suppliers); the view is listed under VIEWS instead.
            Assert.Equal(4, App.Run(() => App.Node(form, "TABLES").Nodes.Count));
            Assert.Equal("VIEWS(big_customers)", Tree(App.Node(form, "VIEWS")));
            // Continue stays disabled until a table is checked, and checking customers below must
            // enable it.
            Assert.False(App.Run(() => App.Field<Button>(form, "btnContinue").Enabled));

            App.Check(form, "TABLES/customers");
            // Checking a table node must mark the table, its primary key and its index as chosen
            // in the shared D2DSourceData, with the key's fields in declared order. The unchecked
            // orders table stays unchosen.
            D2DTable customers = D2DSourceData.Tables.Single(t => t.Name == "customers");
            Assert.True(customers.Chosen && customers.PrimaryKeys.Single().Chosen && customers.Indexes.Single().Chosen);
            Assert.Equal(new[] { "id", "region" }, customers.PrimaryKeys.Single().Fields.Select(f => f.Name));
            Assert.False(D2DSourceData.Tables.Single(t => t.Name == "orders").Chosen);
            Assert.True(App.Run(() => App.Field<Button>(form, "btnContinue").Enabled));

            // A connection string's own database, not the stale database box, and none of the
            // other schemas the account may read.
            Db.Reset(Db.OracleDestination, "CREATE TABLE customers (id INT NOT NULL PRIMARY KEY, city VARCHAR(20))");
            App.Run(() => App.Field<RadioButton>(login, "radConnectString").Checked = true);
            // The database box still holds d2d_my from the fields typed earlier, so a tree rooted
            // at d2d_ora shows that the connection string's database is the one used.
            App.Type(login, "txtConnectString", "Server=localhost;Database=d2d_ora;Uid=d2d_ora;Pwd=d2d_ora");
            App.Press(login, "btnLogin");
            Assert.Equal("d2d_ora(TABLES(customers(PRIMARY KEYS(PRIMARY : id))))", Tree(App.Node(form, "TABLES").Parent));
            // The pre-created destination customers table has two columns, id and city. Two
            // fields, and a single table, show that D2DSourceData was rebuilt from this login
            // rather than kept from the seven-column source customers.
            Assert.Equal(2, D2DSourceData.Tables.Single().Fields.Count);
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Checks four tables, so choosing Oracle opens the about box instead. It is recorded by
        /// its type name because it is not a message box, and no destination login is made.
        /// </summary>
        [Fact]
        public void MoreThanThreeCheckedTablesShowTheAboutBoxInstead()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            ExportForm form = App.MySqlSource();
            foreach (string table in new[] { "customers", "orders", "products", "suppliers" })
                App.Check(form, "TABLES/" + table);
            App.Destination(form, ORACLE);
            Assert.Equal(new[] { "AboutBox" }, App.Dialogs);
            // App.Field returns the field's current value, so an unset login control shows as null
            // rather than as a missing field.
            Assert.Null(App.Field<Control>(form, "ucLoginDest"));

            // Unchecking suppliers leaves three tables, and Continue then expands the form,
            // switching its text to "<< Collapse".
            App.Check(form, "TABLES/suppliers", false);
            App.Press(form, "btnContinue");
            Assert.Equal("<< Collapse", App.Run(() => App.Field<Button>(form, "btnContinue").Text));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// ODBC is refused with one message. The deprecated Oracle provider asks a question,
        /// answered No through OnDialog, so exactly two dialogs appear and the form stays
        /// collapsed.
        /// </summary>
        [Fact]
        public void DestinationChoiceExpandsOnlyForSupportedProvidersAndCollapsesBack()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            ExportForm form = App.MySqlSource();
            App.Check(form, "TABLES/products");
            App.Destination(form, ".Net Framework Data Provider for Odbc");
            // This stays set for the rest of this test, so any later question here would also get
            // No; the constructor clears it for the next test.
            App.OnDialog = f => DialogResult.No;
            App.Destination(form, ".Net Framework Data Provider for Oracle");
            Assert.Equal(2, App.Dialogs.Count);
            Assert.Equal("Choose Provider: The provider you've chosen is not currently supported for export.  Please choose another.", App.Dialogs[0]);
            Assert.StartsWith("Warning!: The '.Net Framework Data Provider for Oracle' is being deprecated", App.Dialogs[1]);

            // Collapsed means Continue fits inside the client area while Export starts at or
            // beyond its right edge, out of sight.
            Assert.True(App.Run(() => App.Field<Button>(form, "btnContinue").Right <= form.ClientSize.Width &&
                App.Field<Button>(form, "btnExport").Left >= form.ClientSize.Width));
            App.Destination(form, MYSQL);
            Control destination = App.Run(() => App.Field<Panel>(form, "panelDestination").Controls[0]);
            // The MySQL provider puts a MySQLLogin as the panel's first control, and Continue now
            // reads "<< Collapse" with Export fully in view.
            Assert.IsType<MySQL.User_Controls.MySQLLogin>(destination);
            Assert.Equal("<< Collapse", App.Run(() => App.Field<Button>(form, "btnContinue").Text));
            Assert.True(App.Run(() => App.Field<Button>(form, "btnExport").Right <= form.ClientSize.Width));
            // Pressing Continue while expanded collapses the form again. The login control must be
            // removed from the panel and disposed, not just hidden.
            App.Press(form, "btnContinue");
            Assert.Equal(0, App.Run(() => App.Field<Panel>(form, "panelDestination").Controls.Count));
            Assert.True(destination.IsDisposed);
            Assert.Equal("Continue >>", App.Run(() => App.Field<Button>(form, "btnContinue").Text));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Structure only: checks two tables and a view, then exports without data. The test
        /// expects the confirm question, answered Yes by default, and then the success message.
        /// </summary>
        [Fact]
        public void ExportSchemaFromMySqlToOracle()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            Db.Reset(Db.OracleDestination);
            ExportForm form = App.MySqlSource();
            App.Check(form, "TABLES/customers");
            App.Check(form, "TABLES/orders");
            App.Check(form, "VIEWS/big_customers");
            App.OracleDestination(form);
            App.Export(form, false);

            Assert.Equal(new[] { "Structure Only: You have chosen to copy only the data objects, without any data.  Continue?",
                "Export Results: Your export was successful!" }, App.Dialogs);
            Assert.Equal("Complete!", App.Status);
            // information_schema.tables lists views as well as base tables, so big_customers
            // appears beside the two tables.
            Assert.Equal(new[] { "big_customers", "customers", "orders" },
                Db.Column(Db.OracleDestination, "SELECT table_name FROM information_schema.tables WHERE table_schema = 'd2d_ora' ORDER BY 1"));
            // The ORDER BY puts each table's PRIMARY index first, because the comparison is 1 for
            // it and DESC sorts 1 before 0. Other indexes follow by name, and columns by position
            // within each index. The copied index and foreign key carry a "_1" suffix, so
            // ix_customers_name arrives as ix_customers_name_1.
            Assert.Equal(new[] { "customers.PRIMARY.id", "customers.PRIMARY.region", "customers.ix_customers_name_1.name", "orders.PRIMARY.order_id", "orders.fk_orders_customers_1.cust_id", "orders.fk_orders_customers_1.cust_region" },
                Db.Column(Db.OracleDestination, "SELECT CONCAT(table_name, '.', index_name, '.', column_name) FROM information_schema.statistics WHERE table_schema = 'd2d_ora' ORDER BY table_name, index_name = 'PRIMARY' DESC, index_name, seq_in_index"));
            // App.Log reads today's ddl log from the program's folder, or gives an empty string
            // when there is none.
            string ddl = App.Log("ddl");
            Assert.Contains("CREATE TABLE customers", ddl);
            Assert.Contains("ADD CONSTRAINT fk_orders_customers_1 FOREIGN KEY", ddl);
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Copies structure and data, then checks each value's text in the destination. The data
        /// covers NULLs, a quote in a name, a leap-day datetime, decimals and binary data.
        /// </summary>
        [Fact]
        public void ExportSchemaAndDataFromMySqlToOracle()
        {
            ExportForm form = CustomersAndOrdersToOracle();
            // Under a culture that writes decimals with a comma, as a user's may.
            App.Run(() =>
            {
                System.Globalization.CultureInfo culture = Thread.CurrentThread.CurrentCulture;
                // Under de-DE the decimal separator is a comma, yet balances must still arrive as
                // 150.25 and 99.50. The export runs inside this App.Run, and App.Export's own Run
                // calls execute at once on the same UI thread, where this culture is set.
                Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
                try
                {
                    App.Export(form, true);
                }
                finally
                {
                    // Restored in finally, so a failed export does not leave the UI thread in
                    // German culture for later tests.
                    Thread.CurrentThread.CurrentCulture = culture;
                }
            });

            // CopyDataDialogBox is not a message box, so the harness records only its type name.
            Assert.Equal(new[] { "Structure And Data: You have chosen to copy the data objects as well as the data.  Continue?",
                "CopyDataDialogBox", "Export Results: Your export was successful!" }, App.Dialogs);
            // CONCAT_WS skips NULL arguments rather than leaving an empty field, so each nullable
            // column is wrapped in IFNULL to keep its position. Row 2 has NULL name, joined, notes
            // and photo, and reads "2|south|||99.50||". HEX turns the photo bytes into text such
            // as 00FF10, and 99.5 shows as 99.50 because the column is DECIMAL(10,2).
            Assert.Equal(new[] { "1|north|Ann O'Neil|2020-02-29 13:45:00|150.25|likes tea|00FF10", "2|south|||99.50||", "3|north|Bo|1999-12-31 23:59:59|1000.00|x|CAFE" },
                Db.Column(Db.OracleDestination, "SELECT CONCAT_WS('|', id, region, IFNULL(name, ''), IFNULL(joined, ''), balance, " +
                    "IFNULL(notes, ''), IFNULL(HEX(photo), '')) FROM customers ORDER BY id"));
            // Order 11 has a NULL amount and order 12 NULL customer columns, giving "11|3|north|"
            // and "12|||3.00".
            Assert.Equal(new[] { "10|1|north|12.50", "11|3|north|", "12|||3.00" },
                Db.Column(Db.OracleDestination, "SELECT CONCAT_WS('|', order_id, IFNULL(cust_id, ''), IFNULL(cust_region, ''), " +
                    "IFNULL(amount, '')) FROM orders ORDER BY order_id"));
            // After the data copy, the foreign key is in place under its suffixed name.
            Assert.Equal(new[] { "fk_orders_customers_1" }, Db.Column(Db.OracleDestination,
                "SELECT constraint_name FROM information_schema.referential_constraints WHERE constraint_schema = 'd2d_ora'"));
            // The data log holds the source query, with MySQL's backtick quoting of the table
            // name.
            Assert.Contains("select * from `customers`", App.Log("data"));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Reverses the direction. The source account runs MariaDB in sql_mode=ORACLE and logs in
        /// first through its fields, then through a connection string. Tables, data and a view are
        /// exported into d2d_mydst.
        /// </summary>
        [Fact]
        public void ExportSchemaAndDataFromOracleToMySql()
        {
            Db.Reset(Db.OracleSource, Db.OracleSchema);
            Db.Reset(Db.MySqlDestination);
            ExportForm form = App.NewExport("oracleMenuItem", "txtDataSource", "localhost", "txtUserName", Db.OracleSource,
                "txtPassword", Db.OracleSource);
            App.Login(form, 3, 4);
            // The expected tree lists the database, then each table's keys and index with their
            // fields joined by " + ", then the one view.
            string tree = "d2d_orasrc(TABLES(CHILD(PRIMARY KEYS(CHILD_PK : CID), FOREIGN KEYS(FK_CHILD_PARENT : PID + PCODE)), " +
                "PARENT(PRIMARY KEYS(PARENT_PK : ID + CODE), INDEXES(IX_PARENT_NAME : NAME))), VIEWS(OLD_PARENTS))";
            Assert.Equal(tree, Tree(App.Node(form, "TABLES").Parent));
            Control login = App.Field<Control>(form, "ucLoginSource");
            App.Run(() => App.Field<RadioButton>(login, "radConnectString").Checked = true);
            // The user name is emptied, so the same tree can only come from the connection string.
            App.Type(login, "txtUserName", string.Empty);
            App.Type(login, "txtConnectionString", "Data Source=localhost;User ID=d2d_orasrc;Password=d2d_orasrc");
            App.Press(login, "btnLogin");
            Assert.Equal(tree, Tree(App.Node(form, "TABLES").Parent));
            // Asks the SQL Server writer to translate PARENT's first field, ID NUMBER(10), as read
            // through the Oracle login; the result must be NUMERIC(10,0).
            Assert.Equal("NUMERIC(10,0)", new SQL_Server.SqlDBWrite().TranslateDataType(
                D2DSourceData.Tables.Single(t => t.Name == "PARENT").Fields[0], App.Field<Control>(form, "ucLoginSource")));
            App.Check(form, "TABLES/PARENT");
            App.Check(form, "TABLES/CHILD");
            App.Check(form, "VIEWS/OLD_PARENTS");
            // Unlike the Oracle destination helper, this passes the MySQL login fields, which are
            // filled after Continue.
            App.Destination(form, MYSQL, "txtServer", "localhost", "txtDatabase", Db.MySqlDestination,
                "txtUserName", Db.MySqlDestination, "txtPassword", Db.MySqlDestination);
            App.Export(form, true);

            Assert.Equal("Export Results: Your export was successful!", App.Dialogs.Last());
            // PIC x'0102' reads back in HEX as 0102, and BORN reads back with a 00:00:00 time.
            Assert.Equal(new[] { "1|A|Ann|1990-05-01 00:00:00|first|0102", "2|B||||" },
                Db.Column(Db.MySqlDestination, "SELECT CONCAT_WS('|', ID, CODE, IFNULL(NAME, ''), IFNULL(BORN, ''), " +
                    "IFNULL(NOTES, ''), IFNULL(HEX(PIC), '')) FROM PARENT ORDER BY ID"));
            // Only Ann was born before 2000, so the copied view gives the single row 1|Ann.
            Assert.Equal(new[] { "1|Ann" }, Db.Column(Db.MySqlDestination, "SELECT CONCAT_WS('|', ID, NAME) FROM OLD_PARENTS"));
            // ORDER is a reserved word, so this query needs backticks; the column must have been
            // copied under its own name.
            Assert.Equal(new[] { "7|2" }, Db.Column(Db.MySqlDestination, "SELECT CONCAT_WS('|', CID, `ORDER`) FROM CHILD"));
            Assert.Equal(new[] { "CHILD.FOREIGN KEY", "CHILD.PRIMARY KEY", "PARENT.PRIMARY KEY" }, Db.Column(Db.MySqlDestination,
                "SELECT CONCAT(table_name, '.', constraint_type) FROM information_schema.table_constraints WHERE table_schema = 'd2d_mydst' ORDER BY 1"));
            // For the Oracle-mode source, the data query quotes the table name with double quotes.
            Assert.Contains("select * from \"PARENT\"", App.Log("data"));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Stops the export the way a user would, by clicking Export while data is being copied. It
        /// then checks that a second export on the same form runs from the start and succeeds.
        /// </summary>
        [Fact]
        public void StopDuringAnExportCancelsItAndTheNextExportStartsClean()
        {
            ExportForm form = CustomersAndOrdersToOracle();
            ToolStripStatusLabel status = App.Field<ToolStripStatusLabel>(App.Main, "toolStripStatusLabel1");
            // Declared before it is assigned because the handler removes itself, and C# does not
            // let a lambda use the variable it is initializing.
            EventHandler stop = null;
            stop = (sender, e) =>
            {
                // Status changes before the copy phase are ignored, so the stop happens only once
                // data copying has started.
                if (!status.Text.StartsWith("Copying Data"))
                    return;
                // Unsubscribed first, so the click fires once even though the status keeps
                // changing.
                status.TextChanged -= stop;
                // BeginInvoke posts the click to the UI message loop rather than running it inside
                // this TextChanged handler.
                form.BeginInvoke((Action)(() => App.Field<Button>(form, "btnExport").PerformClick()));
            };
            // Subscribed on the UI thread, where the status label is changed.
            App.Run(() => status.TextChanged += stop);
            App.Export(form, true);

            Assert.Equal("Process Canceled.: Process canceled.", App.Dialogs.Last());
            Assert.Equal("Process canceled by user.", App.Status);
            // No customers rows may remain after the cancel.
            Assert.Equal(new[] { "0" }, Db.Column(Db.OracleDestination, "SELECT COUNT(*) FROM customers"));

            App.Dialogs.Clear();
            // The destination is rebuilt empty, so the second export's result depends only on the
            // program's state after the cancel.
            Db.Reset(Db.OracleDestination);
            App.Export(form, true);
            Assert.Equal("Export Results: Your export was successful!", App.Dialogs.Last());
            // All three orders rows must arrive on the second run.
            Assert.Equal(new[] { "3" }, Db.Column(Db.OracleDestination, "SELECT COUNT(*) FROM orders"));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// The destination already holds an orders table, so creating orders fails. The error must
        /// go to the error log while customers still gets its key and index.
        /// </summary>
        [Fact]
        public void AFailingStatementGoesToTheErrorLogAndTheRestStillRuns()
        {
            ExportForm form = CustomersAndOrdersToOracle("CREATE TABLE orders (x INT)");
            App.Export(form, false);

            Assert.Equal("Warning!: Your export was partially successful, but errors occured.  Please check the error log.", App.Dialogs.Last());
            Assert.Equal("Warning... Operation successful, but errors occurred. Please check error log.", App.Status);
            Assert.Contains("Error adding table orders (orders): Table 'orders' already exists", App.Log("error"));
            // DISTINCT is needed because statistics has one row per indexed column, and the
            // composite PRIMARY key has two.
            Assert.Equal(new[] { "ix_customers_name_1", "PRIMARY" }, Db.Column(Db.OracleDestination,
                "SELECT DISTINCT index_name FROM information_schema.statistics WHERE table_schema = 'd2d_ora' AND table_name = 'customers' ORDER BY 1"));
            App.Run(() => form.Close());
        }
    }
}
