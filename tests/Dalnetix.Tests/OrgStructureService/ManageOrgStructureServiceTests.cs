/*
 * Tests the org-structure service against fake person and unit DAOs. It covers employee lookup by
 * user and date, collecting subordinates across a manager's unit tree, and the upward walk to
 * superiors. The constructor registers two person-type tables in the shared test locator before
 * each test, so type ids resolve to keys. The "Locator" collection keeps these tests from running
 * in parallel with others that use that locator. The cache service fake is backed by a dictionary,
 * so a repeated lookup can be served from it instead of the DAO.
 */
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.OrgStructure.Service;
using Dalnetix.Tests.Fakes;

namespace Dalnetix.Tests.OrgStructureService;

[Collection("Locator")]
public class ManageOrgStructureServiceTests
{
    /// <summary>
    /// Static, so the tables registered in every constructor and the persons built in every test
    /// share the same two ids; each key is also reused as last name and email prefix.
    /// </summary>
    private static readonly DramerexTypeDto Rep = new() { Id = Guid.NewGuid(), Key = "REPRESENTATIVE" }, Manager = new() { Id = Guid.NewGuid(), Key = "AREAMANAGER" };
    /// <summary>
    /// Backing store for the fake cache service. xUnit creates a new class instance per test, so
    /// each test starts with an empty cache.
    /// </summary>
    private readonly Dictionary<string, object> _cache = [];

    public ManageOrgStructureServiceTests()
    {
        // Each table gets its own dictionary cache and a list adapter over the same two types.
        TestLocator.Register(new OrgStructPersonTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(Rep, Manager) });
        TestLocator.Register(new PersonBaseTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(Rep, Manager) });
    }

    /// <summary>
    /// Builds a person of the given type with exactly one user whose email is the type key plus a
    /// fixed domain, so assertions can tell which person was picked by the email alone.
    /// </summary>
    private static Person Person(DramerexTypeDto type, DateTime? from = null, DateTime? to = null)
    {
        var p = new Person { Id = Guid.NewGuid(), PersonType = new DramerexType(type.Id), ValidFrom = from, ValidTo = to, LastName = type.Key };
        p.Users.Add(new User(Guid.NewGuid()) { Person = p, Email = type.Key + "@x.test" });
        return p;
    }

    /// <summary>
    /// The unit DAO defaults to an answerless fake. The cache fake maps Get(key) to a dictionary
    /// lookup and Add(value, key) to a store; note that Add takes the value first and the key
    /// second.
    /// </summary>
    private ManageOrgStructureService Create(IPersonDao persons, IOrgUnitDao units = null) => new()
    {
        PersonDao = persons,
        OrgUnitDao = units ?? Fake.Of<IOrgUnitDao>(),
        CacheService = Fake.Of<ICacheService>(("Get", a => _cache.GetValueOrDefault((string)a[0])), ("Add", a => _cache[(string)a[1]] = a[0])),
    };

    [Fact]
    public void Employee_is_the_person_period_valid_on_the_date_and_is_cached_per_user()
    {
        var userId = Guid.NewGuid();
        var old = Person(Rep, new DateTime(2020, 1, 1), new DateTime(2023, 1, 1));
        var current = Person(Manager, new DateTime(2023, 1, 1));
        // Both periods share one user id, so FindByUser returns two persons and only the date can
        // choose between them.
        old.Users[0].Id = current.Users[0].Id = userId;
        var dao = Fake.Of<IPersonDao>(("FindByUser", _ => new List<Person> { old, current }));
        var service = Create(dao);

        // On 2023-01-01 the old period ends and the current one begins; the current period is
        // expected.
        var emp = service.GetEmployee(userId, new DateTime(2023, 1, 1));
        Assert.Equal(current.Id, emp.Id);
        Assert.Equal(userId, emp.UserId);
        Assert.Equal("AREAMANAGER@x.test", emp.Email);
        Assert.Equal(old.Id, service.GetEmployee(userId, new DateTime(2022, 12, 31)).Id);
        // Before any period starts there is no employee. skipValidityTest bypasses the date check,
        // and the old period is returned.
        Assert.Null(service.GetEmployee(userId, new DateTime(2019, 1, 1)));
        Assert.Equal(old.Id, service.GetEmployee(userId, new DateTime(2019, 1, 1), skipValidityTest: true).Id);
        // Five lookups cause one DAO call, because the person list is cached per user after the
        // first.
        Assert.Single(Fake.Get(dao).Calls, c => c.Name == "FindByUser");
    }

    [Fact]
    public void Subordinates_are_the_reps_of_the_managers_unit_tree_each_listed_once()
    {
        var managerUser = Guid.NewGuid();
        var manager = Person(Manager);
        manager.Users[0].Id = managerUser;
        var rep1 = Person(Rep);
        var rep2 = Person(Rep);
        var expired = Person(Rep);
        // This rep's user ends today; it is expected in neither subordinate list below.
        expired.Users[0].ValidTo = DateTime.Today;
        OrgUnit top = new() { Id = Guid.NewGuid() }, child = new() { Id = Guid.NewGuid() };
        // Builds a person-to-unit association with an optional end date.
        PersonOrgUnit In(Person p, OrgUnit ou, DateTime? to = null) => new() { Person = p, OrgUnit = ou, ValidTo = to };

        // For the top unit the DAO returns the manager, rep1 and expired. For any other unit (here
        // only child) it returns rep1 again plus rep2, whose association ends today.
        var dao = Fake.Of<IPersonDao>(
            ("GetPersonOUAssociationsForUser", _ => new List<PersonOrgUnit> { In(manager, top) }),
            ("GetPersonOUAssociationsByOrgUnit", a => (Guid)a[0] == top.Id
                ? new List<PersonOrgUnit> { In(manager, top), In(rep1, top), In(expired, top) }
                : new List<PersonOrgUnit> { In(rep1, child), In(rep2, child, DateTime.Today) }));
        // Only top has a child. The null answer for child ends the descent.
        var units = Fake.Of<IOrgUnitDao>(("GetChild", a => (Guid)a[0] == top.Id ? new List<OrgUnitTree> { new() { Child = child } } : null));
        var service = Create(dao, units);

        var reps = service.GetSubordinates(managerUser);
        // The defaults yield only rep1. The caller's own person is left out, expired's user has
        // ended, and rep2's association ends today. rep1 is met in both units but listed once,
        // carrying top, the unit where it was found first.
        Assert.Equal([rep1.Id], reps.Select(e => e.Id));
        Assert.Equal(top.Id, reps[0].OrgUnitId);

        // With includecurrent set and activeonly off, the manager comes first and rep2 joins.
        // expired still stays out, so the user end date counts even without activeonly.
        var withSelf = service.GetSubordinates(managerUser, reponly: true, activeonly: false, includecurrent: true);
        Assert.Equal([manager.Id, rep1.Id, rep2.Id], withSelf.Select(e => e.Id));

        // Scope ids are the caller's own user followed by the users of the default subordinates.
        Assert.Equal([managerUser, rep1.Users[0].Id], service.GetOrgUnitScopeUserIds(managerUser));
        // A person DAO fake with no answers gives an empty list, not null.
        Assert.Empty(Create(Fake.Of<IPersonDao>()).GetSubordinates(managerUser));
    }

    [Fact]
    public void Superiors_beyond_direct_walk_every_parent_level_with_the_callers_hidden_choice()
    {
        OrgUnit leaf = new() { Id = Guid.NewGuid() }, mid = new() { Id = Guid.NewGuid() }, top = new() { Id = Guid.NewGuid() };
        // The parent chain is leaf to mid to top. top has no entry, so FindParents returns null
        // there and the walk stops.
        var parents = new Dictionary<Guid, OrgUnit> { [leaf.Id] = mid, [mid.Id] = top };
        var boss = Person(Manager);
        // Every unit yields the same boss, with the association's unit set to the requested id so
        // each result shows its level.
        var dao = Fake.Of<IPersonDao>(("GetPersonOUAssociationsByOrgUnit", a => new List<PersonOrgUnit> { new() { Person = boss, OrgUnit = new() { Id = (Guid)a[0] } } }));
        var units = Fake.Of<IOrgUnitDao>(("FindParents", a => parents.TryGetValue((Guid)a[0], out var p) ? new List<OrgUnitTree> { new() { Parent = p } } : null));
        var service = Create(dao, units);

        var found = new List<PersonOrgUnitDto>();
        // With directonly false every parent level is visited, collecting entries in leaf-to-top
        // order.
        service.GetAssociatedForOUAndSup(leaf.Id, found, directonly: false, displayHidden: false);
        Assert.Equal([leaf.Id, mid.Id, top.Id], found.Select(x => x.OrgUnitId));
        // The fourth argument of each DAO call is the hidden flag. Every level is asked with the
        // caller's displayHidden value, false.
        Assert.All(Fake.Get(dao).Calls, c => Assert.False((bool)c.Args[3]));

        var domain = new List<PersonOrgUnit>();
        // The domain variant walks the same levels but collects the associations themselves.
        service.GetAssociatedForOUAndSupDomain(leaf.Id, domain, directonly: false);
        Assert.Equal([leaf.Id, mid.Id, top.Id], domain.Select(x => x.OrgUnit.Id));
    }
}
