/*
 * Carries a description of one database object that has been loaded, handed to event handlers as
 * EventArgs. It records the object's name and node type, its parent's name and type, its fields, a
 * SQL statement, a provider name, and key, column and sort details. All values are set together by
 * the constructor and can still be changed through the setters afterwards, so one handler may
 * alter what later handlers see.
 */
using System;
using System.Collections.ObjectModel;

namespace Data2Data
{
    public class DBObjectLoadedEventArgs : EventArgs
    {
        private string _objectName;
        private ExportForm.NodeType _objectType;
        private string _parentObjectName;
        private ExportForm.NodeType _parentObjectType;
        /// <summary>
        /// Holds the caller's collection by reference, not a copy, so adding or removing fields
        /// through either the args or the original collection changes both.
        /// </summary>
        private Collection<D2DField> _fields;
        private string _sql;
        private string _providerName;
        private string _parentTableName;
        private string _pkName;
        private string _pkTable;
        /// <summary>
        /// These are plain ints, so there is no way to mark them as absent; a caller with no column
        /// data must still pass some number.
        /// </summary>
        private int _columnOrder;
        private int _columnSize;
        private int _columnCharSize;
        private string _ascDesc;

        //Source object's name
        public string ObjectName
        {
            get { return _objectName; }
            set { _objectName = value; }
        }
        //Source Object's type
        public ExportForm.NodeType ObjectType
        {
            get { return _objectType; }
            set { _objectType = value; }
        }
        //Source Parent Object's name
        public string ParentObjectName
        {
            get { return _parentObjectName; }
            set { _parentObjectName = value; }
        }
        //Source Parent Object's Type
        public ExportForm.NodeType ParentObjectType
        {
            get { return _parentObjectType; }
            set { _parentObjectType = value; }
        }
        //the tables fields
        public Collection<D2DField> Fields
        {
            get { return _fields; }
            set { _fields = value; }
        }
        //Sql Statement
        public string Sql
        {
            get { return _sql; }
            set { _sql = value; }
        }
        //Provider name (for drivers)
        public string ProviderName
        {
            get { return _providerName; }
            set { _providerName = value; }
        }
        //Parent Table name
        public string ParentTableName
        {
            get { return _parentTableName; }
            set { _parentTableName = value; }
        }
        //pk name
        public string PkName
        {
            get { return _pkName; }
            set { _pkName = value; }
        }

        //pk table
        public string PkTable
        {
            get { return _pkTable; }
            set { _pkTable = value; }
        }
        //column order
        public int ColumnOrder
        {
            get { return _columnOrder; }
            set { _columnOrder = value; }
        }
        //column size
        public int ColumnSize
        {
            get { return _columnSize; }
            set { _columnSize = value; }
        }
        //column char size
        public int ColumnCharSize
        {
            get { return _columnCharSize; }
            set { _columnCharSize = value; }
        }
        //asc desc
        public string AscDesc
        {
            get { return _ascDesc; }
            set { _ascDesc = value; }
        }

        /// <summary>
        /// Arguments are stored exactly as given, with no null or range checks. Eight of the
        /// fourteen parameters are strings matched only by position, so swapping, for example,
        /// pkName and pkTable still compiles but fills the wrong properties; named arguments avoid
        /// this.
        /// </summary>
        public DBObjectLoadedEventArgs(string objectName,ExportForm.NodeType objectType, string parentObjectName,
                                        ExportForm.NodeType parentObjectType, Collection<D2DField> fields, string sql,
                                        string providerName, string parentTableName, string pkName, string pkTable,
                                        int columnOrder, int columnSize, int columnCharSize, string ascDesc)
            : base()
        {
            _objectName = objectName;
            _objectType = objectType;
            _parentObjectName = parentObjectName;
            _parentObjectType = parentObjectType;
            _fields = fields;
            _sql = sql;
            _providerName = providerName;
            _parentTableName = parentTableName;
            _pkName = pkName;
            _pkTable = pkTable;
            _columnOrder = columnOrder;
            _columnSize = columnSize;
            _columnCharSize = columnCharSize;
            _ascDesc = ascDesc;
        }
    }
}
