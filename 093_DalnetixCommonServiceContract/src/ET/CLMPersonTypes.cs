/*
 * Publishes seven CLM person types as named static properties of a DramerexTypeDto enumeration
 * table. Each getter looks its fixed key up in the shared ET instance on every read and caches
 * nothing, so it always reflects the table's current data.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class CLMPersonTypes : DramerexTypeEnumerationTable<CLMPersonTypes>
    {
        public static DramerexTypeDto Rep
        {
            get { return ET["REPRESENTATIVE"]; }
        }

        public static DramerexTypeDto Kam
        {
            get { return ET["KAM"]; }
        }

        public static DramerexTypeDto AreaManager
        {
            get { return ET["AREAMANAGER"]; }
        }

        public static DramerexTypeDto Bum
        {
            get { return ET["BUM"]; }
        }

        public static DramerexTypeDto ProductManager
        {
            get { return ET["PRODUCTMANAGER"]; }
        }

        public static DramerexTypeDto LogisticMan
        {
            get { return ET["LOGISTICMAN"]; }
        }

        public static DramerexTypeDto CountryMan
        {
            get { return ET["COUNTRYMAN"]; }
        }
    }
}
