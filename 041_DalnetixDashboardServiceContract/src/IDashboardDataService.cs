namespace Dalnetix.Dashboard.Service.Contract
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;
    using Dalnetix.Common.Domain;
    using Dalnetix.Dashboard.Service.Contract.Dto;

    /// <summary>
    /// Contract for report data, custom dashboard definitions, stock levels and the per-user report
    /// catalogue.
    /// </summary>
    public interface IDashboardDataService
    {
        /// <summary>
        /// Resolves the provider registered for a report key; used to run that report's query.
        /// </summary>
        IDataProvider GetDataProvider(string reportkey);
        
        /// <summary>
        /// Runs the report for the key with the given parameters; the result type depends on the
        /// provider.
        /// </summary>
        object GetData(string reportkey, IDictionary<string, object> param);
        
        /// <summary>
        /// Returns the stored definition of a custom dashboard for the key as a string.
        /// </summary>
        string GetCustomDashboard(string reportkey);

        /// <summary>
        /// Type metadata for a custom dashboard definition key (see GetCustomDashboard).
        /// </summary>
        DashboardInfoDto GetCustomDashboardInfo(string reportkey);

        /// <summary>
        /// Configured dashboard settings for the dashboard modules view.
        /// </summary>
        DashboardSettingsDto GetModuleSettings();

        /// <summary>
        /// Stock data grouped by product, with each product's distributors and
        /// per-distributor batch stock. Filtered by brand and distributor.
        /// </summary>
        StockDataDto GetStockData(
            DateTime date,
            IList<Guid> brandIds,
            IList<Guid> distrIds);

        /// <summary>
        /// Batch-level stock detail for a single product + distributor.
        /// </summary>
        List<DistributorStockDto> GetStockDetail(
            DateTime date,
            Guid productId,
            Guid distributorId);

        /// <summary>
        /// SSRS reports available to the given user.
        /// </summary>
        Task<List<SsrsReportDto>> GetSsrsReports(Guid userId, CancellationToken ct);

        /// <summary>
        /// The user's report catalogue for the given scope.
        /// </summary>
        Task<ReportCatalogDto> GetReportCatalog(Guid userId, ReportListScope scope, CancellationToken ct);

        /// <summary>Adds/removes one report from the user's favourites.</summary>
        Task SetReportFavourite(Guid userId, Guid reportId, bool favourite, ReportUsageSource source,
            CancellationToken ct);

        /// <summary>
        /// Records one report run.
        /// </summary>
        Task RecordReportRun(Guid userId, Guid reportId, ReportUsageSource source, CancellationToken ct);
    }
}
