using System.Collections.Generic;
using Dalnetix.Core;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Spring.Validation;

namespace Dalnetix.Validation.Service
{
    /// <summary>
    /// Runs the validator that the resolver holds under the validation's name (the validators come
    /// from the module settings the resolver reads).
    /// </summary>
    public class ValidationService : IValidationService
    {
        public IResolver Resolver { get; set; }

        /// <summary>
        /// Without a name the validator is looked up by the full type name of the context (the
        /// validation groups are named after the validated type).
        /// </summary>
        public ValidationResultsDto Validate(object context, IDictionary<string, object> param)
        {
            return Validate(context, context?.GetType().FullName, param);
        }

        public ValidationResultsDto Validate(object context, string name, IDictionary<string, object> param = null)
        {
            if (!IsValidationDefined(name))
            {
                throw new NoValidatorFoundException();
            }

            IValidator validator;
            var errors = new ValidationErrors();
            bool valid;
            try
            {
                validator = Resolver.Resolve<IValidator>(name);
                valid = validator.Validate(context, param ?? new Dictionary<string, object>(), errors);
            }
            catch (System.Exception ex) when (ex is not ValidationException)
            {
                throw new ValidationException(ex);
            }

            // A passing validator may still leave warnings; those keep the errors so the result
            // can report them.
            if (errors.IsEmpty)
            {
                return new ValidationResultsDto(valid ? ValidationResult.OK : ValidationResult.Fail);
            }
            return new ValidationResultsDto(valid ? ValidationResult.OK : ValidationResult.Fail, errors);
        }

        public bool IsValidationDefined(string name)
        {
            return !string.IsNullOrEmpty(name) && Resolver != null && Resolver.ContainsObject(name);
        }
    }
}
