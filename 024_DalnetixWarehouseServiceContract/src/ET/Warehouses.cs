/*
 * A lookup table of warehouses keyed by the Id's default string form, the lowercase hyphenated
 * Guid text.
 */
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Warehouse.Service.Contract.Dto;

namespace Dalnetix.Warehouse.Service.Contract.ET
{
    public class Warehouses : ObjectWithIdEnumerationTable<Warehouses,WarehouseDto>
    {
        protected override string GetMemberKey(WarehouseDto member)
        {
            return member.Id.ToString();
        }

        /// <summary>
        /// Has an empty Guid and an empty PrintName; Status defaults to New and Type stays null.
        /// </summary>
        public static WarehouseDto EmptyValue = new WarehouseDto()
        {
            Id = System.Guid.Empty,
            PrintName = string.Empty
        };
    }
}
