/*
 * Adapts the general Eval entry point to per-row work: subclasses implement EvalRow, which
 * receives only order items.
 */
using System;

using System.Collections.Generic;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common
{
    /// <summary>
    /// Base kalkulacia pre riadkove kalkulacie
    /// </summary>
    public abstract class RowCalculation : SimpleCalculation, IRowCalculation
    {
        public abstract void EvalRow(TransferOrderItemDto item);

        public override void Eval(object o, IDictionary<string, object> variables)
        {
            
            TransferOrderItemDto target = o as TransferOrderItemDto;

            // Null or non-item objects are ignored, and the variables are not used.
            if (target != null)
                this.EvalRow(target);
        }

        public bool IsRow
        {
            get { return true; }
            // IsRow always reports true; the setter exists, but assigning it throws.
            set { throw new NotImplementedException();}
        }
    }
}
