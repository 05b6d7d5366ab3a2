using Dalnetix.SYTEVIA.Language;
using dalnetix.Client.Win.SharedStrings.Resources;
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

    [Fact]
    public void Designer_lookups_find_their_resource_tables()
    {
        // the tables hold the texts the designers' comments give; a key with none gives null, not an exception
        Assert.Null(Strings.About_frmCaption);
        Assert.Equal("Clears the filter conditions from the cell", dalnetix.Client.Win.SharedStrings.Ig.UltraWinGrid.FilterClearButtonToolTip_FilterCell);
        Assert.Null(SYTEVIAStrings.AccountTileName);
    }
}
