/*
 * Sales plan type table; relies entirely on inherited type-table members.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class SalesPlanTypes : DramerexTypeEnumerationTable<SalesPlanTypes>
    {

    }
}
