/*
 * Runs SQL text supplied by the caller and returns the results in one of three shapes: a list of
 * DBObjectVO built from rows, the raw DataSet, or a single value as a string. GetObjects expects
 * the first column to hold a GUID and reads further fields by position, or by column name when
 * those columns exist.
 */
using System;
using System.Data;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using System.Linq;

namespace welvolor.dalnetix.Data.Sql
{
	public class DataImportDO : BaseDO
	{
		private static DataImportDO instance = null;

        private DataImportDO()
		{
		}

        public static DataImportDO Instance
        { 
            get { if (instance == null) { instance = new DataImportDO(); } return instance; }
            // The setter lets the shared instance be replaced, so later callers of Instance get
            // the assigned object.
            set { instance = value; }
        }

        public List<DBObjectVO> GetObjects(DBQuery query)
        {
            var result = new List<DBObjectVO>();
            DataSet ds = SqlHelper.ExecuteDataset(query.CommandText, null, CommandType.Text, COMMAND_TIMEOUT);
            // Returns an empty list when the command produces no result set.
            if (ds.Tables.Count == 0)           
                return result;
            
            foreach (DataRow row in ds.Tables[0].Rows)
            {
                DBObjectVO obj = new DBObjectVO();
                // Parses the first column as a Guid from its string form, so a value there that is
                // not a GUID throws.
                obj.Id = new Guid(row[0].ToString());
                if (row.ItemArray.Length > 1)
                    obj.Name = row[1].ToString();

                if (row.Table.Columns.Contains("ParentId") && !row.IsNull("ParentId"))
                    obj.ParentId = new Guid(row["ParentId"].ToString());

                if (row.Table.Columns.Contains("Type"))
                    obj.Type = row["Type"].ToString();

                // When DataColumns is null, the lifted comparison is false and no extra data is
                // read, and requested columns missing from the result are skipped.
                if (query.DataColumns?.Count() > 0)
                {
                    foreach (var dataColumn in query.DataColumns.Where((string dc) => row.Table.Columns.Contains(dc)))
                        obj.DataDictionary.Add(dataColumn, row[dataColumn].ToString());
                }

                result.Add(obj);
            }

            return result;
        }

        public DataSet GetPrefillData(string pCommandText) 
        {
            return SqlHelper.ExecuteDataset(pCommandText, null, CommandType.Text, COMMAND_TIMEOUT);
        }

        public string GetValue(string pCommandText)
        {
            object result = SqlHelper.ExecuteScalar(pCommandText, null, CommandType.Text, 300, false);
            // Returns a null or DBNull result as the four-letter string null and any other value
            // as its ToString text.
            return result == null || result == DBNull.Value ? "null" : result.ToString();
        }
	}
}
