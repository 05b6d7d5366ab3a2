using System.Collections.Generic;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Spring.Validation;

namespace dalnetix.Validation
{
    /// <summary>
    /// Runs the validation rules the validation service resolves for an object (all rules defined
    /// for its type, or one named rule set) and reports whether it passed. Warnings do not fail.
    /// </summary>
    public class ValidationManager
    {
        private readonly IValidationService _validationService;

        public ValidationManager(IValidationService validationService)
        {
            _validationService = validationService;
        }

        public bool Validate(object context)
        {
            return Validate(context, out IEnumerable<string> _, null);
        }

        /// <summary>
        /// The resolved error messages (warnings left out) come back in errors.
        /// </summary>
        public bool Validate(object context, out IEnumerable<string> errors)
        {
            return Validate(context, out errors, null);
        }

        /// <summary>
        /// The resolved error messages (warnings left out) come back as one text, a message a line;
        /// empty when there are none.
        /// </summary>
        public bool Validate(object context, out string errors)
        {
            bool result = Validate(context, out IEnumerable<string> messages, null);
            errors = messages == null ? string.Empty : string.Join(System.Environment.NewLine, messages);
            return result;
        }

        /// <summary>
        /// The resolved error messages (warnings left out) come back in errors.
        /// </summary>
        public bool Validate(object context, out IEnumerable<string> errors, IDictionary<string, object> contextParams)
        {
            ValidationResultsDto result = Run(context, null, contextParams);
            errors = result.GetResolvedMessages();
            return result.Result != ValidationResult.Fail;
        }

        /// <summary>
        /// The raw errors, by provider ("validationSummary", "warning", ...), come back in errors;
        /// a name runs only the rule set of that name.
        /// </summary>
        public bool Validate(object context, out ValidationErrors errors, string name, IDictionary<string, object> contextParams)
        {
            ValidationResultsDto result = Run(context, name, contextParams);
            errors = result.Errors;
            return result.Result != ValidationResult.Fail;
        }

        private ValidationResultsDto Run(object context, string name, IDictionary<string, object> contextParams)
        {
            contextParams ??= new Dictionary<string, object>();
            return name == null
                ? _validationService.Validate(context, contextParams)
                : _validationService.Validate(context, name, contextParams);
        }
    }
}
