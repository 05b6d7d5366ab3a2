/*
 * Pairs a command text with a sequence of data column names; the constructor stores both exactly
 * as given, without checking either.
 */
using System.Collections.Generic;
namespace welvolor.dalnetix.Core.Values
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
