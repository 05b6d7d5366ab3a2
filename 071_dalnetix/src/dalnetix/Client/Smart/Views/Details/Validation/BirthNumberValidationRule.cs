/*
 * WPF validation rule for birth number input: null, non-string and empty values pass, and any
 * other string is checked by the static IsRcValid on the person edit view model, failing with a
 * localized message.
 */
using System.Globalization;
using System.Windows.Controls;
using dalnetix.Client.Presentation.Details;
using dalnetix.Client.Win.SharedStrings.Resources;
using Dalnetix.Common.Service.Contract.Dto;

namespace dalnetix.Client.Smart.Views.Details.Validation;

public class BirthNumberValidationRule : ValidationRule
{
    public BirthNumberValidationRule()
    {
        // The rule also runs when the source pushes a value into the target, so an invalid loaded
        // value is flagged at once.
        ValidatesOnTargetUpdated = true;
    }

    public override ValidationResult Validate(object value, CultureInfo cultureInfo)
    {
        if (value is not string rc || string.IsNullOrEmpty(rc))
            return new ValidationResult(true, null);

        if (!PersonOnlineEditBaseViewModel<PersonSimpleDto>.IsRcValid(rc, out _, out _))
            return new ValidationResult(false, Strings.msgInvalidBirthNumber);

        return new ValidationResult(true, null);
    }
}
