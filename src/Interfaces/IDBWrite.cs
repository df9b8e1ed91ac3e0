/*
 * Declares how a destination database builds DDL text for tables, columns, keys, indexes and
 * views, translates field types, runs DDL on a DbConnection and displays it.
 */
using System.Windows.Forms;
using System.Data.Common;

namespace Data2Data.Interfaces
{
    public interface IDBWrite
    {
        /// <summary>
        /// The source table and its destination name are passed separately, so the created name can
        /// differ from the source name.
        /// </summary>
        string CreateTable(D2DTable table, Control sourceLogin, string newTableName);
        string CreateColumn(D2DField column);
        string CreatePrimaryKey(D2DPrimaryKey priKey, Control sourceLogin, string newTableName);
        string CreateForeignKey(D2DForeignKey fgnKey, string newFKName, string newTableName, string newFKPriKeyTable);
        string CreateIndex(D2DIndex index, string newIndexName, string newTableName);
        string CreateView(D2DView view, string newViewName);
        bool ExecuteDDL(DbConnection conn, string DDL);
        string TranslateDataType(D2DField field, Control sourceLogin);
        void ViewDDL(string DDL);
    }
}
