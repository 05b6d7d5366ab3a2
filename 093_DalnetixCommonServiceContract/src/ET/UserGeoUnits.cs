using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Dalnetix.Core.ServiceLocator;
using Dalnetix.EnumerationTables;
using System;
using Dalnetix.Common.Service.Contract.Dto;

namespace Dalnetix.Common.Service.Contract.ET
{
    /// <summary>
    /// Per-user cache of geographic units, keyed by person Guid.
    /// </summary>
    public class UserGeoUnits : AbstractDictionaryTable<Guid, IList<GeoUnitDto>>
    {
        /// <summary>
        /// Relation type key that marks a person as the owner of a geo unit.
        /// </summary>
        public const string OwnerRelationTypeKey = "GEOUNITOWNER";

        private static UserGeoUnits _tet;
        public static UserGeoUnits ET
        {
            get
            {
                // EnsureInitialized stores the first non-null result, so the locator value is kept
                // once it has been set.
                LazyInitializer.EnsureInitialized(ref _tet, () => { return Locator.Get<UserGeoUnits>(); });
                return _tet;
            }
        }

        public static GeoUnitDto EmptyValue = new GeoUnitDto(){ Id = Guid.Empty, Name = String.Empty };

        /// <summary>
        /// Gives null for an unknown key instead of throwing.
        /// </summary>
        public IList<GeoUnitDto> this[Guid pKey]
        {
            get
            {
                IList<GeoUnitDto> val;
                TryGetValue(pKey, out val);
                return val;
            }
        }

        /// <summary>
        /// Returns the unit marked IsUserOwn, or null if there is none. If personId has no entry,
        /// the indexer gives null and null is returned.
        /// </summary>
        public GeoUnitDto GetUserOwn(Guid personId)
        {
            IList<GeoUnitDto> units = this[personId];
            return units == null ? null : units.FirstOrDefault(x => x.IsUserOwn);
        }
    }
}
