using System;
using System.Data.Common;
using System.Windows.Forms;

namespace Data2Data
{
    static class Program
    {
        /// <summary>
        /// Pings the licence server, reads and logs the installed ADO.NET providers, then opens the
        /// main window.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            D2DUtils.Authenticate();

            // ProvidersDialogBox and LogProviders read this table.
            D2DHelper.InstalledProviders = DbProviderFactories.GetFactoryClasses();
            D2DHelper.LogProviders();

            Application.Run(new MainForm());
        }
    }
}
