/*
 * Tests the dashboard service. It covers merging report usage from several sources, the usage
 * document's JSON round-trip and history trimming, and the SQL and composite data providers. It
 * also covers the factory that builds providers from report XML and configured objects, and the
 * mapping of settings and stock rows to DTOs. Service interfaces are faked with DispatchProxy:
 * each call goes to an Answer delegate given the MethodInfo and arguments, so property reads
 * arrive as get_ methods.
 */
using System.Collections;
using System.Data;
using System.Reflection;
using System.Xml.Linq;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Domain;
using Dalnetix.Dashboard.Service;
using Dalnetix.Dashboard.Service.Contract;
using Dalnetix.Dashboard.Service.Contract.Dto;
using Dalnetix.Dashboard.Service.Dto.Helper;
using Dalnetix.Dashboard.Service.Providers;
using Dalnetix.Dashboard.Service.Reports;
using Dalnetix.Dashboard.Service.Settings;
using Dalnetix.Security.Service.Contract;
using Dalnetix.Security.Service.Contract.DTO;

namespace Dalnetix.Tests.DashboardService;

public class DashboardServiceTests
{
    /// <summary>
    /// Proxy base that routes each interface call to Answer; the default answer returns null.
    /// </summary>
    public class Fake : DispatchProxy
    {
        public Func<MethodInfo, object[], object> Answer = (_, _) => null;
        protected override object Invoke(MethodInfo m, object[] args) => Answer(m, args);
    }

    private static T FakeOf<T>(Func<MethodInfo, object[], object> answer)
    {
        // DispatchProxy.Create makes a type that implements T and derives from Fake, so the cast
        // reaches this instance's Answer.
        var fake = DispatchProxy.Create<T, Fake>();
        ((Fake)(object)fake).Answer = answer;
        return fake;
    }

    /// <summary>
    /// Returns Tag and Sql joined by a colon so results show which settings the factory applied;
    /// the parameterless constructor lets the factory create it by type name.
    /// </summary>
    public class EchoProvider(string sql) : IDataProvider
    {
        public EchoProvider() : this(null) { }
        public string Sql { get; set; } = sql;
        public string Tag { get; set; }
        public object GetData(IDictionary<string, object> ctx) => Tag + ":" + Sql;
        public List<string> SupportedExternalParameters { get; set; } = [];
    }

    /// <summary>
    /// FavouriteChanged and LastRun days fall in separate months and stay null when no day is
    /// given.
    /// </summary>
    private static ReportUsageEntry Entry(bool fav, int? changedDay, int? runDay, int runs) => new()
    {
        Favourite = fav,
        FavouriteChanged = changedDay is { } c ? new DateTime(2024, 1, c) : null,
        LastRun = runDay is { } r ? new DateTime(2024, 2, r) : null,
        Runs = runs
    };

    [Fact]
    public void Usage_merge_adds_runs_and_takes_the_newest_favourite_decision()
    {
        Guid a = Guid.NewGuid(), b = Guid.NewGuid();
        var win = new ReportUsageDocument { Items = { [a] = Entry(true, 1, 5, 2), [b] = Entry(false, null, 3, 1) } };
        var web = new ReportUsageDocument { Items = { [a] = Entry(false, 2, 4, 3), [b] = Entry(true, null, null, 0) } };

        // The null document in the input is skipped.
        var merged = ReportUsageMerger.Merge([win, null, web]);

        // For a, runs add to 2+3=5, LastRun keeps the later day 5, and the favourite flag comes
        // from the newer change, day 2, which is false.
        Assert.Equal(new MergedReportUsage(false, new DateTime(2024, 1, 2), new DateTime(2024, 2, 5), 5), merged[a]);
        // For b neither side has a change date; the result is true and runs add to 1+0=1.
        Assert.Equal(new MergedReportUsage(true, null, new DateTime(2024, 2, 3), 1), merged[b]);
    }

    [Fact]
    public void Usage_document_keeps_favourites_and_the_latest_runs_and_survives_bad_json()
    {
        var doc = new ReportUsageDocument();
        Guid fav = Guid.NewGuid(), tombstone = Guid.NewGuid(), never = Guid.NewGuid();
        doc.GetOrAdd(fav).Favourite = true;
        doc.GetOrAdd(tombstone).FavouriteChanged = new DateTime(2024, 1, 1);
        doc.GetOrAdd(never).Runs = 1;
        // MaxHistory + 2 run-only entries with increasing days, so serialising must drop the two
        // oldest.
        var runs = Enumerable.Range(1, ReportUsageDocument.MaxHistory + 2).Select(d => (Id: Guid.NewGuid(), Day: d)).ToList();
        foreach (var (id, day) in runs)
            doc.GetOrAdd(id).LastRun = new DateTime(2024, 1, 1).AddDays(day);
        // A second GetOrAdd for the same id returns the existing entry.
        Assert.Same(doc.GetOrAdd(fav), doc.GetOrAdd(fav));

        var back = ReportUsageDocument.Parse(doc.Serialize());

        Assert.True(back.Items[fav].Favourite);
        Assert.Contains(tombstone, back.Items.Keys);
        // An entry with only a run count and no LastRun is dropped, while one with a favourite
        // change date is kept even though unset.
        Assert.DoesNotContain(never, back.Items.Keys);
        Assert.Equal(runs.Skip(2).Select(r => r.Id).OrderBy(x => x), back.Items.Keys.Except([fav, tombstone]).OrderBy(x => x));

        // Malformed JSON and a null items array both parse to an empty document instead of
        // throwing.
        Assert.Empty(ReportUsageDocument.Parse("{ not json").Items);
        Assert.Empty(ReportUsageDocument.Parse("""{"v":1,"items":null}""").Items);
        Assert.Equal("REPORTS_USAGE_WEB", ReportUsageDocument.KeyFor(ReportUsageSource.Web));
        // An undefined source value is rejected.
        Assert.Throws<ArgumentOutOfRangeException>(() => ReportUsageDocument.KeyFor((ReportUsageSource)9));
    }

    [Fact]
    public void Sql_provider_adds_the_current_user_unless_given_and_runs_its_sql()
    {
        var user = new UserDto(Guid.NewGuid());
        // Only the CurrentUser getter answers; every other call returns null.
        var security = FakeOf<ISecurityService>((m, _) => m.Name == "get_CurrentUser" ? user : null);
        Dictionary<string, object> sent = null;
        var runner = FakeOf<ISQLRunnerDao>((m, args) =>
        {
            // args[1] is the parameter dictionary, and naming the table after args[0] shows which
            // SQL ran.
            sent = (Dictionary<string, object>)args[1];
            return new DataTable(args[0].ToString());
        });
        var provider = new SimpleSqlDataProvider(security, runner) { Sql = "select 1" };

        var table = (DataTable)provider.GetData(new Dictionary<string, object> { ["ClientId"] = 7 });

        Assert.Equal("select 1", table.TableName);
        // The caller's ClientId passes through and the current user's id is added under
        // winClientUSER_ID.
        Assert.Equal(new Dictionary<string, object> { ["ClientId"] = 7, ["winClientUSER_ID"] = user.Id }, sent);
        var other = Guid.NewGuid();
        // A caller-supplied user id is kept rather than replaced.
        Assert.Equal(other, provider.GetParams(new Dictionary<string, object> { ["winClientUSER_ID"] = other })["winClientUSER_ID"]);
    }

    [Fact]
    public void Composite_runs_each_child_and_unions_their_parameters()
    {
        var composite = new CompositeDataProvider();
        composite.Providers["a"] = new EchoProvider("s1") { Tag = "A", SupportedExternalParameters = ["UserId", "ClientId"] };
        composite.Providers["b"] = new EchoProvider("s2") { Tag = "B", SupportedExternalParameters = ["ClientId", "Year"] };
        // A non-provider entry is ignored for both parameters and data.
        composite.Providers["x"] = "not a provider";

        // Parameters are united in first-seen order, with ClientId listed once.
        Assert.Equal(["UserId", "ClientId", "Year"], composite.SupportedExternalParameters);
        Assert.Equal(new Dictionary<string, object> { ["a"] = "A:s1", ["b"] = "B:s2" }, composite.GetData(null));
        // The composite does not support GetParams.
        Assert.Throws<NotSupportedException>(() => composite.GetParams(null));
    }

    [Fact]
    public void Factory_builds_providers_from_type_names_or_the_configured_objects()
    {
        string echo = typeof(EchoProvider).AssemblyQualifiedName;
        var settings = new DashboardSettingsDto
        {
            ProviderConfiguration = $"""<objects><object id="named" type="{echo}"><property name="Tag" value="cfg" /></object></objects>"""
        };
        var factory = new DataProviderFactory(FakeOf<IDashboardDataService>((m, _) => m.Name == "GetModuleSettings" ? settings : null));
        StandardReport Report(params (string Name, string Handler, string Sql)[] items) => new()
        {
            Data = new XDocument(new XElement("data", items.Select(i => new XElement("data-item",
                new XAttribute("name", i.Name), new XElement("sql", i.Sql),
                i.Handler == null ? null : new XElement("result", new XElement("handler", new XAttribute("ref", i.Handler)))))))
        };

        // A single data item yields that provider itself, with its sql in Sql and Tag unset.
        var single = Assert.IsType<EchoProvider>(factory.CreateProvider(Report(("one", echo, "select a"))));
        Assert.Equal(("select a", null), (single.Sql, single.Tag));

        var composite = Assert.IsType<CompositeDataProvider>(factory.CreateProvider(Report(
            ("typed", echo, "q1"), ("named", "named", "q2"), ("bare", null, "q3"), ("unknown", "missing", "q4"))));
        Assert.Equal(new Dictionary<string, object> { ["typed"] = ":q1", ["named"] = "cfg:q2" }, composite.GetData(null));
    }

    [Fact]
    public void Settings_and_stock_rows_map_to_their_dtos()
    {
        var ms = new ModuleSetting { Data = XDocument.Parse(
            "<settings><main-dashboard-key>MAIN</main-dashboard-key><provider-configuration><objects /></provider-configuration></settings>") };
        // The provider-configuration element's inner content comes back as a string, and the
        // absent target key stays null.
        var dto = new DashboardSettingsProvider().ParseSettings(ms);
        Assert.Equal(("MAIN", "<objects />", null), (dto.MainDashboardKey, dto.ProviderConfiguration, dto.TargetDashboardKey));

        var row = new StockDashboardResult { Stock = 12, ExpiryDate = new DateTime(2025, 1, 1) };
        // Stock with an expiry date counts as batch information; an empty batch string alone does
        // not.
        Assert.True(row.HasBatchInfo());
        Assert.False(new StockDashboardResult { Batch = "" }.HasBatchInfo());
        Assert.Equal(12, row.CreateDistributorStockDto().StockAmount);
    }
}
