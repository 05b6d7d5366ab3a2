/*
 * Tests how the schema updater reports failures and how data scripts are looked up.
 */
using PRIVONOR.DbSchemaMigration;

namespace Dalnetix.Tests.SchemaMigration;

public class SchemaUpdaterTests
{
    [Theory]
    [InlineData(null)]
    [InlineData("NoSuchKeyword=1")]
    public void Update_turns_any_failure_into_a_failed_result(string connectionString)
    {
        // Both a null and an unparsable connection string fail inside Update, which returns a
        // failed result instead of throwing.
        var result = SchemaUpdater.Update(connectionString);

        Assert.False(result.Success);
        Assert.False(result.NotNeeded);
        Assert.StartsWith("Unhandled exception: ", result.Message);
    }

    [Fact]
    public void Data_scripts_are_found_by_version_and_upper_case_customer()
    {
        var scripts = new Scripts();

        // A script is found only for the exact version and the upper-case customer key; every
        // other case gives null.
        Assert.Equal("0399_2026.1.1.0_FENTAFEN_SK", scripts.GetDataScript(399, "FENTAFEN_SK"));
        Assert.Null(scripts.GetDataScript(399, "fentafen_sk"));
        Assert.Null(scripts.GetDataScript(402, "FENTAFEN_SK"));
        Assert.Null(scripts.GetDataScript(399, "BRISANO_CZ"));
    }
}
