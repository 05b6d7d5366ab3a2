/*
 * Stores data check schedules and lists the sections available for time-dependent schedules for a
 * role and user. In the VO, a schedule's Type is a DataCheckScheduleType enum, but the table
 * stores the id of a type row. PrepareSaveParameters turns the enum into that id by looking up the
 * key. PopulateColumn turns the id back into the enum through the row's TypeKey. Both directions
 * need the type row's key to match an enum member name.
 */
using Dalnetix.WinClient.DataCheck.Value;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Data.Sql;
using welvolor.dalnetix.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckScheduleDO : BaseDOgeneric<DataCheckScheduleDO, DataCheckScheduleVO>
    {
        protected override int TableNo { get { return 192; } }
        protected override string TableName { get { return "DATACHECK_SCHEDULE"; } }

        protected override List<SqlParameter> PrepareSaveParameters(DataCheckScheduleVO values)
        {
            // The lookup runs before any parameter is built. A Type with no matching type row
            // stops the save with ArgumentOutOfRangeException, and no parameters are returned.
            DataCheckScheduleTypeVO typeVO = TypeDO.Instance.FindByKey<DataCheckScheduleTypeVO>(values.Type);
            if (typeVO == null)
                throw new ArgumentOutOfRangeException("type", values.Type, "DataCheckScheduleVO: Type parameter value wasn't found in database!");

            List<SqlParameter> parameters = new List<SqlParameter>()
            {
                 SqlHelper.createSqlParameter("@ID_0192", SqlDbType.UniqueIdentifier, values.Id),
                SqlHelper.createSqlParameter("@NAME_0192", SqlDbType.NVarChar,
                                   values.Name),
                SqlHelper.createSqlParameter("@SCHEDULE_0192", SqlDbType.NVarChar,
                                   values.Schedule),
                    SqlHelper.createSqlParameter("@ID_0023_TYPE", SqlDbType.UniqueIdentifier, typeVO.Id)
            };

            return parameters;
        }

        public override void PopulateColumn(DataCheckScheduleVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0192":
                    vo.Id = (Guid)value;
                    break;
                case "NAME_0192":
                    vo.Name = (string)value;
                    break;
                case "SCHEDULE_0192":
                    vo.Schedule = (string)value;
                    break;
                case "ID_0023_TYPE":
                    // The type row comes from the connection provider's cache by id. The delegate
                    // passed with it loads the row through TypeDO.find within the
                    // DataCheckScheduleType group.
                    TypeVO typeVO = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)value, delegate () { return TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.DataCheckScheduleType); });
                    // A missing type row leaves vo.Type unchanged. A TypeKey that is not an enum
                    // member name makes Enum.Parse throw.
                    if (typeVO != null)
                        vo.Type = (DataCheckScheduleType)Enum.Parse(typeof(DataCheckScheduleType), typeVO.TypeKey);
                    break;
            }
        }

        public List<SectionSchedulePair> GetAvailableSectionsForTimeDependentSchedules (RoleVO role, UserVO datacheckUser)
        {
            List<SqlParameter> parms = new List<SqlParameter>();
            parms.Add(SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, getParameterValue(role)));
            parms.Add(SqlHelper.createSqlParameter("@ID_0090_USER", SqlDbType.UniqueIdentifier, getParameterValue(datacheckUser)));

            DataSet dataSet = SqlHelper.ExecuteDataset("proc_T0193_DATACHECK_ROLE_list_TimeDependentSchedules", parms, System.Data.CommandType.StoredProcedure, COMMAND_TIMEOUT);
            // A null result, a data set with no table, or a first table missing either key column
            // gives an empty list instead of an error.
            if (dataSet == null || dataSet.Tables.Count == 0 || !dataSet.Tables[0].Columns.Contains("KEY_0023_SECTION") || !dataSet.Tables[0].Columns.Contains("KEY_0023_SCHEDULE"))
                return new List<SectionSchedulePair>();

            List<SectionSchedulePair> list = new List<SectionSchedulePair>();
            foreach (DataRow row in dataSet.Tables[0].Rows) 
            {
                // Both keys are parsed by enum member name. A key that matches no member throws
                // and stops the whole list.
                SectionType section = (SectionType)Enum.Parse(typeof(SectionType), row["KEY_0023_SECTION"].ToString());
                DataCheckScheduleType scheduleType = (DataCheckScheduleType)Enum.Parse(typeof(DataCheckScheduleType), row["KEY_0023_SCHEDULE"].ToString());
                list.Add(new SectionSchedulePair() { Section = section, ScheduleType = scheduleType});
            }
            return list;
        }
    }
}
