/*
 * Checks report contract helpers: mapping a report type key to a badge, with null falling back to
 * Online, and picking a report description that matches the culture's language.
 */
using System.Globalization;
using System.Xml.Linq;
using Dalnetix.Dashboard.Service.Contract.Dto;

namespace Dalnetix.Tests.DashboardContract;

public class ReportTests
{
    [Theory]
    [InlineData("RT_LOCAL_HTML", ReportBadge.Dashboard)]
    [InlineData("RT_LOCAL_XLS", ReportBadge.Offline)]
    [InlineData(null, ReportBadge.Online)]
    public void Badge_follows_the_report_type_key(string key, ReportBadge badge)
    {
        Assert.Equal(badge, ReportBadges.FromTypeKey(key));
    }

    [Fact]
    public void Description_is_picked_by_language_else_the_first()
    {
        var doc = XDocument.Parse("<r><descriptions><desc>plain</desc><desc lang='de'>deutsch</desc></descriptions></r>");

        // de-AT matches lang='de' by language; cs-CZ finds no match and gets the first desc; a
        // document without descriptions or a null one gives null.
        Assert.Equal("deutsch", ReportDescriptions.Localize(doc, new CultureInfo("de-AT")));
        Assert.Equal("plain", ReportDescriptions.Localize(doc, new CultureInfo("cs-CZ")));
        Assert.Null(ReportDescriptions.Localize(XDocument.Parse("<r />"), CultureInfo.InvariantCulture));
        Assert.Null(ReportDescriptions.Localize(null));
    }
}
