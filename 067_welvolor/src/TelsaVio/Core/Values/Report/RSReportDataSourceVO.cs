/*
 * Describes one data source of a report. It holds a name, a reference string, and optional inline
 * connection properties that stay null unless set. It also has a transaction flag that defaults to
 * false.
 */
namespace TelsaVio.Core.Values.Report
{
    public class RSReportDataSourceVO
    {
        private string _name = "";
        private string _dataSourceReference = "";
        private RSDataSourceConnectionPropertiesVO _connectionProperties;
        private bool _transaction = false;

        public string DataSourceReference { get { return _dataSourceReference; } set { _dataSourceReference = value; } }
        public RSDataSourceConnectionPropertiesVO ConnectionProperties { get { return _connectionProperties; } set { _connectionProperties = value; } }
        public string Name { get { return _name; } set { _name = value; } }
        public bool Transaction { get { return _transaction; } set { _transaction = value; } }
    }
}
