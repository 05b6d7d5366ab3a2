/*
 * Checks the NHibernate string types that store enum members as codes, in strict, default-fallback
 * and case-insensitive variants.
 */
using Dalnetix.Core.Dao.Hibernate;
using Dalnetix.Core.Domain;
using NHibernate;

namespace Dalnetix.Tests.CoreDaoHibernate;

public class DescribedEnumTypeTests
{
    [Fact]
    public void Enum_columns_hold_the_members_descriptions()
    {
        var type = new DescribedEnumStringType<ObjectState>();

        Assert.Equal("D", type.GetValue(ObjectState.Deleted));
        Assert.Equal(ObjectState.Active, type.GetInstance("A"));
        // The strict type is case-sensitive: lowercase "a" throws.
        Assert.Throws<HibernateException>(() => type.GetInstance("a"));
    }

    [Fact]
    public void Unknown_codes_read_as_the_default_or_case_blind()
    {
        // An unknown code reads as Default, and the ignore-case variant reads "w" as WEB.
        Assert.Equal(ObjectOrigin.Default, new DescribedEnumStringWithDefaultType<ObjectOrigin>().GetInstance("X"));
        Assert.Equal(ObjectOrigin.WEB, new DescribedEnumIgnoreStringUpperType<ObjectOrigin>().GetInstance("w"));
    }
}
