/*
 * Maps commission rows to CommissionVO objects and back through the generic base data object.
 * PopulateColumn and PrepareSaveParameters translate between columns and properties.
 * GetUnproccessedCommissions reads rows that combine commission, attendee, owner and type columns.
 * From each row it first builds related objects that hold only their ids, then fills those same
 * objects in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Welvolor.Dalnetix.Common;
using Microsoft.Data.SqlClient;

using dalnetix.Core.Values.EventManagement;

using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using BaseDO = TelsaVio.Data.Sql.BaseDO;

namespace dalnetix.Data.Sql.EventManagement
{
    public class CommissionDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<CommissionDO, CommissionVO>
    {
        protected override int TableNo => 240;
        protected override string TableName => "COMMISSION";

        /// <summary>
        /// Related rows arrive as objects holding only the Guid. GetUnproccessedCommissions depends
        /// on these objects being created here before it fills them.
        /// </summary>
        public override void PopulateColumn(CommissionVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0240": vo.Id = (Guid)value; break;
                case "ID_0023_TYPE": vo.CommissionType = new CommissionTypeVO((Guid)value); break;
                case "ID_0230_EVENTATTENDEE": vo.Attendee = new AttendeeVO((Guid)value); break;
                case "CREATEDATE_0240": vo.CreateDate = getDateTimeValue(value); break;
                case "VALUE_0240": vo.Value = (decimal)value; break;
                case "ID_3100_CONTRACT_PAID": vo.ContractId = (Guid)value; break;
                case "ID_0090_OWNER": vo.Owner = new UserVO((Guid)value); break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CommissionVO values)
        {
            // CreateDate is sent as SQL Date, which keeps only the day, so any time part of the
            // value is not stored.
            return [
                SqlHelper.createSqlParameter("@ID_0240", SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.CommissionType)),
                SqlHelper.createSqlParameter("@ID_0230_EVENTATTENDEE", SqlDbType.UniqueIdentifier, getParameterValue(values.Attendee)),
                SqlHelper.createSqlParameter("@CREATEDATE_0240", SqlDbType.Date, values.CreateDate),
                SqlHelper.createSqlParameter("@VALUE_0240", SqlDbType.Money, values.Value),
                SqlHelper.createSqlParameter("@ID_3100_CONTRACT_PAID", SqlDbType.UniqueIdentifier, getParameterValue(values.ContractId)),
                SqlHelper.createSqlParameter("@ID_0090_OWNER", SqlDbType.UniqueIdentifier, getParameterValue(values.Owner)),
            ];
        }

        public List<CommissionVO> GetUnproccessedCommissions()
        {
            List<CommissionVO> result = [];
            List<SqlParameter> sqlParameters = [];
            DataSet ds = SqlHelper.ExecuteDataset("proc_T0240_COMMISSION_listUnproccessed", sqlParameters, CommandType.StoredProcedure, COMMAND_TIMEOUT);
            if (ds == null || ds.Tables.Count == 0)
                return result;

            // Each row yields one commission, with its attendee, owner and type filled from that
            // same row.
            foreach (DataRow dataRow in ds.Tables[0].Rows)
            {

                CommissionVO vo = PopulateVO(dataRow, false);
                // The row must carry ID_0230_EVENTATTENDEE, ID_0090_OWNER and ID_0023_TYPE,
                // because the objects filled here are the ones PopulateColumn created from those
                // columns.
                AttendeeDO.Instance.PopulateVO(vo.Attendee, dataRow, false);
                UserDO.Instance.populateVO(vo.Owner, dataRow, false);
                TypeDO.Instance.populateVO(vo.CommissionType, dataRow);

                result.Add(vo);
            }

            return result;
        }
    }
}
