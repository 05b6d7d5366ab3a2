/*
 * Tests how state-machine results become the DTO returned by GetActionResultDto. A failing
 * transition action leaves the process in its start state with a Failed result and the action's
 * message. A composite result reports Failed even when a later part asks for a user action. It
 * also keeps a failure message when a later result has none. The discard action asks for the
 * CONFIRM_DISCARD key until the process already holds it.
 */
using Dalnetix.Core.Dto;
using Dalnetix.StateMachine;
using Welvolor.StateMachine;

namespace Dalnetix.Tests.DalnetixStateMachine;

public class DalnetixStateMachineTests
{
    /// <summary>
    /// Process whose data is an ObjectWithIdDto; each test reads its result DTO for that type.
    /// </summary>
    private class DataProcess : Process, IDataProcess
    {
        public object Data { get; set; } = new ObjectWithIdDto();
    }

    /// <summary>
    /// Action whose every execution fails with the message "no stock".
    /// </summary>
    private class Failing : AbstractAction
    {
        protected override Task<IActionResult> InnerExecuteAsync(IProcess p, object? e, CancellationToken ct = default)
            => Task.FromResult(Fail("no stock"));
    }

    /// <summary>
    /// Process that reports the CONFIRM_DISCARD key as given and exposes SkipNextAction, so the
    /// test can see whether the discard action set it.
    /// </summary>
    private class Confirming : DataProcess, IUserConfirmationProcess
    {
        public bool SkipNextAction { get; set; }
        public bool HasConfirmationKey(string key) => key == "CONFIRM_DISCARD";
        public bool HasConfirmationKey() => true;
        public string? GetConfirmationKey(string? key = null) => key;
        public T? GetConfirmationKeyValue<T>(string key) => default;
    }

    [Fact]
    public async Task Failed_transition_action_rolls_back_and_is_reported_as_failed()
    {
        var process = new DataProcess { Id = "p", ActiveStates = ["A"] };

        await new Dalnetix.StateMachine.DalnetixStateMachine().ExecuteTransitionAsync(
            new Transition("go", new State("A"), new State("B"), false, new Failing()), process);

        // ActiveStates stays A after the failed action, so the move to B is not kept.
        Assert.Equal(["A"], process.ActiveStates);
        var dto = process.GetActionResultDto<ObjectWithIdDto>();
        Assert.Equal(StateMachineActionResult.Failed, dto.Result);
        Assert.Equal(["no stock"], dto.Messages);
    }

    [Fact]
    public void Failure_before_a_requested_user_action_still_reports_failed()
    {
        var result = new CompositeResult();
        // The failure comes before the user-action part, yet the DTO still says Failed rather than
        // asking the user.
        result.Add(new ActionResult { State = ResultState.Failed });
        result.Add(new UserActionActionResult(new UserAction { Key = "PDF" }));
        var process = new DataProcess { Id = "p", CurrentActionResult = result };

        Assert.Equal(StateMachineActionResult.Failed, process.GetActionResultDto<ObjectWithIdDto>().Result);
    }

    [Fact]
    public void Result_without_messages_after_a_failure_message_keeps_the_message()
    {
        var result = new CompositeResult();
        result.Add(AbstractAction.Fail("no stock"));
        // Done carries no messages here, and the DTO still shows the earlier failure's message.
        result.Add(AbstractAction.Done(null!));
        var process = new DataProcess { Id = "p", CurrentActionResult = result };

        Assert.Equal(["no stock"], process.GetActionResultDto<ObjectWithIdDto>().Messages);
    }

    [Fact]
    public async Task Discard_asks_for_confirmation_until_the_user_has_given_it()
    {
        var asking = new DataProcess { Id = "p" };
        asking.CurrentActionResult = await new AskUserBeforeDiscardAction().ExecuteAsync(asking, null);
        var dto = asking.GetActionResultDto<ObjectWithIdDto>();
        // Without confirmation the action asks the user, offering exactly one action keyed
        // CONFIRM_DISCARD.
        Assert.Equal(StateMachineActionResult.UserActionRequired, dto.Result);
        Assert.Equal("CONFIRM_DISCARD", Assert.Single(dto.Actions).Key);

        var confirmed = new Confirming { Id = "p" };
        confirmed.CurrentActionResult = await new AskUserBeforeDiscardAction().ExecuteAsync(confirmed, null);
        // With the key present the result is Valid and SkipNextAction is left false.
        Assert.Equal(StateMachineActionResult.Valid, confirmed.GetActionResultDto<ObjectWithIdDto>().Result);
        Assert.False(confirmed.SkipNextAction);
    }
}
