/*
 * Tests the typed getters of ModuleSetting against an XDocument put into Data: ints, bools, raw
 * inner XML, key/value maps and Guids, plus the fallbacks for absent or unparsable elements.
 */
using System.Xml.Linq;
using Dalnetix.Common.Domain;

namespace Dalnetix.Tests.CommonDomain;

public class ModuleSettingTests
{
    private static ModuleSetting Setting(string xml) => new() { Data = XDocument.Parse(xml) };

    [Fact]
    public void Settings_are_read_from_the_settings_document()
    {
        var s = Setting("<settings><days>14</days><on>True</on><map><i key='a' value='1'/><i key='b' value='2'/></map><tpl><b /></tpl></settings>");

        Assert.Equal(14, s.GetIntValue("days"));
        Assert.True(s.GetBoolValue("on"));
        Assert.Equal("<b />", s.GetValue("tpl"));
        Assert.Equal(new Dictionary<string, string> { ["a"] = "1", ["b"] = "2" }, s.GetDictionaryValue("map"));
    }

    [Fact]
    public void Missing_or_bad_values_give_the_fallbacks()
    {
        var s = Setting("<settings><days>two</days><on>yes</on><id></id></settings>");

        // A non-numeric int gives -1 instead of throwing, while an unparsable bool such as 'yes'
        // throws FormatException. An absent bool gives false, and an empty Guid element gives
        // Guid.Empty.
        Assert.Equal(-1, s.GetIntValue("days"));
        Assert.Equal("dflt", s.GetValue("none", "dflt"));
        Assert.False(s.GetBoolValue("none"));
        Assert.Throws<FormatException>(() => s.GetBoolValue("on"));
        Assert.Equal(Guid.Empty, s.GetGuidValue("id"));
    }
}
