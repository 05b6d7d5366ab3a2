/*
 * Checks that the entered CF_M_CASTKA amount leaves at least MinimalValue on the parent contract.
 * A missing parent fails; with a parent value of 1000 and a minimum of 200, an amount of 800
 * passes and 801 fails.
 */
using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using Dalnetix.SYTEVIA.Service.Contract;
using Spring.Validation;
using System;

namespace Dalnetix.SYTEVIA.Service.Validation;

public class SyteviaRemainingValueValidator : BaseSimpleValidator
{
    protected int MinimalValue { get; set; }

    protected IJOIContractService SyteviaContractService { get; set; }

    protected override bool Validate(object objectToValidate)
    {
        var parentId = Converter.GetParentId(objectToValidate);
        if (parentId == Guid.Empty)
        {
            return false;
        }

        var contract = SyteviaContractService.GetContract(parentId, false);

        // A missing amount counts as 0, but non-numeric text makes decimal.Parse throw.
        var value = decimal.Parse(Converter.GetValue(objectToValidate, "CF_M_CASTKA")??"0");
        return contract.Value - value >= MinimalValue;
    }
}
