/*
 * Holds one selectable option for a report parameter: a display label and a value string, both
 * starting empty.
 */
namespace TelsaVio.Core.Values.Report
{
    public class RSReportParameterValidValueVO
    {
        private string _label = "";
        private string _value = "";

        public string Label { get { return _label; } set { _label = value; } }
        public string Value { get { return _value; } set { _value = value; } }
    }

}
