/*
 * A warehouse with its status, type, owner id and owner name.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;

namespace Dalnetix.Warehouse.Service.Contract.Dto
{
    public class WarehouseDto : NamedObjectWithExtIdDto
    {
        public WarehouseStatus Status { get; set; }
        public DramerexTypeDto Type { get; set; }
        public System.Guid OwnerId { get; set; }
        public string OwnerName { get; set; }

        /// <summary>
        /// Adds the type name in parentheses only when the type key is CENTRAL; an owner "Main"
        /// with a central type named "Central" gives "Main (Central)". Type must be set, since its
        /// Key is read.
        /// </summary>
        public string FullName()
        {
            return OwnerName + ((Type.Key == "CENTRAL") ? " ("+Type.Name+")" : "");
        }
    }
}
