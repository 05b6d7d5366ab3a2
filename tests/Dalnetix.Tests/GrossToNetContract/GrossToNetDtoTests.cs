/*
 * Checks how the discount search filter survives an XML round trip under different cultures and
 * falls back on bad input, plus discount cloning, margin and decision-date rules, and how
 * distributor-institution collisions are compared.
 */
using System.Globalization;
using System.Xml.Serialization;
using Dalnetix.GrossToNet.Contract.Dto;

namespace Dalnetix.Tests.GrossToNetContract;

public class GrossToNetDtoTests
{
    /// <summary>
    /// Serializes to a string and reads it back with the same serializer, so each test sees exactly
    /// what the XML keeps.
    /// </summary>
    private static DiscountSearchDto RoundTrip(DiscountSearchDto dto)
    {
        var serializer = new XmlSerializer(typeof(DiscountSearchDto));
        using var text = new StringWriter();
        serializer.Serialize(text, dto);
        return (DiscountSearchDto)serializer.Deserialize(new StringReader(text.ToString()));
    }

    [Fact]
    public void Search_filter_keeps_text_dates_and_id_lists_through_xml()
    {
        var prior = CultureInfo.CurrentCulture;
        // The culture is set here and restored in finally, so later tests keep their own culture.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-GB");
        try
        {
            var owner = Guid.NewGuid();
            var back = RoundTrip(new DiscountSearchDto
            {
                InstitutionSearch = "Lekáreň", DateFrom = new DateTime(2024, 3, 15), DateTo = null, PageSize = 10,
                Types = [], States = [Guid.NewGuid()], Owners = [owner]
            });

            Assert.Equal("Lekáreň", back.InstitutionSearch);
            Assert.Equal(new DateTime(2024, 3, 15), back.DateFrom);
            // An open end date comes back as DateTime.MaxValue.
            Assert.Equal(DateTime.MaxValue, back.DateTo);
            Assert.Equal([owner], back.Owners);
            Assert.Single(back.States);
            // The page size is not kept through XML: 10 reads back as 999999.
            Assert.Equal(999999, back.PageSize);
        }
        finally
        {
            CultureInfo.CurrentCulture = prior;
        }
    }

    [Fact]
    public void Malformed_search_xml_falls_back_to_defaults()
    {
        // Bad values: an unparsable DateFrom, an Owners list holding "x", and a States list
        // holding an empty Guid; InstitutionSearch and Types are absent.
        var dto = (DiscountSearchDto)new XmlSerializer(typeof(DiscountSearchDto)).Deserialize(new StringReader(
            "<DiscountSearchDto><DateFrom>soon</DateFrom><Owners><Owner>x</Owner></Owners><States><State>" + Guid.Empty + "</State></States></DiscountSearchDto>"));

        Assert.Equal(string.Empty, dto.InstitutionSearch);
        Assert.Equal(DateTime.MinValue, dto.DateFrom);
        // The unreadable owner empties the Owners list, while the empty Guid is a valid Guid and
        // stays in States.
        Assert.Empty(dto.Owners);
        Assert.Equal([Guid.Empty], dto.States);
        Assert.Empty(dto.Types);
    }

    [Fact]
    public void Discount_clone_copies_items_and_decision_date_prefers_date_then_validity()
    {
        var discount = new G2NDiscountDto
        {
            ValidTo = new DateTime(2024, 12, 31),
            Items = [new G2NDiscountItemDto { AuctionPrice = 100, CostPrice = 80 }],
            DistributorInstitutions = [new G2NDiscountDistribInstDto()],
            Boundaries = []
        };
        // Items and distributor institutions are copied into new objects, but the Boundaries list
        // is shared with the original.
        var clone = discount.Clone();

        Assert.NotSame(discount.Items[0], clone.Items[0]);
        Assert.NotSame(discount.DistributorInstitutions[0], clone.DistributorInstitutions[0]);
        Assert.Same(discount.Boundaries, clone.Boundaries);
        // Margin is (100 - 80) / 100 = 0.2; with no auction price the margin is 0.
        Assert.Equal(0.2m, clone.Items[0].AuctionPriceMargin);
        Assert.Equal(0m, new G2NDiscountItemDto { CostPrice = 5 }.AuctionPriceMargin);

        // The decision date takes Date if set, else ValidFrom, else ValidTo, as each later
        // assignment shows.
        Assert.Equal(new DateTime(2024, 12, 31), discount.RozhodneDatum);
        discount.ValidFrom = new DateTime(2024, 1, 1);
        Assert.Equal(new DateTime(2024, 1, 1), discount.RozhodneDatum);
        discount.Date = new DateTime(2024, 6, 1);
        Assert.Equal(new DateTime(2024, 6, 1), discount.RozhodneDatum);
    }

    [Fact]
    public void Collisions_are_distinct_by_distributor_code_and_institution()
    {
        var d = Guid.NewGuid();
        // Two entries share distributor and "A"; "a" counts as different from "A", and a missing
        // code is a third key, giving 3.
        DistInstCollision[] all = [new() { DistributorId = d, DistributorInstitutionCode = "A" }, new() { DistributorId = d, DistributorInstitutionCode = "A" }, new() { DistributorId = d, DistributorInstitutionCode = "a" }, new() { DistributorId = d }];
        Assert.Equal(3, all.Distinct(DistInstCollision.DistInstCollisionComparer).Count());
    }

    [Fact]
    public void Search_filter_dates_survive_xml_under_a_month_first_culture()
    {
        var prior = CultureInfo.CurrentCulture;
        // en-US reads month first, so 4/5 would be ambiguous if the dates were written in culture
        // format.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            var back = RoundTrip(new DiscountSearchDto { DateFrom = new DateTime(2024, 3, 15), DateTo = new DateTime(2024, 4, 5), Types = [], States = [], Owners = [] });

            Assert.Equal((new DateTime(2024, 3, 15), new DateTime(2024, 4, 5)), (back.DateFrom, back.DateTo));
        }
        finally
        {
            CultureInfo.CurrentCulture = prior;
        }
    }
}
