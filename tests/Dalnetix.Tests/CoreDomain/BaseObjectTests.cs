/*
 * Checks BaseObject validity dates and id-based equality.
 */
using Dalnetix.Core.Domain;

namespace Dalnetix.Tests.CoreDomain;

public class BaseObjectTests
{
    [Fact]
    public void IsValid_excludes_todays_end_bound_while_IsDateValidIn_includes_it()
    {
        var today = DateTime.Now.Date;
        var obj = new BusinessEntity { ValidFrom = today.AddDays(-1), ValidTo = today };
        // A ValidTo of today already makes the object invalid, while the inclusive check accepts
        // it.
        Assert.False(obj.IsValid());
        Assert.True(obj.IsDateValidIn(obj.ValidFrom, obj.ValidTo));
        // A null start is open; a start tomorrow is not yet valid even with no end.
        Assert.True(BaseObject.IsValid(null, today.AddDays(1)));
        Assert.False(BaseObject.IsValid(today.AddDays(1), null));
    }

    [Fact]
    public void Equality_goes_by_id_only()
    {
        var id = Guid.NewGuid();
        var entity = new BusinessEntity { Id = id, Adduser = "a" };
        // Equal ids make entities equal despite different Adduser values.
        Assert.Equal(new BusinessEntity { Id = id }, entity);
        Assert.NotEqual(new Object001(entity), (BaseObject)entity);
    }
}
