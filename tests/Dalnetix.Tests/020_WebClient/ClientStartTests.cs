/*
 * Checks what the client's Spring configuration resolves and what its objects look up at run time.
 * Each test builds an empty TestContext and registers by name only the collaborators the
 * configuration expects from outside: a memory cache, a settings DAO that finds nothing, and a
 * fake distributor service. It then runs the SpringFluentConfig Init methods under test and
 * resolves objects by the names the client uses. The activity test also fills static state
 * (AppConfiguration and a registered ActivityTypeDetails) that the SET_TYPE action reads.
 */
using Dalnetix.ActivityCR.Service.Contract.Dto;
using Dalnetix.ActivityCR.Service.Contract.ET;
using Dalnetix.ActivityCR.Service.StateMachine;
using Dalnetix.Cache.Service;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Dao.Hibernate;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Core;
using Dalnetix.ModuleSettings;
using Dalnetix.Tests.Fakes;
using Dalnetix.TOrder.Service.Contract;
using Dalnetix.TOrder.Service.Contract.Dto;
using PRIVONOR.Configuration;
using Spring.Context.Support;
using Spring.FluentContext;
using TelsaVio.Core.Values.Finance.ExpenseDiary;
using Welvolor.StateMachine;
using WebClient.Mobile.Config;

namespace Dalnetix.Tests.WebClientConfig;

/// <summary>What the client's Spring configuration names and its jobs look up.</summary>
[Collection("SpringContext")]
public class ClientStartTests
{
    /// <summary>
    /// Context with no parent, so only what a test registers or an Init method adds can be resolved
    /// from it.
    /// </summary>
    private sealed class TestContext() : AbstractApplicationContext("client-start-test", true, null), IFluentApplicationContext;

    /// <summary>
    /// Re-listing IModuleSettingDao makes calls through the interface map to the hiding method
    /// below, so every setting asked for that way comes back null.
    /// </summary>
    private sealed class NoSettingsDao : ModuleSettingDao, IModuleSettingDao
    {
        public new ModuleSetting GetSettingByKey(string key) => null;
    }

    [Fact]
    public void Expense_diary_export_loads_the_default_exporter_its_settings_name()
    {
        // With throwOnError and ignoreCase both true, a name that does not resolve to a type
        // throws here instead of returning null.
        var type = Type.GetType(new ExpenseDiaryModuleSetting().ExpenseDiaryExporter, true, true);

        Assert.Equal(typeof(welvolor.dalnetix.Exporter.ExpenseDiaryExporter), type);
    }

    [Fact]
    public void Order_resolver_builds_its_default_settings_and_the_distributor_filter_caches_the_service_list()
    {
        // Answers GetDistributors with a one-item list; the test later counts the calls recorded
        // for it.
        var distributors = Fake.Of<IMaintainDistributorService>(("GetDistributors", _ => new List<DistributorDto> { new() }));
        var ctx = new TestContext();
        ctx.RegisterNamed<MemoryCache>("CacheService");
        // The alias makes the name SettingsCache resolve to the same MemoryCache object as
        // CacheService.
        ctx.RegisterNamedAlias<ISettingsCache>("SettingsCache").ToRegistered<ISettingsCache>("CacheService");
        ctx.RegisterNamed<NoSettingsDao>("ModuleSettingDao");
        SpringFluentConfig.Init_services_torder(ctx);
        SpringFluentConfig.Init_services_torder_stockinfo(ctx);
        // The factory hands out the same fake each time, so every call the filter makes is
        // recorded on it.
        ctx.RegisterNamed<IMaintainDistributorService>("MaintainDistributorService").UseStaticFactoryMethod(() => distributors);

        var resolver = (IResolver)ctx.GetObject("TODependencyResolver");
        var filter = resolver.Resolve<IDistributorFilterProvider>("DistributorFilterProvider");
        var first = filter.GetDistributorsForTransferOrders(null);

        // A null distributor and a random one get the same list object, with one service call in
        // all, so the list is cached regardless of the argument.
        Assert.Same(first, filter.GetDistributorsForTransferOrders(Guid.NewGuid()));
        Assert.Single(Fake.Get(distributors).Calls);
        Assert.NotNull(resolver.Resolve("TOrderSummary"));
    }

    [Fact]
    public async Task Activity_SET_TYPE_step_gives_the_activity_the_type_of_its_parameter()
    {
        // AppConfiguration is static and shared by all tests, so it is initialized at most once,
        // with the temp folder as base path.
        if (AppConfiguration.Configuration == null) AppConfiguration.Init(basePath: Path.GetTempPath());
        TestLocator.Register(new ActivityTypeDetails { Cache = new DictCache(), DataAdapter = new ListAdapter<ActivityTypeDetailDto>(new ActivityTypeDetailDto { Id = Guid.NewGuid(), Key = "VISIT" }) });
        var visit = ActivityTypeDetails.ET.First(x => x.Key == "VISIT");
        var ctx = new TestContext();
        SpringFluentConfig.Init_statemachine_activity(ctx);

        var action = (IAction)ctx.GetObject("STATEMACHINE_ACTIVITY_SET_TYPE");
        // The parameter is the key of the type, not its id.
        action.SetParams("VISIT");
        var activity = new ActivityDto { Id = Guid.NewGuid() };
        var result = await action.ExecuteAsync(new ActivityProcess { Activity = activity });

        Assert.IsType<SetTypeAction>(action);
        Assert.Equal(ResultState.OK, result.State);
        Assert.Equal(visit.Id, activity.ActivityTypeId);
    }
}
