/*
 * Shared base of D2DPrimaryKey, D2DForeignKey and D2DIndex: a name, an ordered collection of the
 * key's D2DField columns, and a Chosen flag. Fields starts as an empty collection, though its
 * setter accepts any replacement.
 */
using System.Collections.ObjectModel;

namespace Data2Data
{
    public abstract class D2DKey
    {
        #region Instance variables

        private string name;
        private Collection<D2DField> fields = new Collection<D2DField>();
        private bool chosen;

        #endregion

        #region Properties

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Collection<D2DField> Fields
        {
            get { return fields; }
            set { fields = value; }
        }

        public bool Chosen
        {
            get { return chosen; }
            set { chosen = value; }
        }

        #endregion
    }
}
