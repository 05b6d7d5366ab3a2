/*
 * Maps comments on issues between the ISSUE_COMMENT table and IssueCommentVO. PopulateColumn
 * copies the known result columns into the value object, and PrepareSaveParameters turns one
 * object back into the five parameters for a save. Each comment refers to its issue and its owner
 * by id.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values.Issues;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql.Issues
{
    public class IssueCommentDO : BaseDOgeneric<IssueCommentDO, IssueCommentVO>
    {
        #region to implement

        #region BaseDOgeneric

        protected override int TableNo
        {
            get { return 851; }
        }

        protected override string TableName
        {
            get { return "ISSUE_COMMENT"; }
        }

        /// <summary>
        /// The Guid and string casts need non-null values in these columns, since DBNull.Value
        /// cannot be cast to either type. DATE_0851 goes through Convert.ToDateTime instead.
        /// </summary>
        public override void PopulateColumn(IssueCommentVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0851":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0090_OWNER":
                    vo.Owner = (Guid)value;
                    break;
                case "ID_0850_ISSUE":
                    vo.Issue = (Guid)value;
                    break;
                case "DATE_0851":
                    vo.Date = Convert.ToDateTime(value);
                    break;
                case "TEXT_0851":
                    vo.Text = (string)value;
                    break;
                default:
                    // ignore extra read fields
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(IssueCommentVO values)
        {
            // Each property is passed as it is, Date included, without the getParameterValue step
            // that IssueDO applies to its dates. Parameter names are the read column names with an
            // @ prefix.
            return new List<SqlParameter>
               {
                   SqlHelper.createSqlParameter("@ID_0851", SqlDbType.UniqueIdentifier, values.Id),
                  SqlHelper.createSqlParameter("@ID_0850_ISSUE", SqlDbType.UniqueIdentifier, values.Issue),
                   SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, values.Owner),
                   SqlHelper.createSqlParameter("@TEXT_0851", SqlDbType.NVarChar, values.Text),
                   SqlHelper.createSqlParameter("@DATE_0851", SqlDbType.DateTime, values.Date)
               };
        }

        #endregion

        #endregion

    }
}
