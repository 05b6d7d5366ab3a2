using System.Globalization;
using System.Windows.Controls;
using dalnetix.Client.Win.SharedStrings.Resources;

namespace Dalnetix.Client.Win.GrossToNet
{
    /// <summary>
    /// Validation of an editable cell of the discount's page grid: the cell must hold a value
    /// (an empty text counts as no value).
    /// </summary>
    public class PageGridValidationRule : ValidationRule
    {
        public PageGridValidationRule()
        {
            // Validates as soon as the bound value arrives, so a new row shows its empty cells at once.
            ValidatesOnTargetUpdated = true;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null || value is string text && string.IsNullOrWhiteSpace(text))
                return new ValidationResult(false, Strings.msgThisValueIsMandatory);

            return ValidationResult.ValidResult;
        }
    }
}
