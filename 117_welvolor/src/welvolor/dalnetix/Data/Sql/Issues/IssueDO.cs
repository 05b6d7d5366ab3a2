/*
 * Maps issue records between the ISSUE table and IssueVO. PopulateColumn copies each known column
 * into its property, and PrepareSaveParameters produces one parameter per persisted property for a
 * save. Type, state, priority and channel are stored as ids whose column names share the 0023
 * number, and the reporter and assignee as ids sharing 0090. Comments, links and state history of
 * an issue are kept in their own tables, which refer back to it through ID_0850_ISSUE.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values.Issues;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql.Issues
{
    public class IssueDO : BaseDOgeneric<IssueDO, IssueVO>
    {
        #region to implement

        #region BaseDOgeneric

        protected override int TableNo
        {
            get { return 850; }
        }

        protected override string TableName
        {
            get { return "ISSUE"; }
        }

        /// <summary>
        /// Columns not listed fall to the default branch and are skipped, so a procedure may return
        /// extra fields. The Guid, bool and string casts need non-null column values, because
        /// DBNull.Value cannot be cast to them.
        /// </summary>
        public override void PopulateColumn(IssueVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0850":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_TYPE":
                    vo.Type = (Guid)value;
                    break;
                case "ID_0023_STATE":
                    vo.State = (Guid)value;
                    break;
                case "ID_0023_PRIORITY":
                    vo.Priority = (Guid)value;
                    break;
                case "ID_0023_CHANNEL":
                    vo.Channel = (Guid)value;
                    break;
                case "ID_0090_REPORTEDBY":
                    vo.ReportedBy = (Guid)value;
                    break;
                case "ID_0090_ASSIGNEDTO":
                    vo.AssignedTo = (Guid)value;
                    break;
                case "DESCRIPTION_0850":
                    vo.Description = (string)value;
                    break;
                // The value is unboxed as bool, so the column must arrive as a boolean, as a SQL
                // bit column does through SqlClient; it is saved back as Bit.
                case "ISCRITICAL_0850":
                    vo.IsCritical = (bool)value;
                    break;
                // Convert.ToDateTime goes through IConvertible, so these three date columns accept
                // convertible values such as strings as well as a boxed DateTime.
                case "CREATED_0850":
                    vo.Created = Convert.ToDateTime(value);
                    break;
                case "RESOLVED_0850":
                    vo.Resolved = Convert.ToDateTime(value);
                    break;
                case "DUEDATE_0850":
                    vo.DueDate = Convert.ToDateTime(value);
                    break;
                case "INVOICENUMBER_0850":
                    vo.InvoiceNumber = (string)value;
                    break;
                case "DEPOSITNUMBER_0850":
                    vo.DepositNumber = (string)value;
                    break;
                case "ISSUENUMBER_0850":
                    vo.IssueNumber = (string)value;
                    break;
                case "EXTERNALLINK_0850":
                    vo.ExternalLink = (string)value;
                    break;
                default:
                    // ignore extra read fields
                    break;
            }
        }

        /// <summary>
        /// Each of the sixteen columns read in PopulateColumn is written back here under the same
        /// name with an @ prefix, though in a different order.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(IssueVO values)
        {
            // Only the three dates pass through the base class's getParameterValue; the ids, the
            // flag and the text fields are handed over unchanged.
            return new List<SqlParameter>
               {
                   SqlHelper.createSqlParameter("@ID_0850", SqlDbType.UniqueIdentifier, values.Id),
                   SqlHelper.createSqlParameter("@ID_0090_REPORTEDBY", SqlDbType.UniqueIdentifier, values.ReportedBy),
                   SqlHelper.createSqlParameter("@ID_0090_ASSIGNEDTO", SqlDbType.UniqueIdentifier, values.AssignedTo),
                   SqlHelper.createSqlParameter("@ID_0023_STATE", SqlDbType.UniqueIdentifier, values.State),
                   SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, values.Type),
                   SqlHelper.createSqlParameter("@ID_0023_PRIORITY", SqlDbType.UniqueIdentifier, values.Priority),
                   SqlHelper.createSqlParameter("@ID_0023_CHANNEL", SqlDbType.UniqueIdentifier, values.Channel),
                   SqlHelper.createSqlParameter("@DESCRIPTION_0850", SqlDbType.NVarChar, values.Description),
                   SqlHelper.createSqlParameter("@CREATED_0850", SqlDbType.DateTime,
                                                getParameterValue(values.Created)),
                   SqlHelper.createSqlParameter("@RESOLVED_0850", SqlDbType.DateTime,
                                                getParameterValue(values.Resolved)),
                   SqlHelper.createSqlParameter("@DUEDATE_0850", SqlDbType.DateTime,
                                                getParameterValue(values.DueDate)),
                   SqlHelper.createSqlParameter("@ISCRITICAL_0850", SqlDbType.Bit, values.IsCritical),
                   SqlHelper.createSqlParameter("@INVOICENUMBER_0850", SqlDbType.NVarChar, values.InvoiceNumber),
                   SqlHelper.createSqlParameter("@DEPOSITNUMBER_0850", SqlDbType.NVarChar, values.DepositNumber),
                   SqlHelper.createSqlParameter("@ISSUENUMBER_0850", SqlDbType.NVarChar, values.IssueNumber),
                   SqlHelper.createSqlParameter("@EXTERNALLINK_0850", SqlDbType.NVarChar, values.ExternalLink)
               };
        }

        #endregion

        #endregion

    }
}
