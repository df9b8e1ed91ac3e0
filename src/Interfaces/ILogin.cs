/*
 * Declares login and a two-step schema export: ExportSchema returns errors, tables and DDL, and
 * ExportForeignKeys then adds to them.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace Data2Data.Interfaces
{
    public interface ILogin
    {
        bool Login();
        bool ExportSchema(out List<string> errorList, out List<string> tableList, out string DDL);
        bool ExportForeignKeys(ref List<string> errorList, List<string> tableList, ref string DDL);
    }
}
