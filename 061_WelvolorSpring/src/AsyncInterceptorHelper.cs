/*
 * Runs an intercepted method call through to its target. When the method returns a Task, it blocks
 * until that task finishes and then hands the same task back to the caller. Optional
 * Information-level logging traces each step.
 */
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using AopAlliance.Intercept;
using Serilog;

namespace Welvolor.Spring
{
    /// <summary>
    /// 异步调用帮助类
    /// </summary>
    public static class AsyncInterceptorHelper
    {
        private static readonly ILogger Log = Serilog.Log.ForContext(typeof(AsyncInterceptorHelper));


        public static object Invoke(IMethodInvocation invocation, bool log = false)
        {
            // Logging happens only when the caller asks for it and the Information level is
            // enabled for this logger.
            log &= Log.IsEnabled(Serilog.Events.LogEventLevel.Information);
            if (log) Log.Information("AsyncInterceptorHelper.Invoke {TargetType}.{MethodName}", invocation.TargetType.Name, invocation.Method.Name);
            if (typeof(Task).IsAssignableFrom(invocation.Method.ReturnType))
            {
                if(log) Log.Information("Task proceed {TargetType}.{MethodName}", invocation.TargetType.Name, invocation.Method.Name);
                // Uses the first CancellationToken among the call's arguments; with none, or a
                // null argument array, the wait cannot be cancelled.
                var token = invocation.Arguments?.OfType<CancellationToken>().FirstOrDefault() ?? CancellationToken.None;
                var task = (Task)invocation.Proceed();
                #pragma warning disable CS4014
                task.ConfigureAwait(false);
                #pragma warning restore CS4014
                // Blocks the current thread. A cancelled token throws OperationCanceledException,
                // and a faulted or cancelled task throws AggregateException here instead of
                // returning.
                task.Wait(token);

                if (log) Log.Information("Return task {TargetType}.{MethodName}, IsCompleted {Completed}, IsCanceled {Canceled}", 
                    invocation.TargetType.Name, invocation.Method.Name, task.IsCompleted, task.IsCanceled);
                // The finished task is returned, so awaiting callers still get its result.
                return task;
            }

            var retVal = invocation.Proceed();
            if(log) Log.Information("AsyncInterceptorHelper.EndInvoke - normal invoke");
            return retVal;
        }
    }
}
