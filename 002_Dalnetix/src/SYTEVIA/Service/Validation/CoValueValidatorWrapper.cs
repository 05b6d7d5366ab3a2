using Dalnetix.Contract.Service.Contract;
using Dalnetix.Contract.Service.Contract.Validation;
using Spring.Validation;

namespace Dalnetix.SYTEVIA.Service.Validation;

/// <summary>
/// Adapts an ICoValueValidator to a Spring validator by reading the contract id and the CoFieldKey
/// value from the validated object.
/// </summary>
public class CoValueValidatorWrapper : BaseSimpleValidator
{
    /// <summary>Gets or sets the validator.</summary>
    /// <value>The validator.</value>
    protected ICoValueValidator Validator { get; set; }

    /// <summary>Gets or sets the co field key.</summary>
    /// <value>The co field key.</value>
    protected string CoFieldKey { get; set; }

    /// <summary>Core validation logic.</summary>
    /// <param name="objectToValidate">The object to validate.</param>
    /// <returns><c>true</c> if value is valid; otherwise <c>false</c>.</returns>
    protected override bool Validate(object objectToValidate)
    {
        var contractId = Converter.GetId(objectToValidate);
        // Without a contract id the field cannot be checked, so the object is rejected.
        if (contractId == Guid.Empty)
        {
            return false;
        }

        var value = Converter.GetValue(objectToValidate, CoFieldKey);

        return Validator.Validate(contractId, value);
    }
}
