/*
 * Covers the eforms workflow: field validation in VerifyAction, settings XML parsing, mapping a
 * contract to a form DTO, FieldChangedCondition and the CC action. Setup registers cached lookup
 * tables for form templates, validation types and system info in TestLocator, and makes sure a
 * Spring context exists. It then returns the template fields keyed by name. Verify builds a form
 * of TypeId from field/value pairs and runs VerifyAction on it. The class belongs to the
 * SpringContext collection, so xUnit does not run it in parallel with other tests in that
 * collection.
 */
using System.Xml.Linq;
using Dalnetix.Common.Domain;
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Common.Service.Contract.ET;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Tests.Fakes;
using Dalnetix.Validation.Service.Contract;
using Dalnetix.Validation.Service.Contract.Dto;
using PRIVONOR.Eforms.Contract.Dto;
using PRIVONOR.Eforms.Dto;
using PRIVONOR.Eforms.ET;
using PRIVONOR.Eforms.Settings;
using PRIVONOR.Eforms.Statemachine;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.Eforms;

[Collection("SpringContext")]
public class EformsRulesTests
{
    /// <summary>
    /// Only a form of this type id gets the template; the fake adapter returns null for any other
    /// id.
    /// </summary>
    private static readonly Guid TypeId = Guid.NewGuid();

    // The form tables are read once per process (static ET), so one template holds every field
    // the tests use.
    private static readonly Dictionary<string, FormFieldDto> Fields = Setup();

    private static Dictionary<string, FormFieldDto> Setup()
    {
        (string Name, string Validation, bool Mandatory)[] fields = [("IBAN", "IBAN", false), ("Bank", "BANK_CODE", false), ("Pesel", "PESEL", false), ("Mail", "EMAIL", false), ("Name", null, true)];
        // Creates one type per validation key, so each field's ValidationTypeId below points at
        // its own type's id.
        var types = fields.Where(f => f.Validation != null).Select(f => new DramerexTypeDto { Id = Guid.NewGuid(), Key = f.Validation }).ToList();
        var dtos = fields.Select(f => new FormFieldDto
        {
            Id = Guid.NewGuid(), DisplayName = f.Name, Key = f.Name, IsMandatory = f.Mandatory,
            ValidationTypeId = types.FirstOrDefault(t => t.Key == f.Validation)?.Id
        }).ToList();
        var template = new FormTemplateDto { Groups = [new FormFieldGroupDto { Id = Guid.NewGuid(), Fields = dtos }] };
        TestLocator.Register(new FormTemplates { Cache = new DictCache(), DataAdapter = Fake.Of<Dalnetix.EnumerationTables.IDictionaryDataAdapter<Guid, FormTemplateDto>>(("Get", a => (Guid)a[0] == TypeId ? template : null)) });
        TestLocator.Register(new FormValidationTypes { Cache = new DictCache(), DataAdapter = new ListAdapter<DramerexTypeDto>([.. types]) });
        TestLocator.Register(new SysInfoTable { Cache = new DictCache(), DataAdapter = new ListAdapter<SysInfoDto>(new SysInfoDto { Key = "DATA_TERITORY", Value = "CZ" }) });
        // If getting the context throws InvalidOperationException, an empty fluent context is
        // registered, so later lookups through the registry find one.
        try { Spring.Context.Support.ContextRegistry.GetContext(); }
        catch (InvalidOperationException) { Spring.FluentContext.ContextRegistry.RegisterContext(_ => { }); }
        // Keyed by field key, which here equals the display name.
        return dtos.ToDictionary(f => f.Key);
    }

    private static async Task<IActionResult> Verify(params (string Field, string Value)[] values)
    {
        // The validation service always answers OK, so any failure comes from VerifyAction's own
        // field checks.
        var validation = Fake.Of<IValidationService>(("Validate", _ => new ValidationResultsDto(ValidationResult.OK)));
        var action = new VerifyAction(validation, Fake.Of<IContractDao>(), Fake.Of<ICoValueDao>());
        // Each value carries the template field's id and key, which links it to that field's
        // validation type and mandatory flag.
        var form = new FormDto { TypeId = TypeId, Values = values.Select(v => new FormFieldValueDto { Id = Fields[v.Field].Id, Key = v.Field, Value = v.Value }).ToList() };
        return await action.ExecuteAsync(new FormProcess { Form = form }, null);
    }

    [Fact]
    public async Task Verify_passes_a_form_whose_fields_meet_their_validation_types()
    {
        // Every value passes its type's check, and the mandatory Name is filled.
        var result = await Verify(("IBAN", "CZ65 0800 0000 1920 0014 5399"), ("Bank", "0800"), ("Pesel", "44051401359"), ("Mail", "a@b.cz"), ("Name", "Doe"));

        Assert.Equal(ResultState.OK, result.State);
    }

    [Fact]
    public async Task Verify_fails_with_one_message_per_bad_value_or_empty_mandatory_field()
    {
        // IBAN and Pesel each differ from the passing test only in their last digit, Bank has five
        // digits instead of four, Name is empty, and Mail stays valid.
        var result = await Verify(("IBAN", "CZ65 0800 0000 1920 0014 5398"), ("Bank", "08000"), ("Pesel", "44051401358"), ("Mail", "a@b.cz"), ("Name", ""));

        Assert.Equal(ResultState.Failed, result.State);
        // Each message starts with the field key before a '|', and the messages keep template
        // field order; the valid Mail field gets no message.
        Assert.Equal(["IBAN", "Bank", "Pesel", "Name"], result.Messages.Select(m => m.Split('|')[0]));
        // An empty mandatory field is reported with the EMPTY code.
        Assert.Contains("Name|EMPTY", result.Messages);
    }

    [Fact]
    public void Settings_parse_types_defaults_manager_filters_and_state_colours()
    {
        var type = Guid.NewGuid();
        var state = Guid.NewGuid();
        var ms = new ModuleSetting
        {
            Data = XDocument.Parse($"""
                <settings>
                  <type-settings><show-city>true</show-city><show-address>false</show-address>
                    <default-first-action><id>A1</id><desc>First</desc></default-first-action></type-settings>
                  <types><type id="{type}" name="Grant" key="GR" category-key="C" category="Cat">
                    <type-settings><user-can-create>false</user-can-create></type-settings>
                    <translations><translation name="cs" item="Grant CZ"/></translations></type></types>
                  <manager-view-filter><Type id="{type}"><s>{state}</s><s>nope</s></Type></manager-view-filter>
                  <state-color><c key="{state}" value="#f00"/></state-color>
                  <print-number-decimal-digits>2</print-number-decimal-digits>
                </settings>
                """)
        };

        var s = new EformSettingsProvider().ParseSettings(ms);

        // The document has no numbering element, so the default strategy name is used.
        Assert.Equal("DocNumberingStrategy", s.NumberingStrategy);
        Assert.True(s.DefaultSettings.ShowCity);
        Assert.False(s.DefaultSettings.ShowAddress);
        Assert.Equal("A1", s.DefaultFirstAction.Id);
        var t = Assert.Single(s.Types);
        // The type sets UserCanCreate to false. Its ShowAddress is true although the shared
        // type-settings set it false, so per-type UI settings do not take that value.
        Assert.Equal((type, "GR", false, true), (t.Id, t.Key, t.UiSettings.UserCanCreate, t.UiSettings.ShowAddress));
        Assert.Equal(Tuple.Create("cs", "Grant CZ"), t.Translations.Single());
        // The state id "nope" does not parse and is dropped, leaving only the Guid.
        Assert.Equal([state], s.ManagerFilters.Single(x => x.TypeId == type).StateIds);
        Assert.Equal("#f00", s.StateColorDictionary.Single().Value);
        Assert.Equal(2, s.PrintNumberDecimalDigits);
        // Without the element the digit count is null, not zero.
        Assert.Null(new EformSettingsProvider().ParseSettings(new ModuleSetting { Data = XDocument.Parse("<s><type-settings/></s>") }).PrintNumberDecimalDigits);
    }

    [Fact]
    public void Contract_maps_to_a_form_with_supplier_kind_day_dates_and_parent_chain()
    {
        // The parent's supplier type is 12 and the child's is 10; they map to Institution and
        // Person below.
        var parent = new ContractDomain { Id = Guid.NewGuid(), Adddate = new DateTime(2024, 1, 2, 10, 0, 0), Changedate = new DateTime(2024, 1, 3, 11, 0, 0), SupplierType = 12 };
        var contract = new ContractDomain
        {
            Id = Guid.NewGuid(), Number = "7", SupplierType = 10, ParentContract = parent,
            Adddate = new DateTime(2025, 2, 3, 14, 30, 0), Changedate = new DateTime(2025, 2, 4, 9, 0, 0),
            Owner = new User { Id = Guid.NewGuid(), Name = "Rep", Email = "rep@x" }, Type = new DramerexType { Id = TypeId, Name = "Grant", Key = "GR" }
        };

        var form = contract.CreateDto();

        // Date keeps the time from Adddate, while the form's Adddate and Changedate are cut to the
        // day.
        Assert.Equal((new DateTime(2025, 2, 3, 14, 30, 0), new DateTime(2025, 2, 3), new DateTime(2025, 2, 4)), (form.Date, form.Adddate, form.Changedate));
        Assert.Equal((ProviderType.Person, "Rep", TypeId, "7"), (form.SupplierType, form.OwnerName, form.TypeId, form.Number));
        // The parent contract is mapped into ParentForm with its own supplier kind.
        Assert.Equal((parent.Id, ProviderType.Institution), (form.ParentForm.Id, form.ParentForm.SupplierType));
    }

    [Fact]
    public async Task Field_changed_condition_compares_the_value_change_with_the_latest_state()
    {
        var valueChanged = new DateTime(2025, 3, 2);
        DateTime? stateDate = new DateTime(2025, 3, 1);
        // GetValue returns a value only for AMOUNT, changed on valueChanged. The state lookup
        // returns a state dated stateDate under the requested key, or an empty dictionary when
        // stateDate is null.
        var dao = Fake.Of<IContractDao>(
            ("GetValue", a => (string)a[1] == "AMOUNT" ? new CoValue { Changedate = valueChanged } : null),
            ("GetLatestCoStateForContract", a => stateDate == null ? new Dictionary<string, CoState>() : new Dictionary<string, CoState> { [(string)a[1]] = new CoState { Date = stateDate.Value } }));
        // Each call builds a fresh condition and process, and the lambdas read the captured
        // stateDate when they run, so changing it between calls takes effect.
        async Task<bool> Eval(string parameters, bool not = false)
        {
            var condition = new FieldChangedCondition { ContractDao = dao, Not = not };
            condition.SetParams(parameters);
            var process = new ProcessFactory { SecurityService = Fake.Of<Dalnetix.Security.Service.Contract.ISecurityService>() }
                .CreateProcess(new FormDto { Id = Guid.NewGuid(), StateId = Guid.NewGuid() }, null, null, loadcontract: false);
            return await condition.EvalAsync(process, null);
        }

        Assert.True(await Eval("AMOUNT"));               // changed after the state
        Assert.False(await Eval("AMOUNT", not: true));
        // Moves the state to the exact moment the value changed.
        stateDate = valueChanged;
        Assert.False(await Eval("AMOUNT,SIGNED"));       // changed at the state's time counts as unchanged
        Assert.True(await Eval("OTHER", not: true));     // no value counts as changed, even inverted
        stateDate = null;
        Assert.True(await Eval("AMOUNT"));               // no state recorded
    }

    [Fact]
    public async Task Cc_action_without_configured_addresses_completes_the_step()
    {
        var action = new SetEmailCcAction();
        // An empty parameter string configures no CC addresses.
        action.SetParams("");

        var result = await action.ExecuteAsync(new FormProcess { Form = new FormDto() }, null);

        Assert.Equal(ResultState.OK, result.State);
    }
}
