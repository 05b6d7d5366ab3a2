/*
 * Spring validator that passes an order with no template, or one whose template ValidTo is on or
 * after the order's date; a non-TransferOrderDto input makes the cast throw.
 */
using Spring.Validation;
using Dalnetix.TOrder.Service.Contract.Dto;

namespace Dalnetix.TransferOrder.Common.Validators
{
    public class TemplateValidityValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate)
        {
            TransferOrderDto to = (TransferOrderDto)objectToValidate;
            if (to.Template == null) 
                return true;

            TransferOrderTemplateDto templateDto = to.Template;
            var date = to.Date.Date;
            return templateDto.ValidTo >= date;
        }
    }
}
