/*
 * Tests how the export code translates column types, writes DDL, shortens long names and keeps the
 * source tree in step with D2DSourceData. Small helpers build the pieces the writers take: a login
 * control per source kind, a writer per destination, fields, keys, and a one-line form of
 * generated DDL. The two theories call the writers directly with those pieces. The remaining tests
 * drive an ExportForm through the App and Db helpers. D2DSourceData and D2DDestData are static, so
 * each test that reads them clears them first.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Data2Data.Interfaces;
using Data2Data.MySQL;
using Data2Data.Oracle;
using Data2Data.SQL_Server;
using Xunit;

namespace Data2Data.Tests
{
    /// <summary>
    /// The rules the export jobs rest on: type translation and DDL per destination and source
    /// kind, name cutting, the object-type list, tree checks and the tree-to-D2DSourceData wiring.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so this runs before every test. It empties
        /// the recorded dialogs and drops any dialog handler, so indexes such as App.Dialogs.Last()
        /// only see the current test's messages.
        /// </summary>
        public RuleTests()
        {
            App.Dialogs.Clear();
            App.OnDialog = null;
        }

        /// <summary>
        /// Maps a kind name to its login control, always in Source mode. Any name other than the
        /// three listed falls to the OLE DB login, which is how the "OleDb" rows reach it. To the
        /// writer, the control's type is the only sign of the source kind.
        /// </summary>
        private static Control SourceLogin(string kind)
        {
            return App.Run<Control>(() =>
            {
                switch (kind)
                {
                    case "MySQL": return new MySQL.User_Controls.MySQLLogin(ExportForm.Mode.Source);
                    case "Oracle": return new Oracle.User_Controls.OracleLogin(ExportForm.Mode.Source);
                    case "SQLServer": return new SQL_Server.User_Controls.SQLServerLogin(ExportForm.Mode.Source);
                    default: return new OleDb.User_Controls.OleDBLogin(ExportForm.Mode.Source);
                }
            });
        }

        /// <summary>
        /// Only "Oracle" and "MySQL" are matched exactly; every other name, "SQLServer" included,
        /// gives SqlDBWrite. The IDBWrite cast gives the nested conditional branches a common type.
        /// </summary>
        private static IDBWrite Writer(string destination)
        {
            return destination == "Oracle" ? new OracleDBWrite() : destination == "MySQL" ? (IDBWrite)new MySQLDBWrite() : new SqlDBWrite();
        }

        /// <summary>
        /// The single charSize argument goes into both Size and CharSize, so a row's -1 or 0
        /// reaches the writer through either property. Keys pass a null type because only column
        /// names and order matter for them.
        /// </summary>
        private static D2DField Field(string name, string type, int order, double charSize = 0, int precision = 0, int scale = 0,
            bool nullable = true)
        {
            D2DField field = new D2DField();
            field.Name = name;
            field.DataType = type;
            field.Order = order;
            field.Size = charSize;
            field.CharSize = charSize;
            field.Precision = precision;
            field.Scale = scale;
            field.Nullable = nullable;
            return field;
        }

        /// <summary>
        /// Columns are numbered from 1 in argument order, so ("id", "region") gets orders 1 and 2.
        /// Only a primary key gets the table argument; for a foreign key it is ignored, and the
        /// caller sets PrimaryKeyTable itself.
        /// </summary>
        private static T Key<T>(string name, string table, params string[] columns) where T : D2DKey, new()
        {
            T key = new T();
            key.Name = name;
            for (int i = 0; i < columns.Length; i++)
                key.Fields.Add(Field(columns[i], null, i + 1));
            if (key is D2DPrimaryKey)
                (key as D2DPrimaryKey).Table = table;
            return key;
        }

        /// <summary>
        /// Splits on CR, LF and space, drops empty pieces and rejoins with single spaces, so line
        /// breaks and indentation in the generated DDL don't affect the comparison. For example,
        /// "CREATE TABLE x\r\n(  a INT )" becomes "CREATE TABLE x ( a INT )". Trailing spaces are
        /// lost, which is why the statement theory appends " " before comparing.
        /// </summary>
        private static string Oneline(string ddl)
        {
            return string.Join(" ", ddl.Split(new[] { '\r', '\n', ' ' }, StringSplitOptions.RemoveEmptyEntries));
        }

        /// <summary>
        /// Rows give destination, source kind, source type, size, precision, scale and expected
        /// text; OLE DB rows pass numeric type codes as strings. A size of -1 or 0 on a character
        /// type gives an unbounded type, for example VARCHAR2 -1 to MySQL gives TEXT. The two
        /// national-character rows from SQL Server double the length: NVARCHAR 20 becomes
        /// VARCHAR(40) and NCHAR 10 becomes CHAR(20). Precision decides some numbers: DECIMAL 10,2
        /// keeps DECIMAL(10,2), while DECIMAL with size 22 and no precision gives INT(22). A source
        /// of the destination's own kind expects an empty string.
        /// </summary>
        [Theory]
        [InlineData("MySQL", "Oracle", "NUMBER", 0, 10, 2, "NUMERIC(38)")]
        [InlineData("MySQL", "Oracle", "DECIMAL", 22, 0, 0, "INT(22)")]
        [InlineData("MySQL", "Oracle", "DECIMAL", 0, 10, 2, "DECIMAL(10,2)")]
        [InlineData("MySQL", "Oracle", "VARCHAR2", 50, 0, 0, "VARCHAR(50)")]
        [InlineData("MySQL", "Oracle", "VARCHAR2", -1, 0, 0, "TEXT")]
        [InlineData("MySQL", "Oracle", "DATE", 7, 0, 0, "DATETIME")]
        [InlineData("MySQL", "Oracle", "CLOB", 4000, 0, 0, "LONGBLOB")]
        [InlineData("MySQL", "Oracle", "RAW", 16, 0, 0, "VARBINARY(16)")]
        [InlineData("MySQL", "Oracle", "LONG RAW", 0, 0, 0, "LONGBLOB")]
        [InlineData("MySQL", "SQLServer", "NVARCHAR", 20, 0, 0, "VARCHAR(40)")]
        [InlineData("MySQL", "SQLServer", "VARCHAR", 0, 0, 0, "TEXT")]
        [InlineData("MySQL", "SQLServer", "NVARCHAR", -1, 0, 0, "TEXT")]
        [InlineData("MySQL", "SQLServer", "SMALLDATETIME", 0, 0, 0, "DATETIME")]
        [InlineData("MySQL", "SQLServer", "DECIMAL", 0, 12, 4, "DECIMAL(12,4)")]
        [InlineData("MySQL", "SQLServer", "BIGINT", 0, 0, 0, "BIGINT(20)")]
        [InlineData("MySQL", "SQLServer", "NUMERIC", 0, 0, 0, "INT(11)")]
        [InlineData("MySQL", "SQLServer", "XML", -1, 0, 0, "VARCHAR(4000)")]
        [InlineData("MySQL", "OleDb", "3", 0, 0, 0, "INT(11)")]
        [InlineData("MySQL", "OleDb", "202", 0, 0, 0, "TEXT")]
        [InlineData("MySQL", "OleDb", "202", 30, 0, 0, "VARCHAR(30)")]
        [InlineData("MySQL", "OleDb", "135", 0, 0, 0, "DATETIME")]
        [InlineData("MySQL", "OleDb", "131", 0, 18, 2, "DECIMAL(18,2)")]
        [InlineData("MySQL", "OleDb", "131", 0, 0, 0, "INT(11)")]
        [InlineData("MySQL", "OleDb", "205", 0, 0, 0, "LONGBLOB")]
        [InlineData("MySQL", "OleDb", "999", -1, 0, 0, "TEXT")]
        [InlineData("MySQL", "MySQL", "INT", 0, 0, 0, "")]
        [InlineData("Oracle", "MySQL", "DECIMAL", 0, 10, 2, "NUMBER(10,2)")]
        [InlineData("Oracle", "MySQL", "DECIMAL", 0, 0, 0, "INT")]
        [InlineData("Oracle", "MySQL", "VARCHAR", 10, 0, 0, "VARCHAR2(10)")]
        [InlineData("Oracle", "MySQL", "VARCHAR", -1, 0, 0, "BLOB")]
        [InlineData("Oracle", "MySQL", "DATETIME", 0, 0, 0, "DATE")]
        [InlineData("Oracle", "MySQL", "TEXT", 65535, 0, 0, "CLOB")]
        [InlineData("Oracle", "MySQL", "LONGBLOB", 0, 0, 0, "BLOB")]
        [InlineData("Oracle", "MySQL", "VARBINARY", 16, 0, 0, "RAW(16)")]
        [InlineData("Oracle", "SQLServer", "VARCHAR", -1, 0, 0, "LONG")]
        [InlineData("Oracle", "SQLServer", "NCHAR", 10, 0, 0, "CHAR(20)")]
        [InlineData("Oracle", "SQLServer", "NUMERIC", 0, 0, 0, "INT")]
        [InlineData("Oracle", "SQLServer", "DECIMAL", 0, 10, 2, "NUMBER(10,2)")]
        [InlineData("Oracle", "SQLServer", "BIGINT", 0, 0, 0, "NUMBER(19)")]
        [InlineData("Oracle", "SQLServer", "SMALLDATETIME", 0, 0, 0, "DATE")]
        [InlineData("Oracle", "SQLServer", "NVARCHAR", -1, 0, 0, "CLOB")]
        [InlineData("Oracle", "SQLServer", "MONEY", 0, 0, 0, "NUMBER(19,4)")]
        [InlineData("Oracle", "OleDb", "3", 0, 0, 0, "INT")]
        [InlineData("Oracle", "OleDb", "130", 0, 0, 0, "CLOB")]
        [InlineData("Oracle", "OleDb", "130", 25, 0, 0, "VARCHAR2(25)")]
        [InlineData("Oracle", "OleDb", "11", 0, 0, 0, "CHAR(1)")]
        [InlineData("Oracle", "OleDb", "131", 0, 12, 3, "NUMBER(12,3)")]
        [InlineData("Oracle", "OleDb", "128", 16, 0, 0, "RAW(16)")]
        [InlineData("Oracle", "OleDb", "72", 38, 0, 0, "VARCHAR2(38)")]
        [InlineData("Oracle", "Oracle", "NUMBER", 0, 0, 0, "")]
        [InlineData("SQLServer", "Oracle", "NUMBER", 0, 0, 0, "INT")]
        [InlineData("SQLServer", "Oracle", "NUMBER", 0, 10, 2, "NUMERIC(10,2)")]
        [InlineData("SQLServer", "Oracle", "VARCHAR2", -1, 0, 0, "TEXT")]
        [InlineData("SQLServer", "Oracle", "VARCHAR2", 30, 0, 0, "VARCHAR(30)")]
        [InlineData("SQLServer", "Oracle", "BLOB", 4000, 0, 0, "VARBINARY(MAX)")]
        [InlineData("SQLServer", "Oracle", "DATE", 7, 0, 0, "DATETIME")]
        [InlineData("SQLServer", "Oracle", "XMLTYPE", -1, 0, 0, "IMAGE")]
        [InlineData("SQLServer", "MySQL", "DECIMAL", 0, 12, 4, "NUMERIC(12,4)")]
        [InlineData("SQLServer", "MySQL", "LONGBLOB", 0, 0, 0, "VARBINARY(MAX)")]
        [InlineData("SQLServer", "MySQL", "VARCHAR", 40, 0, 0, "VARCHAR(40)")]
        [InlineData("SQLServer", "MySQL", "ENUM", -1, 0, 0, "IMAGE")]
        [InlineData("SQLServer", "OleDb", "202", 0, 0, 0, "NTEXT")]
        [InlineData("SQLServer", "OleDb", "200", 30, 0, 0, "VARCHAR(30)")]
        [InlineData("SQLServer", "OleDb", "128", 16, 0, 0, "VARBINARY(16)")]
        [InlineData("SQLServer", "OleDb", "6", 0, 0, 0, "MONEY")]
        [InlineData("SQLServer", "OleDb", "11", 0, 0, 0, "BIT")]
        [InlineData("SQLServer", "OleDb", "999", 255, 0, 0, "VARCHAR(255)")]
        [InlineData("SQLServer", "SQLServer", "INT", 0, 0, 0, "")]
        public void EachDestinationTranslatesEachSourceKindsTypes(string destination, string source, string type, int size, int precision,
            int scale, string expected)
        {
            // Each row builds one field "c" at order 1 and a fresh login of the source kind, so
            // the result depends only on the field's values and the login's type.
            Assert.Equal(expected, Writer(destination).TranslateDataType(Field("c", type, 1, size, precision, scale), SourceLogin(source)));
        }

        /// <summary>
        /// Columns in their Order with NOT NULL, the table mapped for the data copy, the primary key
        /// named by source kind (a kept name cut to 24 for MySQL), and the foreign key referencing
        /// the parent key's columns.
        /// </summary>
        [Theory]
        [InlineData("Oracle", "MySQL", "CREATE TABLE orders ( id INT NOT NULL , note VARCHAR2(20) ) ",
            "ALTER TABLE orders ADD CONSTRAINT orders_PK PRIMARY KEY ( id ) ",
            "ALTER TABLE orders ADD CONSTRAINT fk_1 FOREIGN KEY ( cust_id, cust_region ) REFERENCES customers ( id, region ) ",
            "CREATE VIEW v AS select a from orders WITH READ ONLY")]
        [InlineData("MySQL", "Oracle", "CREATE TABLE `orders` ( `id` NUMERIC(38) NOT NULL , `note` VARCHAR(20) ) ",
            "ALTER TABLE `orders` ADD CONSTRAINT `a_primary_key_with_a_lon` PRIMARY KEY ( `id` ) ",
            "ALTER TABLE `orders` ADD CONSTRAINT `fk_1` FOREIGN KEY ( `cust_id`, `cust_region` ) REFERENCES `customers` ( `id`, `region` ) ",
            "CREATE VIEW `v` AS select `a` from `orders`;")]
        [InlineData("SQLServer", "MySQL", "CREATE TABLE [orders] ( [id] INT NOT NULL , [note] VARCHAR(20) ) ",
            "ALTER TABLE [orders] ADD CONSTRAINT [orders_PK] PRIMARY KEY ( [id] ) ",
            "ALTER TABLE [orders] ADD CONSTRAINT fk_1 FOREIGN KEY ( [cust_id], [cust_region] ) REFERENCES [customers] ( [id], [region] ) ",
            "CREATE VIEW v AS select a from orders;")]
        [InlineData("SQLServer", "Oracle", "CREATE TABLE [orders] ( [id] INT NOT NULL , [note] VARCHAR(20) ) ",
            "ALTER TABLE [orders] ADD CONSTRAINT [a_primary_key_with_a_long_name] PRIMARY KEY ( [id] ) ",
            "ALTER TABLE [orders] ADD CONSTRAINT fk_1 FOREIGN KEY ( [cust_id], [cust_region] ) REFERENCES [customers] ( [id], [region] ) ",
            "CREATE VIEW v AS select a from orders;")]
        public void EachDestinationWritesItsStatements(string destination, string sourceKind, string table, string primaryKey,
            string foreignKey, string view)
        {
            // Builds an "orders" table, a parent "customers" key in source data, a foreign key and
            // a view. It then checks the four statements each writer produces for one destination
            // and source pair.
            IDBWrite write = Writer(destination);
            Control source = SourceLogin(sourceKind);
            D2DTable orders = new D2DTable();
            orders.Name = "orders";
            // "note" is added first but has Order 2, and "id" has Order 1, so the expected CREATE
            // TABLE listing id first shows columns are written by Order, not by insertion. The
            // types follow the source kind, so NUMBER from Oracle becomes NUMERIC(38) in MySQL and
            // INT elsewhere.
            orders.Fields.Add(Field("note", sourceKind == "Oracle" ? "VARCHAR2" : "VARCHAR", 2, 20));
            // nullable false is what gives "id" NOT NULL; "note" keeps the default true and gets
            // no NOT NULL.
            orders.Fields.Add(Field("id", sourceKind == "Oracle" ? "NUMBER" : "INT", 1, nullable: false));
            D2DTable customers = new D2DTable();
            customers.Name = "customers";
            // The expected REFERENCES clause lists customers ( id, region ), which matches this
            // key registered in D2DSourceData under the foreign key's PrimaryKeyTable, not the
            // foreign key's own columns.
            customers.PrimaryKeys.Add(Key<D2DPrimaryKey>("PRIMARY", "customers", "id", "region"));
            // Without clearing, tables left by earlier tests would stay in both static stores, and
            // the single-table check after CreateTable would fail.
            D2DSourceData.Clear();
            D2DSourceData.Tables.Add(customers);
            D2DDestData.Tables.Clear();
            // The key's own name is not the one written: CreateForeignKey receives "fk_1", and
            // every expected row uses that name.
            D2DForeignKey fk = Key<D2DForeignKey>("fk_orders_customers", null, "cust_id", "cust_region");
            fk.PrimaryKeyTable = "customers";
            D2DView v = new D2DView();
            v.Name = "v";
            // The SQL has backquotes and a trailing "; WITH READ ONLY". The expected rows show
            // Oracle dropping the backquotes and semicolon but keeping the clause. MySQL keeps the
            // backquotes and quotes the view name but drops the clause. SQL Server drops the
            // backquotes and the clause but keeps the semicolon.
            v.Sql = "select `a` from `orders`; WITH READ ONLY";

            // CreateTable also records the copy mapping, so afterwards D2DDestData holds exactly
            // one table whose SourceName is "orders".
            Assert.Equal(table, Oneline(App.Run(() => write.CreateTable(orders, source, "orders"))) + " ");
            Assert.Equal("orders", D2DDestData.Tables.Single().SourceName);
            // The 30-character key name shows the naming rule. From a MySQL source it is replaced
            // by orders_PK. From Oracle it is kept, and the MySQL destination cuts it to its first
            // 24 characters, "a_primary_key_with_a_lon", while SQL Server keeps all 30.
            Assert.Equal(primaryKey, Oneline(App.Run(() => write.CreatePrimaryKey(
                Key<D2DPrimaryKey>("a_primary_key_with_a_long_name", "orders", "id"), source, "orders"))) + " ");
            Assert.Equal(foreignKey, Oneline(App.Run(() => write.CreateForeignKey(fk, "fk_1", "orders", "customers"))) + " ");
            // No space is appended here because none of the expected view statements ends with
            // one.
            Assert.Equal(view, Oneline(App.Run(() => write.CreateView(v, "v"))));
        }
    

        /// <summary>
        /// The source login's object-type list has five entries. The state string shows each as "x"
        /// when checked and "-" when not.
        /// </summary>
        [Theory]
        [InlineData("sqlServerMenuItem")]
        [InlineData("oracleMenuItem")]
        [InlineData("mySqlMenuItem")]
        [InlineData("oleDbMenuItem")]
        public void ObjectTypesPullInWhatTheyRestOnAndTablesTakeTheirDependentsAlong(string menuItem)
        {
            ExportForm form = App.NewExport(menuItem);
            CheckedListBox types = App.Field<CheckedListBox>(App.Field<Control>(form, "ucLoginSource"), "chlbObjectTypes");
            // A function rather than a value, so every call reads the list again after the changes
            // made above it.
            Func<string> state = () => App.Run(() => string.Concat(Enumerable.Range(0, 5).Select(i => types.GetItemChecked(i) ? "x" : "-")));

            // Checking entry 2 also checks entries 0 and 1, giving "xxx--".
            App.Run(() => types.SetItemChecked(2, true));
            Assert.Equal("xxx--", state());
            App.Run(() => types.SetItemChecked(3, true));
            App.Run(() => types.SetItemChecked(4, true));
            Assert.Equal("xxxxx", state());
            // Unchecking entry 0 clears entries 1 to 3 with it, but entry 4 stays checked, giving
            // "----x".
            App.Run(() => types.SetItemChecked(0, false));
            Assert.Equal("----x", state());
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Runs against a freshly reset MySQL source schema, so the node paths and counts below
        /// depend on that schema's tables and keys.
        /// </summary>
        [Fact]
        public void CheckingAKeyChecksItsTableAndTheCountsFollowTheTree()
        {
            Db.Reset(Db.MySqlSource, Db.MySqlSchema);
            ExportForm form = App.MySqlSource();
            Base_Classes.BaseLogin login = App.Field<Base_Classes.BaseLogin>(form, "ucLoginSource");

            // Checking a foreign key node checks its table node but not that table's primary key.
            // CheckCount becomes 5 and TableCount 1, and the Chosen flags in D2DSourceData match
            // the tree.
            App.Check(form, "TABLES/orders/FOREIGN KEYS/fk_orders_customers");
            Assert.True(App.Run(() => App.Node(form, "TABLES/orders").Checked));
            Assert.False(App.Run(() => App.Node(form, "TABLES/orders/PRIMARY KEYS/PRIMARY").Checked));
            Assert.Equal(new[] { 5, 1 }, App.Run(() => new[] { login.CheckCount, login.TableCount }));
            D2DTable orders = D2DSourceData.Tables.Single(t => t.Name == "orders");
            Assert.True(orders.Chosen && orders.ForeignKeys.Single().Chosen && !orders.PrimaryKeys.Single().Chosen);

            // Unchecking the key leaves its table checked and lowers CheckCount by 2, from 5 to 3.
            App.Check(form, "TABLES/orders/FOREIGN KEYS/fk_orders_customers", false);
            Assert.True(App.Run(() => App.Node(form, "TABLES/orders").Checked));
            Assert.Equal(new[] { 3, 1 }, App.Run(() => new[] { login.CheckCount, login.TableCount }));
            // Checking a key of products counts that table as well, so with suppliers TableCount
            // goes from 1 to 3.
            App.Check(form, "TABLES/products/PRIMARY KEYS/PRIMARY");
            App.Check(form, "TABLES/suppliers");
            Assert.Equal(3, App.Run(() => login.TableCount));
            App.Run(() => form.Close());
        }

        /// <summary>
        /// Calls the form's DBObjectLoaded handler directly with a null sender, in the order a
        /// loader might raise events, and then reads D2DSourceData.
        /// </summary>
        [Fact]
        public void LoadedObjectsReachD2DSourceDataUnderTheirOwnParents()
        {
            ExportForm form = App.Run(() => new ExportForm(D2DHelper.Provider.MYSQL));
            // Only table events carry a field collection; every event shares the same SQL,
            // provider namespace and trailing values. Only the name, node type, parent, parent
            // type, PrimaryKeyTable and order vary.
            Action<string, ExportForm.NodeType, string, ExportForm.NodeType, string, int> load = (name, type, parent, parentType, pkTable, order) =>
                form.ucLoginSource_DBObjectLoaded(null, new DBObjectLoadedEventArgs(name, type, parent, parentType,
                    type == ExportForm.NodeType.TableNode ? new Collection<D2DField>() : null, "select 1", "MySql.Data.MySqlClient",
                    "t", "PRIMARY", pkTable, order, 10, 10, "ASC"));
            D2DSourceData.Clear();

            // A schema event with no name and no parent; afterwards the table list still has
            // exactly one entry.
            load(null, ExportForm.NodeType.SchemaNode, null, ExportForm.NodeType.None, null, 0);
            load("t", ExportForm.NodeType.TableNode, "s", ExportForm.NodeType.SchemaNode, null, 0);
            load("c", ExportForm.NodeType.ColumnNode, "t", ExportForm.NodeType.TableNode, null, 1);
            // This column arrives before its primary key exists, and the key still ends with the
            // single "id" field from the later event, so it adds nothing.
            load("id", ExportForm.NodeType.ColumnNode, "pk", ExportForm.NodeType.PrimaryKeyNode, null, 1);
            load("pk", ExportForm.NodeType.PrimaryKeyNode, "t", ExportForm.NodeType.TableNode, null, 0);
            load("id", ExportForm.NodeType.ColumnNode, "pk", ExportForm.NodeType.PrimaryKeyNode, null, 1);
            // The key's own event names "first", but the later column event names "second", and
            // "second" is what the key ends with.
            load("fk", ExportForm.NodeType.ForeignKeyNode, "t", ExportForm.NodeType.TableNode, "first", 0);
            load("a", ExportForm.NodeType.ColumnNode, "fk", ExportForm.NodeType.ForeignKeyNode, "second", 1);
            // An index whose parent is the schema, not the table, so it is not added to
            // table.Indexes.
            load("ix", ExportForm.NodeType.IndexNode, "s", ExportForm.NodeType.SchemaNode, null, 0);
            load("v", ExportForm.NodeType.ViewNode, "s", ExportForm.NodeType.SchemaNode, null, 0);

            D2DTable table = D2DSourceData.Tables.Single();
            Assert.Equal("MySql.Data.MySqlClient", D2DSourceData.ProviderNamespace);
            Assert.Equal("c", table.Fields.Single().Name);
            Assert.Equal("id", table.PrimaryKeys.Single().Fields.Single().Name);
            Assert.Equal("t", table.PrimaryKeys.Single().Table);
            Assert.Equal("second", table.ForeignKeys.Single().PrimaryKeyTable);
            Assert.Empty(table.Indexes);
            Assert.Equal("select 1", D2DSourceData.Views.Single().Sql);
            App.Run(() => form.Dispose());
        }

        /// <summary>
        /// Tables are cut to 24 characters, and index and foreign key names to 20 with the lowest
        /// free suffix, in both helpers.
        /// </summary>
        [Fact]
        public void LongNamesAreCutAndTakeTheLowestFreeSuffix()
        {
            // Builds one source table whose name is longer than 24 characters, with a
            // self-referencing foreign key and two indexes whose names are longer than 20, then
            // exports it to an empty destination.
            Db.Reset(Db.MySqlSource, "CREATE TABLE customer_addresses_history (id INT NOT NULL PRIMARY KEY, city VARCHAR(20), " +
                "zip VARCHAR(9), parent INT, CONSTRAINT fk_customer_addresses_parent FOREIGN KEY (parent) REFERENCES " +
                "customer_addresses_history (id))", "CREATE INDEX ix_customer_addresses_city ON customer_addresses_history (city)",
                "CREATE INDEX ix_customer_addresses_zip ON customer_addresses_history (zip)");
            Db.Reset(Db.OracleDestination);
            ExportForm form = App.MySqlSource();
            App.Check(form, "TABLES/customer_addresses_history");
            App.OracleDestination(form);
            App.Export(form, false);

            Assert.Equal("Export Results: Your export was successful!", App.Dialogs.Last());
            // The table is cut to its first 24 characters, "customer_addresses_histo". Both index
            // names share the same 20-character prefix, "ix_customer_addresse", so the first takes
            // _1 and the second _2 because _1 is taken. The foreign key alone takes _1 on its own
            // prefix. PRIMARY is unchanged. DISTINCT collapses the rows that
            // information_schema.statistics returns per indexed column.
            Assert.Equal(new[] { "customer_addresses_histo.fk_customer_addresse_1", "customer_addresses_histo.ix_customer_addresse_1",
                "customer_addresses_histo.ix_customer_addresse_2", "customer_addresses_histo.PRIMARY" }, Db.Column(Db.OracleDestination,
                "SELECT DISTINCT CONCAT(table_name, '.', index_name) FROM information_schema.statistics WHERE table_schema = 'd2d_ora' ORDER BY 1"));
            App.Run(() => form.Close());
        }
    }
}
