/*
 * Tests three helpers from Welvolor.Spring. ValidatorAdapter evaluates a When expression and then
 * passes the value of a Test expression to an inner validator. AsyncInterceptorHelper runs an
 * intercepted invocation that returns a task, blocks until the task completes, and watches the
 * invocation's cancellation token. AsyncLocalStorage keeps keyed data that a new scope starts
 * empty.
 */
using System.Reflection;
using AopAlliance.Intercept;
using Spring.Expressions;
using Spring.Validation;
using Welvolor.Spring;

namespace Dalnetix.Tests.WelvolorSpring;

public class WelvolorSpringTests
{
    /// <summary>
    /// Records the last value it was given and always fails, so the adapter's result shows whether
    /// the inner validator ran.
    /// </summary>
    private class Inner : IValidator
    {
        public object Seen;
        public bool Validate(object validationContext, IValidationErrors errors) => Validate(validationContext, null, errors);
        public bool Validate(object validationContext, IDictionary<string, object> contextParams, IValidationErrors errors)
        {
            Seen = validationContext;
            return false;
        }
    }

    /// <summary>
    /// A minimal IMethodInvocation: the method and arguments come from the constructor, and Proceed
    /// returns whatever the delegate supplies.
    /// </summary>
    private class Invocation(MethodInfo method, object[] args, Func<object> proceed) : IMethodInvocation
    {
        public MethodInfo Method => method;
        public object[] Arguments => args;
        public object Target => null;
        public Type TargetType => typeof(WelvolorSpringTests);
        public object Proceed() => proceed();
    }

    /// <summary>
    /// Supplies only a MethodInfo with a CancellationToken parameter; Proceed calls the test's
    /// delegate, so Work itself never runs.
    /// </summary>
    private static Task Work(CancellationToken token) => Task.CompletedTask;

    [Fact]
    public void ValidatorAdapter_hands_the_test_value_to_its_validator_only_when_the_condition_holds()
    {
        var inner = new Inner();
        var adapter = new ValidatorAdapter { Validator = inner, Test = Expression.Parse("Name"), When = Expression.Parse("Name != 'skip'") };

        // The condition is false for skip, so the adapter reports success without calling the
        // inner validator.
        Assert.True(adapter.Validate(new { Name = "skip" }, new ValidationErrors()));
        Assert.Null(inner.Seen);
        Assert.False(adapter.Validate(new { Name = "x" }, new ValidationErrors()));
        Assert.Equal("x", inner.Seen);
    }

    [Fact]
    public void AsyncInterceptorHelper_waits_for_a_task_and_stops_on_cancellation()
    {
        var method = typeof(WelvolorSpringTests).GetMethod(nameof(Work), BindingFlags.NonPublic | BindingFlags.Static)!;
        var source = new TaskCompletionSource();
        // The task completes about 50 ms later, so IsCompleted being true right after Invoke shows
        // that Invoke waited for it.
        _ = Task.Delay(50).ContinueWith(_ => source.SetResult());

        var result = AsyncInterceptorHelper.Invoke(new Invocation(method, [CancellationToken.None], () => source.Task));

        Assert.Same(source.Task, result);
        Assert.True(source.Task.IsCompleted);
        var cancelled = new CancellationTokenSource();
        // The token is already cancelled and the task never completes, so the exception can only
        // come from Invoke checking the token passed in the arguments.
        cancelled.Cancel();
        Assert.Throws<OperationCanceledException>(() =>
            AsyncInterceptorHelper.Invoke(new Invocation(method, [cancelled.Token], () => new TaskCompletionSource().Task)));
    }

    [Fact]
    public void AsyncLocalStorage_keeps_data_per_scope()
    {
        var storage = new AsyncLocalStorage();
        AsyncLocalStorage.BeginScope();
        storage.SetData("k", 1);
        Assert.Equal(1, storage.GetData("k"));

        // A second scope starts empty and no longer shows the value set in the first.
        AsyncLocalStorage.BeginScope();
        Assert.Null(storage.GetData("k"));
    }
}
