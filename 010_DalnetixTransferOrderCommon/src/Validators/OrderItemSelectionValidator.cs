/*
 * Passes a transfer order only when it has a non-empty item list, and records the outcome in the
 * DTO's IsValid flag. Any other object fails without touching a flag.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;


using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.Security.Service.Contract;

namespace Dalnetix.TransferOrder.Common.Validators
{
    /// <summary>
    /// Kontroluje, ze na prevodce je vybrana alespon jedna polozka.
    /// </summary>
    public class OrderItemSelectionValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            var dto = objectToValidate as TransferOrderDto;

            if (dto == null)
                return false;

            // IsValid is overwritten on every call, so an earlier true becomes false once the
            // items are emptied.
            if (dto != null && dto.Items != null && dto.Items.Count > 0)
                dto.IsValid = true;
            else
                dto.IsValid = false;

            return dto.IsValid;
        }
    }
}
