/*
 * Checks that getAlias maps a known key to another key, returns unknown keys unchanged, and throws
 * on null.
 */
using Alias = dalnetix.Client.Win.SharedStrings.SharedStrings;

namespace Dalnetix.Tests.SharedStrings;

public class SharedStringsTests
{
    [Fact]
    public void GetAlias_redirects_known_keys_and_returns_others_unchanged()
    {
        Assert.Equal("txtStartTypingName", Alias.getAlias("cmbPerson"));
        Assert.Equal("lblFoo", Alias.getAlias("lblFoo"));
        Assert.Equal("city", Alias.getAlias("city"));
        Assert.Throws<ArgumentNullException>(() => Alias.getAlias(null));
    }
}
