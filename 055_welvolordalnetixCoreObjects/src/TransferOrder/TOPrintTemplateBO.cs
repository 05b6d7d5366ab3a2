/*
 * Business object for transfer-order print templates that pairs TOPrintTemplateVO with
 * TOPrintTemplateDO through BaseBO; the constructors only forward to the base.
 */
using TelsaVio.Core.Values;
using System.Xml.Serialization;
using welvolor.dalnetix.Core.Values.TransferOrders;
using welvolor.dalnetix.Data.Sql.TransferOrder;

namespace welvolor.dalnetix.Core.Objects.TransferOrder
{
    public class TOPrintTemplateBO : BaseBO<TOPrintTemplateVO, TOPrintTemplateDO>
    {
        public TOPrintTemplateBO() : base()
        {
        }
        public TOPrintTemplateBO(TOPrintTemplateVO pVO) : base(pVO)
        {
        }
    }
}
