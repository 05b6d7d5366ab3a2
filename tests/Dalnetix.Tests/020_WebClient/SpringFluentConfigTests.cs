using Dalnetix.Core.Server.Logging;
using Microsoft.Extensions.Logging;
using Spring.Context.Support;
using WebClient.Mobile.Config;

namespace Dalnetix.Tests.WebClientConfig;

[Collection("SpringContext")]
public class SpringFluentConfigTests
{
    private sealed class TestContext() : AbstractApplicationContext("h020-test", true, null);

    [Fact]
    public void Logging_aspect_is_resolved_by_name_with_its_configured_rules()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_aspects_logging(ctx);

        var advice = (LoggingAdvice)ctx.GetObject("loggingAdvice");

        Assert.Equal(LogLevel.Information, advice.LogLevel);
        Assert.True(advice.LogMethodArguments && advice.LogReturnValue && advice.LogExecutionTime);
        Assert.Equal(";", advice.Separator);
        Assert.Contains("AttachmentDto", advice.DefaultTypes);
        Assert.IsType<JsonLoggingSerializer>(ctx.GetObject("JsonLoggingSerializer"));
        Assert.Same(advice, ctx.GetObject("loggingAdvice"));
    }

    [Fact]
    public void Default_change_log_settings_exclude_no_business_entity_type()
    {
        var ctx = new TestContext();
        SpringFluentConfig.Init_aspects_logging(ctx);

        var settings = (Dalnetix.Common.Service.Contract.Dto.ChangeLogSettingDto)ctx.GetObject("DefaultChangeLogSettings");

        Assert.Empty(settings.DisabledBeTypeLogList);
    }
}
