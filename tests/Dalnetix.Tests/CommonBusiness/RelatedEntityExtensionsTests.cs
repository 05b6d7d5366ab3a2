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
        pers.Workplaces = new List<Workplace> { new() { Person = pers, Flag = ObjectState.Deleted, Primary = 1 } };
        var cp = new CatchmentPharmacy { Type = new DramerexType(Guid.NewGuid(), "Link", "LINK") };

        var lt = cp.CreatePersonExt(pers);

        Assert.Equal("Dr. Novak", lt.PrintName);
        Assert.Null(lt.InstitutionName);
    }
}
