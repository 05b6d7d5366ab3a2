/*
 * A lookup table of warehouse types with lazily cached shortcuts for the CENTRAL and PERSONAL
 * keys; CENTRAL is also the key WarehouseDto.FullName checks.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;

namespace Dalnetix.Warehouse.Service.Contract.ET
{
    public class WarehouseTypes : DramerexTypeEnumerationTable<WarehouseTypes>
    {
        private static DramerexTypeDto _central;
        private static DramerexTypeDto _personal;

        public static DramerexTypeDto Central
        {
            get
            {
                // Reads ET only while the cached field is null; once a non-null type is stored,
                // every later call returns it directly, and Personal works the same way.
                if (_central == null)
                {
                    _central = ET["CENTRAL"];
                }
                return _central;
            }
        }

        public static DramerexTypeDto Personal
        {
            get
            {
                if (_personal == null)
                {
                    _personal = ET["PERSONAL"];
                }
                return _personal;
            }
        }
    }
}
