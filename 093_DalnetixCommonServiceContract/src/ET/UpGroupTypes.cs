/*
 * Exposes fixed group types from a shared type lookup table as static properties. Each property
 * reads one fixed string key from the table on every access instead of storing the result.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class UpGroupTypes : DramerexTypeEnumerationTable<UpGroupTypes>
    {
        /// <summary>
        /// Because the lookup runs at call time, the result follows the table's current content.
        /// What a missing key yields depends on the base table, so each key string must match the
        /// stored data exactly.
        /// </summary>
        public static DramerexTypeDto Car
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_CAR"]; }
        }

        public static DramerexTypeDto EventAttende
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_EVENTATTENDE"]; }
        }

        public static DramerexTypeDto UserCarPeriod
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_USER_CAR_PER"]; }
        }

        public static DramerexTypeDto Event
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_EVENT"]; }
        }

        public static DramerexTypeDto EdEntry
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_EDENTRY"]; }
        }

        public static DramerexTypeDto User
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_USER"]; }
        }

        public static DramerexTypeDto Product
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_PRODUCT"]; }
        }

        public static DramerexTypeDto G2N
        {
            get { return AbstractEnumerationTable<UpGroupTypes, DramerexTypeDto>.ET["UPGROUP_G2N"]; }
        }
    }
}
