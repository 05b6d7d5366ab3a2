/*
 * Checks that DataCheckBO.PrepareFixScript reports success and leaves all three out scripts null
 * when there is no run item, or when the item has zero server differences.
 */
using Dalnetix.WinClient.DataCheck.Business;
using Dalnetix.WinClient.DataCheck.Value;

namespace Dalnetix.Tests.DataCheckBusiness;

public class DataCheckTests
{
    [Fact]
    public void A_run_item_without_server_differences_needs_no_fix_script()
    {
        Assert.True(DataCheckBO.PrepareFixScript(null, true, out var custom, out var sql, out var salesData));
        Assert.Equal((null, null, null), (custom, sql, salesData));

        // A key template is set here, yet zero server differences still produce no script.
        var clean = new DataCheckRunItemVO { ServerDiffsCount = 0, DataCheck = new DataCheckVO { AlternativeKeySqlTemplate = "KEY" } };
        Assert.True(DataCheckBO.PrepareFixScript(clean, false, out custom, out sql, out salesData));
        Assert.Equal((null, null, null), (custom, sql, salesData));
    }
}
