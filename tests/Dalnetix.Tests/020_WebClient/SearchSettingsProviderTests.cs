using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.TerritoryManagement.Contract.Settings;
using Dalnetix.TerritoryManagement.Settings;

namespace Dalnetix.Tests.WebClientConfig;

public class SearchSettingsProviderTests
{
    [Fact]
    public void Stored_values_are_read_and_missing_ones_keep_the_defaults()
    {
        var profile = Guid.NewGuid();
        var defaults = new SearchSettings { SearchByProfiles = true, InitialFilterTab = "Person" };
        defaults.LastVisitLevels.Add(new LastVisitLevel { Category = 0, From = 20 });
        var provider = new SearchSettingsProvider { DefaultSettings = defaults };
        var ms = new ModuleSetting
        {
            Data = XDocument.Parse($"""
                <settings>
                  <search-by-last-visit>true</search-by-last-visit>
                  <custom-pers-profile-id>{profile}</custom-pers-profile-id>
                  <last-visit-levels>
                    <level category="1" from="30" to="21" />
                    <level category="2" to="31" customer-type="P" />
                  </last-visit-levels>
                </settings>
                """)
        };

        var settings = (SearchSettings)provider.ParseSettings(ms);

        Assert.True(settings.SearchByLastVisit);
        Assert.Equal(profile, settings.CustomPersProfileId);
        Assert.True(settings.SearchByProfiles);
        Assert.Equal("Person", settings.InitialFilterTab);
        Assert.Equal(new (int, int?, int?)[] { (1, 30, 21), (2, null, 31) }, settings.LastVisitLevels.Select(l => ((int)l.Category, l.From, l.To)));
        Assert.Equal("P", settings.LastVisitLevels[1].CustomerType);
    }
}
