/*
 * Rejects a change to an existing order's template FSM type key by comparing it with the stored
 * original from the provider; null orders, new orders with an empty id and orders with no stored
 * original pass.
 */
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class FSMTypeNotChangedValidator : BaseSimpleValidator
    {
        public IOriginalOrderProvider OriginalOrderProvider { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            TransferOrderDto order = (TransferOrderDto)objectToValidate;
            if (order == null || order.Id == Guid.Empty)
                return true;

            var orig = OriginalOrderProvider.GetOriginalOrder(order.Id);
            if (orig == null)
                return true;

            return (orig.Template.FSMTypeKey == order.Template.FSMTypeKey);
        }
    }
}
