/*
 * Adds three plain string properties, PrimaryKeyName, PrimaryKeyTable and Table, to the inherited
 * name, column list and Chosen flag. Nothing here checks that the named key or tables exist.
 */
namespace Data2Data
{
    public class D2DForeignKey : D2DKey
    {
        private string primaryKeyName;
        private string primaryKeyTable;
        private string table;

        public string PrimaryKeyName
        {
            get { return primaryKeyName; }
            set { primaryKeyName = value; }
        }

        public string PrimaryKeyTable
        {
            get { return primaryKeyTable; }
            set { primaryKeyTable = value; }
        }

        public string Table
        {
            get { return table; }
            set { table = value; }
        }
    }
}
