/*
 * Adds only a Table name to the inherited key name, columns and Chosen flag.
 */
namespace Data2Data
{
    public class D2DPrimaryKey : D2DKey
    {
        #region Private

        private string table;

        #endregion

        #region Properties

        public string Table
        {
            get { return table; }
            set { table = value; }
        }

        #endregion
    }
}
