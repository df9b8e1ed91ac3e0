namespace Data2Data.Properties
{
    /// <summary>
    /// Application settings: the providers' download pages shown by the Providers dialog, and the
    /// registration id sent with the licence ping.
    /// </summary>
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Editors.SettingsDesigner.SettingsSingleFileGenerator", "16.0.0.0")]
    internal sealed partial class Settings : global::System.Configuration.ApplicationSettingsBase
    {
        private static Settings defaultInstance = ((Settings)(global::System.Configuration.ApplicationSettingsBase.Synchronized(new Settings())));

        public static Settings Default
        {
            get { return defaultInstance; }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("")]
        public string rid
        {
            get { return ((string)(this["rid"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://learn.microsoft.com/sql/connect/ado-net/sql-server-data-provider")]
        public string SystemDataSqlClient
        {
            get { return ((string)(this["SystemDataSqlClient"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://www.oracle.com/database/technologies/appdev/dotnet/odp.html")]
        public string OracleDataAccessClient
        {
            get { return ((string)(this["OracleDataAccessClient"])); }
        }

        [global::System.Configuration.ApplicationScopedSettingAttribute()]
        [global::System.Configuration.DefaultSettingValueAttribute("https://dev.mysql.com/downloads/connector/net/")]
        public string MySqlDataMySqlClient
        {
            get { return ((string)(this["MySqlDataMySqlClient"])); }
        }
    }
}
