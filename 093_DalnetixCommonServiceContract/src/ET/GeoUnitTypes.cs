/*
 * Holds geographic unit types keyed by Key and exposes the COUNTRY entry as a cached static
 * property.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.EnumerationTables;

namespace Dalnetix.Common.Service.Contract.ET
{
    public class GeoUnitTypes : ObjectWithIdEnumerationTable<GeoUnitTypes, GeoUnitTypeDto>
    {
        protected override string GetMemberKey(GeoUnitTypeDto member)
        {
            return member.Key;
        }
        protected static GeoUnitTypeDto _cntr;
        public static GeoUnitTypeDto Country
        {
            get
            {
                // The field is protected static, so subclasses share this cache. It is filled only
                // once a lookup returns non-null.
                if(_cntr == null)
                {
                    _cntr = ET["COUNTRY"];
                }
                return _cntr;
            }
        }
    }
}
