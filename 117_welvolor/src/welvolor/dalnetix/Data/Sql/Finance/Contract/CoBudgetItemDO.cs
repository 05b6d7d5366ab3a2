/*
 * Maps rows of the COREFBEBUDGET table onto CoBudgetItemVO objects and turns a CoBudgetItemVO back
 * into SQL parameters for saving it. PopulateColumn handles one column value at a time, while
 * PrepareSaveParameters lists the same five columns, so a new column needs a case in the switch
 * and an entry in the parameter list.
 */
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.Finance.Contract;
using TelsaVio.Core.Values.Finance;
using TelsaVio.Core.Values.Finance.Contract;
using TelsaVio.Data.Sql;
using System;
using System.Collections.Generic;
using System.Data;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.Finance.Contract
{
    public class CoBudgetItemDO : BaseDOgeneric<CoBudgetItemDO, CoBudgetItemVO>
    {
        protected override int TableNo
        {
            get { return 3115; }
        }

        protected override string TableName
        {
            get { return "COREFBEBUDGET"; }
        }

        public override void PopulateColumn(CoBudgetItemVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                // Columns without a case are ignored; each case casts directly, so the value must
                // already have the column's type, here a Guid.
                case "ID_3115":
                    vo.Id = (Guid)value;
                    break;
                case "ID_3800_PERIOD":
                    vo.Period = new PeriodVO((Guid)value);
                    break;
                case "ID_0023_COTYPE":
                    vo.CoType = new CoTypeVO((Guid)value);
                    break;
                case "AMOUNT_3115":
                    // The value is parsed from its text form rather than cast, so a stored 12.50
                    // becomes the string "12.50" and then the double 12.5.
                    vo.Amount = double.Parse(value.ToString());
                    break;
                case "CURRENCY_3115":
                    // Only the currency code is known after loading; the CurrencyVO carries no
                    // other data from this row.
                    vo.Currency = new CurrencyVO() { Code = (string)value };
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(CoBudgetItemVO values)
        {
            return new List<SqlParameter>(){
				SqlHelper.createSqlParameter("ID_3115", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("ID_3800_PERIOD", SqlDbType.UniqueIdentifier, getParameterValue(values.Period)),
				SqlHelper.createSqlParameter("ID_0023_COTYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.CoType)),
				SqlHelper.createSqlParameter("AMOUNT_3115", SqlDbType.Money, values.Amount),
				SqlHelper.createSqlParameter("CURRENCY_3115", SqlDbType.Char, values.Currency.Code)

			};
        }
    }
}
