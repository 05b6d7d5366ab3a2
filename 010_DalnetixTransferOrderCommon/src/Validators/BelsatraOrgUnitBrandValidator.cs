/*
 * Rejects a transfer order when an ordered item's numeric brand code is outside the brand limits
 * set for the org units of the owner's employee. The security service resolves the owner to a
 * person, the org-structure service resolves that person to org units, and those ids select
 * matching settings entries. Only items with a positive amount or free pieces are checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalnetix.ModuleSettings;
using Dalnetix.OrgStructure.Service.Contract;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using Spring.Validation;

namespace Dalnetix.TransferOrder.Common.Validators;

public class BelsatraOrgUnitBrandValidator : BaseValidator
{
    public string ValidationMessage { get; set; }
    public IManageOrgStructureService ManageOrgStructureService { get; set; }
    public ISecurityService SecurityService { get; set; }
    public ISettingsProvider<BelsatraOrgUnitBrandSettings> SettingsProvider { get; set; }

    public override bool Validate(object objectToValidate, IDictionary<string, object> contextParams, IValidationErrors errors)
    {
        var validationResult = true;
        var dto = (TransferOrderDto)objectToValidate;
        var ownerEmpId = SecurityService.GetUser(dto.Owner)?.PersonId;
        // Without a person id or any org units there is nothing to match against, so the order
        // passes.
        if (!ownerEmpId.HasValue)
        {
            return true;
        }

        var ous = ManageOrgStructureService.GetOgrUnitForEmp(ownerEmpId.Value);
        if (ous == null || ous.Count == 0)
        {
            return true;
        }

        // Keeps every settings entry that lists at least one of the employee's org units; if none
        // match, the first numeric brand fails.
        var brandLimitation = SettingsProvider.Settings.Settings.Where(
            x => x.OrgUnits.Any(
                z => ous.Any(o => o.Id == z)));

        foreach (var item in dto.Items.Where(x => x.Amount > 0 || x.FreePieces > 0))
        {
            // Non-integer Idno1 values are skipped. Ranges are inclusive: brand 150 passes with
            // range (100, 200) or exact id 150.
            var isNumericBrand = int.TryParse(item.Product.Brand.Idno1, out var brandNumber);
            if (!isNumericBrand)
            {
                continue;
            }

            if (!brandLimitation.Any(x => x.ExactIdnos.Contains(brandNumber)) 
                && !brandLimitation.Any(x => x.IdnosRanges.Any(ran => ran.Item1 <= brandNumber && ran.Item2 >= brandNumber)))
            {
                validationResult = false;
                ValidatorHelper.AddError(errors, ValidationMessage + " (" + item.Product.Name + ")", "validationSummary");
                // Stops at the first failing item, so the error names only that product.
                break;
            }
        }

        return validationResult;
    }
}
