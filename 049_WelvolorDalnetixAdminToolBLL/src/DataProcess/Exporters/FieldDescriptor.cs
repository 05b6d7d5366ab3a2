/*
 * Describes one target column for the exporters' SQL. Callers give either an XML path plus a SQL
 * type, or null for both with a SQL literal such as 'C' as the constant.
 */
namespace Welvolor.Dalnetix.AdminTool.BLL.DataProcess.Exporters
{
    public class FieldDescriptor
    {


        public FieldDescriptor(string fieldName, string fieldXmlSelector,string fieldSqlType, string constantValue = null)
        {
            FieldName = fieldName;
            FieldXmlSelector = fieldXmlSelector;
            FieldSqlType = fieldSqlType;
            ConstantValue = constantValue;
        }

        public string FieldName { get; set; }

        public string FieldXmlSelector { get; set; }

        public string ConstantValue { get; set; }

        public string FieldSqlType { get; set; }
    }
}
