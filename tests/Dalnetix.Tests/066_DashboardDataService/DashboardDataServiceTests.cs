/*
 * Tests DashboardDataService against fake DAOs that Fake.Of builds from pairs of method names and
 * handlers. The stock test checks how flat stock rows are grouped, summed and dated. In the
 * catalog test, report usage is kept in a dictionary behind the extra-data DAO, so recording a run
 * and setting favourites feed the catalog read afterwards. The last test checks that an unknown
 * report name is rejected.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Dashboard.Service;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.DashboardDataServiceTests;

public class DashboardDataServiceTests
{
    private static readonly DateTime Day = new(2024, 3, 1);

    /// <summary>
    /// Each row's change date falls in February 2024 on the given day, and the product name is
    /// built from the first four characters of its id.
    /// </summary>
    private static StockDashboardResult Row(Guid product, Guid distr, int stock, int changedDay, string batch) => new()
    {
        ProductId = product, ProductName = "P" + product.ToString()[..4], DistributorId = distr, DistributorName = "D",
        Stock = stock, ChangeDate = new DateTime(2024, 2, changedDay), Batch = batch
    };

    [Fact]
    public void Stock_data_groups_rows_by_product_then_distributor_and_sums_the_batches()
    {
        Guid p1 = Guid.NewGuid(), p2 = Guid.NewGuid(), d1 = Guid.NewGuid(), d2 = Guid.NewGuid();
        var rows = new List<StockDashboardResult> { Row(p1, d1, 5, 3, "A"), Row(p1, d1, 7, 9, "B"), Row(p1, d2, 1, 2, "C"), Row(p2, d1, 4, 1, "D") };
        var service = new DashboardDataService
        {
            StandardReportDao = Fake.Of<IStandardReportDao>(("GetStockDashboardData", _ => rows))
        };

        StockDataDto data = service.GetStockData(Day, [], []);

        // Products keep their first-seen order. p1's two d1 rows are summed to 5 + 7 = 12 with the
        // later date, 9 February, as the change date, and each row stays listed as a batch.
        Assert.Equal([p1, p2], data.Items.Select(i => i.ProductId));
        DistributorStockDto first = data.Items[0].DistributorStocks[0];
        Assert.Equal((d1, 12, new DateTime(2024, 2, 9)), (first.DistributorId, first.StockAmount, first.ChangeDate));
        Assert.Equal(["A", "B"], first.Batches.Select(b => b.Batch));
        // The overall update date is the latest change date among all rows.
        Assert.Equal(new DateTime(2024, 2, 9), data.StockUpdatedDate);
    }

    [Fact]
    public async Task Catalog_shows_favourites_and_recent_runs_of_visible_reports_only()
    {
        Guid user = Guid.NewGuid(), group = Guid.NewGuid(), r1 = Guid.NewGuid(), r2 = Guid.NewGuid(), hidden = Guid.NewGuid();
        var store = new Dictionary<string, string>();
        // The fake reads the storage key from the last argument of GetData and from the second
        // argument of SetData, with the data text third, so usage written by the calls below is
        // there when the catalog is read.
        var service = new DashboardDataService
        {
            ExtraDataDao = Fake.Of<IExtraDataDao>(
                ("GetData", a => store.TryGetValue((string)a[^1], out var d) ? new ExtraData { Data = d } : null),
                ("SetData", a => store[(string)a[1]] = (string)a[2])),
            StandardReportDao = Fake.Of<IStandardReportDao>(("WebreportsForUser", _ => Task.FromResult<IList<WebReportsResult>>(
            [
                new WebReportsResult { Id = r2, GroupId = group, GroupName = "G", ItemOrder = 2 },
                new WebReportsResult { Id = r1, GroupId = group, GroupName = "G", ItemOrder = 1 }
            ])))
        };

        await service.RecordReportRun(user, r2, ReportUsageSource.Web, default);
        await service.SetReportFavourite(user, r1, true, ReportUsageSource.Win, default);
        await service.SetReportFavourite(user, hidden, true, ReportUsageSource.Win, default);
        ReportCatalogDto catalog = await service.GetReportCatalog(user, ReportListScope.Web, default);

        // Reports are ordered by ItemOrder although the DAO returns r2 first. The favourite set on
        // the report the user cannot see is left out, and the run recorded from the web source
        // shows as recent.
        Assert.Equal([r1, r2], catalog.Groups.Single().ReportIds);
        Assert.Equal([r1], catalog.FavouriteIds);
        Assert.Equal([r2], catalog.RecentIds);
    }

    [Fact]
    public void Data_of_an_unknown_report_is_refused()
    {
        var service = new DashboardDataService { StandardReportDao = Fake.Of<IStandardReportDao>() };

        Assert.Throws<ArgumentException>(() => service.GetData("NOPE", null));
    }
}
