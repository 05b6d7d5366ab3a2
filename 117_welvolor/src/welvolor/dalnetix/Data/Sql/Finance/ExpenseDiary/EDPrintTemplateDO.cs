/*
 * Maps rows of the EDPRINTTEMPLATE table, each linking a print template to an expense entry type,
 * onto EDPrintTemplateVO and builds the parameters used to save one. PopulateColumn and
 * PrepareSaveParameters cover the same three columns: reading wraps each foreign-key Guid in its
 * own VO, and saving unwraps those VOs again through getParameterValue.
 */
using System;
using System.Collections.Generic;
using TelsaVio.Data.Sql;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using welvolor.dalnetix.Core.Values.Finance.ExpenseDiary;
using TelsaVio.Core.Values.Finance;
using Microsoft.Data.SqlClient;
using System.Data;
using welvolor.dalnetix.Core.Values;

namespace welvolor.dalnetix.Data.Sql.Finance.ExpenseDiary
{
    public class EDPrintTemplateDO : BaseDOgeneric<EDPrintTemplateDO, welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO>
    {
        protected override int TableNo
        {
            get { return 3009; }
        }

        protected override string TableName
        {
            get { return "EDPRINTTEMPLATE"; }
        }

        public override void PopulateColumn(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                // Column names not listed are ignored, and each Guid cast requires a Guid value.
                case "ID_3009":
                    vo.Id = (Guid)value;
                    break;
                case "ID_0150_PRINTTEMPLATE":
                    // Only the template's Guid is set here; none of its other fields come from
                    // this row.
                    vo.PrintTemplate = new PrintTemplateVO((Guid)value);
                    break;
                // The EXPENSETYPE column fills the EntryType property.
                case "ID_0023_EXPENSETYPE":
                    vo.EntryType = new EntryTypeVO((Guid)value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(welvolor.dalnetix.Core.Values.Finance.ExpenseDiary.EDPrintTemplateVO values)
        {
            return new List<SqlParameter>(){
				SqlHelper.createSqlParameter("@ID_3009", ParameterDirection.InputOutput, SqlDbType.UniqueIdentifier, values.Id),
				SqlHelper.createSqlParameter("@ID_0150_PRINTTEMPLATE", SqlDbType.UniqueIdentifier, getParameterValue(values.PrintTemplate)),
				SqlHelper.createSqlParameter("@ID_0023_EXPENSETYPE", SqlDbType.UniqueIdentifier, getParameterValue(values.EntryType))
			};
        }
    }
}
