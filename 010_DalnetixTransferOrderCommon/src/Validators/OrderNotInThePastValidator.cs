/*
 * Fails an order whose date, without its time and converted with ToUtcDate, is earlier than today
 * converted the same way.
 */
using Dalnetix.Core;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators;

public class OrderNotInThePastValidator : BaseSimpleValidator
{
    protected override bool Validate(object objectToValidate)
    {
        var dto = objectToValidate as TransferOrderDto;

        var dtoDate = dto.Date.Date.ToUtcDate();
        var nowDate = System.DateTime.Today.ToUtcDate();
        return dtoDate >= nowDate;
    }
}
