/*
 * Maps rows of the DATACHECK_ROLE table to DataCheckRoleVO objects and back, turning the stored
 * section type id into the SectionType enum when reading and back into a type record when saving.
 * It also loads the data checks linked to a role through a stored procedure that returns two
 * result sets, data checks and their parameters. Those two sets are joined in memory by data check
 * id. Section lookups go through TypeDO, and reads are cached by the connection provider.
 */
using Dalnetix.WinClient.DataCheck.Value;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Microsoft.Data.SqlClient;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values;

namespace Dalnetix.WinClient.DataCheck.Data
{
    public class DataCheckRoleDO : BaseDOgeneric<DataCheckRoleDO, DataCheckRoleVO>
    {
        protected override int TableNo { get { return 0xC1; } }
        protected override string TableName { get { return "DATACHECK_ROLE"; } }

        /// <summary>
        /// Handles one column of a row per call; column names not listed here are ignored, so extra
        /// columns in a result do not break loading.
        /// </summary>
        public override void PopulateColumn(DataCheckRoleVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0193":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0096_ROLE":
                    // Only the id is set here; the role's other fields stay unset.
                    vo.Role = new RoleVO((Guid)value);
                    break;
                case "ID_0023_SECTION":
                    // Looks up the type record by id in the cache; the delegate queries TypeDO
                    // only when the cache has no entry.
                    TypeVO sectionType = SqlConnector.CnnProvider.GetObjectFromCache<TypeVO>((Guid)value, delegate
                    {
                        return TypeDO.Instance.find((Guid)value, TypeVO.TypeGroup.SectionType);
                    });
                    if (sectionType != null)
                    {
                        // TypeKey must match a SectionType member name exactly or Enum.Parse
                        // throws; if no type record is found, Section keeps whatever value it
                        // already had.
                        vo.Section = (welvolor.dalnetix.Core.Values.SectionType)Enum.Parse(typeof(welvolor.dalnetix.Core.Values.SectionType), sectionType.TypeKey);
                    }
                    break;
                case "ID_0192_DATACHECK_SCHEDULE":
                    vo.Schedule = new DataCheckScheduleVO { Id = (Guid)value };
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(DataCheckRoleVO values)
        {
            // The column stores a type id, so the enum is resolved to its type record first; a
            // section with no record stops the save before any parameter is built.
            SectionTypeVO typeVO = TypeDO.Instance.FindByKey<SectionTypeVO>(values.Section);
            if (typeVO == null)
            {
                throw new ArgumentOutOfRangeException("section", values.Section, "DataCheckRoleVO: Section parameter value wasn't found in database!");
            }

            return new List<SqlParameter>
                {
                    SqlHelper.createSqlParameter("@ID_0193", SqlDbType.UniqueIdentifier, values.Id),
                    SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(values.Role)),
                    SqlHelper.createSqlParameter("@ID_0023_SECTION", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(typeVO)),
                    SqlHelper.createSqlParameter("@ID_0192_DATACHECK_SCHEDULE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(values.Schedule))
                };
        }

        /// <summary>
        /// Gets the dataChecks with necessary aditional info for the specified role.
        /// </summary>
        /// <param name="role">The role.</param>
        /// <param name="section">The section.</param>
        /// <param name="scheduleType">The scheduleType.</param>
        public List<DataCheckVO> GetDataChecks(RoleVO role, welvolor.dalnetix.Core.Values.SectionType section, DataCheckScheduleType scheduleType)
        {
            var sqlParams = new List<SqlParameter>();
            sqlParams.Add(SqlHelper.createSqlParameter("@ID_0096_ROLE", SqlDbType.UniqueIdentifier, BaseDO.getParameterValue(role)));
            // Unknown and Other mean no filter, so the parameter is left out of the call.
            if (scheduleType != DataCheckScheduleType.Unknown)
            {
                sqlParams.Add(SqlHelper.createSqlParameter("@ScheduleType", SqlDbType.NVarChar, 50, scheduleType));
            }
            if (section != welvolor.dalnetix.Core.Values.SectionType.Other)
            {
                sqlParams.Add(SqlHelper.createSqlParameter("@Section", SqlDbType.NVarChar, 50, section));
            }
            DataSet dataset = SqlHelper.ExecuteDataset("proc_T0193_DATACHECK_ROLE_get_DataChecks", sqlParams, CommandType.StoredProcedure, COMMAND_TIMEOUT);

            // Anything but exactly two tables, including a null result, gives an empty list rather
            // than an error.
            if (dataset == null || dataset.Tables.Count != 2)
            {
                return new List<DataCheckVO>();
            }

            //Map DataCheckParameters to Ids
            var parameters = dataset.Tables[1].Rows.Cast<DataRow>()
                .Select(r => DataCheckParameterDO.Instance.PopulateVO(r, false))
                .GroupBy(p => p.DataCheck.Id)
                .ToDictionary(g => g.Key, g => g.ToList());

            //Create DataChecks and add DataCheckParameters to them
            var dataChecks = new List<DataCheckVO>();
            // Parameter rows whose data check id matches no row here are never attached; for
            // example, two parameter rows for check X become a two-item list on X.
            foreach (DataRow row in dataset.Tables[0].Rows)
            {
                var dataCheck = DataCheckDO.Instance.PopulateVO(row, false);
                // Checks without parameter rows get an empty list, so Parameters is never null
                // afterwards.
                dataCheck.Parameters = parameters.ContainsKey(dataCheck.Id) ? parameters[dataCheck.Id] : new List<DataCheckParameterVO>();
                foreach (var parameter in dataCheck.Parameters)
                {
                    // Points each parameter at the data check object built from the first table,
                    // not the one created when its own row was read.
                    parameter.DataCheck = dataCheck;
                }
                dataChecks.Add(dataCheck);
            }
            return dataChecks;
        }

    }
}
