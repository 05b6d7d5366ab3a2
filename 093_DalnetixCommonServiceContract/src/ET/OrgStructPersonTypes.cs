/*
 * Exposes fixed entries of the org-structure person type table as static properties, each
 * resolving a constant code through the inherited ET table.
 */
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class OrgStructPersonTypes : DramerexTypeEnumerationTable<OrgStructPersonTypes>
    {
        /// <summary>
        /// These getters store nothing, so every read repeats the ET lookup by code, unlike the
        /// cached shortcuts in sibling tables.
        /// </summary>
        public static DramerexTypeDto Rep{get{return ET["REPRESENTATIVE"];}}
        public static DramerexTypeDto Kam{get{return ET["KAM"];}}
        public static DramerexTypeDto AreaManager{get{return ET["AREAMANAGER"];}}
        public static DramerexTypeDto Bum{get{return ET["BUM"];}}
        public static DramerexTypeDto ProductManager{get{return ET["PRODUCTMANAGER"];}}
        public static DramerexTypeDto LogisticMan { get { return ET["LOGISTICMAN"]; } }
        public static DramerexTypeDto CountryMan { get { return ET["COUNTRYMAN"]; } }
    }
}
