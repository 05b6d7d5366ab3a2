/*
 * Street business object built on BaseBO. It adds two static list queries, by city and by geo
 * unit, that pass straight to the StreetDO singleton; the constructors leave value handling to
 * BaseBO.
 */
using System;
using System.Collections.Generic;
using welvolor.dalnetix.Core.Values;
using welvolor.dalnetix.Data.Sql;
using TelsaVio.Core.Objects;

namespace welvolor.dalnetix.Core.Objects
{
    /// <summary>
    /// Business object for Street.
    /// </summary>
    public class StreetBO : BaseBO<StreetVO, StreetDO>
    {
        public StreetBO()
        {
        }

        public StreetBO(StreetVO pVO)
            : base(pVO)
        {
        }

        public static List<StreetVO> ListForCity(Guid cityId)
        {
            return StreetDO.Instance.ListForCity(cityId);
        }

        public static List<StreetVO> ListStreetsForGeoUnit(Guid geoUnitId)
        {
            return StreetDO.Instance.ListStreetsForGeoUnit(geoUnitId);
        }
    }
}
