/*
 * Loads standard question records for one activity type through a single stored procedure and
 * turns each returned row into a StdQuestionVO. Callers go through the shared Instance.
 * ListQuestionsByTypeOfRelatedActivity runs the query and passes each row to populateVO, which
 * fills only the Id.
 */
using System;
using System.Collections.Generic;
using System.Data;
using TelsaVio.Core.Values;
using TelsaVio.Shared;
using Microsoft.Data.SqlClient;

namespace TelsaVio.Data.Sql
{
    public class StdQuestionDO : BaseDO
    {
        private static StdQuestionDO instance;

     
        public static StdQuestionDO Instance
        {
            get
            {
                // The instance is created on the first read of Instance and the same object is
                // returned after that.
                if (instance == null)
                    instance = new StdQuestionDO();

                return instance;
            }
        }

        #region LIST METHODS
        public List<StdQuestionVO> ListQuestionsByTypeOfRelatedActivity(Guid id)
        {
            List<StdQuestionVO> _list = new List<StdQuestionVO>();
            // The activity type id is the only filter. The procedure name suggests it matches the
            // type of the owning activity.
            SqlParameter[] param = {SqlHelper.createSqlParameter("@ID_0023_ACTTYPE",SqlDbType.UniqueIdentifier,id)};
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0301_STDQNRRESULT_by_type_of_owner",
                                                    param, 
                                                    CommandType.StoredProcedure,
                                                    300);
            // Only the first result table is read. An empty table gives an empty list, not null.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                StdQuestionVO item = new StdQuestionVO();
                populateVO(item, dr);
                _list.Add(item);
            }
            return _list;
        }

        private void populateVO(StdQuestionVO vo, DataRow dr)
        {
            foreach (DataColumn col in dr.Table.Columns)
            {
                // Null columns are skipped, so a row with a null ID_0301 yields a VO whose Id
                // keeps its default value.
                if (dr[col] != DBNull.Value)
                {          
                    // ID_0301 is the only column copied; every other column in the row is ignored.
                    if (col.ColumnName == "ID_0301")
                    {
                        vo.Id = (System.Guid) dr[col];
                    }
                     
                }
            }
        }
        #endregion
    }
}
