/*
 * Stands alone without IDao and finds a geounit's parent GeoUnit, optionally at a given date.
 */
using System;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IGeoUnitTreeDao
    {
        GeoUnit GetParentGeounit(Guid geounitId, DateTime? date = null, bool activeonly = false);
    }
}
