/*
 * Adds two lookups, BeGeoUnit rows by user and Person rows by geounit. Each takes an optional date
 * and an active-only flag that defaults to false.
 */
using System;
using System.Collections.Generic;
using Dalnetix.Core.Dao;
using Dalnetix.Common.Domain;

namespace Dalnetix.Common.Dao.Contract
{
    public interface IBeGeoUnitDao : IDao<BeGeoUnit>
    {
        IList<BeGeoUnit> GetAssociationsForUser(Guid userid, DateTime? date = null, bool activeonly = false);

        IList<Person> GetPersonsForGeoUnit(Guid geoUnitId, DateTime? date = null, bool activeonly = false);
    }
}
