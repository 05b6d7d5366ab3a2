/*
 * Tests for the institution and person detail searches, built with faked DAOs and security. The
 * institution test checks that the detail carries the visit counters of the entity loaded through
 * FindExt. It also checks that FindExt receives the institution id, the active target-group period
 * and the current user id, in that order. The person test checks that asking with
 * loadInstitutionAddress set returns the institution together with its address.
 */
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Common.Service.Contract.Dto.DF;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;
using Dalnetix.TerritoryManagement;
using Dalnetix.TerritoryManagement.Contract.Dto;
using Dalnetix.TerritoryManagement.Domain;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.TerritoryManagement;

public class CounterSearchTests
{
    [Fact]
    public void An_institution_detail_carries_the_visit_counters_of_the_user_in_the_active_target_group_period()
    {
        Guid user = Guid.NewGuid(), period = Guid.NewGuid(), geo = Guid.NewGuid();
        // The registered geo unit has the same id as the institution address's geo unit.
        TestLocator.Register(new GeoUnits { Cache = new DictCache(), DataAdapter = new ListAdapter<GeoUnitDto>(new GeoUnitDto { Id = geo }) });
        var institution = new InstitutionWithCounters
        {
            Id = Guid.NewGuid(), Name = "Pharmacy", VisitCount = 3, LastVisit = new DateTime(2024, 5, 2), DaysFromLastVisit = 12,
            InstitutionType = new DramerexType { Key = "PHARM" }, Address = new Address { IsActive = true, AddressType = new DramerexType(), GeoUnit = new GeoUnit { Id = geo } }
        };
        // The DAO returns the same institution whatever it is asked for, so its recorded arguments
        // show what the service passed.
        var dao = Fake.Of<IInstitutionDao>(("FindExt", _ => institution));
        var service = new InstitutionSearchExtService
        {
            SecurityService = Fake.Of<ISecurityService>(("get_CurrentUser", _ => new UserDto { Id = user })),
            ManageContactDetailService = Fake.Of<IManageContactDetailService>(("GetActiveTg", _ => new DFItemValueWithPeriodTypeDto { PeriodId = period })),
            InstitutionDao = dao,
            ContactHourDao = Fake.Of<IContactHourDao>(("FindByOwner", _ => new List<ContactHour>()))
        };

        var detail = service.GetInstitutionDetail(institution.Id, null).Single();

        // The detail's Institution must be the counter-carrying DTO and not a plain institution
        // DTO.
        var counters = Assert.IsType<InstitutionWithCountersDto>(detail.Institution);
        Assert.Equal((3, new DateTime(2024, 5, 2), 12, "Pharmacy"), (counters.VisitCount.Value, counters.LastVisit.Value, counters.DaysFromLastVisit.Value, counters.Name));
        // The detail is expected to be active here, where the institution's address is active.
        Assert.True(detail.IsActive);
        // The argument order is checked: institution id, then the period from GetActiveTg, then
        // the current user's id.
        Assert.Equal([institution.Id, period, user], Fake.Get(dao).Calls.Single(c => c.Name == "FindExt").Args.Cast<Guid>());
    }

    [Fact]
    public void A_contact_detail_asked_with_the_institution_address_carries_it()
    {
        // The workplace and the institution share one address object.
        var address = new Address { IsActive = true, AddressType = new DramerexType(), City = "Nitra" };
        var workplace = new Workplace { Id = Guid.NewGuid(), Person = new Person(), Address = address, Institution = new Institution { Name = "Clinic", Address = address } };
        var service = new PersonSearchExtService
        {
            SecurityService = Fake.Of<ISecurityService>(("get_CurrentUser", _ => new UserDto { Id = Guid.NewGuid() })),
            ManageContactDetailService = Fake.Of<IManageContactDetailService>(("GetActiveTg", _ => new DFItemValueWithPeriodTypeDto { PeriodId = Guid.NewGuid() })),
            WorkplaceDao = Fake.Of<IWorkplaceDao>(("PersonFindWithWorkplace", _ => new List<Workplace> { workplace })),
            ContactHourDao = Fake.Of<IContactHourDao>(("FindByOwner", _ => new List<ContactHour>()))
        };

        // The first argument is null, and only the workplace id and the address flag are given.
        var detail = service.GetContactDetail(null, workplace.Id, loadInstitutionAddress: true).Single();

        Assert.Equal(("Clinic", "Nitra"), (detail.Institution.Name, detail.Institution.Address.City));
    }
}
