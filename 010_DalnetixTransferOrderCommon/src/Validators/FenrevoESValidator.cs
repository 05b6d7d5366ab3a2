/*
 * Runs two order checks chosen by template name and adds a Spanish error to the validation summary
 * for each failure. For the VIP templates, a customer whose loyalty-contract value is A, B or C
 * needs at least one order for the same institution in the two months up to the order date. For
 * the four named templates, a total cash discount below -1 fails.
 */
using Dalnetix.Common.Service.Contract;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.Core.Dto;



namespace Dalnetix.TransferOrder.Common.Validators;

public class FenrevoESValidator : BaseSimpleValidator
{
    protected IManageOrderService OrderService { get; set; }

    protected IMaintainDynamicValuesService MaintainDynamicValuesService { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        var dto = (TransferOrderDto)objectToValidate;
        var result = true;

        if (dto.Template.Name == "Transfer VIP" || dto.Template.Name == "Directo VIP")
        {
            // Only the first dynamic value is used; with none, the category check is skipped.
            var customerCategory = MaintainDynamicValuesService.GetValue(FenrevoESCalculator.TipoDeContratoFidelizacionId, dto.Institution.Id).FirstOrDefault();

            if (customerCategory != null)
            {
                if (customerCategory.Value == "A" || customerCategory.Value == "B" || customerCategory.Value == "C")
                {
                    // Example: an order dated 15 May searches 15 March to 15 May for its
                    // institution, and zero results fail.
                    if (OrderService.SearchOrder(new TransferOrderSearchFilterDto { DateTo = dto.Date, DateFrom = dto.Date.AddMonths(-2), TargetId = dto.Institution.Id }, new PagingInfoDto(), new SortingInfoDto()).TotalItems < 1)
                    {
                        ValidatorHelper.AddError(errors, "Debe haber al menos 2 pedidos en los últimos dos meses para cumplir las condiciones comerciales", "validationSummary");
                        result = false;
                    }
                }
            }
        }

        // This check runs whatever the first one found, so one order can collect both errors.
        if (dto.Template.Name == "Transfer VIP" || dto.Template.Name == "Pedido Directo" || dto.Template.Name == "Pedido Transfer" || dto.Template.Name == "Directo VIP")
        {
            if (dto.TotalCashDiscount < -1)
            {
                ValidatorHelper.AddError(errors, "Se ha excedido la petición de producto básico adicional", "validationSummary");
                result = false;
            }
        }

        return result;
    }

    /// <summary>
    /// Runs the full check with no context and keeps only the boolean, discarding the collected
    /// errors.
    /// </summary>
    protected override bool Validate(object objectToValidate)
    {
        return Validate(objectToValidate, null, new ValidationErrors());
    }
}
