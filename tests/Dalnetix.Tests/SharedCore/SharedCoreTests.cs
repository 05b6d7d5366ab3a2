using System.Net;
using Seltevan.Common.WinForms.Controls.RtfHtmlTextBox;
using TelsaVio.Shared;
using welvolor.dalnetix.Shared;

namespace Dalnetix.Tests.SharedCore;

public class SharedCoreTests
{
    [Fact]
    public void Xhtml_becomes_rtf_with_fonts_colours_and_breaks()
    {
        var translator = new XmlTranslator(
            "<div style=\"font-size: 10pt; font-weight: bold; color: #878787;\">Note</div><br />" +
            "<p>&#160;a{b}\\ é <b>x</b><span style=\"font-family: Verdana\">y</span></p>");

        string rtf = translator.ToRtfDocument().ToString();

        Assert.Empty(translator.Errors);
        Assert.StartsWith(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fnil Microsoft Sans Serif;}{\f1\fnil Verdana;}}{\colortbl ;\red135\green135\blue135;}", rtf);
        Assert.Contains(@"{\f0\fs20\b\cf1 Note}\par \line ", rtf);
        Assert.Contains(@"\~a\{b\}\\ \u233?", rtf);
        Assert.Contains(@"{\f0\fs16\b x}{\f1\fs16 y}\par ", rtf);
        Assert.EndsWith("}", rtf);
    }

    [Fact]
    public void Unsupported_and_broken_xhtml_is_reported_and_its_text_kept()
    {
        var unknown = new XmlTranslator("<table>cell</table>");
        var broken = new XmlTranslator("<b>bold</i>");

        Assert.Contains("cell", unknown.ToRtfDocument().ToString());
        Assert.Single(unknown.Errors);
        Assert.Contains("bold", broken.ToRtfDocument().ToString());
        Assert.Single(broken.Errors);
    }

    [Fact]
    public void Email_message_lists_the_data_and_inner_exceptions()
    {
        var exception = new BaseException("outer", new InvalidOperationException("inner"));
        exception.Data.Add("Login", "jdoe");
        exception.Data.Add("Params", new object[] { 1, "two" });

        string message = BaseException.BuildEmailMessage(exception);

        Assert.Contains("%0D%0ALogin: jdoe", message);
        Assert.Contains("Params: 1, two", message);
        Assert.Contains("System.InvalidOperationException%0D%0A| inner |", message);
        Assert.DoesNotContain("\n", message);
        Assert.Equal(typeof(BaseException).Assembly.GetName().Version.ToString(), BaseException.GetWinClientVersion());
    }

    [Fact]
    public async Task Async_helper_waits_hands_on_results_and_skips_the_follow_up_after_a_failure()
    {
        Assert.Equal(42, AsyncHelper.RunSync(async () => { await Task.Yield(); return 42; }));
        Assert.Throws<WebException>(() => AsyncHelper.RunSync(() => Task.FromException(new WebException("down"))));

        int received = 0;
        await AsyncHelper.RunAsync(() => 7, value => received = value);
        bool followed = false;
        await AsyncHelper.RunAsync(() => throw new InvalidOperationException(), () => followed = true);
        string text = null;
        await AsyncHelper.RunAsyncTask(async () => { await Task.Yield(); return "done"; }, value => text = value);

        Assert.Equal(7, received);
        Assert.False(followed);
        Assert.Equal("done", text);
    }
}
