/*
 * Reads notification-condition rows from stored procedures into NotificationConditionVO objects.
 * Callers use one shared object through Instance. List returns every row and ListForTrial filters
 * by a trial id. Both take the first result table and pass each row through populateVO with the
 * base flag set, so the returned objects are marked loaded. Null columns are skipped and unknown
 * columns are ignored. The referenced question and notification type become new VOs built from
 * their Guid alone.
 */
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using welvolor.dalnetix.Core.Values.Trials;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Trials
{
    public class NotificationConditionDO : BaseDO
    {
        /// <summary>
        /// Holds the shared instance. It is built lazily by the getter, and assigning through the
        /// setter changes what every later caller receives.
        /// </summary>
        private static NotificationConditionDO _instance;
        private NotificationConditionDO() { }
        public static NotificationConditionDO Instance
        {
            get
            {
                if (_instance == null)
            {
                _instance = new NotificationConditionDO();
            }

            return _instance;
        }
        set 
        { _instance = value; }
    }

    /// <summary>
    /// Passes false, so IsLoaded stays false and the base-class helper is not run.
    /// </summary>
    public void populateVO(NotificationConditionVO vo, DataRow dr)
    {
        populateVO(vo, dr, false);
    }

    public void populateVO(NotificationConditionVO vo, DataRow dr, bool populateBaseVO)
    {
        foreach (DataColumn dc in dr.Table.Columns)
        {
            // Skipping DBNull leaves the property at its prior value. A missing Value or
            // Expression therefore stays as it was rather than becoming an empty string.
            if (dr[dc] == DBNull.Value)
            {
                continue;
            }
            if (populateBaseVO)
            {
                // Runs for each non-null column, including the ones the switch also handles.
                populateBaseValueObject(vo, dc, dr);
            }

            switch (dc.ColumnName)
            {
                case "ID_0320":
                    vo.Id = (Guid)dr[dc];
                    break;
                case "VALUE_0320":
                    // Both text fields take ToString of whatever type the column holds, so a
                    // non-string column is still accepted.
                    vo.Value = dr[dc].ToString();
                    break;
                case "EXPRESSION_0320":
                    vo.Expression = dr[dc].ToString();
                    break;
                case "ID_0312_QUESTION":
                    // Only the Guid is known here. The question and type objects carry no other
                    // fields from this row.
                    vo.TrialQuestion = new TrialQuestionVO((Guid)dr[dc]);
                    break;
                case "ID_0319_NOTIFTYPE":
                    vo.NotificationType = new NotificationTypeVO((Guid)dr[dc]);
                    break;
                default:
                    break;
            }
        }
        // Only the three-argument call with true marks the object loaded.
        vo.IsLoaded = populateBaseVO;
    }

    public List<NotificationConditionVO> List()
    {
        List<NotificationConditionVO> list = new List<NotificationConditionVO>();

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0320_NOTIFCONDITION_list");
        // An empty result of any kind returns an empty list rather than null. Rows in tables after
        // the first are ignored.
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            NotificationConditionVO vo = new NotificationConditionVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }

    public List<NotificationConditionVO> ListForTrial(TrialVO pTrial)
    {
        List<NotificationConditionVO> list = new List<NotificationConditionVO>();

        List<SqlParameter> sqlParams = new List<SqlParameter>();
        // The trial filter is passed as a uniqueidentifier produced by the base-class
        // getParameterValue from the trial VO.
        sqlParams.Add(SqlHelper.createSqlParameter("@ID_0305_CLINICALTRIAL", SqlDbType.UniqueIdentifier, getParameterValue(pTrial)));

        DataSet ds = SqlHelper.ExecuteDataset("proc_T0320_NOTIFCONDITION_list_for_trial", sqlParams.ToArray());
        if (ds == null || ds.Tables.Count == 0 || ds.Tables[0].Rows.Count == 0)
        {
            return list;
        }

        foreach (DataRow dr in ds.Tables[0].Rows)
        {
            NotificationConditionVO vo = new NotificationConditionVO();
            populateVO(vo, dr, true);
            list.Add(vo);
        }

        return list;
    }
}
}
