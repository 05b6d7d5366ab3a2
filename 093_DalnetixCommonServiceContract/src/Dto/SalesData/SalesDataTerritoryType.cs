/*
 * Territory level for sales data; None is last, so the zero default is Institution.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData;

public enum SalesDataTerritoryType
{
    Institution,
    District,
    GeoUnit,
    None
}
