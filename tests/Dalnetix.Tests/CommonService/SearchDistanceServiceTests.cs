/*
 * Tests SearchDistanceService.GetDistances, which measures from a given point to each searched
 * person or institution. Person items are matched by workplace id or by PersonId, and institutions
 * by id, all through fakes. Addresses without coordinates are geocoded on demand, up to
 * OnDemandResolveLimit, and outcomes are stored through the contact detail service, whose recorded
 * calls the second test inspects.
 */
using Dalnetix.Common.Service;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.CommonService;

public class SearchDistanceServiceTests
{
    private static AddressDto At(decimal lat, decimal lon) => new() { Id = Guid.NewGuid(), Latitude = lat, Longitude = lon };

    private static AddressDto Unresolved(string text) => new() { Id = Guid.NewGuid(), PrintName = text };

    /// <summary>
    /// Returns the service together with the Fake behind the contact detail service, so a test can
    /// read its recorded calls. The geocode delegate decides the result for each address text.
    /// </summary>
    private static (SearchDistanceService Service, Fake Contacts) Service(IList<PersonSimpleDto> workplaces, IList<PersonSimpleDto> persons, List<InstitutionDto> institutions, Func<string, GeocodeResolution> geocode, int limit = 15)
    {
        var contacts = Fake.Of<IManageContactDetailService>();
        return (new SearchDistanceService
        {
            PersonSearch = Fake.Of<IPersonSearchService>(("ListByWorkplaceIds", _ => workplaces), ("List", _ => persons)),
            InstitutionSearch = Fake.Of<IInstitutionSearchService>(("List", _ => institutions)),
            ManageContactDetailService = contacts,
            GeocodingService = Fake.Of<IGeocodingService>(("ResolveAsync", a => Task.FromResult(geocode((string)a[0])))),
            OnDemandResolveLimit = limit
        }, Fake.Get(contacts));
    }

    [Fact]
    public void Distances_come_from_workplace_then_person_then_institution_addresses()
    {
        var workplace = Guid.NewGuid();
        var personItem = Guid.NewGuid();
        var person = Guid.NewGuid();
        var inst = Guid.NewGuid();
        var (service, _) = Service(
            [new PersonSimpleDto { WorkplaceId = workplace, Address = At(50.1m, 14.4m) }],
            [new PersonSimpleDto { Id = person, Address = At(49.2m, 16.6m) }],
            [new InstitutionDto { Id = inst, Address = At(50m, 14.4m) }],
            _ => throw new InvalidOperationException("no geocoding expected"));

        var result = service.GetDistances(50m, 14.4m,
        [
            new SearchDistanceItemDto { Type = "person", Id = workplace },
            new SearchDistanceItemDto { Type = "person", Id = personItem, PersonId = person },
            new SearchDistanceItemDto { Type = "institution", Id = inst },
            new SearchDistanceItemDto { Type = "institution", Id = Guid.NewGuid() }
        ], CancellationToken.None);

        // 0.1 degree of latitude due north is about 11,119 m, consistent with a great-circle
        // distance on an earth radius near 6,371 km. The person at 49.2, 16.6 lies between 180 and
        // 190 km away. The institution at the origin gives 0, and an unknown institution id gives
        // null.
        Assert.Equal(11_119, result[0].DistanceMeters!.Value, 0);
        Assert.InRange(result[1].DistanceMeters!.Value, 180_000, 190_000);
        Assert.Equal(0, result[2].DistanceMeters!.Value, 3);
        Assert.Null(result[3].DistanceMeters);
    }

    [Fact]
    public void Addresses_without_coordinates_are_geocoded_up_to_the_limit_and_definite_failures_are_stored()
    {
        var ok = Unresolved("Praha 1");
        var missing = Unresolved("Nowhere 0");
        var overLimit = Unresolved("Brno 2");
        var ids = new[] { Guid.NewGuid(), Guid.NewGuid(), Guid.NewGuid() };
        // Limit 2 lets only the first two unresolved addresses be geocoded. The third stays null,
        // and nothing is saved for it.
        var (service, contacts) = Service([], [], [
                new InstitutionDto { Id = ids[0], Address = ok },
                new InstitutionDto { Id = ids[1], Address = missing },
                new InstitutionDto { Id = ids[2], Address = overLimit }],
            text => text == "Praha 1"
                ? new GeocodeResolution { Success = true, Latitude = 50, Longitude = 14.4 }
                : new GeocodeResolution { Success = false, PersistStatus = ManualLocationResolveStatus.NotFound },
            limit: 2);

        var result = service.GetDistances(50m, 14.4m, [.. ids.Select(id => new SearchDistanceItemDto { Type = "institution", Id = id })], CancellationToken.None);

        // 'Praha 1' resolves to 50, 14.4, the search origin itself, hence a distance of 0.
        Assert.Equal(0, result[0].DistanceMeters!.Value, 3);
        Assert.Null(result[1].DistanceMeters);
        Assert.Null(result[2].DistanceMeters);
        var saved = contacts.Calls.Where(c => c.Name == "SaveAddressLocation").Select(c => (c.Args[0], c.Args[3])).ToList();
        // A success is saved with status Skip and a definite failure with its PersistStatus,
        // NotFound, in item order. Argument 0 of the call is the address id and argument 3 the
        // status.
        Assert.Equal([(ok.Id, ManualLocationResolveStatus.Skip), (missing.Id, ManualLocationResolveStatus.NotFound)], saved.Select(s => ((Guid)s.Item1, (ManualLocationResolveStatus)s.Item2)));
    }
}
