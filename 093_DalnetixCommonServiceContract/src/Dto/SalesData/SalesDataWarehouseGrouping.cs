/*
 * Warehouse grouping option; None is zero, while Warehouse and Distributor implicitly take 1 and
 * 2.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData
{
    public enum SalesDataWarehouseGrouping
    {
        None = 0,
        Warehouse,
        Distributor 
    }
}
