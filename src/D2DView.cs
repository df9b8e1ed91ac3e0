/*
 * Holds one view's name, its SQL text and a Chosen flag. Nothing here runs or checks the SQL, and
 * the values stay null and false until set.
 */
namespace Data2Data
{
    public class D2DView
    {
        #region Instance variables

        private string name;
        private string sql;
        private bool chosen;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public string Sql
        {
            get { return sql; }
            set { sql = value; }
        }

        public bool Chosen
        {
            get { return chosen; }
            set { chosen = value; }
        }

        #endregion
    }
}
