/*
 * Links a report parameter to a data set by name and names the field that gives each value and the
 * field that gives its label. Both field names stay null until set.
 */
namespace TelsaVio.Core.Values.Report
{
    public class RSReportDataSetReferenceVO
    {
        private string _dataSetName = "";
        private string _valueField;
        private string _labelField;

        public string DataSetName { get { return _dataSetName; } set { _dataSetName = value; } }
        public string ValueField { get { return _valueField; } set { _valueField = value; } }
        public string LabelField { get { return _labelField; } set { _labelField = value; } }
    }

}
