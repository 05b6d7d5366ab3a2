/*
 * Maps issue state-history entries between the ISSUE_STATELOG table and IssueStateLogVO. Each
 * entry records the issue, the owner and the state by id, plus a date. PrepareSaveParameters sends
 * those same five values back for a save. The state id uses the same ID_0023_STATE column name as
 * the ISSUE table.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values.Issues;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql.Issues
{
    public class IssueStateLogDO : BaseDOgeneric<IssueStateLogDO, IssueStateLogVO>
    {
        #region to implement

        #region BaseDOgeneric

        protected override int TableNo
        {
            get { return 855; }
        }

        protected override string TableName
        {
            get { return "ISSUE_STATELOG"; }
        }

        /// <summary>
        /// Unlisted columns are skipped. The Guid casts need non-null values, and DATE_0855 goes
        /// through Convert.ToDateTime rather than a direct cast.
        /// </summary>
        public override void PopulateColumn(IssueStateLogVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0855":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0090_OWNER":
                    vo.Owner = (Guid)value;
                    break;
                case "ID_0850_ISSUE":
                    vo.Issue = (Guid)value;
                    break;
                case "ID_0023_STATE":
                    vo.State = (Guid)value;
                    break;
                case "DATE_0855":
                    vo.Date = Convert.ToDateTime(value);
                    break;
                default:
                    // ignore extra read fields
                    break;
            }
        }

        /// <summary>
        /// The parameter names are the read column names with an @ prefix. The values are passed
        /// unchanged, with no getParameterValue step for the date.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(IssueStateLogVO values)
        {
            return new List<SqlParameter>
               {
                   SqlHelper.createSqlParameter("@ID_0855", SqlDbType.UniqueIdentifier, values.Id),
                  SqlHelper.createSqlParameter("@ID_0850_ISSUE", SqlDbType.UniqueIdentifier, values.Issue),
                   SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, values.Owner),
                   SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, values.State),
                   SqlHelper.createSqlParameter("@DATE_0855", SqlDbType.DateTime, values.Date)
               };
        }

        #endregion

        #endregion

    }
}
