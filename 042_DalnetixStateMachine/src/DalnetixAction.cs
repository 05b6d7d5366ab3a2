/*
 * Adapts the state machine's untyped action entry point to data-process actions. The untyped
 * override first checks for a pending skip token, then casts the context to IDataProcess, and in
 * the generic subclass on to T, before calling the typed InnerExecuteAsync. A composite runs child
 * actions in order and collects their results. The ask-before-discard actions pair with the skip
 * token: without the user's confirmation key, they set SkipNextAction and return a confirmation
 * request, so later actions here return a placeholder instead of running.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Welvolor.StateMachine;

namespace Dalnetix.StateMachine
{
    public abstract class DalnetixAction : AbstractAction
    {
        protected abstract Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default);

        protected override async Task<IActionResult> InnerExecuteAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            // The skip flag is not cleared here, so every later action on this process that checks
            // it is skipped as well.
            if (context is ISkipActionTokenProcess skip && skip.SkipNextAction)
                return Done(DummyResultObject.Instace);

            // A context that is not an IDataProcess throws InvalidCastException.
            return await InnerExecuteAsync((IDataProcess)context, ct).ConfigureAwait(false);
        }
    }

    public abstract class DalnetixAction<T> : DalnetixAction
        where T : class, IDataProcess
    {
        protected abstract Task<IActionResult> InnerExecuteAsync(T context, CancellationToken ct = default);

        protected override async Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            return await InnerExecuteAsync((T)context, ct).ConfigureAwait(false);
        }
    }

    public class DalnetixCompositeAction : DalnetixAction
    {
        /// <summary>
        /// The parameterless constructor starts this empty. The other constructor keeps the
        /// caller's list itself, so later changes to that list are seen here.
        /// </summary>
        public IList<IAction> Actions { get; protected set; }
        public bool StopOnFail { get; set; }
        public DalnetixCompositeAction()
        {
            Actions = new List<IAction>();
        }
        public DalnetixCompositeAction(IList<IAction> acts)
        {
            Actions = acts;
        }

        /// <summary>
        /// Every child receives the same parameter string as the composite.
        /// </summary>
        public override void SetParams(string parameters)
        {
            base.SetParams(parameters);
            foreach (var act in Actions)
                act.SetParams(parameters);
        }

        /// <summary>
        /// Overrides the untyped entry directly, so children receive the original context and event
        /// data. Each child's result is added to one CompositeResult. With StopOnFail, the first
        /// Failed result is recorded and then ends the loop.
        /// </summary>
        protected override async Task<IActionResult> InnerExecuteAsync(IProcess context, object eventdata, CancellationToken ct = default)
        {
            if (context is ISkipActionTokenProcess skip && skip.SkipNextAction)
                return Done(DummyResultObject.Instace);

            var res = new CompositeResult();
            foreach (var act in Actions)
            {
                var subres = await act.ExecuteAsync(context, eventdata, ct).ConfigureAwait(false);
                res.Add(subres);

                if (subres.State == ResultState.Failed && StopOnFail)
                    break;
            }
            return res;
        }

        /// <summary>
        /// The untyped override above never calls this.
        /// </summary>
        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            throw new NotSupportedException();
        }
    }

    public class DefaultAction : DalnetixAction
    {
        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            return Task.FromResult(Done(context.Data));
        }
    }

    [Obsolete("Use AskUserBeforeDiscardAction")]
    public class AskBeforeDiscardAction : DalnetixAction
    {
        public string ConfirmKey { get; set; } = "REQUIRED_REASON";
        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            if (context is IUserConfirmationProcess conf)
            {
                if (conf.HasConfirmationKey(ConfirmKey))
                {
                    //yes, user has agreed to discard
                    //fw execute discard action
                    return Task.FromResult(Done(context.Data));
                }

                //no, ask user to confirm, skip any action corresponded to this confirmation
                //we assume it is a discarding action
                conf.SkipNextAction = true;
            }

            // Also reached when the context is not IUserConfirmationProcess, in which case no skip
            // is set.
            return Task.FromResult((IActionResult)new UserConfirmRequiredActionResult($"warning|{ConfirmKey}"));
        }
    }

    public class AskUserBeforeDiscardAction : DalnetixAction
    {
        string ConfirmKey { get; set; } = "CONFIRM_DISCARD";
        protected override Task<IActionResult> InnerExecuteAsync(IDataProcess context, CancellationToken ct = default)
        {
            if (context is IUserConfirmationProcess conf)
            {
                if (conf.HasConfirmationKey(ConfirmKey))
                {
                    //yes, user has agreed to discard
                    //fw execute discard action
                    return Task.FromResult(Done(context.Data));
                }

                //no, ask user to confirm, skip any action corresponded to this confirmation
                //we assume it is a discarding action
                conf.SkipNextAction = true;
            }

            // Same flow as above, but the key defaults to CONFIRM_DISCARD and the result carries a
            // UserAction with that key in state NeedConfirm.
            return Task.FromResult((IActionResult)new UserActionActionResult(new Core.Dto.UserAction { Key = ConfirmKey }) { State = ResultState.NeedConfirm });
        }
    }
}
