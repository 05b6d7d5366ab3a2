/*
 * Exercises the contract module: the QR payment string builder, the copy-value and clear-mandatory
 * actions, the type condition, the discard confirmation, the process factory for new and stored
 * contracts, the commission label and default-value expressions. Each test builds a ContractDto or
 * ContractDomain by hand and wraps it in a ContractProcess, because actions and conditions read
 * the contract from the process. DAOs and state models come from Fake.Of, set up with lambdas per
 * member name.
 */
using Dalnetix.Common.Service.Contract.Dto;
using Dalnetix.Contract.Dao.Contract;
using Dalnetix.Contract.Dao.Contract.Domain;
using Dalnetix.Contract.Service;
using Dalnetix.Contract.Service.Contract.Dto;
using Dalnetix.Contract.Service.Dto.Helper;
using Dalnetix.Contract.Service.StateMachine;
using Dalnetix.Contract.StateMachine;
using Dalnetix.StateMachine;
using Dalnetix.Tests.Fakes;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.Contract;

public class ContractTests
{
    /// <summary>
    /// Builds a value keyed only by its field key; the actions under test find values by Field.Key,
    /// so no other field data is needed.
    /// </summary>
    private static ContractValueDto Value(string key, string value) => new() { Field = new ContractFieldDto { Key = key }, Value = value };

    /// <summary>
    /// Actions and conditions take the contract through a ContractProcess, so every test wraps its
    /// DTO here.
    /// </summary>
    private static ContractProcess Process(ContractDto contract) => new() { Contract = contract };

    [Fact]
    public void Qr_payment_string_carries_amount_message_without_diacritics_cut_to_60_and_symbol()
    {
        // The text has a diacritic in "číslo" and runs well past 60 characters, so one call checks
        // both the stripping and the cut.
        var text = "Platba za smlouvu číslo " + new string('x', 60);

        var qr = QrPaymentHelper.GenerateQrMessage("CZ6508000000192000145399", 1500.50m, "CZK", text, "123");

        // The amount 1500.50 is written as 1500.5 with no trailing zero, the message is the
        // stripped text cut to its first 60 characters, and the last argument "123" becomes the
        // X-VS segment.
        Assert.Equal("SPD*1.0*ACC:CZ6508000000192000145399*AM:1500.5*CC:CZK*MSG:" + ("Platba za smlouvu cislo " + new string('x', 60))[..60] + "*X-VS:123", qr);
        // A blank message and a null last argument leave out the MSG and X-VS segments entirely.
        Assert.Equal("SPD*1.0*ACC:X*AM:12*CC:EUR", QrPaymentHelper.GenerateQrMessage("X", 12m, "EUR", " ", null));
    }

    [Fact]
    public async Task Copy_value_fills_an_absent_target_from_the_source_and_keeps_a_filled_one()
    {
        // The DAO answers Find with a field whose key is the requested key, which lets the action
        // create the missing target value.
        var action = new CopyValueAction { CoFieldDao = Fake.Of<ICoFieldDao>(("Find", a => new CoField { Key = (string)a[0], FieldGroupboxs = [], ValueList = [] })) };
        // The two comma-separated params are the source and the target field keys, in that order.
        action.SetParams("CF_A,CF_B");
        var contract = new ContractDto { Values = [Value("CF_A", "42")] };

        var result = await action.ExecuteAsync(Process(contract));

        Assert.Equal(ResultState.OK, result.State);
        Assert.Equal("42", contract.Values.Single(v => v.Field.Key == "CF_B").Value);

        // Changing the source and running again shows that a target which already has a value is
        // not overwritten: CF_B stays 42, not 7.
        contract.Values[0].Value = "7";
        await action.ExecuteAsync(Process(contract));
        Assert.Equal("42", contract.Values.Single(v => v.Field.Key == "CF_B").Value);
    }

    [Fact]
    public async Task Copy_value_fails_naming_an_empty_source_and_rejects_bad_parameters()
    {
        var action = new CopyValueAction();
        action.SetParams("CF_A,CF_B");

        var result = await action.ExecuteAsync(Process(new ContractDto { Values = [Value("CF_A", "")] }));

        Assert.Equal(ResultState.Failed, result.State);
        // The failure message is the source key, a pipe, and EMPTY.
        Assert.Contains("CF_A|EMPTY", result.Messages);

        // SetParams accepts a single param; the ArgumentOutOfRangeException appears only when the
        // action runs.
        action.SetParams("CF_A");
        await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => action.ExecuteAsync(Process(new ContractDto())));
    }

    [Fact]
    public async Task Type_condition_holds_for_listed_type_keys_only()
    {
        var condition = new IsTypeInCondition();
        condition.SetParams("LOAN,SAVINGS");

        Assert.True(await condition.EvalAsync(Process(new ContractDto { Type = new DramerexTypeDto { Key = "SAVINGS" } }), null));
        Assert.False(await condition.EvalAsync(Process(new ContractDto { Type = new DramerexTypeDto { Key = "OTHER" } }), null));
        // A contract with no Type evaluates to false rather than throwing.
        Assert.False(await condition.EvalAsync(Process(new ContractDto()), null));
    }

    [Fact]
    public void New_contract_process_starts_in_the_initial_state_with_the_warnings_as_confirmation_key()
    {
        // Only this state reports IsInitialState, and it is listed second in the model, so the
        // factory must search the states rather than take the first.
        var initial = Fake.Of<IState>(("get_IsInitialState", _ => true), ("get_Id", _ => "start"));
        var other = Fake.Of<IState>(("get_IsInitialState", _ => false), ("get_Id", _ => "other"));
        var model = Fake.Of<IStateModel>(("get_States", _ => new List<IState> { other, initial }));
        var dto = new ContractDto { Number = "7", Warnings = ["W1", "W2"], Values = [] };

        var process = new ProcessFactory().CreateContractProcess(dto, model, true);

        // A new contract (third argument true) starts with just the initial state's Id as its
        // active state.
        Assert.Equal(["start"], process.ActiveStates);
        // Warnings are joined with '#' to form the confirmation key: W1 and W2 give "W1#W2".
        Assert.Equal("W1#W2", process.UserConfirmationKey);
        Assert.Same(dto, process.Contract);
    }

    [Fact]
    public void Saved_contract_process_is_reloaded_and_takes_the_incoming_values()
    {
        var stateId = Guid.NewGuid();
        // The stored contract's state type id is what the reloaded process must show as its active
        // state.
        var stored = new ContractDomain { Id = Guid.NewGuid(), Number = "old", State = new Dalnetix.Common.Domain.DramerexType(stateId) };
        var factory = new ProcessFactory { ContractDao = Fake.Of<IContractDao>(("Find", _ => stored)) };
        var values = new List<ContractValueDto> { Value("CF_A", "1") };

        // Passing false makes the factory load the stored contract through ContractDao.Find
        // instead of starting from an initial state.
        var process = factory.CreateContractProcess(new ContractDto { Id = stored.Id, Number = "new", Values = values }, Fake.Of<IStateModel>(), false);

        // The active state is the stored state id in its string form.
        Assert.Equal([stateId.ToString()], process.ActiveStates);
        // The incoming number "new" replaces the stored "old", and the incoming values list is
        // used as the same instance.
        Assert.Equal("new", process.Contract.Number);
        Assert.Same(values, process.Contract.Values);
        // With no warnings the confirmation key is the empty string, not null.
        Assert.Equal("", process.UserConfirmationKey);
    }

    [Fact]
    public async Task Discard_asks_first_and_marks_the_contract_once_confirmed()
    {
        var action = new ContractAskBeforeDiscardAction();
        var process = Process(new ContractDto());

        // The first run has no confirmation key and asks the user instead of discarding.
        var ask = await action.ExecuteAsync(process);
        // Setting this key stands for the user's answer; the second run then marks the contract
        // discarded.
        process.UserConfirmationKey = "warning|REQUIRED_REASON";
        await action.ExecuteAsync(process);

        Assert.IsType<UserConfirmRequiredActionResult>(ask);
        Assert.True(process.Contract.Discard);
    }

    [Fact]
    public async Task Clearing_mandatory_values_drops_unfilled_ones_only_when_discarding()
    {
        var action = new ClearMandatoryAction();
        // Value A is null and B is an empty string; the state key decides whether clearing is
        // allowed at all.
        var contract = new ContractDto { State = new DramerexTypeDto { Key = "VYRAZENO_X" }, Values = [Value("A", null), Value("B", "")] };

        await action.ExecuteAsync(Process(contract));

        // Only the null value is dropped; an empty string counts as filled here.
        Assert.Equal(["B"], contract.Values.Select(v => v.Field.Key));
        contract.State.Key = "AKTIVNI";
        // With state key AKTIVNI the action refuses to run and throws NotSupportedException.
        await Assert.ThrowsAsync<NotSupportedException>(() => action.ExecuteAsync(Process(contract)));
    }

    [Fact]
    public void Commission_label_leaves_the_day_segment_empty_for_a_day_without_value()
    {
        var contract = new ContractDomain
        {
            Number = "7", Person = new Dalnetix.Common.Domain.Person { SortName = "Novak" },
            Type = new Dalnetix.Common.Domain.DramerexType { Name = "Loan" }, State = new Dalnetix.Common.Domain.DramerexType { Name = "Open" },
            Values = [new CoValue { Field = new CoField { Key = "CF_M_CSP" }, Value = "C1" }, new CoValue { Field = new CoField { Key = "CF_M_DAY" } }]
        };

        // The label joins person sort name, CF_M_CSP value, CF_M_DAY value, type name, state name
        // and number with '-'; the day value is null, so two dashes meet.
        Assert.Equal("Novak-C1--Loan-Open-7", contract.CommissionCustomDisplayName());
    }

    [Fact]
    public void Field_default_is_evaluated_as_expression_only_after_an_equals_sign()
    {
        var contract = new ContractDto { Number = "N-1", Person = new PersonSimpleDto { Address = new AddressDto { EmailWork = "w@x.cz" } } };

        // A leading '=' makes the rest an expression on the contract, so "=Number" yields the
        // Number property.
        Assert.Equal("N-1", contract.GetDefaultValueByExpressionEvaluator("=Number"));
        Assert.Equal("plain", contract.GetDefaultValueByExpressionEvaluator("plain"));
        // An expression that cannot be evaluated gives an empty string instead of throwing.
        Assert.Equal("", contract.GetDefaultValueByExpressionEvaluator("=Number +"));
    }
}
