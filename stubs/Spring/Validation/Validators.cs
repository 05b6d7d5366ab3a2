// Stand-in for the Spring.NET validation framework (Spring.Core, Spring.Validation): validators with Test/When
// conditions and actions, validator groups, error messages collected per provider and resolved to texts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Spring.Context;
using Spring.Expressions;

namespace Spring.Validation
{
    public interface IValidator
    {
        bool Validate(object validationContext, IValidationErrors errors);

        /// <summary>
        /// Context parameters are a generic IDictionary&lt;string, object&gt; in this stub, unlike
        /// Spring.NET, whose IValidator takes a non-generic System.Collections.IDictionary, so
        /// callers that pass a Hashtable will not compile against it.
        /// </summary>
        bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors);
    }

    /// <summary>Something done after a validator ran, e.g. recording its error message.</summary>
    public interface IValidationAction
    {
        void Execute(bool isValid, object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors);
    }

    public abstract class BaseValidator : IValidator
    {
        public IExpression Test { get; set; }

        public IExpression When { get; set; }

        public IList<IValidationAction> Actions { get; set; } = new List<IValidationAction>();

        public bool Validate(object validationContext, IValidationErrors errors)
        {
            return Validate(validationContext, null, errors);
        }

        public abstract bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors);

        /// <summary>True when there is no When condition or it holds for the context.</summary>
        protected bool EvaluateWhen(object rootContext, IDictionary<string, object> contextParams)
        {
            return When == null || ToBool(When.GetValue(rootContext, contextParams));
        }

        /// <summary>The value the Test expression gives for the context; without a Test, the context itself.</summary>
        protected object EvaluateTest(object rootContext, IDictionary<string, object> contextParams)
        {
            return Test == null ? rootContext : Test.GetValue(rootContext, contextParams);
        }

        protected void ProcessActions(bool isValid, object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (Actions == null) return;
            foreach (var action in Actions)
                action.Execute(isValid, validationContext, contextParams, errors);
        }

        internal static bool ToBool(object value) => value != null && (value is bool b ? b : Convert.ToBoolean(value, CultureInfo.InvariantCulture));
    }

    /// <summary>A validator that checks the one value its Test gives.</summary>
    public abstract class BaseSimpleValidator : BaseValidator
    {
        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var valid = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                valid = Validate(EvaluateTest(validationContext, contextParams));
                ProcessActions(valid, validationContext, contextParams, errors);
            }
            return valid;
        }

        protected abstract bool Validate(object objectToValidate);
    }

    /// <summary>Runs all its validators (each collects its own errors); valid when every one is.</summary>
    public class ValidatorGroup : BaseValidator
    {
        public IList<IValidator> Validators { get; set; } = new List<IValidator>();

        public override bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            var valid = true;
            if (EvaluateWhen(validationContext, contextParams))
            {
                foreach (var validator in Validators)
                    valid = validator.Validate(validationContext, contextParams, errors) && valid;
                ProcessActions(valid, validationContext, contextParams, errors);
            }
            return valid;
        }
    }

    /// <summary>Valid when its Test expression is true (&lt;v:condition&gt;).</summary>
    internal sealed class ConditionValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate) => ToBool(objectToValidate);
    }

    /// <summary>Valid when its Test value is present: not null, blank text, empty collection, DateTime.MinValue or '\0' (&lt;v:required&gt;).</summary>
    internal sealed class RequiredValidator : BaseSimpleValidator
    {
        protected override bool Validate(object objectToValidate) => objectToValidate switch
        {
            null => false,
            string s => s.Trim().Length > 0,
            DateTime d => d != DateTime.MinValue,
            char c => c != '\0',
            ICollection c => c.Count > 0,
            _ => true,
        };
    }

    public interface IValidationErrors
    {
        bool IsEmpty { get; }

        IList<string> Providers { get; }

        void AddError(string provider, ErrorMessage message);

        IList<ErrorMessage> GetErrors(string provider);

        List<string> GetResolvedErrors(string provider, IMessageSource messageSource);
    }

    /// <summary>Error messages grouped by provider (e.g. "error", "warning").</summary>
    public class ValidationErrors : IValidationErrors
    {
        private readonly Dictionary<string, List<ErrorMessage>> _errors = new();
        private readonly List<string> _providers = new();

        public bool IsEmpty => _errors.Count == 0;

        public IList<string> Providers => _providers.AsReadOnly();

        public void AddError(string provider, ErrorMessage message)
        {
            if (!_errors.TryGetValue(provider, out var list))
            {
                _errors[provider] = list = new List<ErrorMessage>();
                _providers.Add(provider);
            }
            list.Add(message);
        }

        public IList<ErrorMessage> GetErrors(string provider)
        {
            return _errors.TryGetValue(provider, out var list) ? list.AsReadOnly() : new List<ErrorMessage>();
        }

        public List<string> GetResolvedErrors(string provider, IMessageSource messageSource)
        {
            return GetErrors(provider).Select(e => e.GetMessage(messageSource)).ToList();
        }
    }

    /// <summary>A message code (or text) and the values that fill its placeholders.</summary>
    public class ErrorMessage
    {
        public ErrorMessage(string id, params object[] parameters)
        {
            Id = id ?? throw new ArgumentNullException(nameof(id));
            Parameters = parameters ?? Array.Empty<object>();
        }

        public string Id { get; }

        public object[] Parameters { get; }

        public string GetMessage(IMessageSource messageSource)
        {
            if (messageSource != null) return messageSource.GetMessage(Id, CultureInfo.CurrentUICulture, Parameters);
            return Parameters.Length > 0 ? string.Format(CultureInfo.CurrentCulture, Id, Parameters) : Id;
        }

        public override string ToString() => Id;
    }
}

namespace Spring.Validation.Actions
{
    /// <summary>When the validator fails, adds its message (parameters evaluated against the context) to each provider.</summary>
    internal sealed class ErrorMessageAction : IValidationAction
    {
        public ErrorMessageAction(string messageId, params string[] providers)
        {
            MessageId = messageId;
            Providers = providers;
        }

        public string MessageId { get; }

        public string[] Providers { get; }

        public IList<IExpression> Parameters { get; } = new List<IExpression>();

        public void Execute(bool isValid, object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            if (isValid || errors == null) return;
            var parameters = Parameters.Select(p => p.GetValue(validationContext, contextParams)).ToArray();
            foreach (var provider in Providers)
                errors.AddError(provider, new ErrorMessage(MessageId, parameters));
        }
    }
}
