/*
 * Maps contract commission rows between the database and ContractCommissionVO by overriding hooks
 * of a generic base class. That class is keyed by this type and the VO. The table number and name
 * identify the table, PopulateColumn converts one column value at a time, and
 * PrepareSaveParameters produces the named parameters for saving.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Core.Values.Finance.Contract;
using Microsoft.Data.SqlClient;
using System.Data;
using TelsaVio.Data.Sql.Finance.Contract;

namespace TelsaVio.Data.Sql.Finance.Contract
{
    public class ContractCommissionDO : welvolor.dalnetix.Data.Sql.BaseDOgeneric<ContractCommissionDO, ContractCommissionVO>
    {
        protected override int TableNo
        {
            get { return 3140; }
        }

        protected override string TableName
        {
            get { return "CONTRACTCOMMISSION"; }
        }

        /// <summary>
        /// Assigns one column value to the matching VO property. Column names not listed fall
        /// through the switch and are ignored.
        /// </summary>
        public override void PopulateColumn(ContractCommissionVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_3140":
                    vo.Id = (Guid)value;
                    break;
                case "COMMISSIONBASE_3140":
                    // Money values are unboxed directly as decimal, so the incoming value must
                    // already be a decimal.
                    vo.CommissionBase = (decimal)value;
                    break;
                case "AMOUNT_3140":
                    vo.Amount = (decimal)value;
                    break;
                case "CURRENCY_3140":
                    vo.Currency = value.ToString();
                    break;
                case "DATE_3140":
                    // The date is converted through its string form rather than unboxed.
                    vo.Date = DateTime.Parse(value.ToString());
                    break;
                case "SYSTEMCALCULATED_3140":
                    // The flag is converted with the base helper instead of a direct cast.
                    vo.SystemCalculated = getBooleanValue(value);
                    break;
                case "NOTE_3140":
                    vo.Note = value.ToString();
                    break;
                case "ID_3100_SOURCE":
                    vo.SourceContract = (Guid)value;
                    break;
                case "ID_3100_PROFITING":
                    vo.ProfitingContract = (Guid)value;
                    break;
                case "ID_0023_COMMISSIONTYPE":
                    vo.CommissionType = (Guid)value;
                    break;

            }

        }

        /// <summary>
        /// Builds one parameter per mapped column, in the same set that PopulateColumn reads.
        /// Unlike the id in CoEntryDO's save, the id here is a plain input parameter.
        /// </summary>
        protected override List<SqlParameter> PrepareSaveParameters(ContractCommissionVO values)
        {
            // The currency is fixed at three characters, and the note size of -1 makes it an
            // nvarchar(max) parameter.
            return new List<SqlParameter>()
                    {
                        SqlHelper.createSqlParameter("@ID_3140", SqlDbType.UniqueIdentifier, values.Id),
                        SqlHelper.createSqlParameter("@COMMISSIONBASE_3140", SqlDbType.Money, values.CommissionBase),
                        SqlHelper.createSqlParameter("@AMOUNT_3140", SqlDbType.Money, values.Amount),
                        SqlHelper.createSqlParameter("@CURRENCY_3140", SqlDbType.Char, 3, values.Currency),
                        SqlHelper.createSqlParameter("@DATE_3140", SqlDbType.DateTime, values.Date),
                        SqlHelper.createSqlParameter("@SYSTEMCALCULATED_3140", SqlDbType.Bit, values.SystemCalculated),
                        SqlHelper.createSqlParameter("@NOTE_3140", SqlDbType.NVarChar,-1, values.Note),
                        SqlHelper.createSqlParameter("@ID_3100_SOURCE", SqlDbType.UniqueIdentifier, values.SourceContract),
                        SqlHelper.createSqlParameter("@ID_3100_PROFITING", SqlDbType.UniqueIdentifier, values.ProfitingContract),
                        SqlHelper.createSqlParameter("@ID_0023_COMMISSIONTYPE", SqlDbType.UniqueIdentifier, values.CommissionType)
                    };
        }


    }
}
