/*
 * Links a print template to a transfer order template and its FSM type as one BaseVO entity. Each
 * property reads and writes its private backing field, and the Guid constructor passes the id to
 * the base class.
 */
using System;

namespace welvolor.dalnetix.Core.Values.TransferOrders
{
    public class TOPrintTemplateVO : TelsaVio.Core.Values.BaseVO
    {
        private PrintTemplateVO printTemplate;
        private welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO toTemplate;
        private welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO fsmType;

        public TOPrintTemplateVO() { }
        public TOPrintTemplateVO(Guid Id) : base(Id) { }

        public PrintTemplateVO PrintTemplate { get { return printTemplate; } set { printTemplate = value; } }
        public welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateVO ToTemplate { get { return toTemplate; } set { toTemplate = value; } }
        public welvolor.dalnetix.Core.Values.TransferOrder.TOtemplateFSMTypeVO FsmType { get { return fsmType; } set { fsmType = value; } }
    }
}
