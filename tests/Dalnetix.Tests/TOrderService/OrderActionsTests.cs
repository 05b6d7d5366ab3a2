/*
 * Tests for the transfer-order service, each run against hand-built fakes. The first test covers
 * order actions: a faked state machine offers two transitions and writes a chosen outcome into the
 * process, and the result is expected to carry that outcome and the offered actions. The
 * template-product tests check how a template's product search is paged and sorted. The remaining
 * tests cover the calculate step and the parsing of discount-level and canvas-group settings from
 * XML. The order-state list is registered before every test, and the template helper also
 * registers order types.
 */
using System.Globalization;
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Cache.Service.Contract;
using Dalnetix.Common.Dao.Contract;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.Product.Service.Contract;
using Dalnetix.Product.Service.Contract.Dto;
using Dalnetix.Security.Service.Contract;
using Dalnetix.TOrder.Dao.Contract;
using Dalnetix.TOrder.Dao.Contract.Domain;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Contract.ET;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;
using Dalnetix.Tests.Fakes;
using Dalnetix.TransferOrder.Common;
using Dalnetix.TransferOrder.Common.WebClient;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.TOrderService;

public class OrderActionsTests
{
    /// <summary>
    /// xUnit builds a new instance for each test, so this registration runs before every test. The
    /// grouped adapter is given no entries.
    /// </summary>
    public OrderActionsTests() =>
        TestLocator.Register(new TransferOrderStates { Cache = new DictCache(), DataAdapter = new ListGroupAdapter<DramerexTypeDto>() { GroupKey = "TOSTATE" } });

    /// <summary>
    /// The fake answers only the Id and Description getters. Any other member returns the fake's
    /// default.
    /// </summary>
    private static ITransition Transition(string id, string code = null) => Fake.Of<ITransition>(("get_Id", _ => id), ("get_Description", _ => code));

    private static ManageOrderService Service(TOProcess process, Func<IActionResult> outcome)
    {
        // The machine always offers send and then save. ExecuteTransitionAsync takes the process
        // from its second argument and stores the outcome there, so the outcome delegate alone
        // decides whether a run succeeds. The delegate is called at execution time, so each call
        // builds a fresh result.
        var machine = Fake.Of<IStateMachine>(
            ("GetValidTransitionsAsync", _ => Task.FromResult<IList<ITransition>>([Transition("send"), Transition("save", "__SAVE__")])),
            ("ExecuteTransitionAsync", a => { ((IProcess)a[1]).CurrentActionResult = outcome(); return Task.CompletedTask; }));
        // ProcessFactory hands back the caller's process, so the test can read what the service
        // wrote into it afterwards.
        return new ManageOrderService
        {
            StateMachine = machine,
            ModelPersistence = Fake.Of<IStateModelPersistenceSupport>(("GetPersisted", _ => Fake.Of<IStateModel>())),
            ProcessFactory = Fake.Of<IProcessFactory>(("CreateProcess", _ => process))
        };
    }

    [Fact]
    public void An_order_action_runs_its_transition_and_returns_the_order_with_its_next_actions()
    {
        var order = new TransferOrderDto { Id = Guid.NewGuid() };
        var process = new TOProcess { TO = order };

        // The mail list passed here is expected to end up in process.SelectedEmails, which is
        // checked below.
        var res = Service(process, () => AbstractAction.Done(order)).PerformAction("send", order, selectedMails: ["a@b.c"]);

        Assert.True(res.IsValid);
        Assert.Equal(StateMachineActionResult.Valid, res.Result);
        // Both offered transitions come back as next actions, in the machine's order, including
        // save with its description.
        Assert.Equal(["send", "save"], res.Order.AvailableActions.Select(x => x.Id));
        Assert.Equal(["a@b.c"], process.SelectedEmails);

        // A Fail outcome turns the response invalid, with state Failed and the failure text as its
        // only error.
        var failed = Service(new TOProcess { TO = order }, () => AbstractAction.Fail("no stock")).PerformAction("send", order);
        Assert.Equal((false, StateMachineActionResult.Failed, "no stock"), (failed.IsValid, failed.Result, failed.ErrorMessages.Single()));
        // The outcome here is Done, so the only cause of invalidity is an id that matches none of
        // the offered transitions.
        Assert.False(Service(new TOProcess { TO = order }, () => AbstractAction.Done(order)).PerformAction("unknown", order).IsValid);
    }

    /// <summary>Template products of an open template over a catalogue of brands named by <paramref name="brands"/>.</summary>
    private static PagedDataDto<BrandDto> TemplateProducts(PagingInfoDto paging, SortingInfoDto sorting, params string[] brands)
    {
        // Two order types, LOCKED and UNLOCKED, are registered before the service is built.
        TestLocator.Register(new TransferOrderTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>(
            new DramerexTypeDto { Id = Guid.NewGuid(), Key = "LOCKED" }, new DramerexTypeDto { Id = Guid.NewGuid(), Key = "UNLOCKED" }) });
        // Each brand name becomes one brand holding one product of the same name, so brand order
        // and product order match.
        var catalogue = brands.Select(n => new BrandDto { Id = Guid.NewGuid(), Name = n, Products = [new ProductDto { Id = Guid.NewGuid(), Name = n }] }).ToList();
        // The template fakes return a template that is valid for one more year from today. The
        // search fake returns the whole catalogue and ignores its filter.
        var service = new ManageOrderService
        {
            SecurityService = Fake.Of<ISecurityService>(),
            ToTemplateDao = Fake.Of<IToTemplateDao>(("Find", _ => new ToTemplate { TemplateType = new Dalnetix.Common.Domain.DramerexType { Id = Guid.NewGuid() }, Items = [] })),
            CacheService = Fake.Of<ICacheService>(("GetOrCreate", _ => new TransferOrderTemplateDto { FSMType = new FSMConfigDto { Id = Guid.NewGuid() }, ValidTo = DateTime.Today.AddYears(1) })),
            SettingsProvider = new TransferOrderSettingsProvider { Cache = new DictCache(), DefaultSettings = new TOModuleSettingDto { FSMtypes = [new FSMConfigDto { Id = Guid.NewGuid() }] }, ModuleSettingDao = Fake.Of<IModuleSettingDao>() },
            ProductSearchService = Fake.Of<IProductSearchService>(("Search", _ => new PagedDataDto<BrandDto>(catalogue, catalogue.Count)))
        };
        // The template id is random because every fake ignores its arguments.
        return service.GetTemplateProducts(new TransferOrderProductSearchFilterDto { TemplateId = Guid.NewGuid(), PagingInfo = paging, SortingInfo = sorting });
    }

    [Fact]
    public void Products_of_a_template_valid_beyond_today_are_listed_by_brand()
    {
        // TotalItems counts every brand from the search, which here is 2 for A and B.
        var res = TemplateProducts(new PagingInfoDto(0, 0), new SortingInfoDto(), "A", "B");

        Assert.Equal(2, res.TotalItems);
    }

    [Fact]
    public void Template_products_are_sorted_before_the_page_is_cut()
    {
        // Sorting by name turns C, A, B into A, B, C, and the first page of two holds A and B. If
        // the page were cut first, it would take C and A and give A, C.
        var res = TemplateProducts(new PagingInfoDto(0, 2), new SortingInfoDto("Name", SortDirection.Ascending), "C", "A", "B");

        Assert.Equal(["A", "B"], res.CurrentData.Select(b => b.Name));
    }

    [Fact]
    public async Task The_calculate_step_recalculates_the_order_with_a_freshly_initialized_calculator()
    {
        // Calculate echoes its first argument back, so the result is the same order that was
        // passed in.
        var calculator = Fake.Of<ICalculator>(("Calculate", a => a[0]));
        // The resolver returns the same calculator for every request, which lets its recorded
        // calls be read afterwards.
        var manager = new CalculationManager { Resolver = Fake.Of<Dalnetix.Core.IResolver>(("Resolve", _ => calculator)) };
        var order = new TransferOrderDto();

        var res = await new CalculateAction { CalculationManager = manager }.ExecuteAsync(new TOProcess { TO = order });

        Assert.Equal(ResultState.OK, res.State);
        // The call log must show Initilize before Calculate, so the manager initializes the
        // calculator before each calculation.
        Assert.Equal(["Initilize", "Calculate"], Fake.Get(calculator).Calls.Select(c => c.Name));
        // Calls[1] is the Calculate call. It must receive the same order instance, not a copy.
        Assert.Same(order, Fake.Get(calculator).Calls[1].Args[0]);
    }

    [Fact]
    public void Discount_levels_are_read_from_the_settings_with_open_bounds_where_missing()
    {
        var distributor = Guid.NewGuid();
        // The brutto section has one level with only level-from and one with only level-to. The
        // pieces section has a level with no upper bound, and the molecule section is absent.
        var s = new DiscountByLevelSettingsProvider().ParseSettings(new ModuleSetting
        {
            Data = XDocument.Parse($"""
                <settings>
                  <discount-by-brutto-levels><level level-from="100.5" discount="2" fsm-type-key="B2B" /><level level-to="100.5" discount="0" /></discount-by-brutto-levels>
                  <discount-by-pieces-count-levels><level level-from="10" discount="5" /></discount-by-pieces-count-levels>
                  <special-offer-code-for-distributors><offer code="X1" distributor="{distributor}" /><offer code=" " /></special-offer-code-for-distributors>
                </settings>
                """)
        });

        var brutto = s.DiscountByBruttoLevels.ToList();
        // A level with only level-from gets a null LevelTo and keeps its fsm-type-key.
        Assert.Equal((100.5m, (decimal?)null, 2m, "B2B"), (brutto[0].LevelFrom, brutto[0].LevelTo, brutto[0].Discount, brutto[0].FSMTypeKey));
        // A missing level-from becomes decimal.MinValue, which leaves the lower bound open.
        Assert.Equal((decimal.MinValue, (decimal?)100.5m), (brutto[1].LevelFrom, brutto[1].LevelTo));
        var pieces = s.DiscountByPiecesCountLevels.Single();
        // A missing level-to on a pieces level becomes int.MaxValue.
        Assert.Equal((10, int.MaxValue, 5m), (pieces.LevelFrom, pieces.LevelTo, pieces.Discount));
        // The absent molecule section yields an empty collection, not null.
        Assert.Empty(s.DiscountByMoleculeLevels);
        // Only the X1 offer survives. The second offer, which has a blank code and no distributor,
        // is not kept.
        Assert.Equal(("X1", distributor), (s.SpecialOfferCodeForDistributors.Single().Code, s.SpecialOfferCodeForDistributors.Single().DistributorId));
    }

    [Fact]
    public void Canvas_group_discount_with_a_decimal_point_reads_the_same_under_a_comma_culture()
    {
        // de-DE uses a comma as its decimal separator, so a parse that followed the current
        // culture would misread "12.5".
        var prior = CultureInfo.CurrentCulture;
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            var s = new Dalnetix.TransferOrder.Common.WebClient.Validators.ItalyCanvasGroupSettingsProvider().ParseSettings(new ModuleSetting
            {
                Data = XDocument.Parse("""<settings><groups><group name="A" pieces="10" discount="12.5" /></groups></settings>""")
            });

            Assert.Equal(12.5m, s.Groups.Single().Discount);
        }
        finally
        {
            // The culture is restored in finally so that later tests on this thread do not run
            // under de-DE.
            CultureInfo.CurrentCulture = prior;
        }
    }
}
