/*
 * Base for calculations over a whole transfer order: Eval forwards only TransferOrderDto objects
 * to EvalOrder and ignores any other object.
 */
using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    public abstract class SummaryCalculation : SimpleCalculation, ISummaryCalculation
    {
        public abstract void EvalOrder(TransferOrderDto order);

        public override void Eval(object o, IDictionary<string, object> variables)
        {
            TransferOrderDto order = o as TransferOrderDto;
            if (order != null)
            {
                EvalOrder(order);
            }
        }

        public bool IsSummary
        {
            get { return true; }
            // IsSummary always reads true, and the setter discards any value.
            set { }
        }
    }
}
