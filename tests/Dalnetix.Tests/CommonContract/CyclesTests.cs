/*
 * Tests the Cycles enumeration table by giving it an in-memory dictionary cache and a fixed list
 * of periods. It then checks which period counts as current and looks a period up by key. A last
 * test reads a sales search filter from XML. Each table is built fresh, so nothing cached carries
 * over between cases.
 */
using System.Xml.Serialization;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.Dto.SalesData;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Tests.CommonContract;

public class CyclesTests
{
    /// <summary>
    /// Dictionary-backed cache. Get returns null for a missing key, and Add overwrites any existing
    /// key and ignores the expiration, so eviction never happens during a test.
    /// </summary>
    private class DictCache : Dictionary<string, object>, IEnumerationTableCache
    {
        public T Get<T>(string key) where T : class => TryGetValue(key, out var v) ? (T)v : null;
        public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class => this[key] = value;
        void IEnumerationTableCache.Remove(string key) => Remove(key);
    }

    private class Rows(params PeriodDto[] rows) : IEnumerationDataAdapter<PeriodDto>
    {
        public IEnumerable<PeriodDto> GetData() => rows;
    }

    /// <summary>
    /// Dates are relative to today. Period("now", 0, 0) starts and ends on today itself, which is
    /// how the first test shows that both bounds count.
    /// </summary>
    private static PeriodDto Period(string key, int fromDays, int toDays) =>
        new() { Id = Guid.NewGuid(), Key = key, DateFrom = DateTime.Today.AddDays(fromDays), DateTo = DateTime.Today.AddDays(toDays) };

    /// <summary>
    /// A new cache per table keeps one test's loaded rows from answering another's query.
    /// </summary>
    private static Cycles Table(params PeriodDto[] rows) => new() { Cache = new DictCache(), DataAdapter = new Rows(rows) };

    [Fact]
    public void Current_cycle_is_the_one_covering_today_bounds_included()
    {
        Assert.Equal("now", Table(Period("past", -30, -1), Period("now", 0, 0), Period("next", 1, 30)).GetCurrent().Key);
        Assert.Equal("p1", Table(Period("p1", -5, 5)).FindByKey("p1").Key);
    }

    [Fact]
    public void No_or_overlapping_cycles_today()
    {
        Assert.Null(Table(Period("past", -30, -1)).GetCurrent());
        // Two periods that both cover today make GetCurrent throw rather than pick one.
        Assert.Throws<InvalidOperationException>(() => Table(Period("a", -1, 1), Period("b", 0, 2)).GetCurrent());
    }

    [Fact]
    public void A_sales_filter_written_without_indentation_reads_back_every_value()
    {
        // The XML has no whitespace between elements, and both values must still come through.
        var search = (SalesDataSearchDto)new XmlSerializer(typeof(SalesDataSearchDto)).Deserialize(new StringReader(
            "<SalesDataSearchDto><CountOrPrice>price</CountOrPrice><FullText>aspirin</FullText></SalesDataSearchDto>"));

        Assert.Equal(("price", "aspirin"), (search.CountOrPrice, search.FullText));
    }
}
