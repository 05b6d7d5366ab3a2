/*
 * Carries a validation outcome and any Spring validation errors, and turns those errors into text
 * through the application context from ContextRegistry. Errors under the "warning" provider are
 * kept apart: the constructor puts them in WarningMessages, and GetResolvedMessages leaves them
 * out.
 */
using System.Collections.Generic;
using System.Linq;
using Spring.Context;
using Spring.Context.Support;
using Spring.Validation;

namespace Dalnetix.Validation.Service.Contract.Dto
{
    public enum ValidationResult
    {
        OK,
        Fail,
        Warning
    }

    public class ValidationResultsDto
    {
        public ValidationResultsDto(ValidationResult res)
        {
            Result = res;
        }

        public ValidationResultsDto(ValidationResult res, ValidationErrors errors)
            : this(res)
        {
            List<string> warning =
                errors.GetResolvedErrors("warning", ContextRegistry.GetContext()).OfType<string>().ToList();

            if (warning.Any())
            {
                // With warnings present and only one provider, that provider must be "warning", so
                // the result becomes Warning whatever res was; for example, res Fail with only
                // warnings gives Warning.
                if (errors.Providers.Count == 1)
                {
                    Result = ValidationResult.Warning;
                }
                WarningMessages = warning;
            }

            Errors = errors;
        }
        
        public ValidationResult Result { get; set; }
        public ValidationErrors Errors { get; set; }
        public IList<string> WarningMessages{ get; set; }

        public IList<string> GetResolvedMessages()
        {
            List<string> messages = new List<string>();
            // A null Errors gives an empty list, not null.
            if (Errors == null)
            {
                return messages;
            }
            foreach (string errorProvider in Errors.Providers)
            {
                if (errorProvider != "warning")
                {
                    messages.AddRange(Errors.GetResolvedErrors(errorProvider, ContextRegistry.GetContext()).OfType<string>());
                }
            }
            return messages;
        }
    }
}
