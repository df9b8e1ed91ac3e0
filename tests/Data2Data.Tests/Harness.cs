/*
 * Runs the program under test in this process and gives tests steps to drive it. App starts the
 * program's entry point on an STA background thread, waits for its main window, then leaves a 50
 * ms Windows Forms timer there that answers and records each modal dialog. Form actions go through
 * Run, which marshals them onto the UI thread with Main.Invoke, and Field reads private fields by
 * reflection; the helpers build on both. Db rebuilds and queries the MariaDB databases the exports
 * use. Tests run one at a time because they share this one program and its static dialog list.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using MySql.Data.MySqlClient;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Data2Data.Tests
{
    /// <summary>
    /// The program, started once through its own Main on a UI thread. Tests drive its forms there
    /// and a timer answers its modal dialogs, recording each one.
    /// </summary>
    public static class App
    {
        /// <summary>
        /// Set once by the static constructor, after the program's main form appears; every Run
        /// call invokes through it.
        /// </summary>
        public static readonly MainForm Main;
        /// <summary>
        /// "caption: message" of each message box, or the type name of any other dialog.
        /// </summary>
        public static readonly List<string> Dialogs = new List<string>();
        /// <summary>
        /// How the next dialogs are answered; by default Yes to questions and OK to the rest.
        /// </summary>
        public static Func<Form, DialogResult> OnDialog;

        /// <summary>
        /// Runs once, on first use of App, and returns only after the main form exists and the
        /// dialog timer is running, so every later helper can rely on Main.
        /// </summary>
        static App()
        {
            // The program's own Main runs on this thread, which becomes the UI thread for every
            // form it opens.
            Thread ui = new Thread(() => typeof(MainForm).Assembly.EntryPoint.Invoke(null, null));
            // Windows Forms expects its UI thread to be STA, and the apartment must be set before
            // Start because it cannot change afterwards.
            ui.SetApartmentState(ApartmentState.STA);
            // A background thread does not keep the test process alive once the tests finish.
            ui.IsBackground = true;
            ui.Start();
            // Polls every 50 ms through Application.OpenForms until a MainForm is listed. Main may
            // be assigned here because this is the static constructor of a readonly static field.
            while (Main == null)
            {
                Thread.Sleep(50);
                Main = Application.OpenForms.OfType<MainForm>().FirstOrDefault();
            }
            Run(() =>
            {
                // Created inside Run so the timer belongs to the UI thread. Such a timer ticks
                // from that thread's messages, which keep flowing inside a modal dialog's own
                // loop, so dialogs are answered while ShowDialog blocks.
                System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer();
                timer.Interval = 50;
                timer.Tick += AnswerDialogs;
                timer.Start();
            });
        }

        private static void AnswerDialogs(object sender, EventArgs e)
        {
            // Picks modal, visible forms that are not yet answered. Setting DialogResult closes a
            // modal form, so one answered on an earlier tick but still open is not recorded twice.
            // ToArray takes a copy because answering can change OpenForms during the loop.
            foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && f.Visible && f.DialogResult == DialogResult.None).ToArray())
            {
                // A form with a private msgbox_text field is treated as a message box and recorded
                // as "caption: message". Any other dialog is recorded by its type name, such as
                // AboutBox.
                FieldInfo text = f.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                Dialogs.Add(text == null ? f.GetType().Name : f.Text + ": " + text.GetValue(f));
                // OnDialog may return None to fall back to the default answer.
                DialogResult answer = OnDialog == null ? DialogResult.None : OnDialog(f);
                // The default is Yes when a message box has a button whose text contains Yes, so
                // questions are accepted; otherwise it is OK.
                if (answer == DialogResult.None)
                    answer = text != null && f.Controls.OfType<Button>().Any(b => b.Text.Contains("Yes")) ? DialogResult.Yes : DialogResult.OK;
                f.DialogResult = answer;
            }
        }

        public static void Run(Action action)
        {
            // Invoke blocks until the action has run on the UI thread and rethrows its exception
            // here, so a failure inside Run surfaces in the test. Called from the UI thread
            // itself, it runs the action directly.
            Main.Invoke(action);
        }

        public static T Run<T>(Func<T> func)
        {
            // Invoke returns object, so the result is cast back, and value types are unboxed.
            return (T)Main.Invoke(func);
        }

        /// <summary>
        /// A private field of the program's classes, such as a form's control.
        /// </summary>
        public static T Field<T>(object owner, string name)
        {
            // Walks up the base types because GetField with NonPublic does not return private
            // fields declared in a base class. The field's current value is returned, which may be
            // null.
            for (Type t = owner.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
                if (f != null)
                    return (T)f.GetValue(owner);
            }
            // A name found on no type in the chain is reported with the owner's type name.
            throw new MissingFieldException(owner.GetType().Name, name);
        }

        public static void Click(object owner, string name)
        {
            // For menu and tool strip items, which are not Buttons.
            Run(() => Field<ToolStripItem>(owner, name).PerformClick());
        }

        public static void Press(object owner, string name)
        {
            Run(() => Field<Button>(owner, name).PerformClick());
        }

        public static void Type(object owner, string name, string text)
        {
            // Sets the whole text at once; no key events are raised.
            Run(() => Field<Control>(owner, name).Text = text);
        }

        public static string Status
        {
            // Reads the main window's status bar label on the UI thread.
            get { return Run(() => Field<ToolStripStatusLabel>(Main, "toolStripStatusLabel1").Text); }
        }

        /// <summary>
        /// Types each (control name, text) pair into a login control.
        /// </summary>
        private static void Fill(Control login, string[] fields)
        {
            // Reads the array as (name, text) pairs, so with an odd length the last name has no
            // text and is skipped. An empty array does nothing, even when login is null, as
            // happens when no destination login was made.
            for (int i = 0; i + 1 < fields.Length; i += 2)
                Type(login, fields[i], fields[i + 1]);
        }

        /// <summary>
        /// Opens a new export from the main window's menu, the source's login filled in.
        /// </summary>
        public static ExportForm NewExport(string menuItem, params string[] login)
        {
            Click(Main, menuItem);
            // Takes the active MDI child, so the menu item must have opened an ExportForm and made
            // it active before Click returned.
            ExportForm form = Run(() => (ExportForm)Main.ActiveMdiChild);
            Fill(Field<Control>(form, "ucLoginSource"), login);
            return form;
        }

        /// <summary>
        /// A new MySQL export logged in to d2d_my with every object type.
        /// </summary>
        public static ExportForm MySqlSource()
        {
            ExportForm form = NewExport("mySqlMenuItem", "txtServer", "localhost", "txtDatabase", Db.MySqlSource,
                "txtUserName", Db.MySqlSource, "txtPassword", Db.MySqlSource);
            // Ticks object types 3 and 4 and logs in, so tests can go straight to checking tree
            // nodes.
            Login(form, 3, 4);
            return form;
        }

        /// <summary>
        /// The Oracle (stand-in) destination chosen and logged in as d2d_ora.
        /// </summary>
        public static void OracleDestination(ExportForm form)
        {
            Destination(form, "Oracle Data Provider for .NET", "txtDataSource", "localhost", "txtUserName", Db.OracleDestination,
                "txtPassword", Db.OracleDestination);
        }

        /// <summary>
        /// Ticks the object types as a user does, then presses Login.
        /// </summary>
        public static void Login(ExportForm form, params int[] objectTypes)
        {
            Control login = Field<Control>(form, "ucLoginSource");
            Run(() =>
            {
                CheckedListBox types = Field<CheckedListBox>(login, "chlbObjectTypes");
                foreach (int i in objectTypes)
                {
                    // Selects each item before ticking it, as a click would, and leaves earlier
                    // ticks in place.
                    types.SelectedIndex = i;
                    types.SetItemChecked(i, true);
                }
            });
            Press(login, "btnLogin");
        }

        public static TreeNode Node(ExportForm form, string path)
        {
            return Run(() =>
            {
                // Starts below the tree's first root, the database node, so a path begins at a
                // group such as TABLES.
                TreeNode node = Field<TreeView>(Field<Control>(form, "ucLoginSource"), "tvAvailable").Nodes[0];
                // A part matches a node's full text or the text before " : ", so
                // "TABLES/customers" finds customers and a key node can be named by its constraint
                // alone. First throws when nothing matches.
                foreach (string part in path.Split('/'))
                    node = node.Nodes.Cast<TreeNode>().First(n => n.Text == part || n.Text.StartsWith(part + " : "));
                return node;
            });
        }

        public static void Check(ExportForm form, string path, bool check = true)
        {
            TreeNode node = Node(form, path);
            // Passing false unticks the node, as the about-box test does for suppliers.
            Run(() => node.Checked = check);
        }

        /// <summary>
        /// Picks the destination provider and presses Continue; then the destination login is
        /// filled in.
        /// </summary>
        public static void Destination(ExportForm form, string description, params string[] login)
        {
            Run(() =>
            {
                ComboBox providers = Field<ComboBox>(form, "cboDestDB");
                // Items.IndexOf matches the description exactly; an unknown one gives -1, which
                // clears the selection.
                providers.SelectedIndex = providers.Items.IndexOf(description);
            });
            // The destination login is read from the form only after Continue, so its fields are
            // filled afterwards.
            Press(form, "btnContinue");
            Fill(Field<Control>(form, "ucLoginDest"), login);
        }

        public static void Export(ExportForm form, bool withData)
        {
            // Chooses data or structure-only export, then presses Export; the tests read results
            // as soon as this returns.
            Run(() => Field<RadioButton>(form, withData ? "radData" : "radSchema").Checked = true);
            Press(form, "btnExport");
        }

        public static string Log(string kind)
        {
            // Log files are named by kind and today's date in the program's startup folder, for
            // example error followed by yyyyMMdd and .log.
            string path = Path.Combine(Application.StartupPath, kind + DateTime.Now.ToString("yyyyMMdd") + ".log");
            // A missing log gives an empty string, so a Contains check fails rather than throws.
            return File.Exists(path) ? File.ReadAllText(path) : string.Empty;
        }
    }

    /// <summary>
    /// The MariaDB accounts that .ci/run makes; each owns the database of its name, with the
    /// password of its name.
    /// </summary>
    public static class Db
    {
        public const string MySqlSource = "d2d_my";
        public const string MySqlDestination = "d2d_mydst";
        public const string OracleDestination = "d2d_ora";
        public const string OracleSource = "d2d_orasrc";

        /// <summary>
        /// Statements run in order. customers comes before orders because orders' foreign key
        /// references it. The view keeps customers with a balance over 100, which is ids 1 and 3.
        /// </summary>
        public static readonly string[] MySqlSchema =
        {
            "CREATE TABLE customers (id INT NOT NULL, region VARCHAR(10) NOT NULL, name VARCHAR(50), joined DATETIME, " +
                "balance DECIMAL(10,2), notes TEXT, photo LONGBLOB, PRIMARY KEY (id, region))",
            "CREATE TABLE orders (order_id INT NOT NULL PRIMARY KEY, cust_id INT, cust_region VARCHAR(10), amount DECIMAL(8,2), " +
                "CONSTRAINT fk_orders_customers FOREIGN KEY (cust_id, cust_region) REFERENCES customers (id, region))",
            "CREATE INDEX ix_customers_name ON customers (name)",
            "CREATE TABLE products (sku VARCHAR(20) NOT NULL PRIMARY KEY, price DECIMAL(8,2))",
            "CREATE TABLE suppliers (supplier_id INT NOT NULL PRIMARY KEY, name VARCHAR(40))",
            "CREATE VIEW big_customers AS SELECT id, name FROM customers WHERE balance > 100",
            "INSERT INTO customers VALUES (1, 'north', 'Ann O''Neil', '2020-02-29 13:45:00', 150.25, 'likes tea', 0x00FF10), " +
                "(2, 'south', NULL, NULL, 99.5, NULL, NULL), (3, 'north', 'Bo', '1999-12-31 23:59:59', 1000, 'x', 0xCAFE)",
            "INSERT INTO orders VALUES (10, 1, 'north', 12.5), (11, 3, 'north', NULL), (12, NULL, NULL, 3)"
        };

        /// <summary>
        /// Written in Oracle syntax (VARCHAR2, NUMBER, DATE literals, a quoted ORDER column), so
        /// Reset runs it under sql_mode=ORACLE. The view keeps parents born before 2000, which is
        /// only ID 1.
        /// </summary>
        public static readonly string[] OracleSchema =
        {
            "CREATE TABLE PARENT (ID NUMBER(10) NOT NULL, CODE VARCHAR2(10) NOT NULL, NAME VARCHAR2(50), BORN DATE, " +
                "NOTES CLOB, PIC BLOB)",
            "ALTER TABLE PARENT ADD CONSTRAINT PARENT_PK PRIMARY KEY (ID, CODE)",
            "CREATE TABLE CHILD (CID NUMBER(10) NOT NULL PRIMARY KEY, PID NUMBER(10), PCODE VARCHAR2(10), \"ORDER\" NUMBER(3))",
            "ALTER TABLE CHILD ADD CONSTRAINT FK_CHILD_PARENT FOREIGN KEY (PID, PCODE) REFERENCES PARENT (ID, CODE)",
            "CREATE INDEX IX_PARENT_NAME ON PARENT (NAME)",
            "CREATE VIEW OLD_PARENTS AS SELECT ID, NAME FROM PARENT WHERE BORN < DATE '2000-01-01'",
            "INSERT INTO PARENT VALUES (1, 'A', 'Ann', DATE '1990-05-01', 'first', x'0102')",
            "INSERT INTO PARENT VALUES (2, 'B', NULL, NULL, NULL, NULL)",
            "INSERT INTO CHILD VALUES (7, 1, 'A', 2)"
        };

        /// <summary>
        /// Empties the account's database, then runs the statements in it (sql_mode=ORACLE for an
        /// Oracle schema).
        /// </summary>
        public static void Reset(string account, params string[] statements)
        {
            // Opened without a database, since the account's own database is about to be dropped.
            using (MySqlConnection conn = Open(account, null))
            {
                // Dropping and creating leaves an empty database on every call, whatever a
                // previous test left in it.
                Execute(conn, "DROP DATABASE IF EXISTS " + account);
                Execute(conn, "CREATE DATABASE " + account);
                conn.ChangeDatabase(account);
                // The mode is a session setting, so it applies only to the statements below on
                // this connection.
                if (account == OracleSource || account == OracleDestination)
                    Execute(conn, "SET SESSION sql_mode = 'ORACLE'");
                foreach (string sql in statements)
                    Execute(conn, sql);
            }
        }

        public static DataTable Query(string account, string sql)
        {
            using (MySqlConnection conn = Open(account, account))
            {
                DataTable table = new DataTable();
                // Load reads the whole result into the table, with DBNull for NULL values.
                table.Load(new MySqlCommand(sql, conn).ExecuteReader());
                return table;
            }
        }

        public static List<string> Column(string account, string sql)
        {
            // Takes the first column of each row as text. A byte[] value is decoded as UTF-8
            // instead of printing its type name, and Convert.ToString turns DBNull into an empty
            // string.
            return Query(account, sql).Rows.Cast<DataRow>()
                .Select(r => r[0] is byte[] ? System.Text.Encoding.UTF8.GetString((byte[])r[0]) : Convert.ToString(r[0])).ToList();
        }

        private static MySqlConnection Open(string account, string database)
        {
            // Server, user and password come from the account name; a null database leaves the
            // connection without a default database.
            MySqlConnection conn = new MySqlConnection("Server=localhost;Uid=" + account + ";Pwd=" + account +
                (database == null ? string.Empty : ";Database=" + database));
            conn.Open();
            return conn;
        }

        private static void Execute(MySqlConnection conn, string sql)
        {
            new MySqlCommand(sql, conn).ExecuteNonQuery();
        }
    }
}
