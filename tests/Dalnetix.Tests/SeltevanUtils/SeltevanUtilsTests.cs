/*
 * Covers static helpers: text encoding and hashing, app-setting overrides with flag parsing,
 * folder mapping, rounding, DataTable column filtering, id-list joining, and XPath attribute
 * lookup.
 */
using System.Data;
using System.Xml;
using Seltevan.Common.Utils;
using TelsaVio.Config;
using welvolor.dalnetix.Common.Utils.Cryptography;

namespace Dalnetix.Tests.SeltevanUtils;

public class SeltevanUtilsTests
{
    [Fact]
    public void Cipher_decodes_what_it_encodes_and_hashes_are_stable()
    {
        // The encoded text must differ from the input, and decoding must restore it exactly,
        // including the space and the non-ASCII letter.
        string encoded = Cipher.EncodeText("p@ss wörd");

        Assert.NotEqual("p@ss wörd", encoded);
        Assert.Equal("p@ss wörd", Cipher.DecodeText(encoded));
        // CalculateKnutHash gives the same value for equal input, and changing one character
        // changes the result.
        Assert.Equal(Cipher.CalculateKnutHash("abc"), Cipher.CalculateKnutHash("abc"));
        Assert.NotEqual(Cipher.CalculateKnutHash("abc"), Cipher.CalculateKnutHash("abd"));
        // Password verification is case-sensitive: "Secret" does not match a hash of "secret".
        Assert.True(PasswordHasher.VerifyHash("secret", PasswordHasher.ComputeHash("secret")));
        Assert.False(PasswordHasher.VerifyHash("Secret", PasswordHasher.ComputeHash("secret")));
        Assert.Equal("dXNlcjpwdw==", Cipher.Btoa("user", "pw"));
    }

    [Fact]
    public void Settings_overrides_win_and_flags_read_numbers_and_words()
    {
        // A key with no setting and no override returns the given default.
        Assert.Equal("dflt", ApplicationHelper.getAppConfigSetting("l3c-none", "dflt"));
        // Flag overrides are read as numbers or words: "0" is false and "TRUE" is true, so word
        // matching ignores case. The unreadable "maybe" falls back to the default, true.
        ApplicationHelper.SetOverride("l3c-flag", "0");
        Assert.False(ApplicationHelper.getAppConfigSetting("l3c-flag", true));
        ApplicationHelper.SetOverride("l3c-flag", "TRUE");
        Assert.True(ApplicationHelper.getAppConfigSetting("l3c-flag", false));
        ApplicationHelper.SetOverride("l3c-flag", "maybe");
        Assert.True(ApplicationHelper.getAppConfigSetting("l3c-flag", true));
        // Setting a null override removes it, and the key then counts as not configured.
        ApplicationHelper.SetOverride("l3c-flag", null);
        Assert.False(ApplicationHelper.IsConfigured("l3c-flag"));
    }

    [Fact]
    public void MapFolder_keeps_absolute_paths_and_puts_relative_ones_beside_the_assembly()
    {
        // Drive-rooted and UNC paths come back unchanged.
        Assert.Equal(@"C:\Data", DataCFG.MapFolder(@"C:\Data"));
        Assert.Equal(@"\\srv\share", DataCFG.MapFolder(@"\\srv\share"));
        // A relative path is expanded: the result still ends with the folder name, but the leading
        // ".\" is gone.
        Assert.EndsWith(@"\UpdateFiles", DataCFG.MapFolder(@".\UpdateFiles"));
        Assert.DoesNotContain(@".\", DataCFG.MapFolder(@".\UpdateFiles"));
    }

    [Fact]
    public void Roundnum_rounds_at_the_given_place()
    {
        // 2.345 rounds up to 2.35 at two places, 2.5 rounds to 3 rather than to the even 2, and
        // -2.68 rounds to -2.7.
        Assert.Equal(2.35, MathHelper.roundnum(2.345, 2), 10);
        Assert.Equal(3, MathHelper.roundnum(2.5, 0));
        Assert.Equal(-2.7, MathHelper.roundnum(-2.68, 1), 10);
    }

    [Fact]
    public void Roundnum_rounds_negative_halves_away_from_zero()
    {
        // A negative half goes away from zero: -2.5 becomes -3, not -2.
        Assert.Equal(-3, MathHelper.roundnum(-2.5, 0));
    }

    [Fact]
    public void Column_filter_renames_kept_columns_and_drops_the_rest()
    {
        var table = new DataTable();
        table.Columns.Add("ID_0001");
        table.Columns.Add("NAME_0001");
        table.Columns.Add("SECRET");

        // Each row of the 2D array is a pair of old and new column names. Listed columns are
        // renamed and kept in order, and SECRET, being unlisted, is removed.
        DataHelper.filterDataSetColumnsByArray(table.Columns, new[,] { { "ID_0001", "Id" }, { "NAME_0001", "Name" } });

        Assert.Equal(new[] { "Id", "Name" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
        var a = Guid.NewGuid();
        var b = Guid.NewGuid();
        // Ids are joined with the given separator, and a null list gives an empty string.
        Assert.Equal(a + ";" + b, DataHelper.buildIdList(new[] { a, b }, ";"));
        Assert.Equal("", DataHelper.buildIdList(null));
    }

    [Fact]
    public void Attribute_lookup_quotes_values_with_both_quote_kinds()
    {
        var doc = new XmlDocument();
        // The first attribute value holds both an apostrophe and a double quote, which no single
        // XPath 1.0 string literal can contain, so the lookup must still build a working query for
        // it.
        doc.LoadXml("<r><n k=\"it's &quot;x&quot;\"/><n k=\"{ABC00000-0000-0000-0000-000000000001}\"/></r>");

        Assert.NotNull(XmlHelper.xpathFindNodeByAttributeValue(doc.DocumentElement, "n", "k", "it's \"x\""));
        // The Guid overload finds the braced upper-case form of the attribute from a lower-case
        // Guid.
        Assert.NotNull(XmlHelper.xpathFindNodeByAttributeValue(doc.DocumentElement, "n", "k", new Guid("abc00000-0000-0000-0000-000000000001")));
        Assert.Null(XmlHelper.xpathFindNodeByAttributeValue(doc.DocumentElement, "n", "k", "other"));
    }
}
