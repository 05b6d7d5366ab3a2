/*
 * Requires at least one item with a positive amount, then trims the order's item list, so a
 * passing validation changes the DTO it was given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class OrderItemAmountValidator : BaseSimpleValidator
    {
        public virtual bool CheckFreePieces { get; set; }

        public virtual IList<Guid> SkipForFSMTypes { get; set; }

        protected override bool Validate(object objectToValidate)
        {
            var dto = objectToValidate as TransferOrderDto;

            // Templates whose FSM type is listed skip both the check and the trimming.
            if (SkipForFSMTypes != null && SkipForFSMTypes.Contains(dto.Template.FSMType.Id))
            {
                return true;
            }

            if (dto.Items.Count(x => x.Amount > 0) == 0)
            {
                return false;
            }

            // Items with only free pieces are kept only when CheckFreePieces is set.
            dto.Items = dto.Items.Where(x => x.Amount > 0 || CheckFreePieces && x.FreePieces > 0).ToList();

            return true;
        }
    }
}
