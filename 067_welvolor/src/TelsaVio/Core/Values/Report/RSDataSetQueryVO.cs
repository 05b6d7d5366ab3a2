/*
 * Describes the query behind a report data set: the data source name, command text, a command type
 * that defaults to plain text, a timeout in seconds and a parameter list. The list has no setter,
 * so callers add to the one instance it starts with.
 */
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values.SearchObjects;
using System.Data;

namespace TelsaVio.Core.Values.Report
{
    public class RSDataSetQueryVO
    {
        public string DataSourceName { get; set; }
        public string CommandText { get; set; } = "";
        public CommandType CommandType { get; set; } = CommandType.Text;
        public int TimeoutSec { get; set; }
        public List<RSDataSetQueryParameterVO> QueryParameters { get; } = new List<RSDataSetQueryParameterVO>();
    }

}
