/*
 * Reads and writes rows of the TARGETGROUPUSEREDITABILITY table, each linking a UserVO to a
 * DynFldItemVO held as TargetGroup, with an EditableFrom and EditableTo date. PopulateColumn turns
 * a named result column into a TargetGroupUserEditabilityVO property, and PrepareSaveParameters
 * turns the same five properties back into stored-procedure parameters, so column and parameter
 * names must stay in step. GetEditabilityForUserAndTargetGroup looks up one record for a user and
 * item pair and fills it through the inherited PopulateVO.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Core.Values;
using TelsaVio.Core.Values;

namespace welvolor.dalnetix.Data.Sql
{
    public class TargetGroupUserEditabilityDO : BaseDOgeneric<TargetGroupUserEditabilityDO, TargetGroupUserEditabilityVO>
    {
        protected override int TableNo
        {
            // The column names below carry this number, 3805, as their suffix, while ID_0061 and
            // ID_0090 carry the numbers of other tables.
            get { return 3805; }
        }

        protected override string TableName
        {
            get { return "TARGETGROUPUSEREDITABILITY"; }
        }

        public override void PopulateColumn(TargetGroupUserEditabilityVO vo, string columnName, object value)
        {
            // Columns not named here fall through the switch and are ignored. Each cast is direct,
            // so the value must already be a Guid or DateTime; this switch does not handle
            // DBNull.Value, which would throw InvalidCastException.
            switch (columnName)
            {
                case "ID_3805":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0061_DFITEM":
                    // The row holds only the id, so the linked item and user are built as VOs that
                    // carry only their Guid.
                    vo.TargetGroup = new DynFldItemVO((Guid)value);
                    break;
                case "ID_0090_USER":
                    vo.User = new UserVO((Guid)value);
                    break;
                case "EDITABLEFROM_3805":
                    vo.EditableFrom = (DateTime)value;
                    break;
                case "EDITABLETO_3805":
                    vo.EditableTo = (DateTime)value;
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(TargetGroupUserEditabilityVO values)
        {
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_3805", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(values.TargetGroup)),
                SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(values.User)),
                SqlHelper.createSqlParameter("@EDITABLEFROM_3805", SqlDbType.DateTime, getParameterValue(values.EditableFrom)),
                SqlHelper.createSqlParameter("@EDITABLETO_3805", SqlDbType.DateTime, getParameterValue(values.EditableTo))
            };
        }

        public TargetGroupUserEditabilityVO GetEditabilityForUserAndTargetGroup(UserVO pUser, DynFldItemVO pTG)
        {
            var paramList = new List<SqlParameter>();
            paramList.Add(SqlHelper.createSqlParameter("@ID_0061_DFITEM", SqlDbType.UniqueIdentifier, getParameterValue(pTG)));
            paramList.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(pUser)));

            var _result = SqlHelper.ExecuteDataset("proc_T3805_TARGETGROUPUSEREDITABILITY_find_for_user_and_profile", paramList, CommandType.StoredProcedure);

            // Both no result table and no row mean that no record exists for the pair, and the
            // caller gets null rather than an empty VO.
            if (_result.Tables.Count == 0 || _result.Tables[0].Rows.Count == 0)
            {
                return null;
            }
            else
            {
                TargetGroupUserEditabilityVO vo = new TargetGroupUserEditabilityVO();
                // Only the first row is used; any further rows the procedure returns are ignored.
                PopulateVO(vo, _result.Tables[0].Rows[0], false);
                return vo;
            }
        }
    }
}
