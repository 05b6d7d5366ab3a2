/*
 * Drives StandardStateMachine with logging actions, fixed conditions and a counting persistence
 * store. It checks the order of exit, transition and entry actions, rollback on failure, the
 * choice of the default transition, and composite actions that stop on failure.
 */
using Welvolor.StateMachine;

namespace Dalnetix.Tests.StateMachine;

public class StandardStateMachineTests
{
    /// <summary>
    /// Logs its name with the states active when it runs. Mode 0 succeeds and mode 1 returns a
    /// failed result; mode 2 throws before any task is returned.
    /// </summary>
    private class Step(List<string> log, string name, int mode = 0) : AbstractAction
    {
        protected override Task<IActionResult> InnerExecuteAsync(IProcess p, object? e, CancellationToken ct = default)
        {
            log.Add(name + ":" + string.Join(",", p.ActiveStates));
            return mode == 2 ? throw new InvalidOperationException() : Task.FromResult(mode == 1 ? Fail(name) : Done(name));
        }
    }

    private class Cond(bool value) : AbstractCondition
    {
        public override Task<bool> EvalAsync(IProcess p, object e, CancellationToken ct = default) => Task.FromResult(value);
    }

    private class Store : IProcessPersistenceSupport
    {
        public int Saved;
        /// <summary>
        /// Counts persists; the other members do nothing.
        /// </summary>
        public Task PersistAsync(IProcess o, CancellationToken ct = default) => Task.FromResult(++Saved);
        public Task RemoveAsync(string id, CancellationToken ct = default) => Task.CompletedTask;
        public Task<IProcess?> GetPersistedAsync(object id, CancellationToken ct = default) => Task.FromResult<IProcess?>(null);
    }

    [Fact]
    public async Task Transition_runs_exit_action_entry_in_order_and_persists()
    {
        var log = new List<string>();
        var process = new Process("p") { ActiveStates = ["A"] };
        var machine = new StandardStateMachine { ProcessPersistence = new Store() };

        await machine.ExecuteTransitionAsync(new Transition("go", new State("A", exitact: new Step(log, "exit")),
            new State("B", entryaction: new Step(log, "entry")), false, new Step(log, "act")), process);

        // The exit action runs while A is active and the transition action runs with no state
        // active. The entry action sees B, and the process is persisted once.
        Assert.Equal(["exit:A", "act:", "entry:B"], log);
        Assert.Equal(["B"], process.ActiveStates);
        Assert.Equal(1, ((Store)machine.ProcessPersistence).Saved);
    }

    [Fact]
    public async Task Failing_action_rolls_back_to_the_source_state_and_skips_persistence()
    {
        var process = new Process("p") { ActiveStates = ["A"] };
        var store = new Store();
        var machine = new StandardStateMachine { ProcessPersistence = store };

        // The thrown exception propagates, the active states are put back to A, and nothing is
        // persisted.
        await Assert.ThrowsAsync<InvalidOperationException>(() => machine.ExecuteTransitionAsync(
            new Transition("go", new State("A"), new State("B"), false, new Step([], "act", 2)), process));

        Assert.Equal(["A"], process.ActiveStates);
        Assert.Equal(0, store.Saved);
    }

    [Fact]
    public async Task Default_transition_is_chosen_only_when_no_condition_matches()
    {
        State a = new("A", true), b = new("B"), c = new("C");
        // The disjunction of false and true holds, so the guarded transition is valid and the
        // default one is left out. Once only false remains, the default transition is the single
        // choice.
        var guarded = new CompositeCondition { IsDisjunction = true, Conditions = [new Cond(false), new Cond(true)] };
        var model = new StateModel([a, b, c], [new Transition("def", a, c, false, condition: new DefaultCondition()),
            new Transition("t", a, b, false, condition: guarded)]);
        var process = new Process("p") { ActiveStates = ["A"] };
        var machine = new StandardStateMachine();

        Assert.Equal("t", Assert.Single(await machine.GetValidTransitionsAsync(model, process, null)).Id);
        guarded.Conditions = [new Cond(false)];
        Assert.Equal("def", Assert.Single(await machine.GetValidTransitionsAsync(model, process, null)).Id);
        // An active state that the model doesn't contain makes the lookup throw
        // StateModelException.
        process.ActiveStates = ["X"];
        await Assert.ThrowsAsync<StateModelException>(() => machine.GetValidTransitionsAsync(model, process, null));
    }

    [Fact]
    public async Task Composite_action_with_StopOnFail_stops_and_reports_failure()
    {
        var log = new List<string>();
        // The first step fails and StopOnFail skips the second; the composite result is Failed,
        // and only "bad" was logged, with no active states.
        var composite = new CompositeAction([new Step(log, "bad", 1), new Step(log, "next")]) { StopOnFail = true };

        var result = (CompositeResult)await composite.ExecuteAsync(new Process());

        Assert.Equal(ResultState.Failed, result.State);
        Assert.Equal(["bad:"], log);
    }
}
