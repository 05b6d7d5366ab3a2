using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Dashboard.Service.Contract;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Dalnetix.Dashboard.Service.Reports;
using Dalnetix.ModuleSettings;
using Spring.Context;

namespace Dalnetix.Dashboard.Service
{
    /// <summary>
    /// Report data, custom dashboards, stock levels and the per-user report catalogue, read through
    /// the standard report DAO; report usage (favourites, runs) is kept per user and client source
    /// in extra data.
    /// </summary>
    public class DashboardDataService : IDashboardDataService, IApplicationContextAware
    {
        #region Properties
        public IStandardReportDao StandardReportDao { get; set; }
        public IExtraDataDao ExtraDataDao { get; set; }
        /// <summary>
        /// Dashboard module settings; without one the defaults apply (no provider configuration).
        /// </summary>
        public ISettingsProvider<DashboardSettingsDto> SettingsProvider { get; set; }
        /// <summary>
        /// Builds a report's data provider; when none is set, a DataProviderFactory over this
        /// service and the container is used.
        /// </summary>
        public IDataProviderFactory DataProviderFactory { get; set; }
        public IApplicationContext ApplicationContext { get; set; }
        #endregion

        private readonly object _factoryLock = new object();

        #region Report data
        public IDataProvider GetDataProvider(string reportkey)
        {
            StandardReport report = StandardReportDao.FindByKey(reportkey);
            if (report?.Data == null)
                return null;
            return GetFactory().CreateProvider(report);
        }

        public object GetData(string reportkey, IDictionary<string, object> param)
        {
            IDataProvider provider = GetDataProvider(reportkey);
            if (provider == null)
                throw new ArgumentException("No data provider for report '" + reportkey + "'", nameof(reportkey));
            return provider.GetData(param ?? new Dictionary<string, object>());
        }

        public string GetCustomDashboard(string reportkey)
        {
            StandardReport report = StandardReportDao.FindByKey(reportkey);
            return report?.Data?.ToString(SaveOptions.DisableFormatting);
        }

        public DashboardInfoDto GetCustomDashboardInfo(string reportkey)
        {
            return StandardReportDao.FindByKey(reportkey) == null ? null : new DashboardInfoDto();
        }

        public DashboardSettingsDto GetModuleSettings()
        {
            return SettingsProvider?.Settings ?? new DashboardSettingsDto();
        }

        private IDataProviderFactory GetFactory()
        {
            lock (_factoryLock)
            {
                return DataProviderFactory ??= new DataProviderFactory(this) { ApplicationContext = ApplicationContext };
            }
        }
        #endregion

        #region Stock
        /// <summary>
        /// Rows are grouped by product, then by distributor; a distributor's amount is the sum of
        /// its batches and its change date the latest of them.
        /// </summary>
        public StockDataDto GetStockData(DateTime date, IList<Guid> brandIds, IList<Guid> distrIds)
        {
            IList<StockDashboardResult> rows = StandardReportDao.GetStockDashboardData(date, brandIds, distrIds);
            StockDataDto res = new StockDataDto { StockDate = date };
            res.StockUpdatedDate = rows.Select(r => r.ChangeDate).Max() ?? date;
            foreach (var product in rows.GroupBy(r => r.ProductId))
            {
                res.Items.Add(new StockDataItemDto
                {
                    ProductId = product.Key,
                    ProductName = product.First().ProductName,
                    DistributorStocks = ToDistributorStocks(product)
                });
            }
            return res;
        }

        public List<DistributorStockDto> GetStockDetail(DateTime date, Guid productId, Guid distributorId)
        {
            return ToDistributorStocks(StandardReportDao.GetStockDashboardDetail(date, productId, distributorId));
        }

        private static List<DistributorStockDto> ToDistributorStocks(IEnumerable<StockDashboardResult> rows)
        {
            return rows.GroupBy(r => r.DistributorId)
                .Select(d => new DistributorStockDto
                {
                    DistributorId = d.Key,
                    DistributorName = d.First().DistributorName,
                    StockAmount = d.Sum(r => r.Stock),
                    ChangeDate = d.Select(r => r.ChangeDate).Max(),
                    Batches = d.Select(r => new StockBatchDto { Batch = r.Batch, ExpiryDate = r.ExpiryDate, Stock = r.Stock }).ToList()
                })
                .ToList();
        }
        #endregion

        #region Report catalogue
        public async Task<List<SsrsReportDto>> GetSsrsReports(Guid userId, CancellationToken ct)
        {
            IList<WebReportsResult> reports = await StandardReportDao.WebreportsForUser(userId, false, ct);
            return reports.Where(r => !string.IsNullOrEmpty(r.RsReportPath)).Select(r => new SsrsReportDto()).ToList();
        }

        /// <summary>
        /// Groups keep their configured order (GroupOrder, then ItemOrder); favourites and recent
        /// runs come from the usage of both client sources, limited to reports the user may see.
        /// </summary>
        public async Task<ReportCatalogDto> GetReportCatalog(Guid userId, ReportListScope scope, CancellationToken ct)
        {
            IList<WebReportsResult> reports = await StandardReportDao.WebreportsForUser(userId, false, scope, ct);
            ReportCatalogDto res = new ReportCatalogDto();
            foreach (var group in reports.GroupBy(r => r.GroupId).OrderBy(g => g.Min(r => r.GroupOrder ?? int.MaxValue)))
            {
                ReportCatalogGroupDto g = new ReportCatalogGroupDto { Id = group.Key, Name = group.First().GroupName };
                foreach (WebReportsResult r in group.OrderBy(r => r.ItemOrder ?? int.MaxValue))
                {
                    g.ReportIds.Add(r.Id);
                    res.Reports[r.Id] = new ReportCatalogItemDto();
                }
                res.Groups.Add(g);
            }

            Dictionary<Guid, MergedReportUsage> usage = ReportUsageMerger.Merge(
                Enum.GetValues<ReportUsageSource>().Select(s => LoadUsage(userId, s)));
            res.FavouriteIds = usage.Where(u => u.Value.IsFavourite && res.Reports.ContainsKey(u.Key))
                .Select(u => u.Key).ToList();
            res.RecentIds = usage.Where(u => u.Value.LastRun != null && res.Reports.ContainsKey(u.Key))
                .OrderByDescending(u => u.Value.LastRun)
                .Select(u => u.Key).ToList();
            return res;
        }

        public Task SetReportFavourite(Guid userId, Guid reportId, bool favourite, ReportUsageSource source, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            ReportUsageDocument doc = LoadUsage(userId, source);
            ReportUsageEntry entry = doc.GetOrAdd(reportId);
            entry.Favourite = favourite;
            entry.FavouriteChanged = DateTime.UtcNow;
            ExtraDataDao.SetData(userId, ReportUsageDocument.KeyFor(source), doc.Serialize());
            return Task.CompletedTask;
        }

        public Task RecordReportRun(Guid userId, Guid reportId, ReportUsageSource source, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();
            ReportUsageDocument doc = LoadUsage(userId, source);
            ReportUsageEntry entry = doc.GetOrAdd(reportId);
            entry.Runs++;
            entry.LastRun = DateTime.UtcNow;
            ExtraDataDao.SetData(userId, ReportUsageDocument.KeyFor(source), doc.Serialize());
            return Task.CompletedTask;
        }

        private ReportUsageDocument LoadUsage(Guid userId, ReportUsageSource source)
        {
            return ReportUsageDocument.Parse(ExtraDataDao.GetData(userId, ReportUsageDocument.KeyFor(source))?.Data);
        }
        #endregion
    }
}
