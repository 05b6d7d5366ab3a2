/*
 * Reads and writes TOSearchVO with XmlSerializer: period grouping, the selected periods list and
 * the date range, including bad input and a month-first culture. Read wraps a body in the root
 * element.
 */
using System.Globalization;
using System.Xml.Serialization;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using welvolor.dalnetix.Core.Values.TransferOrders;

namespace Dalnetix.Tests.CoreValuesTO;

public class TOSearchTests
{
    private static TOSearchVO Read(string body) =>
        (TOSearchVO)new XmlSerializer(typeof(TOSearchVO)).Deserialize(new StringReader("<TOSearchVO>" + body + "</TOSearchVO>"));

    [Fact]
    public void Saved_search_reads_the_period_grouping_and_the_selected_periods()
    {
        // The element is spelled DateTO and is read into DateTo.
        var search = Read("<GroupPeriod>Range</GroupPeriod><Periods><PeriodVO><Id>" + Guid.NewGuid() +
                          "</Id><Name>Q1</Name><DateFrom>2024-01-01</DateFrom><DateTO>2024-03-31</DateTO></PeriodVO></Periods>");

        Assert.Equal(SalesPeriodType.Range, search.GroupPeriod);
        Assert.True(search.IsRange);
        Assert.Equal(new DateTime(2024, 3, 31), search.SelectedPeriods.Single().DateTo);
        // Templates absent from the XML come back as an empty list, not null.
        Assert.Empty(search.Templates);
    }

    [Fact]
    public void Unknown_grouping_falls_back_to_not_specified_and_a_bad_period_empties_the_list()
    {
        // Fortnight is not a grouping value, and Id "x" is not a Guid.
        var search = Read("<GroupPeriod>Fortnight</GroupPeriod><Periods><PeriodVO><Id>x</Id></PeriodVO></Periods>");

        // The unknown grouping falls back to NotSpecified without throwing.
        Assert.Equal(SalesPeriodType.NotSpecified, search.GroupPeriod);
        Assert.False(search.IsRange);
        // The bad period empties the whole list rather than keeping a partial entry.
        Assert.Empty(search.SelectedPeriods);
    }

    [Fact]
    public void Saved_search_dates_come_back_unchanged_under_a_month_first_culture()
    {
        var prior = CultureInfo.CurrentCulture;
        // en-US reads dates month first; if dates were written and read with different orders, 5
        // April would come back as 4 May.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("en-US");
        try
        {
            var search = Read("");
            search.DateFrom = new DateTime(2024, 3, 15);
            search.DateTo = new DateTime(2024, 4, 5);
            var text = new StringWriter();
            new XmlSerializer(typeof(TOSearchVO)).Serialize(text, search);

            var back = (TOSearchVO)new XmlSerializer(typeof(TOSearchVO)).Deserialize(new StringReader(text.ToString()));
            Assert.Equal((new DateTime(2024, 3, 15), new DateTime(2024, 4, 5)), (back.DateFrom, back.DateTo));
        }
        finally
        {
            // Restores the culture so later tests on this thread see the original one.
            CultureInfo.CurrentCulture = prior;
        }
    }
}
