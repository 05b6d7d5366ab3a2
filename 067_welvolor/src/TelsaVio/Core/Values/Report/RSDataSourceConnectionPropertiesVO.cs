/*
 * Holds the connection settings of a report data source: a provider name that defaults to "SQL", a
 * connect string, and an integrated-security flag that starts false.
 */
namespace TelsaVio.Core.Values.Report
{
    public class RSDataSourceConnectionPropertiesVO
    {
        private string _dataProvider = "SQL";
        private string _connectString = "";
        private bool _integratedSecurity = false;

        public string DataProvider { get { return _dataProvider; } set { _dataProvider = value; } }
        public string ConnectString { get { return _connectString; } set { _connectString = value; } }
        public bool IntegratedSecurity { get { return _integratedSecurity; } set { _integratedSecurity = value; } }
    }

}
