/*
 * Sales plan dimension with explicit values; None is zero, so it is the default.
 */
namespace Dalnetix.Common.Service.Contract.Dto.SalesData;

public enum SalesDataPlanType
{
    None=0,
    Institution=1,
    District=2,
    User=3,
    Monthly=4,
    Product=5
}
