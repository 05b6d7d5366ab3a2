/*
 * Checks that CatchmentPharmacy.CreatePersonExt builds the person link from active workplaces
 * only, ignoring deleted ones even when they are marked primary.
 */
using Dalnetix.Common.Business.Helpers;
using Dalnetix.Common.Domain;
using Dalnetix.Core.Domain;

namespace Dalnetix.Tests.CommonBusiness;

public class RelatedEntityExtensionsTests
{
    [Fact]
    public void A_person_whose_workplaces_are_all_deleted_is_linked_without_workplace_fields()
    {
        var pers = new Person { PrintName = "Dr. Novak" };
        // The only workplace is primary but deleted, so it must be ignored.
        pers.Workplaces = new List<Workplace> { new() { Person = pers, Flag = ObjectState.Deleted, Primary = 1 } };
        var cp = new CatchmentPharmacy { Type = new DramerexType(Guid.NewGuid(), "Link", "LINK") };

        var lt = cp.CreatePersonExt(pers);

        Assert.Equal("Dr. Novak", lt.PrintName);
        // No active workplace is left, so no institution name is filled in, while the person's own
        // print name still is.
        Assert.Null(lt.InstitutionName);
    }

    [Fact]
    public void The_linked_person_shows_the_active_workplace_not_a_deleted_one_with_the_same_primary()
    {
        var pers = new Person { PersonType = new DramerexType(Guid.NewGuid(), "Doctor", "DOC") };
        var address = new Address { AddressType = new DramerexType(Guid.NewGuid(), "Work", "WORK") };
        // Both workplaces are primary and share one address, so only Flag separates them; the
        // active one gives "New".
        pers.Workplaces = new List<Workplace>
        {
            new() { Person = pers, Flag = ObjectState.Deleted, Primary = 1, Address = address, Institution = new Institution { Name = "Old" } },
            new() { Person = pers, Flag = ObjectState.Active, Primary = 1, Address = address, Institution = new Institution { Name = "New" } },
        };
        var cp = new CatchmentPharmacy { Type = new DramerexType(Guid.NewGuid(), "Link", "LINK") };

        Assert.Equal("New", cp.CreatePersonExt(pers).InstitutionName);
    }
}
