/*
 * Static facade over DataImportDO.Instance that lists database objects for a DBQuery. It also
 * passes command text unchanged to the data object to fetch either a whole DataSet of prefill data
 * or a single string value.
 */
using System.Data;
using System.Collections.Generic;

using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Core.Objects
{
    public class DataImportBO
    {
        public static List<DBObjectVO> GetObjects(DBQuery query)
        {
            return DataImportDO.Instance.GetObjects(query);
        }

        public static DataSet GetPrefillData(string pCommandText)
        {
            return DataImportDO.Instance.GetPrefillData(pCommandText);
        }

        public static string GetValue(string pCommandText)
        {
            return DataImportDO.Instance.GetValue(pCommandText);
        }   
    }
}
