/*
 * Maps USER_ATTACHMENT rows, each tying a user to a name and a BinaryDataId Guid, to
 * UserAttachmentVO and back. ListForUser fetches all rows for one user through a stored procedure
 * and turns each row into a VO with the inherited PopulateVO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Data.Sql;

namespace welvolor.dalnetix.Data.Sql
{
    public class UserAttachmentDO : BaseDOgeneric<UserAttachmentDO, UserAttachmentVO>
    {
        protected override int TableNo
        {
            get { return 173; }
        }

        protected override string TableName
        {
            get { return "USER_ATTACHMENT"; }
        }

        public override void PopulateColumn(UserAttachmentVO vo, string columnName, object value)
        {
            // The name is read with ToString rather than a cast, so any non-null column type is
            // accepted, and DBNull.Value becomes an empty string. The Guid casts, in contrast,
            // would throw on DBNull.Value.
            switch(columnName)
            {
                case "ID_0173":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0090_USER":
                    vo.User = new TelsaVio.Core.Values.UserVO((Guid)value);
                    break;
                case "ID_9140_BINARYDATA":
                    vo.BinaryDataId = (Guid)value;
                    break;
                case "NAME_0173":
                    vo.Name = value.ToString();
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(UserAttachmentVO values)
        {
            // Only the id parameter is InputOutput, so the procedure can return a value in it. The
            // user goes through getParameterValue, while BinaryDataId is passed as the raw Guid,
            // and NAME_0173 is capped at 255 characters.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0173", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0090_USER",SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                SqlHelper.createSqlParameter("@ID_9140_BINARYDATA", SqlDbType.UniqueIdentifier, 100, values.BinaryDataId),
                SqlHelper.createSqlParameter("@NAME_0173",SqlDbType.NVarChar, 255, values.Name)
            };
        }

        public List<UserAttachmentVO> ListForUser(TelsaVio.Core.Values.UserVO owner)
        {
            var result = new List<UserAttachmentVO>();
            var paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(owner)));

            var _result = SqlHelper.ExecuteDataset("proc_T0173_USER_ATTACHMENT_listForUser", paramList, CommandType.StoredProcedure);

            // No empty check is made here. Tables[0] must exist, and a result with no rows yields
            // an empty list.
            foreach (DataRow dr in _result.Tables[0].Rows)
            {
                UserAttachmentVO vo = new UserAttachmentVO();
                PopulateVO(vo, dr, true);
                result.Add(vo);
            }

            return result;
        }
    }
}
