/*
 * Checks that UserGeoUnitsEnumDataAdapter marks a geo unit as owned only in the owner's list,
 * though both lookups go through one adapter and one cache.
 */
using Dalnetix.Common.Business.ET;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonBusiness;

public class UserGeoUnitsEnumDataAdapterTests
{
    [Fact]
    public void A_unit_owned_by_one_user_is_not_shown_as_owned_in_another_users_list()
    {
        Guid geo = Guid.NewGuid(), owner = Guid.NewGuid(), other = Guid.NewGuid();
        // The registered GeoUnits lists the single unit geo for the adapter to resolve.
        TestLocator.Register(new GeoUnits { Cache = new DictCache(), DataAdapter = new ListAdapter<GeoUnitDto>(new GeoUnitDto { Id = geo }) });
        BeGeoUnit Rel(string key) => new() { GeoUnit = new GeoUnit { Id = geo }, RelationType = new RelationType { Key = key } };
        var adapter = new UserGeoUnitsEnumDataAdapter
        {
            Cache = new DictCache(),
            BeGeoUnitDao = Fake.Of<IBeGeoUnitDao>(("GetAssociationsForUser", a => new List<BeGeoUnit> { Rel((Guid)a[0] == owner ? "GEOUNITOWNER" : "GEOUNITMEMBER") })),
        };

        Assert.True(adapter.Get(owner).Single().IsUserOwn);
        // Asked second, the other user must not get the owner flag from the owner's earlier
        // result.
        Assert.False(adapter.Get(other).Single().IsUserOwn);
    }
}
