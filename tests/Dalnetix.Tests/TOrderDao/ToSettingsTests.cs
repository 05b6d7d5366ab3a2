/*
 * Reads XML module settings into typed objects: ToModuleSetting takes ui-settings values or falls
 * back to defaults, ToItemSettings writes its XML with GenereateSettings and reads it back with
 * CreateSettings, and TONotificationDiscountLevelsSetting turns product limits into tuples.
 */
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.TOrder.Dao.Contract.Domain;

namespace Dalnetix.Tests.TOrderDao;

public class ToSettingsTests
{
    /// <summary>
    /// Wraps parsed XML in a ModuleSetting, the input each settings class here reads.
    /// </summary>
    private static ModuleSetting Ms(string xml) => new() { Data = XDocument.Parse(xml) };

    [Fact]
    public void Ui_settings_are_read_with_their_defaults()
    {
        // Both "True" and "false" parse, and a configured 5 for discount-decimal-places comes back
        // as 3, so that value is not taken as it stands.
        var s = new ToModuleSetting(Ms("""
            <settings><ui-settings>
              <allow-distributor>True</allow-distributor>
              <allow-amount>false</allow-amount>
              <discount-decimal-places>5</discount-decimal-places>
            </ui-settings></settings>
            """));
        // With no ui-settings element every value falls back to its default, and the translations
        // list is empty rather than null.
        var empty = new ToModuleSetting(Ms("<settings />"));

        Assert.True(s.AllowDistributor);
        Assert.False(s.AllowAmount);
        Assert.Equal(3, s.DiscountDecimalPlaces);
        Assert.False(empty.AllowDistributor);
        Assert.True(empty.AllowAmount);
        Assert.Equal(0, empty.DiscountDecimalPlaces);
        Assert.Equal(30m, empty.HistoryDaysForTemplateFilter);
        Assert.Empty(empty.HistoryTranslations);
    }

    [Fact]
    public void Item_settings_survive_a_round_trip_and_bad_entries_are_skipped()
    {
        var dist = Guid.NewGuid();
        var xml = new ToItemSettings
        {
            Ratios = [new Ratio { Paid = 10, Free = 1 }],
            UseInFinancialBonus = true,
            EnabledForDistributorList = [dist]
        }.GenereateSettings();

        // The string from GenereateSettings feeds CreateSettings; the disabled list, never set,
        // stays null after the trip.
        var back = ToItemSettings.CreateSettings(xml);

        Assert.Equal((10, 1), (back.Ratios.Single().Paid, back.Ratios.Single().Free));
        Assert.True(back.UseInFinancialBonus);
        Assert.Equal([dist], back.EnabledForDistributorList);
        Assert.Null(back.DisabledForDistributorList);

        // A ratio whose free attribute is not a number is dropped while the valid one is kept, and
        // a distributor entry that is no Guid leaves an empty list, not null.
        var bad = ToItemSettings.CreateSettings(
            "<settings><ratios><ratio free='x' paid='1'/><ratio free='2' paid='3'/></ratios><enable-for-distributors><i>no</i></enable-for-distributors></settings>");
        Assert.Equal(2, bad.Ratios.Single().Free);
        Assert.Empty(bad.EnabledForDistributorList);
    }

    [Fact]
    public void Product_limits_keep_group_a_and_group_b_apart()
    {
        var product = Guid.NewGuid();
        // The group-a and group-b attributes become the second and third tuple items, 5 and 8.
        var s = new TONotificationDiscountLevelsSetting(Ms(
            $"<settings><product-limits><p product-id='{product}' max-discount-group-a='5' max-discount-group-b='8'/></product-limits></settings>"));

        Assert.Equal(Tuple.Create(product, 5m, 8m), s.ProductLimits.Single());
        Assert.Empty(new TONotificationDiscountLevelsSetting(Ms("<settings />")).ProductLimits);
    }
}
