/*
 * Supplies the table-specific parts for rows that link a contract to a trial result. It passes
 * them to the generic base class BaseDOgeneric, which receives this type and its value object as
 * type arguments. The base class is handed a table number and name, a per-column mapper and the
 * parameter list used for saving.
 */
using System;
using System.Data;
using System.Collections.Generic;
using Microsoft.Data.SqlClient;
using TelsaVio.Data.Sql;
using welvolor.dalnetix.Data.Sql;
using dalnetix.Core.Values.Trials;
namespace dalnetix.Data.Sql.Trials
{
    public class ContractTrialResultDO: BaseDOgeneric<ContractTrialResultDO, ContractTrialResultVO>
    {
        /// <summary>
        /// Table number and name given to the base class. The 3130 matches the suffix of the key
        /// column below.
        /// </summary>
        protected override int TableNo { get { return 3130; } }
        protected override string TableName { get { return "CONTRACT_TRIALRESULT"; } }
        /// <summary>
        /// Receives one column at a time. Names not listed are ignored, and each listed value is
        /// cast straight to Guid, so any other type throws.
        /// </summary>
        public override void PopulateColumn(ContractTrialResultVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3130":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3100_CONTRACT":
                    vo.ContractId = (Guid)value;
                    break;
                case "ID_0310_TRIALRESULT":
                    vo.TrialResultId = (Guid)value;
                    break;
            };
        }
        /// <summary>
        /// Builds the three save parameters. The key is taken from the whole value object through
        /// getParameterValue, while both foreign keys come from their Guid properties.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ContractTrialResultVO values)
        {
            return new List<SqlParameter>
            {
                SqlHelper.createSqlParameter("@ID_3130", SqlDbType.UniqueIdentifier, getParameterValue(values)),
                SqlHelper.createSqlParameter("@ID_3100_CONTRACT", SqlDbType.UniqueIdentifier, getParameterValue(values.ContractId)),
                SqlHelper.createSqlParameter("@ID_0310_TRIALRESULT", SqlDbType.UniqueIdentifier, getParameterValue(values.TrialResultId))
            };
        }
    }
}
