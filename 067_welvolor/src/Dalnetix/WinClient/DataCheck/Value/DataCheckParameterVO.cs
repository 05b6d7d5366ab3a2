/*
 * Named, typed parameter of a data check, with default SQL text and a link back to its check.
 */
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Value
{
    public class DataCheckParameterVO : BaseVO
    {
        public string Name { get; set; }
        public string DataType { get; set; }
        public string DefaultSql { get; set; }

        public DataCheckVO DataCheck { get; set; }
    }
}
