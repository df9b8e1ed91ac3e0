/*
 * Adds AscDesc, IndexType and Table as plain strings to the inherited key data; the index's
 * columns go in the inherited Fields collection.
 */
namespace Data2Data
{
    public class D2DIndex : D2DKey
    {
        private string ascDesc;
        private string indexType;
        private string table;

        public string AscDesc
        {
            get { return ascDesc; }
            set { ascDesc = value; }
        }

        public string IndexType
        {
            get { return indexType; }
            set { indexType = value; }
        }

        public string Table
        {
            get { return table; }
            set { table = value; }
        }
    }
}
