/*
 * Maps links from an issue to other records between the ISSUE_LINK table and IssueLinkVO. Each
 * link belongs to one issue. It can point to an institution, to a record referenced through
 * ID_0651_TOINSTANCE, or to both, since both targets are nullable.
 */
using System;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values.Issues;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql.Issues
{
    public class IssueLinkDO : BaseDOgeneric<IssueLinkDO, IssueLinkVO>
    {
        #region to implement

        #region BaseDOgeneric

        protected override int TableNo
        {
            get { return 852; }
        }

        protected override string TableName
        {
            get { return "ISSUE_LINK"; }
        }

        /// <summary>
        /// Unlisted columns are skipped. The id and the issue are unboxed as plain Guid and need
        /// non-null values.
        /// </summary>
        public override void PopulateColumn(IssueLinkVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0852":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0850_ISSUE":
                    vo.Issue = (Guid)value;
                    break;
                // Both targets are unboxed as Guid?, so a null reference becomes an empty value
                // and a boxed Guid is kept.
                case "ID_0012_INSTITUTION":
                    vo.Institution = (Guid?)value;
                    break;
                case "ID_0651_TOINSTANCE":
                    vo.TOrderId = (Guid?)value;
                    break;
                default:
                    // ignore extra read fields
                    break;
            }
        }

        /// <summary>
        /// A target without a value is passed as null, and a target with a value as its Guid; the
        /// id and the issue are always passed directly.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(IssueLinkVO values)
        {
            return new List<SqlParameter>
               {
                   SqlHelper.createSqlParameter("@ID_0852", SqlDbType.UniqueIdentifier, values.Id),
                   SqlHelper.createSqlParameter("@ID_0850_ISSUE", SqlDbType.UniqueIdentifier, values.Issue),
                    SqlHelper.createSqlParameter("@ID_0012_INSTITUTION", SqlDbType.UniqueIdentifier, values.Institution.HasValue ? values.Institution.Value : null),
                   SqlHelper.createSqlParameter("@ID_0651_TOINSTANCE", SqlDbType.UniqueIdentifier, values.TOrderId.HasValue ? values.TOrderId.Value : null)
               };
        }

        #endregion

        #endregion

    }
}
