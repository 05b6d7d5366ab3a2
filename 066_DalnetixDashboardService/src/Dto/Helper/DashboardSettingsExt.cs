/*
 * Extension methods that copy domain objects into dashboard DTOs field by field. These include
 * module settings to the settings DTO and a stock result to either a product item DTO or a
 * per-distributor stock DTO. They also include a test for whether a stock result carries batch
 * data.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Dashboard.Domain;
using Dalnetix.Dashboard.Service.Contract.Dto;

namespace Dalnetix.Dashboard.Service.Dto.Helper;

public static class DashboardSettingsExt
{
    public static DashboardSettingsDto CreateDto(this DashboardModuleSettings obj)
    {
        return new DashboardSettingsDto
        {
            MainDashboardKey = obj.MainDashboardKey,
            TargetDashboardKey = obj.TargetDashboardKey,
            PersonTargetDashboardKey = obj.PersonTargetDashboardKey,
            CustomerKey = obj.CustomerKey,
            ProviderConfiguration = obj.ProviderConfiguration,
            InstitutionKeyForTargetDashboard = obj.InstitutionKeyForTargetDashboard,
            NativeDashboardStorageType = obj.NativeDashboardStorageType
        };
    }

    public static StockDataItemDto CreateItemDto(this StockDashboardResult obj)
    {
        return new StockDataItemDto
        {
            ProductId = obj.ProductId,
            ProductName = obj.ProductName
        };
    }

    public static bool HasBatchInfo(this StockDashboardResult obj)
    {
        // True when there is a non-empty batch string or an expiry date, either being enough on
        // its own.
        return !string.IsNullOrEmpty(obj.Batch) || obj.ExpiryDate.HasValue;
    }

    public static DistributorStockDto CreateDistributorStockDto(this StockDashboardResult obj)
    {
        return new DistributorStockDto
        {
            DistributorId = obj.DistributorId,
            DistributorName = obj.DistributorName,
            StockAmount = obj.Stock,
            ChangeDate = obj.ChangeDate
        };
    }
}
