/*
 * Maps rows of the ACTIVITYSTATE table, which tie a user, an activity and a state type to a date,
 * into ActivityStateVO objects and back into save parameters. GetStateForActivity runs a lookup
 * procedure for one activity. For a single matching row, it fills both the state record and its
 * state type from that row.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class ActivityStateDO : BaseDOgeneric<ActivityStateDO, ActivityStateVO>
    {
        protected override int TableNo
        {
            get { return (int)Tabel.T0208_ACTIVITYSTATE; }
        }
        protected override string TableName
        {
            get { return "ACTIVITYSTATE"; }
        }
        public override void PopulateColumn(ActivityStateVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0208":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0090_USER":
                    vo.User = new UserVO((Guid)value);
                    break;
                case "ID_0200_ACTIVITY":
                    vo.Activity = new ActivityVO((Guid)value);
                    break;
                case "ID_0023_STATE":
                    vo.State = new ActivityStateTypeVO((Guid)value);
                    break;
                case "DATE_0208":
                    // A database NULL date reads as DateTime.MinValue.
                    vo.Date = value.Equals(DBNull.Value) ? DateTime.MinValue : DateTime.Parse(value.ToString());
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(ActivityStateVO values)
        {
            return new List<SqlParameter>
                   {
                       SqlHelper.createSqlParameter("@ID_0208", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                       SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                       SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(values.Activity)),
                       SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, getParameterValue(values.State)),
                       SqlHelper.createSqlParameter("@DATE_0208", SqlDbType.DateTime, getParameterValue(values.Date))
                   };
        }
        /// <summary>
        /// Returns null unless the procedure yields exactly one table holding exactly one row. No
        /// row and several rows both give null, so two state rows for the activity return null
        /// rather than one of them being picked.
        /// </summary>
        public ActivityStateVO GetStateForActivity(ActivityVO vo)
        {
            List<SqlParameter> parameters = new List<SqlParameter>();
            parameters.Add(SqlHelper.createSqlParameter("@ID_0200_ACTIVITY", SqlDbType.UniqueIdentifier, getParameterValue(vo)));
            DataSet dst = SqlHelper.ExecuteDataset("proc_T0208_ACTIVITYSTATE_find_for_activity", parameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (dst.Tables.Count == 1 && dst.Tables[0].Rows.Count == 1)
            {
                ActivityStateVO ret = PopulateVO(dst.Tables[0].Rows[0], true);
                // The same row also carries the state type's own columns, which TypeDO fills into
                // ret.State. This depends on ret.State having been created from the row's
                // ID_0023_STATE column during PopulateVO.
                TypeDO.Instance.populateVO(ret.State, dst.Tables[0].Rows[0]);

                return ret;
            }
            return null;
        }
    }
}
