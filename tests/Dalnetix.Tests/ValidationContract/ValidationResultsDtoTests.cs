/*
 * Checks how ValidationResultsDto handles Spring validation errors: warnings are formatted and
 * kept apart, and a Fail with only warnings becomes Warning. The constructor registers an empty
 * Spring context when GetContext throws.
 */
using Dalnetix.Validation.Service.Contract.Dto;
using Spring.Context.Support;
using Spring.Validation;

namespace Dalnetix.Tests.ValidationContract;

[Collection("SpringContext")]
public class ValidationResultsDtoTests
{
    public ValidationResultsDtoTests()
    {
        try
        {
            ContextRegistry.GetContext();
        }
        catch (InvalidOperationException)
        {
            Spring.FluentContext.ContextRegistry.RegisterContext(_ => { });
        }
    }

    [Fact]
    public void Warnings_alone_downgrade_the_result_and_stay_out_of_the_resolved_messages()
    {
        var errors = new ValidationErrors();
        errors.AddError("warning", new ErrorMessage("Stock low for {0}", "Aspirin"));
        var warned = new ValidationResultsDto(ValidationResult.Fail, errors);
        Assert.Equal(ValidationResult.Warning, warned.Result);
        Assert.Equal(["Stock low for Aspirin"], warned.WarningMessages);
        Assert.Empty(warned.GetResolvedMessages());

        // A real error keeps the result Fail, and resolved messages include only that error.
        errors.AddError("error", new ErrorMessage("Date missing"));
        var failed = new ValidationResultsDto(ValidationResult.Fail, errors);
        Assert.Equal(ValidationResult.Fail, failed.Result);
        Assert.Equal(["Date missing"], failed.GetResolvedMessages());
        // OK with no errors resolves nothing.
        Assert.Empty(new ValidationResultsDto(ValidationResult.OK).GetResolvedMessages());
    }
}
