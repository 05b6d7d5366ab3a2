/*
 * Holds a command text together with a sequence of data column names, both set by the constructor.
 */
using System.Collections.Generic;

namespace Welvolor.Dalnetix.AdminTool.VO.DataImport
{
    public class DBQuery
    {
        public string CommandText { get; set; }

        public IEnumerable<string> DataColumns { get; set; }

        public DBQuery(string pCommandText, IEnumerable<string> pDataColumns)
        {
            this.CommandText = pCommandText;
            this.DataColumns = pDataColumns;
        }
    }
}
