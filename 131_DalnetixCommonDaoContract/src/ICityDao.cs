/*
 * Extends IDao<City> with a listing of City rows for one org unit id.
 */
using Dalnetix.Common.Domain;
using Dalnetix.Core.Dao;
using System;
using System.Collections.Generic;

namespace Dalnetix.Common.Dao.Contract
{
    public interface ICityDao : IDao<City>
    {
        IList<City> GetCities(Guid orgUnitId);
    }
}
