/*
 * Maps BEITYPE_ASSIGNMENT rows, which tie a TypeVO to a GroupVO for a ValidFrom to ValidTo period,
 * to TypeAssignmentVO and back. GetAssignedTypesByUserAndKey returns the assigned TypeVO objects
 * themselves rather than assignment records. It converts the TypeVO.TypeGroup key to its string
 * form through TypeDO, runs a stored procedure filtered by user, key and date range, and hands
 * each row to TypeDO for mapping.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class TypeAssignmentDO : BaseDOgeneric<TypeAssignmentDO, TypeAssignmentVO>
    {
        protected override int TableNo
        {
            get { return 33; }
        }

        protected override string TableName
        {
            get { return "BEITYPE_ASSIGNMENT"; }
        }

        public override void PopulateColumn(TypeAssignmentVO vo, string columnName, object value)
        {
            // Type and Group are built from the Guid alone, and both dates are cast directly, so
            // each of these columns must hold a non-null value.
            switch (columnName)
            {
                case "ID_0033":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0023_BEITYPE":
                    vo.Type = new TypeVO((Guid)value);
                    break;
                case "ID_0092_GROUP":
                    vo.Group = new GroupVO((Guid)value);
                    break;
                case "VALIDFROM_0033":
                    vo.ValidFrom = (DateTime)value;
                    break;
                case "VALIDTO_0033":
                    vo.ValidTo = (DateTime)value;
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(TypeAssignmentVO values)
        {
            // Every parameter, not just the id, is InputOutput, so the save procedure may write
            // values back into any of them.
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_0033", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0023_BEITYPE", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(values.Type)),
                SqlHelper.createSqlParameter("@ID_0092_GROUP", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, getParameterValue(values.Group)),
                SqlHelper.createSqlParameter("@VALIDFROM_0033", ParameterDirection.InputOutput, SqlDbType.DateTime, getParameterValue(values.ValidFrom)),
                SqlHelper.createSqlParameter("@VALIDTO_0033", ParameterDirection.InputOutput, SqlDbType.DateTime, getParameterValue(values.ValidTo))
            };
        }

        public List<TypeVO> GetAssignedTypesByUserAndKey(UserVO pUser, TypeVO.TypeGroup pKey, DateTime pValidFrom, DateTime pValidTo)
        {
            List<TypeVO> voList = new List<TypeVO>();

            // The key goes in as the string returned by TypeDO.mapTypeGroupEnum, sized at 500
            // characters. The user and both dates pass through getParameterValue.
            var args = new SqlParameter[]
                {
                    SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser)),
                    SqlHelper.createSqlParameter("@KEY_0024", SqlDbType.NVarChar, 500, TypeDO.mapTypeGroupEnum(pKey)),
                    SqlHelper.createSqlParameter("@DATEFROM", SqlDbType.DateTime, getParameterValue(pValidFrom)),
                    SqlHelper.createSqlParameter("@DATETO", SqlDbType.DateTime, getParameterValue(pValidTo))
                };

            var result = SqlHelper.ExecuteDataset("proc_T0033_BEITYPE_ASSIGNMENT_list_by_user_and_group_key", args, CommandType.StoredProcedure);

            // Tables[0] must exist. When it has zero rows, the caller gets an empty list.
            if (result.Tables[0].Rows.Count == 0) return voList;
            else
            {
                foreach (DataRow r in result.Tables[0].Rows)
                {
                    // TypeDO.mapTypeGroupVO supplies a new object for each row, so what is created
                    // depends on the key passed in, not on the row. TypeDO.Instance.populateVO
                    // then fills it, which means the row's columns follow TypeDO's mapping rather
                    // than this class's PopulateColumn.
                    TypeVO o = TypeDO.mapTypeGroupVO(pKey);
                    TypeDO.Instance.populateVO(o, r);

                    voList.Add(o);
                }
            }

            return voList;
        }
    }
}
