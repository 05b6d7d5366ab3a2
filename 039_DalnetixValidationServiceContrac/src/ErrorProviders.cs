/*
 * Keeps an error-provider key in one constant so callers share one spelling.
 */
namespace Dalnetix.Validation.Service.Contract
{
    public static class ErrorProviders
    {
        public const string ValidationSummary = "validationSummary";
    }
}
