/*
 * Pins down how two custom data processors treat bad input. The trial payable processor accepts
 * null without complaint but throws FormatException on text that is not a list of GUIDs. The brand
 * promoter processor wants a JSON string with PersonId, UserId and PeriodId GUIDs.
 */
using Dalnetix.CustomDataProcessor;

namespace Dalnetix.Tests.CustomDataProcessor;

public class CustomDataProcessorTests
{
    [Fact]
    public void The_trial_payable_processor_ignores_a_missing_input_and_refuses_bad_ids()
    {
        var processor = new DalrirexTrialResultPayableProcessor();

        processor.Run(null);

        Assert.Throws<FormatException>(() => processor.Run("not-a-guid"));
        // Even a valid GUID is rejected when a trailing comma follows it.
        Assert.Throws<FormatException>(() => processor.Run($"{Guid.NewGuid()},"));
    }

    [Fact]
    public void The_brand_promoter_processor_wants_a_json_string_with_all_three_ids()
    {
        var processor = new CalteviaBrandPromoterProcessor();

        Assert.Equal("Null parameter", Assert.Throws<Exception>(() => processor.Run(42)).Message);
        Assert.Throws<KeyNotFoundException>(() => processor.Run($$"""{"PersonId":"{{Guid.NewGuid()}}","UserId":"{{Guid.NewGuid()}}"}"""));
        Assert.Throws<FormatException>(() => processor.Run("""{"PersonId":"x","UserId":"y","PeriodId":"z"}"""));
        Assert.ThrowsAny<System.Text.Json.JsonException>(() => processor.Run("not json"));
    }
}
