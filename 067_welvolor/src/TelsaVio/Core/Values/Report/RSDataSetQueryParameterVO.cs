/*
 * Holds one named parameter of a report data-set query: a value-definition string and an untyped
 * Value that stays null until a caller assigns it.
 */
using welvolor.dalnetix.Core.Values.SearchObjects;

namespace TelsaVio.Core.Values.Report
{
    public class RSDataSetQueryParameterVO
    {
        private string _name = "";
        private string _valueDefinition = "";
        private object _value;

        public string Name { get { return _name; } set { _name = value; } }
        public string ValueDefinition { get { return _valueDefinition; } set { _valueDefinition = value; } }
        public object Value { get { return _value; } set { _value = value; } }
    }

}
