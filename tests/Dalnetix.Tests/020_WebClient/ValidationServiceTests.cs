/*
 * Tests ValidationService on its own, with no Spring container behind it. Each service gets a fake
 * resolver that knows exactly one validator name, so the tests can show which name a call looks
 * up. When no name is given, the lookup uses the full type name of the validated object; a name
 * with no validator throws NoValidatorFoundException. An exception thrown inside a validator comes
 * out as a ValidationException. The constructor registers an empty context only when the registry
 * has none.
 */
using Dalnetix.Core;
using Dalnetix.Tests.Fakes;
using Dalnetix.Validation.Service;
using Dalnetix.Validation.Service.Contract.Dto;
using Dalnetix.Validation.Service.Contract.Exception;
using Spring.Context.Support;
using Spring.Validation;

namespace Dalnetix.Tests.WebClientConfig;

[Collection("SpringContext")]
public class ValidationServiceTests
{
    public ValidationServiceTests()
    {
        // GetContext throws InvalidOperationException when no context is registered, which the
        // catch below relies on.
        try
        {
            ContextRegistry.GetContext();
        }
        catch (InvalidOperationException)
        {
            Spring.FluentContext.ContextRegistry.RegisterContext(_ => { });
        }
    }

    private sealed class Order
    {
        public int Quantity { get; set; }
    }

    /// <summary>Fails with an error when the quantity is not positive.</summary>
    private sealed class QuantityValidator : IValidator
    {
        /// <summary>
        /// The shorter overload forwards with null parameters, so both overloads apply the same
        /// rule.
        /// </summary>
        public bool Validate(object validationContext, IValidationErrors errors) => Validate(validationContext, null, errors);

        public bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            // A validation context that is not an Order throws InvalidCastException here.
            if (((Order)validationContext).Quantity > 0) return true;
            errors.AddError("error", new ErrorMessage("Quantity must be positive"));
            return false;
        }
    }

    /// <summary>
    /// ContainsObject is true only for the given name, and Resolve throws KeyNotFoundException for
    /// any other name.
    /// </summary>
    private static ValidationService Service(string name, IValidator validator) => new()
    {
        Resolver = Fake.Of<IResolver>(
            ("ContainsObject", a => (string)a[0] == name),
            ("Resolve", a => (string)a[0] == name ? validator : throw new KeyNotFoundException((string)a[0])))
    };

    [Fact]
    public void Named_validation_runs_the_resolved_validator()
    {
        var service = Service("TOOrder", new QuantityValidator());

        Assert.Equal(ValidationResult.OK, service.Validate(new Order { Quantity = 2 }, "TOOrder").Result);
        var failed = service.Validate(new Order { Quantity = 0 }, "TOOrder");
        Assert.Equal(ValidationResult.Fail, failed.Result);
        Assert.Equal(["Quantity must be positive"], failed.GetResolvedMessages());
    }

    [Fact]
    public void Nameless_validation_uses_the_full_type_name_and_unknown_names_throw()
    {
        var service = Service(typeof(Order).FullName, new QuantityValidator());

        // Quantity defaults to 0, so Fail proves the validator was found under the full type name,
        // which for this nested class is the namespace, then ValidationServiceTests+Order.
        Assert.Equal(ValidationResult.Fail, service.Validate(new Order(), new Dictionary<string, object>()).Result);
        // The short name "Order" matches nothing the fake resolver knows.
        Assert.False(service.IsValidationDefined("Order"));
        Assert.Throws<NoValidatorFoundException>(() => service.Validate(new Order(), "Order"));
    }

    [Fact]
    public void A_failing_validator_is_reported_as_a_validation_exception()
    {
        // The fake throws on any Validate call, whichever overload the service uses.
        var service = Service("Broken", Fake.Of<IValidator>(("Validate", _ => throw new InvalidOperationException("boom"))));

        var ex = Assert.Throws<ValidationException>(() => service.Validate(new Order(), "Broken"));
        // The service keeps the validator's exception as the inner exception.
        Assert.IsType<InvalidOperationException>(ex.InnerException);
    }
}
