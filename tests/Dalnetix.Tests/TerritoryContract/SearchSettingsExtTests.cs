/*
 * Checks EvaluateForUser on org-unit flags: a null or empty list gives false, while an entry keyed
 * by Guid.Empty answers for a user with no own entry.
 */
using Dalnetix.TerritoryManagement.Contract.Extensions;

namespace Dalnetix.Tests.TerritoryContract;

public class SearchSettingsExtTests
{
    [Fact]
    public void Without_org_unit_entries_the_empty_key_entry_is_the_default_for_everyone()
    {
        Assert.False(((List<KeyValuePair<Guid, bool>>)null).EvaluateForUser(Guid.NewGuid()));
        Assert.True(new List<KeyValuePair<Guid, bool>> { new(Guid.Empty, true) }.EvaluateForUser(Guid.NewGuid()));
        Assert.False(new List<KeyValuePair<Guid, bool>>().EvaluateForUser(Guid.NewGuid()));
    }
}
