/*
 * Describes one source table: its name, its columns, and its primary keys, foreign keys and
 * indexes as separate collections, plus a Chosen flag. Every collection starts empty rather than
 * null, so callers can add items at once. D2DSourceData.Tables holds these. CopyData copies a
 * table only when its Name is in the requested list and matches a destination entry's SourceName.
 */
using System.Collections.ObjectModel;

namespace Data2Data
{
    public class D2DTable
    {
        #region Instance variables

        private string name;
        private Collection<D2DField> fields = new Collection<D2DField>();
        private Collection<D2DPrimaryKey> primaryKeys = new Collection<D2DPrimaryKey>();
        private Collection<D2DForeignKey> foreignKeys = new Collection<D2DForeignKey>();
        private Collection<D2DIndex> indexes = new Collection<D2DIndex>();
        /// <summary>
        /// A plain flag; CopyData selects tables by its name list, not by this value.
        /// </summary>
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

        public Collection<D2DPrimaryKey> PrimaryKeys
        {
            get { return primaryKeys; }
            set { primaryKeys = value; }
        }

        public Collection<D2DForeignKey> ForeignKeys
        {
            get { return foreignKeys; }
            set { foreignKeys = value; }
        }

        public Collection<D2DIndex> Indexes
        {
            get { return indexes; }
            set { indexes = value; }
        }

        public bool Chosen
        {
            get { return chosen; }
            set { chosen = value; }
        }
        #endregion
    }
}
