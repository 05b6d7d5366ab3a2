/*
 * Covers order service rules: BaseTOCalculator evaluates expression strings chosen by order type,
 * several conditions test a TOProcess, and TransferOrderSettingsProvider reads module XML, also
 * under a comma culture. A second class checks TransferOrderFormSettingsProvider, which fills form
 * defaults from a configured value or from the recent orders, taking the last or the most used
 * one.
 */
using System.Globalization;
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Core.Dto;
using Dalnetix.TOrder.Service;
using Dalnetix.TOrder.Service.Contract.Dto;
using Dalnetix.TOrder.Service.Settings;
using Dalnetix.TOrder.Service.StateMachine;

namespace Dalnetix.Tests.TOrderService;

public class TOrderRulesTests
{
    /// <summary>
    /// Wraps a dto set up by the callback in a TOProcess, the input each condition evaluates.
    /// </summary>
    private static TOProcess Order(Action<TransferOrderDto> set)
    {
        var to = new TransferOrderDto();
        set(to);
        return new TOProcess { TO = to };
    }

    [Fact]
    public void The_calculator_runs_the_row_formula_on_every_item_and_then_the_order_formula_of_the_order_type()
    {
        var calculator = new BaseTOCalculator();
        // Both formula sets are keyed by Type.Key, so for an "STD" order the row formula gives
        // 2*10 = 20 and 3*5 = 15, the order formula sets TotalPrice to 7, and the B2B entry is
        // never used.
        calculator.RowExpressions["STD"] = new Calculation { Id = "row", Expressions = ["NettoPrice = Amount * Price"] };
        calculator.Expressions["STD"] = new Calculation { Id = "order", Expressions = ["TotalPrice = 7"] };
        calculator.RowExpressions["B2B"] = new Calculation { Id = "b2b", Expressions = ["NettoPrice = 0"] };
        var to = new TransferOrderDto
        {
            Type = new DramerexTypeDto { Key = "STD" },
            Items = [new TransferOrderItemDto { Amount = 2, Price = 10m }, new TransferOrderItemDto { Amount = 3, Price = 5m }]
        };

        calculator.Calculate(to);

        Assert.Equal([20m, 15m], to.Items.Select(x => x.NettoPrice));
        Assert.Equal(7m, to.TotalPrice);
    }

    [Fact]
    public async Task Order_conditions_test_the_date_the_template_and_the_fsm_type()
    {
        var inFuture = new IsInFutureCondition();
        // The parameter is a number of days: two days ahead counts as future, one day ahead does
        // not.
        inFuture.SetParams("2");
        Assert.True(await inFuture.EvalAsync(Order(o => o.Date = DateTime.Today.AddDays(2)), null));
        Assert.False(await inFuture.EvalAsync(Order(o => o.Date = DateTime.Today.AddDays(1)), null));

        var template = Guid.NewGuid();
        var typeIn = new IsTypeInCondition();
        // Names are comma-separated and "Weekly" matches the template name "WEEKLY", so case is
        // ignored; setting Not turns a match into false.
        typeIn.SetParams("Weekly,other");
        var order = Order(o => { o.Template = new TransferOrderTemplateDto { Id = template, Name = "WEEKLY" }; o.TemplateId = template; o.TemplateName = "WEEKLY"; });
        Assert.True(await typeIn.EvalAsync(order, null));
        typeIn.Not = true;
        Assert.False(await typeIn.EvalAsync(order, null));
        // Not is still set here, yet an order with no template also gives false.
        Assert.False(await typeIn.EvalAsync(Order(o => { }), null));

        var fsm = new ExceptFsmTypeCondition();
        // True when the FSM type key equals the parameter, false for another key.
        fsm.SetParams("B2B");
        Assert.True(await fsm.EvalAsync(Order(o => o.FSMType = new DramerexTypeDto { Key = "B2B" }), null));
        Assert.False(await fsm.EvalAsync(Order(o => o.FSMType = new DramerexTypeDto { Key = "B2C" }), null));

        // An Id that is the empty Guid's text marks a new order; any other Guid does not.
        Assert.True(await new IsNewCondition().EvalAsync(new TOProcess { Id = Guid.Empty.ToString() }, null));
        Assert.False(await new IsNewCondition().EvalAsync(new TOProcess { Id = Guid.NewGuid().ToString() }, null));
    }

    [Fact]
    public void Order_module_settings_are_read_from_the_stored_xml()
    {
        Guid fsm = Guid.NewGuid(), allowed = Guid.NewGuid(), billTo = Guid.NewGuid();
        // Elements left out come back as null for actions, empty lists for groups and false for
        // flags; each fsm-type takes id and name from its attributes and has its own ui-settings.
        var s = new TransferOrderSettingsProvider().ParseSettings(new ModuleSetting
        {
            Data = XDocument.Parse($"""
                <settings>
                  <recalculate>true</recalculate>
                  <ui-settings><default-first-action><id>A1</id><desc>Save</desc></default-first-action></ui-settings>
                  <allowed-fsm-types><value>{allowed}</value></allowed-fsm-types>
                  <special-offer-types><value>SO1</value><value>SO2</value></special-offer-types>
                  <fsm-settings>
                    <fsm-type id="{fsm}" name="B2B">
                      <ui-settings />
                      <max-item-discount>25</max-item-discount>
                      <calculate-best-ratio>true</calculate-best-ratio>
                      <explicit-list-of-bill-to-institutions><item value="{billTo}" /></explicit-list-of-bill-to-institutions>
                    </fsm-type>
                  </fsm-settings>
                </settings>
                """)
        });

        Assert.True(s.Recalculate);
        Assert.Equal(("A1", "Save"), (s.DefaultFirstAction.Id, s.DefaultFirstAction.Description));
        Assert.Null(s.DefaultNewAction);
        Assert.Equal([allowed], s.AllowedFSMTypes);
        Assert.Empty(s.AllowedGroups);
        Assert.Equal(["SO1", "SO2"], s.SpecialOfferTypes);
        var type = Assert.Single(s.FSMtypes);
        Assert.Equal((fsm, "B2B", 25m, true, false), (type.Id, type.Name, type.MaxItemDiscount, type.CalculateBestRatio, type.SaveCalculatedDiscount));
        Assert.Equal([billTo], type.UiSettings.ExplicitListOfBillToInstitutions);
        // The fsm type's own ui-settings has no default first action and does not take the one set
        // at the top level.
        Assert.Null(type.UiSettings.DefaultFirstAction);
    }

    [Fact]
    public void Fsm_max_item_discount_with_a_decimal_point_reads_the_same_under_a_comma_culture()
    {
        var prior = CultureInfo.CurrentCulture;
        // de-DE uses a comma as decimal separator; the parser still reads 12.5 as twelve and a
        // half, not as 125 or an error.
        CultureInfo.CurrentCulture = CultureInfo.GetCultureInfo("de-DE");
        try
        {
            var s = new TransferOrderSettingsProvider().ParseSettings(new ModuleSetting
            {
                Data = XDocument.Parse($"""
                    <settings>
                      <fsm-settings>
                        <fsm-type id="{Guid.NewGuid()}" name="B2B"><ui-settings /><max-item-discount>12.5</max-item-discount></fsm-type>
                      </fsm-settings>
                    </settings>
                    """)
            });

            Assert.Equal(12.5m, s.FSMtypes.Single().MaxItemDiscount);
        }
        finally
        {
            // Restoring the culture in finally keeps the change from leaking into other tests on
            // this thread.
            CultureInfo.CurrentCulture = prior;
        }
    }
}

public class OrderFormDefaultsTests
{
    [Fact]
    public void Order_form_defaults_take_the_configured_value_else_the_last_or_the_most_used_of_the_recent_orders()
    {
        // Distributors of the recent orders in list order: b first, then a, a, b, a.
        Guid a = Guid.NewGuid(), b = Guid.NewGuid();
        var orders = new List<Dalnetix.TOrder.Dao.Contract.Domain.ToInstance>();
        foreach (var d in new[] { b, a, a, b, a })
            orders.Add(new() { Distributor = new Dalnetix.Common.Domain.Distributor { Id = d } });
        var elements = new List<Dalnetix.Common.Service.Contract.Settings.ElementSetting>();
        // HistoryDepth 5 covers all five orders; NoCache makes each call rebuild the settings
        // after the elements change.
        var provider = new TransferOrderFormSettingsProvider
        {
            SecurityService = Dalnetix.Tests.Fakes.Fake.Of<Dalnetix.Security.Service.Contract.ISecurityService>(("get_CurrentUser", _ => new Dalnetix.Security.Service.Contract.DTO.UserDto())),
            ToInstanceDao = Dalnetix.Tests.Fakes.Fake.Of<Dalnetix.TOrder.Dao.Contract.IToInstanceDao>(("SearchWithPaging", _ => new PagedDataDto<Dalnetix.TOrder.Dao.Contract.Domain.ToInstance>(orders, orders.Count))),
            FormSettingsProvider = new Dalnetix.Common.Business.Settings.FormSettingsProvider
            {
                Cache = new NoCache(),
                ModuleSettingDao = Dalnetix.Tests.Fakes.Fake.Of<Dalnetix.Common.Dao.Contract.IModuleSettingDao>(),
                DefaultSettings = new Dalnetix.Common.Service.Contract.Settings.FormSettings { HistoryDepth = 5, Elements = elements }
            }
        };
        // Replaces the element list with one distributor setting and returns the single value
        // computed for it.
        string Distributor(string value, Dalnetix.Common.Service.Contract.Settings.ElementValueType type)
        {
            elements.Clear();
            elements.Add(new() { Key = "order.detail.distributor", Value = value, Type = type });
            return provider.GetFormSettings().Single().Values.Single().Value;
        }

        // A non-empty configured value is returned as it is.
        Assert.Equal("fixed", Distributor("fixed", Dalnetix.Common.Service.Contract.Settings.ElementValueType.Last));
        // Last takes the distributor of the first order in the list, b; Most takes a, which occurs
        // three times against two.
        Assert.Equal(b.ToString(), Distributor("", Dalnetix.Common.Service.Contract.Settings.ElementValueType.Last));
        Assert.Equal(a.ToString(), Distributor("", Dalnetix.Common.Service.Contract.Settings.ElementValueType.Most));
        // An Undefined value type throws, and with no elements the result is empty.
        Assert.Throws<NotImplementedException>(() => Distributor("", Dalnetix.Common.Service.Contract.Settings.ElementValueType.Undefined));
        elements.Clear();
        Assert.Empty(provider.GetFormSettings());

        // Most of the recent orders have no pharmacist, so the most used one is none.
        orders[1].PharmacistName = "Novak";
        // The value is named by the key's last segment, "pharmacist".
        elements.Add(new() { Key = "order.detail.pharmacist", Value = "", Type = Dalnetix.Common.Service.Contract.Settings.ElementValueType.Most });
        Assert.Equal(new KeyValuePair<string, string>("pharmacist", ""), provider.GetFormSettings().Single().Values.Single());
    }

    /// <summary>
    /// A cache that stores nothing, so every read misses and settings are built again.
    /// </summary>
    private class NoCache : Dalnetix.ModuleSettings.ISettingsCache
    {
        public T Get<T>(string key) where T : class => null;
        public void Add<T>(T value, string key, DateTimeOffset? expiration = null) where T : class { }
        public void Remove(string key) { }
        public void Clear() { }
    }
}
