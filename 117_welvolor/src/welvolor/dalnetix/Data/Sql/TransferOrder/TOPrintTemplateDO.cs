/*
 * Maps rows of the TOPRINTTEMPLATE table (number 656) to TOPrintTemplateVO objects, each linking a
 * print template, a transfer-order template and an FSM type. PopulateColumn handles one column at
 * a time for the inherited PopulateVO. Saving is not supported and throws NotSupportedException.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Core.Values.TransferOrder;
using welvolor.dalnetix.Core.Values.TransferOrders;
using TelsaVio.Core.Values;
using TelsaVio.Data.Sql;
using Microsoft.Data.SqlClient;

namespace welvolor.dalnetix.Data.Sql.TransferOrder
{
    public class TOPrintTemplateDO : BaseDOgeneric<TOPrintTemplateDO, TOPrintTemplateVO>
    {
        protected override int TableNo
        {
            get { return 656; }
        }

        protected override string TableName
        {
            get { return "TOPRINTTEMPLATE"; }
        }

        public override void PopulateColumn(TOPrintTemplateVO vo, string columnName, object value)
        {
            switch (columnName)
            {
                case "ID_0656":
                    vo.Id = (Guid) value;
                    break;
                case "ID_0150_PRINTTEMPLATE":
                    // Each link is created from its id alone, so after mapping the three
                    // referenced objects hold no other data.
                    vo.PrintTemplate = new PrintTemplateVO((Guid) value);
                    break;
                case "ID_0650_TOTEMPLATE":
                    vo.ToTemplate = new TOtemplateVO((Guid) value);
                    break;
                case "ID_0023_FSMTYPE":
                    vo.FsmType = new TOtemplateFSMTypeVO((Guid) value);
                    break;
            }
        }

        protected override List<SqlParameter> PrepareSaveParameters(TOPrintTemplateVO values)
        {
            throw new NotSupportedException();
        }
    }
}
